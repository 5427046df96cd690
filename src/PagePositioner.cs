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
		float num = 0f;
		UISprite[] array = spritePages;
		foreach (UISprite uISprite in array)
		{
			// Each sprite is placed 1365 units apart by page number, e.g. page 2 at x = 2730; y
			// and z are kept. Each sprite needs a Page component.
			num = 1365f * uISprite.gameObject.GetComponent<Page>().pageNumber;
			uISprite.transform.localPosition = new Vector3(num, uISprite.transform.localPosition.y, uISprite.transform.localPosition.z);
		}
	}
}
