/*
 * Queues callouts and shows them one at a time. createCallOut copies the data into a CallOut and
 * appends it to the list. While no callout is showing, Update plays the oldest entry's sound and
 * slides the panel in. The slide-in's iTween callback starts a hold timed in FixedUpdate. After
 * the hold the panel slides back, and CallOutComplete frees the slot for the next entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class CallOutManager : MonoBehaviour {

	public UILabel callOutLabel;
	public GameObject callOutBackground;

	public List<CallOut> callOutsToShow = new List<CallOut>();
	public GameObject callOutTemp;

	public Camera UICam;
	AudioSource audioSource;

	/// <summary>
	/// That is 60 fixed steps, about 1.2 seconds on screen at Unity's default 0.02 s step.
	/// </summary>
	int displayTimerMax = 60;
	int displayTimer;

	//bool to prevent the callout to be triggered more then once at a time.
	bool showingCallout;
	bool shouldHideCallout;

	Vector3 originalPos;
	Vector3 originalLocalPos;

	// Use this for initialization
	void Start () {
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;

		// Moves the panel to the UI camera's left screen edge, then left by the background's x
		// scale so it starts off-screen. originalLocalPos stores that hidden spot.
		Vector3 leftCorner = UICam.ScreenToWorldPoint(new Vector3(0, Screen.height, -1.0f));
		Vector3 temp = new Vector3(leftCorner.x,transform.position.y,transform.position.z);
		this.transform.position = temp;

		originalLocalPos = this.transform.localPosition;
		originalLocalPos.x -= callOutBackground.transform.localScale.x;
		this.transform.localPosition = originalLocalPos;
	}


	public void createCallOut(string text, AudioClip sfx, float volume){

		GameObject temp = (GameObject)Instantiate(callOutTemp);
		CallOut tempCallOut = temp.GetComponent<CallOut>();

		tempCallOut.callOutText = text;
		tempCallOut.callOutSFX = sfx;
		tempCallOut.volume = volume;

		callOutsToShow.Add(tempCallOut);
		Destroy(temp);

	}

	void Update(){
		if(callOutsToShow.Count > 0 && !showingCallout){
			showingCallout = true;

			AudioManager.PlaySFX(callOutsToShow[0].callOutSFX,callOutsToShow[0].volume,audioSource,false);
			ShowCallOut(callOutsToShow[0]);
			// Removing index 0 after showing keeps the list first-in, first-out.
			callOutsToShow.RemoveAt(0);
		}
	}

	public void ShowCallOut(CallOut callOutToShow){
		callOutLabel.text = callOutToShow.callOutText;
		Vector3 endPosition = originalLocalPos;
		// The shown position is one background width to the right of the hidden one, which undoes
		// the offset made in Start.
		endPosition.x += callOutBackground.transform.localScale.x;
		iTween.MoveTo(this.gameObject,iTween.Hash("position",endPosition,"isLocal",true,"time",0.5f,"oncompletetarget",this.gameObject,"oncomplete","HideCallOut"));
	}

	public void HideCallOut(){
		shouldHideCallout = true;
	}

	/// <summary>
	/// The hold only starts after the slide-in completes, because iTween calls HideCallOut at that
	/// point.
	/// </summary>
	void FixedUpdate(){
		if(shouldHideCallout){
			displayTimer++;
			if(displayTimer >= displayTimerMax){
				displayTimer = 0;
				shouldHideCallout = false;
				iTween.MoveTo(this.gameObject,iTween.Hash("position",originalLocalPos,"isLocal",true,"time",0.5f,"oncompletetarget",this.gameObject,"oncomplete","CallOutComplete"));
			}
		}
	}

	public void CallOutComplete(){
		showingCallout = false;
	}

}
