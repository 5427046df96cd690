/*
 * Animate pulses the sprite: over 0.1s it stretches to 1.2x height while green and blue fade to
 * zero, turning it red. ReverseAnimation then restores the scale and white over 0.1s. The
 * animating flag ignores calls until FinishAnimation clears it.
 */
using UnityEngine;

public class HealthMeter : MonoBehaviour {
	UISprite sprite;
	bool animating;
	Vector3 localScale;
	float color;
	
	void Start () {
		sprite = gameObject.GetComponent<UISprite>();
		localScale = transform.localScale;
	}
	public void Animate(){
		if (!animating){
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(localScale.x, localScale.y*1.2f, localScale.z),
				"islocal", true,
				"time", .1f,
				"oncompletetarget", gameObject,
				"oncomplete", "ReverseAnimation"));
			iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f,	
				"time", .1f,
				"onupdatetarget", gameObject,
				"onupdate", "UpdateColor"));		
			animating = true;
		}
	}
	public void ReverseAnimation(){
		iTween.ScaleTo(gameObject, iTween.Hash("scale", localScale,
			"islocal", true,
			"time", .1f,
			"oncompletetarget", gameObject,
			"oncomplete", "FinishAnimation"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1f,	
			"time", .1f,
			"onupdatetarget", gameObject,
			"onupdate", "UpdateColor"));	
	}
	public void FinishAnimation(){
		animating = false;
	}
	/// <summary>
	/// Keeps red at 1 and sets green and blue to the tweened value, so 1 is white and 0 is pure
	/// red.
	/// </summary>
	public void UpdateColor(float newValue){
		sprite.color = new Color(1f, newValue, newValue);
	}
}
