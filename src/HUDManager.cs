/*
 * Mirrors GameManager's static state onto the HUD by keeping private copies and updating labels
 * only when a value changes. It also runs the countdown between waves: FixedUpdate counts down
 * about five seconds and then calls GameManager.startNextWave. When betweenWaves turns true, it
 * shows the wave results and adds the wave-complete bonus to the score. The radiation warning, the
 * highscore callouts and the health bar animation use the same change detection.
 */
using UnityEngine;

public class HUDManager : MonoBehaviour {
	
	/// <summary>
	/// The copies start at 0, so the first Update that sees a nonzero value refreshes its label.
	/// </summary>
	private int score = 0;
	private int health = 0;
	private int wave = 0;
	
	private bool betweenWaves;
	private bool preGame;
	
	public UILabel waveLabel;
	public UILabel scoreLabel;
	public UILabel gameOverLabel;
	
	public UILabel waveStartTimerLabel;
	public UIFilledSprite waveStartRadialTimer;
	
	public GameObject waveStartTimerObject;
	
	public UIFilledSprite healthBar;
	public HealthMeter healthBarAnimation;

	public GameObject radiationLabel;
	private bool radiationDetected = false;
	
	public UILabel scavsKilledLabel;
	public UILabel healthBonusLabel;
	public UILabel timeBonusLabel;
	public UILabel harvesterHealthBonusLabel;
	public UILabel waveCompleteBonusLabel;
	public GameObject waveResultsPanel;
	public GameObject reticle;
	public GameObject HUD;
	public GameObject boostButton;
	
	/// <summary>
	/// startTimerFloat starts one above startTimer, so truncation shows 5 for the first second.
	/// </summary>
	private int startTimer = 5;
	private float startTimerFloat = 6f;

	public GameObject helpScreen;
	
	private int highscore;
	private bool bestScoreInformed = false;
	
	private int bestKillCount;
	private bool bestKillInformed = false;

	private AudioSource audioSource;

	public GameObject[] waveResultsItems;
	private int waveResultsItemsShown = 0;

	public GameObject harvesterInfoPanel;

	public Camera UICam;

	private Vector3 waveResultsOriginalPos;

	// Use this for initialization
	private void Awake () {
	
		radiationLabel.SetActive(false);
	}
	
	void Start () {

		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;

		waveResultsPanel.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		waveResultsPanel.SetActive(false);
		
		healthBarAnimation = healthBar.GetComponent<HealthMeter>();

		PositionBoostButton();

		highscore = PlayerPrefs.GetInt("score");
		bestKillCount = PlayerPrefs.GetInt("enemiesKilled");
	}

	private void PositionBoostButton(){
		// Screen point zero is the bottom-left corner, so the button sits 60 units in from that
		// corner in UI-camera space.
		Vector3 position = UICam.ScreenToWorldPoint(Vector3.zero);
		position.x += 60;
		position.y += 60;
		position.z = 0;

		boostButton.transform.position = position;
	}
	
