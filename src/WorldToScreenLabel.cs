using UnityEngine;

public class WorldToScreenLabel : MonoBehaviour {

	public GameObject worldObject;

	void Update () {
		Vector3 tt = Camera.mainCamera.WorldToScreenPoint(worldObject.transform.position);
		
		// Maps pixels to a UI space 1536 units tall, centred, with width scaled by aspect. On
		// 2048x1536, the right edge maps to x = 1024.
		float aspect = (float)Screen.width/(float)Screen.height;
		tt.x = (tt.x/Screen.width - 0.5f)*(1536f*aspect);
		tt.y = (tt.y/Screen.height - 0.5f)*1536f;
		tt.z = 0;
		
		
		this.transform.localPosition =  tt;
	}
}
