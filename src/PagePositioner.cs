using UnityEngine;
public class PagePositioner : MonoBehaviour
{
	public UISprite[] spritePages;
	public float spacer;
	private void Awake()
	{
		spritePages = GetComponentsInChildren<UISprite>();
		SortPages();
	}
	public void SortPages()
	{
		foreach (UISprite sprite in spritePages)
		{
			// Each sprite is placed spacer units apart by page number, e.g. page 2 at x = 2730 with
			// spacer 1365; y and z are kept. Each sprite needs a Page component.
			float x = spacer * sprite.gameObject.GetComponent<Page>().pageNumber;
			sprite.transform.localPosition = new Vector3(x, sprite.transform.localPosition.y, sprite.transform.localPosition.z);
		}
	}
}