	// Update is called once per frame
	void Update () {

		// The looping sound starts only on entry to a radiation zone and stops on exit.
		if(radiationDetected != GameManager.radiationDetected){
			radiationDetected = GameManager.radiationDetected;
			if(radiationDetected){
				AudioManager.PlaySFX(GameManager.audioManager.radiationZone, GameManager.audioManager.radiationZoneVolume, audioSource, true);
				radiationLabel.SetActive(true);
			} else {
				AudioManager.StopSFX(audioSource);
				radiationLabel.SetActive(false);
			}
		}

		if(GameManager.gameOver){
			if(helpScreen.activeSelf){
				helpScreen.SetActive(false);
			}

			AudioManager.StopSFX(audioSource);
			GameManager.radiationDetected = false;
			radiationLabel.SetActive(false);
			HUD.SetActive(false);
			reticle.SetActive(false);
		} 
		
		if(GameManager.preGame){
			return;
		}
		
		// The local copy starts false while GameManager sets betweenWaves to true at startup, so
		// the first Update opens the countdown. ShowEndOfWaveScreen skips the results on wave 1.
		if(betweenWaves != GameManager.betweenWaves){
			betweenWaves = GameManager.betweenWaves;
			if(betweenWaves){
				ShowEndOfWaveScreen();	
			} else {
				waveStartTimerObject.SetActive(false);
				startTimerFloat = 6;
				startTimer = 5;
				waveStartTimerLabel.text = startTimer.ToString();
				
				// Shrinks the results panel, and HideResults deactivates it once the tween ends.
				iTween.ScaleTo(waveResultsPanel, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 1f, "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "HideResults"));

				harvesterInfoPanel.SetActive(true);
			}
		}
		
		if(score != GameManager.score){
			score = GameManager.score;
			scoreLabel.text = "" + score.ToString("#,##0");

			// Each callout fires at most once per run, and never when there is no stored best,
			// since a missing best reads as 0.
			if(!bestScoreInformed){
				if(score > highscore){
					if(highscore != 0){

						bestScoreInformed = true;

						GameManager.callOutManager.createCallOut("NEW HIGHSCORE", GameManager.audioManager.blip, GameManager.audioManager.blipVolume);
					}
				}
			}

			if(!bestKillInformed){
				if(GameManager.enemiesKilled > bestKillCount){
					if(bestKillCount != 0){
						
						bestKillInformed = true;
						
						GameManager.callOutManager.createCallOut("NEW BEST KILL COUNT", GameManager.audioManager.blip, GameManager.audioManager.blipVolume);
					}
				}
			}
		}
		
		if(wave != GameManager.wave){
			wave = GameManager.wave;
			waveLabel.text = "" + wave;
		}
		
		if(health != GameManager.health){
			health = GameManager.health;
			// Health runs from 0 to 100, so for example 75 gives a fill of 0.75. Any change that
			// does not land on 100 plays the animation.
			healthBar.fillAmount = (float)health / 100;
			
			if(health != 100){
				healthBarAnimation.Animate();
			}
		}
	}
	
	void FixedUpdate () {

		if(GameManager.preGame){
			return;
		}
		
		if(betweenWaves){
			// Inside FixedUpdate, Time.deltaTime is the fixed step. The radial fill is full at 6
			// and empty at 1, and startTimer reaches 0 once the float drops below 1, about 5 s in.
			// startNextWave then clears GameManager.betweenWaves, and Update resets the countdown.
			startTimerFloat -= Time.deltaTime;
			if(startTimer != (int)startTimerFloat){
				startTimer = (int)startTimerFloat;
				waveStartTimerLabel.text = "" + startTimer;
			}
			waveStartRadialTimer.fillAmount = (startTimerFloat - 1) / 5f;
			
			if(startTimer <= 0){
				GameManager.startNextWave();
			}
		}
	}

	public void HideResults(){
		waveResultsPanel.SetActive(false);
	}
	
	private void ShowEndOfWaveScreen(){

		harvesterInfoPanel.SetActive(false);

		waveStartTimerObject.SetActive(true);
		
		if(GameManager.wave > 1){

			// For example, a remaining timeBonus of 900 gives 500.
			int timeBonus = (int) (GameManager.timeBonus / 1.8);

			// startNextWave has not yet reset this value, so it still holds the finished wave's
			// kills.
			int scavsKilled = GameManager.waveEnemiesKilled;

			int health = GameManager.health;

			int harvesterHealthBonuses = 0;
			foreach(Harvester harvester in GameManager.harvesters){
				if(harvester.hitPoints == 100){
					harvesterHealthBonuses++;
				}
			}

			// For example, 12 kills, 80 health, a time bonus of 500 and two harvesters at 100 hit
			// points give (12 + 80 + 500) × 3 = 1776.
			int waveCompleteBonus = (scavsKilled + health + timeBonus) * (1 + harvesterHealthBonuses);

			waveResultsPanel.SetActive(true);
			scavsKilledLabel.text = "" + scavsKilled;
			healthBonusLabel.text = "" + health;
			timeBonusLabel.text = "" + timeBonus.ToString("#,##0");
			harvesterHealthBonusLabel.text = "" + harvesterHealthBonuses;
			waveCompleteBonusLabel.text = "" + waveCompleteBonus.ToString("#,##0");

			GameManager.score += waveCompleteBonus;

			iTween.ScaleTo(waveResultsPanel, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 1f, "islocal", true));

		}
	}
}
