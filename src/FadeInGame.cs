using UnityEngine;

/// <summary>
/// Fades the sprite or label on this object at level start. On game over it can also switch off the
/// chosen explosion objects.
/// </summary>
public class FadeInGame : MonoBehaviour {
	
	UISlicedSprite fadeSprite;						// A reference to the sprite used, if there is one

	UILabel fadeLabel;								// A reference to the label used, if there is one
	
	public bool fadeIn;								// Whether the sprite/label fades in at gamestart
	public bool fadeOut;							// Whether the sprite/label fades out at gamestart
	
	public GameObject[] explosionsToStop;			// An array to allow us to choose which explosions will be turned off
	
	/// <summary>
	/// The references are cached before any fade starts because UpdateFade reads them from the
	/// first tween step.
	/// </summary>
	void Start () {
		
		if(gameObject.GetComponent<UISlicedSprite>())
		{		
			fadeSprite = gameObject.GetComponent<UISlicedSprite>();			// Setting a reference to the sprite
		}
		if(gameObject.GetComponent<UILabel>())
		{
			fadeLabel = gameObject.GetComponent<UILabel>();					// Setting a reference to the label
		}
				
		if(fadeIn)															// If we need to FadeIn on gameStart...
		{
			FadeIn();														// ...FadeIn
		}
		if(fadeOut)															// If we need to FadeOut on gameStart...
		{
			FadeOut ();														// ...FadeOut
		}

	}
	
	public void FadeIn ()													// Basic FadeIn, called when we want to fade something in
	{
		// Alpha runs from 1 to 0 over 1.5 s after a 0.5 s wait, so the object is invisible 2 s
		// after the call and then deactivated. Ignoring the time scale keeps the tween moving
		// while the game is paused.
		iTween.ValueTo(gameObject, iTween.Hash("delay", 0.5f, "from", 1f, "to", 0f, "time", 1.5f, "ignoretimescale", true, "onupdatetarget", gameObject, "onupdate", "UpdateFade", "oncompletetarget", gameObject, "oncomplete", "CompleteFade"));	// Begin the transition, wait 0.5 before fading, then CompleteFade
	}
	
	public void FadeOut ()													// Basic FadeOut, called when we want to fade something out
	{
		// Alpha rises from 0 to 1 with the same timing, and the object stays active afterwards.
		iTween.ValueTo(gameObject, iTween.Hash("delay", 0.5f, "from", 0f, "to", 1f, "time", 1.5f, "ignoretimescale", true, "onupdatetarget", gameObject, "onupdate", "UpdateFade"));											// Begin the transition, wait 0.5 before fading
	}
	
	public void FadeOutNoDelay()											// The gameover fadeout
	{
		// There is no delay and no ignoretimescale here, so this runs on scaled time. The
		// explosions switch off 0.5 s after the call.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdatetarget", gameObject, "onupdate", "UpdateFade", "oncompletetarget", gameObject, "oncomplete", "StopExplosions")); // Fadeout with no delay, and then stop all the explosions
		
	}
	
	public void UpdateFade(float newValue)									// The function that updates the fading
	{
		// The sprite takes precedence. If both components exist, only the sprite changes, and if
		// neither exists, nothing happens.
		if(fadeSprite)														// If fading a sprite...
		{
			fadeSprite.color = new Color(fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, newValue);	// ...update its color.a
		}
		else if (fadeLabel)													// If fading a label...
		{
			fadeLabel.color = new Color(fadeLabel.color.r, fadeLabel.color.g, fadeLabel.color.b, newValue);		// ...update its color.a
		}
	}
	
	public void CompleteFade()												// Completes the fade by deactivating
	{
		
		gameObject.SetActive(false); 										// Just disable the gameObject
		
	}
	
	public void StopExplosions()											// Stops the explosions
	{
		// An empty or unassigned array switches nothing off.
		if(explosionsToStop != null)										// If we have an explosion to stop...
		{
			foreach (GameObject explosion in explosionsToStop)				// ...for each explosionToStop...
			{
				explosion.SetActive(false);									// ...deactivate it
			}
		}
	}
}
