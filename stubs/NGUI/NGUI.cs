// Stand-in for NGUI, the user-interface plug-in: widgets keep their state; the host sends its
// events (OnPress, OnClick, OnDrag) by name, and nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UIFilledSprite : UISprite {
	public float fillAmount = 1;
}

public class UISlicedSprite : UISprite { }

public class UIAtlas : MonoBehaviour {
	public Material spriteMaterial;
}

public class UIImageButton : MonoBehaviour {
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
}

public class UICamera : MonoBehaviour {
	public static int currentTouchID = -1;
}
