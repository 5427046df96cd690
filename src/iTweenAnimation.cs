/*
 * Plays one configurable iTween move or scale on this object and its reverse, with moveTo checked
 * before scaleTo. StartAnimation goes to vectorVariable, and ReverseAnimation returns to the
 * position and scale recorded in Start. The tweens run even when Time.timeScale is 0, and on
 * completion they send PlayAnimations or ReverseAnimations to OnCompleteTarget.
 */
using UnityEngine;

public class iTweenAnimation : MonoBehaviour { 
	
	public bool scaleTo;
	public bool moveTo;
	
	public bool local;
	
	public float time;
	public float delay;
	
	public Vector3 vectorVariable;

	public GameObject OnCompleteTarget;

	private Vector3 initialPos;
	private Vector3 initialScale;
	
	public void Start() {
		// The position is recorded in the same space the tween uses, local or world;
		// ReverseAnimation relies on Start having run first.
		if(local)
			initialPos = transform.localPosition;
		else
			initialPos = transform.position;
		initialScale = transform.localScale;
	}
	
	public void StartAnimation() {
		if(moveTo) {
			iTween.MoveTo(this.gameObject, iTween.Hash("position", vectorVariable, "time", time, "delay", delay, "islocal", local, "ignoretimescale", true, "oncompletetarget", OnCompleteTarget, "oncomplete", "PlayAnimations"));
		} else if(scaleTo){
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", vectorVariable, "time", time, "delay", delay, "islocal", local, "ignoretimescale", true, "oncompletetarget", OnCompleteTarget, "oncomplete", "PlayAnimations"));
		}
	}
	
	public void ReverseAnimation() {
		if(moveTo) {
			iTween.MoveTo(this.gameObject, iTween.Hash("position", initialPos, "time", time, "delay", delay, "islocal", local, "ignoretimescale", true, "oncompletetarget", OnCompleteTarget, "oncomplete", "ReverseAnimations"));
		} else if(scaleTo) {
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", initialScale, "time", time, "delay", delay, "islocal", local, "ignoretimescale", true, "oncompletetarget", OnCompleteTarget, "oncomplete", "ReverseAnimations"));
		}
	}
	
}
