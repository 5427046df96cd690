/*
 * Runs a one-time, three-page tutorial overlay before play starts. Awake decides from
 * GameManager.helpShown whether it is needed. FixedUpdate then alternates ShowScreen and
 * HideScreen on fixed-step counters, and OnClick advances pages while the screen is paused. stage
 * indexes both helpImages and HelpTextString, so helpImages needs at least three entries. Reaching
 * stage 3 clears preGame, unpauses, and lets the object switch itself off.
 */
using UnityEngine;

public class HelpScreen : MonoBehaviour {

	public UILabel helpText;
	public GameObject[] hud;
	public GameObject[] helpImages;
	bool shouldShowHelp;
	int timer;
	int timerMax;
	int stage;
	bool onScreen;
	public Camera UICam;
	Vector3 screenBounds;
	Vector3 originalPos;
	bool screenPaused;
	void Awake() {
		// Only a HelpScreen that wakes while helpShown is false runs the tutorial; any later one
		// turns itself off and leaves preGame false.
		if(!GameManager.helpShown) {
			GameManager.preGame = true;
			shouldShowHelp = true;
			GameManager.helpShown = true;
		}
		else {
			gameObject.SetActive(false);
			GameManager.preGame = false;
		}
	}

	void FixedUpdate() {
		if(!shouldShowHelp) {
			gameObject.SetActive(false);
			return;
		}
		timer++;
		// While hidden, the next page appears after 120 fixed steps; once shown, HideScreen scales
		// it to zero 10 steps later, so timed pages recur every 130 steps unless a click advances
		// first.
		if(!onScreen) {
			timerMax = 120;
			if(timer >= timerMax) {
				timer = 0;
				ShowScreen();
			}
		}
		else {
			timerMax = 10;
			if(timer >= timerMax) {
				timer = 0;
				HideScreen();
			}
		}
	}
	void ShowScreen () {
		// At stage 0 the else branch below also runs, so the first page is filled in right after
		// pausing.
		if(stage == 0) {
			onScreen = true;
			PauseScreen();
			iTween.ScaleTo (gameObject, iTween.Hash("scale", new Vector3 (1f, 1f, 1f), "time", 1f, "ignoretimescale", true, "islocal", true));
		}
		if(stage == 3) {
			shouldShowHelp = false;
			GameManager.preGame = false;
			UnpauseScreen();
		}
		else {
			foreach(GameObject h in helpImages) {
				h.SetActive(false);
			}
			helpImages[stage].SetActive(true);
			helpText.text = HelpTextString();
			stage++;
		}
	}
	void PauseScreen() {
		GameManager.SetPaused(true);
		screenPaused = true;
		foreach(GameObject h in hud) {
			h.SetActive(false);
		}
	}
	void UnpauseScreen() {
		GameManager.SetPaused(false);
		screenPaused = false;
		foreach(GameObject h in hud) {
			h.SetActive(true);
		}
	}
	void OnClick() {
		if(screenPaused) {
			ShowScreen();
		}
	}
	void HideScreen () {
		onScreen = false;
		iTween.ScaleTo (gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "islocal", true));
	}
	string HelpTextString() {
		string helpText = string.Empty;
		switch(stage) {
		case 0:
			helpText = "CONTROL YOUR SHIP BY\nSWIPING ACROSS THE SCREEN. DOUBLE\nTAP TO FLIP 180 DEGREES.";
			break;
		case 1:
			helpText = "WEAPONS ARE AUTOMATIC.\nPOSITION THE AIMING RETICLE OVER AN ENEMY\nTO DESTROY THEM.";
			break;
		case 2:
			helpText = "PROTECT THE DRONES AS LONG AS POSSIBLE.\nIF A DRONE'S HEALTH IS DEPLETED\nYOUR MISSION IS OVER.";
			break;
		default:
			helpText = "Stage: " + stage;
			break;
		}
		return helpText;
	}
}
