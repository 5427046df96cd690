using UnityEngine;

/// <summary>
/// Drags the shown page set sideways with the finger and snaps it to the nearest page on release.
/// </summary>
public class PageDragger : MonoBehaviour {

	public GameObject pages;
	public int currentPageNumber;

	void OnDrag(Vector2 delta){
		pages.transform.localPosition += new Vector3(delta.x, 0, 0);
	}

	/// <summary>
	/// Pages sit spacer units apart, as PagePositioner lays them; the snap stays within the set.
	/// </summary>
	void OnPress(bool isDown){
		if(isDown)
			return;
		PagePositioner positioner = pages.GetComponent<PagePositioner>();
		int lastPage = positioner.spritePages.Length - 1;
		currentPageNumber = Mathf.Clamp(Mathf.RoundToInt(-pages.transform.localPosition.x / positioner.spacer), 0, lastPage);
		Vector3 snapPosition = new Vector3(-positioner.spacer * currentPageNumber, pages.transform.localPosition.y, pages.transform.localPosition.z);
		iTween.MoveTo(pages, iTween.Hash("position", snapPosition, "time", 0.3f, "islocal", true));
	}
}
