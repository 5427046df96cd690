/*
 * Handles the in-game UI buttons through one component whose public flags pick the behaviour, so a
 * single instance can act as any mix of them. Start writes each flagged button's label from
 * GameManager settings. OnClick runs the branch of every set flag in declaration order, and
 * OnPress drives the boost button's held state. Settings live in GameManager fields and some are
 * saved to PlayerPrefs. Scene changes go through LoaderScene, with Loader.sceneToLoad naming the
 * target.
 */
using UnityEngine;

public class InGameButton : MonoBehaviour {

	public bool replayButton;
	public bool mainMenuButton;
	public bool pauseButton;
	public bool resumeButton;
	public bool controlsButton;
	public bool sensitivityButtonUp;
	public bool sensitivityButtonDown;
	public bool turnSpeedButton;
	public bool planeSpeedButton;
	public bool hugLandButton;
	public bool emailButton;
	public bool gameCenterButton;
	public bool viewTrailerButton;
	public bool facebookButton;
	public bool twitterButton;
	public bool shareButton;
	public bool closeShareButton;
	public bool boostButton;
	public bool helpButton;
	public bool closeHelpButton;
	public GameObject objectToDeactivate;
	public GameObject objectToActivate;
	public GameObject indicator;
	public GameObject sharePopup;
	public UILabel buttonLabel;
	bool playerAuthenticated;
 	void Start () {
		if(controlsButton) {
			if(GameManager.controlsType == 0) {
				buttonLabel.text = "Controls: No Spring";
			}
			else {
				buttonLabel.text = "Controls: Spring";
			}
		}
		if(sensitivityButtonUp) {
			GameManager.sensitivity = PlayerPrefs.GetInt("sensitivity");
			// GetInt yields 0 for a missing key, and 0 lies outside the 1–10 range the click
			// handlers keep, so it is read as unset and replaced by a saved default of 5.
			if(GameManager.sensitivity == 0) {
				GameManager.sensitivity = 5;
				PlayerPrefs.SetInt("sensitivity", GameManager.sensitivity);
			}
			buttonLabel.text = string.Empty + GameManager.sensitivity;
			// The slider indicator's x is -270 + 40 × sensitivity: 1 gives -230, 5 gives -70, 10
			// gives 130.
			indicator.transform.localPosition = new Vector3((-270 + (40*GameManager.sensitivity)), 0, 0);
		}
		if(turnSpeedButton) {
			buttonLabel.text = "Turn Speed: " + GameManager.turnSpeed;
		}
		if(planeSpeedButton) {
			buttonLabel.text = "Plane Speed: " + GameManager.planeSpeed;
		}
		if(hugLandButton) {
			if(!GameManager.hugLand) {
				buttonLabel.text = "Hug Land: NO";
			}
			else {
				buttonLabel.text = "Hug Land: YES";
			}
		}
	}
	public void OnClick() {
		if(replayButton) {
			GameManager.gameOver = false;
			// Replay goes through LoaderScene with the current level as its target.
			Loader.sceneToLoad = Application.loadedLevelName;
			Loader.timerMax = 120;
			Application.LoadLevel("LoaderScene");
			AppControllerBinding.Flurry_trackEvent("Button Press: InGameReplayButton");
		}
		if(mainMenuButton) {
			GameManager.gameOver = false;
			Loader.sceneToLoad = "MenuScene";
			Loader.timerMax = 120;
			Application.LoadLevel("LoaderScene");
			AppControllerBinding.Flurry_trackEvent("Button Press: InGameMainMenuButton");
		}
		if(controlsButton) {
			// controlsType flips between 0 and 1 and, unlike Hug Land, is not written to
			// PlayerPrefs here.
			if(GameManager.controlsType == 0) {
				GameManager.controlsType = 1;
				buttonLabel.text = "Controls: Spring";
			}
			else {
				GameManager.controlsType = 0;
				buttonLabel.text = "Controls: No Spring";
			}
		}
		if(resumeButton) {
			GameManager.SetPaused(false);
			objectToDeactivate.SetActive(false);
			objectToActivate.SetActive(true);
			// Resuming is where sensitivity, turn speed and plane speed are written to
			// PlayerPrefs; the speed buttons below change only GameManager.
			PlayerPrefs.SetInt("sensitivity", GameManager.sensitivity);
			PlayerPrefs.SetFloat("turnSpeed", GameManager.turnSpeed);
			PlayerPrefs.SetFloat("planeSpeed", GameManager.planeSpeed);
			AppControllerBinding.Flurry_trackEvent("Button Press: ResumeButton");
			AppControllerBinding.Flurry_trackEvent("Sensitivity set to: " + GameManager.sensitivity);
		}
		if(pauseButton) {
			AppControllerBinding.Flurry_trackEvent("Button Press: PauseButton");
			GameManager.SetPaused(true);
			objectToActivate.SetActive(true);
			objectToDeactivate.SetActive(false);
		}
		if(sensitivityButtonUp) {
			// Sensitivity stays within 1–10: up stops at 10, down stops at 1, and both save at
			// once.
			if(GameManager.sensitivity < 10) {
				GameManager.sensitivity++;
			}
			
			buttonLabel.text = string.Empty + GameManager.sensitivity;
			indicator.transform.localPosition = new Vector3((-270 + (40*GameManager.sensitivity)), 0, 0);
			PlayerPrefs.SetInt("sensitivity", GameManager.sensitivity);
		}
		if(sensitivityButtonDown) {
			if(GameManager.sensitivity > 1) {
				GameManager.sensitivity--;
			}
			buttonLabel.text = string.Empty + GameManager.sensitivity;
			indicator.transform.localPosition = new Vector3((-270 + (40*GameManager.sensitivity)), 0, 0);
			PlayerPrefs.SetInt("sensitivity", GameManager.sensitivity);
		}
		if(planeSpeedButton) {
			GameManager.planeSpeed += 10;
			// Plane speed steps by 10 and wraps past 200 back to 100, e.g. 200 → 210 → 100.
			if(GameManager.planeSpeed > 200) {
				GameManager.planeSpeed = 100;
			}
			buttonLabel.text = "Plane Speed: " + GameManager.planeSpeed;
		}
		if(turnSpeedButton) {
			GameManager.turnSpeed += 10;
			// Turn speed wraps the same way past 100 to 50, e.g. 100 → 110 → 50.
			if(GameManager.turnSpeed > 100) {
				GameManager.turnSpeed = 50;
			}
			buttonLabel.text = "Turn Speed: " + GameManager.turnSpeed;
		}
		if(hugLandButton) {
			// Hug Land is saved as 1 or 0 in PlayerPrefs on every toggle.
			if(!GameManager.hugLand) {
				GameManager.hugLand = true;
				PlayerPrefs.SetInt("hugLand", 1);
				buttonLabel.text = "Hug Land: YES";
			}
			else {
				GameManager.hugLand = false;
				PlayerPrefs.SetInt("hugLand", 0);
				buttonLabel.text = "Hug Land: NO";
			}
		}
		if(emailButton) {
			Debug.Log("email button pressed");
			// The mailto URL has no recipient; subject and body are already percent-encoded, and
			// only GameManager.score is inserted as is.
			string email = string.Empty;
			string emailSubject = "Save%20the%20Drones";
			string emailBody = "I%20just%20scored%20"+GameManager.score+"%20points%20playing%20Drone%20Defender%2C%20the%20official%20mobile%20game%20for%20the%20movie%20%22Starward%22%20starring%20Alex%20Sample%2E%20Download%20the%20free%20app%20on%20iTunes%20or%20Google%20Play%20here%3A%20%20www%2Estarwardmovie%2Eexample%2E";
			Application.OpenURL("mailto:"+email+"?subject="+emailSubject+"&body="+emailBody);
			AppControllerBinding.Flurry_trackEvent("Button Press: EmailButton");
		}
		if(gameCenterButton) {
			Social.ShowLeaderboardUI();
    	}
		if(viewTrailerButton) {
			Application.OpenURL("http://www.youtube.com/user/StarwardMovieTrailers?feature=watch");
		}
		if(facebookButton) {
			Singleton<SocialManager>.Instance.PostScoreToFacebook();
		}
		if(twitterButton) {
			Singleton<TwitterPostManager>.Instance.PostScoreToTwitter();
		}
		if(shareButton) {
			// The share popup slides to local y -768 when opened and back to -1250 when closed,
			// keeping its x and z; ignoretimescale lets the move run on unscaled time.
			iTween.MoveTo (sharePopup, iTween.Hash("position", new Vector3(sharePopup.transform.localPosition.x, -768, sharePopup.transform.localPosition.z), "time", 1f, "ignoretimescale", true, "islocal", true));
		}
		if(closeShareButton) {
			iTween.MoveTo (sharePopup, iTween.Hash("position", new Vector3(sharePopup.transform.localPosition.x, -1250, sharePopup.transform.localPosition.z), "time", 1f, "ignoretimescale", true, "islocal", true));
		}
		if(helpButton) {
			AppControllerBinding.Flurry_trackEvent("Button Press: HelpButton");
			// Help and close-help only swap objectToActivate and objectToDeactivate, and unlike
			// pause they leave the paused state unchanged.
			objectToActivate.SetActive(true);
			objectToDeactivate.SetActive(false);
		}

		if(closeHelpButton) {
			objectToActivate.SetActive(true);
			objectToDeactivate.SetActive(false);
		}
	}
	void OnPress(bool isDown) {
		// boostPressed mirrors the press: true while held, false on release.
		if(boostButton) {
			if(isDown) {
				GameManager.boostPressed = true;
			}
			else {
				GameManager.boostPressed = false;
			}
		}
	}
}
