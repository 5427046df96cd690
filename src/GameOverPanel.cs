/*
 * Shows the end-of-run results once GameManager.showGameOverScreen is raised, after a delay of
 * timerMax physics steps. It fills the labels for this run, raises the stored bests in PlayerPrefs
 * where the run beat them, and shows those bests with the mission-over message. It then opens the
 * panel through MenuPanel and logs an analytics event. Clearing the flag and setting
 * gameOverPanelOpen keeps this to a single pass.
 */
using UnityEngine;

public class GameOverPanel : MonoBehaviour {
	
	public GameObject content;
	public GameObject reticle;
	public GameObject gameCenterButton;
	public GameObject HUD;
	public UILabel scoreLabel;
	public UILabel waveLabel;
	public UILabel enemiesKilled;

	public UILabel scoreLabelBest;
	public UILabel waveLabelBest;
	public UILabel enemiesKilledBest;
	
	public UILabel missionOverMessage;
	
	private bool gameOverPanelOpen = false;
	
	private int timer;
	private int timerMax = 60;

	private void Awake(){
		
		// The Game Center button appears only if authentication had already succeeded when this
		// panel woke.
		if(GameManager.gameCenterAuthenticated){
			gameCenterButton.SetActive(true);
		}
	}
	
	void FixedUpdate () {
		if(GameManager.showGameOverScreen){
			// Sixty steps is 1.2 s at Unity's default 0.02 s fixed step.
			timer++;
			if(timer < timerMax){
				return;
			}

			if(!gameOverPanelOpen){

				GameManager.showGameOverScreen = false;
				gameOverPanelOpen = true;
				content.SetActive(true);
				scoreLabel.text = "" + GameManager.score.ToString("#,##0");
				waveLabel.text = "" + GameManager.wave.ToString("#,##0");
				enemiesKilled.text = "" + GameManager.enemiesKilled.ToString("#,##0");

				// A missing key reads as 0, so any positive result is stored on the first run.
				if(GameManager.score > PlayerPrefs.GetInt("score")){
					PlayerPrefs.SetInt("score", GameManager.score);
				}

				if(GameManager.wave > PlayerPrefs.GetInt("wave")){
					PlayerPrefs.SetInt("wave", GameManager.wave);
				}

				if(GameManager.enemiesKilled > PlayerPrefs.GetInt("enemiesKilled")){
					PlayerPrefs.SetInt("enemiesKilled", GameManager.enemiesKilled);
				}

				// The bests are read back after the update, so they include this run.
				scoreLabelBest.text = "" + PlayerPrefs.GetInt("score").ToString("#,##0");
				waveLabelBest.text = "" + PlayerPrefs.GetInt("wave").ToString("#,##0");
				enemiesKilledBest.text = "" + PlayerPrefs.GetInt("enemiesKilled").ToString("#,##0");

				missionOverMessage.text = GameManager.missionOverMessage;

				content.GetComponent<MenuPanel>().ShowPanel();

				AppControllerBinding.Flurry_trackEvent("GameOver. Wave: " + GameManager.wave);
	
			}
		}
	}

	/// <summary>
	/// Works on day-of-year values. For example, an install on day 360 checked on day 3 gives -357
	/// and shows no prompt. After a prompt, today's day is stored so that the next one needs
	/// another 5 days.
	/// </summary>
	private void ShowRateThisApp(){

		int dayInstalled = PlayerPrefs.GetInt("dayInstalled");
		int Today = System.DateTime.Now.DayOfYear;
		int daysSinceInstallation = Today - dayInstalled;

		if(daysSinceInstallation >= 5){
			Debug.Log("Days since install: " + daysSinceInstallation);
			AppControllerBinding.Show_rate_app();
			PlayerPrefs.SetInt("dayInstalled", Today);
		}
	}

	/// <summary>
	/// The callback only logs whether the report succeeded.
	/// </summary>
	void ReportScore (long score, string leaderboardID) {
		Debug.Log ("Reporting score " + score + " on leaderboard " + leaderboardID);
		Social.ReportScore (score, leaderboardID, success => {
			Debug.Log(success ? "Reported score successfully" : "Failed to report score");
		});
	}
}
