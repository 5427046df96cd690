/*
 * Page tabs share one static activeButton. Clicking a tab asks the PagePanelManager to show its
 * page, claims activeButton and swaps its normal sprite for the pressed one. Each tab's Update
 * notices when another tab has taken activeButton and restores the normal sprite it saved.
 */
using UnityEngine;

public class ButtonChangePages : MonoBehaviour {


	public PagePanelManager pagePanelManager;
	public PagePositioner pageToChange;
	public static ButtonChangePages activeButton;

	bool currentlyActive;
	UIImageButton button;
	public UISprite background;

	string normalSprite;

	public bool startActive;

	// Use this for initialization
	void Start () {
		button = GetComponent<UIImageButton>();

		// This is read before startActive overwrites normalSprite, so the original sprite can be
		// restored later.
		normalSprite = button.normalSprite;

		if(startActive){
			activeButton = this;
			currentlyActive = true;
			button.normalSprite = button.pressedSprite;
			background.spriteName = button.normalSprite;
			background.MakePixelPerfect();
		}
	}
	
	void OnClick () {
		pagePanelManager.ChangePages(pageToChange);

		activeButton = this;
		currentlyActive = true;
		button.normalSprite = button.pressedSprite;
		background.spriteName = button.normalSprite;
		background.MakePixelPerfect();
	}

	void Update(){
		if(currentlyActive && activeButton != this){
			currentlyActive = false;
			button.normalSprite = normalSprite;
			background.spriteName = normalSprite;
			background.MakePixelPerfect();
		}
	}
}
