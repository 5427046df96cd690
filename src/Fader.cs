using UnityEngine;

public class Fader : MonoBehaviour {

	public string sceneToLoad;
	
	UISlicedSprite fadeSprite;
	
	void Start () {
		
		fadeSprite = gameObject.GetComponent<UISlicedSprite>();
		
	}
	
	public void FadeOut (float delay)
	{
		
		// The cover is moved back before its alpha rises, so it is on screen while it fades.
		transform.localPosition = new Vector3(  0, 0,  0);		// Moving the object back to the X and Y position of the camera
		
		// The scene loads after delay plus 1 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "delay", delay, "onupdatetarget", gameObject, "onupdate", "UpdateFade", "oncompletetarget", gameObject, "oncomplete", "LoadScene"));
		
	}
	
	public void FadeIn ()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "ignoretimescale", true, "onupdatetarget", gameObject, "onupdate", "UpdateFade", "oncompletetarget", gameObject, "oncomplete", "CompleteFade"));
	}
	
	public void UpdateFade(float newValue)
	{
		// fadeSprite is set in Start, so this object needs a UISlicedSprite.
		fadeSprite.color = new Color(fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, newValue);
	}
	
	public void LoadScene()
	{
		Application.LoadLevel(sceneToLoad);					// Load the scene
	}
	
	public void CompleteFade()
	{
		// The object is moved away rather than deactivated, so it stays active for the next
		// FadeOut.
		transform.localPosition = new Vector3(-5000,-5000,0);		// Moving the object somewhere it won't be seen
	}
}
