/*
 * Runs the title screen intro. The title halves and the subtitle fade in through ValueUpdate, the
 * content objects scale to full size after a delay, and two light objects scale in a repeating
 * loop. Local-user authentication starts at the same time, and its result is stored in
 * GameManager.gameCenterAuthenticated.
 */
using UnityEngine;

public class TitleAnimation : MonoBehaviour {
	
	public UIFilledSprite titleLeft;
	public UIFilledSprite titleRight;

	public GameObject[] content;
	
	private int lightAnimationStage;
	
	public GameObject lightTransform;
	public GameObject lightTransform2;
	
	public UISprite subTitle;
	
	void Start () {	
		// After 0.7 s iTween feeds alpha from 0 to 1 over 1.75 s into ValueUpdate, which it finds
		// by name.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1.75f, "delay", 0.7f, "onupdatetarget", gameObject, "onupdate", "ValueUpdate"));
		AnimateLight();
		Social.localUser.Authenticate(ProcessAuthentication);
		foreach(GameObject obj in content)
			iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 1f, "delay", 1.25f));
	}
	
	private void ValueUpdate(float newValue) { 
		titleLeft.color = new Color(1, 1, 1, newValue);
		titleRight.color = new Color(1, 1, 1, newValue);
		subTitle.color = new Color(1, 1, 1, newValue);
	}

	
	private void AnimateLight() {
		// Each tween's completion calls AnimateLight again by name, which restarts the tweens;
		// lightAnimationStage counts those calls.
		iTween.ScaleTo(lightTransform, iTween.Hash("scale", new Vector3(1f, 0.2f, 1f), "time", 1f, "delay", 0.5f, "oncompletetarget", gameObject, "oncomplete", "AnimateLight"));
		iTween.ScaleTo(lightTransform2, iTween.Hash("scale", new Vector3(1f, 5, 1f), "time", 1f, "delay", 0.7f, "oncompletetarget", gameObject, "oncomplete", "AnimateLight"));
		
		lightAnimationStage++;
	}
	
	
	private void ProcessAuthentication(bool success) {
		if(success)
		{
			GameManager.gameCenterAuthenticated = true;
		}
		else
		{
			GameManager.gameCenterAuthenticated = false;
			Debug.Log("Failed to authenticate Game Center");
		}
		
	}
}
