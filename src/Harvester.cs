/*
 * Flies a drone in along a randomly picked unused path once its assigned wave starts. When it
 * lands, it becomes a crashed target with an on-screen hit-point label and a map indicator, and
 * registers itself in GameManager.harvesters. While a wave runs, each fixed step spawns enemies on
 * a timer around the chosen path. It loses hit points according to how many enemies have
 * registered through AddAttackingEnemy, and heals slowly when left alone. At zero hit points it
 * starts game over and a camera fly-through, and FlyThroughComplete then arms a short countdown
 * after which the drone explodes and the game over screen is requested.
 */
using UnityEngine;
using System.Collections.Generic;

public class Harvester : MonoBehaviour {
	//-- variables set in editor
		public GameObject enemy;
		public GameObject enemyLowRes;
		public GameObject hitPointsLabelObject;
		public GameObject droneModel;
		public UILabel hitPointsLabel;
		public PathEditor[] flightPaths;
		/// <summary>
		/// Starting at 210 of 240 means the first enemy spawns 30 fixed steps after a wave starts
		/// rather than a full interval later.
		/// </summary>
		int spawnEnemyTimer = 210;
		int spawnEnemyTimerMax = 240;
		/// <summary>
		/// Index into flightPaths chosen by FlyIn; SpawnEnemy reuses it, so enemies appear at this
		/// drone's path spawn points.
		/// </summary>
		int pathToUse;
		/// <summary>
		/// Set true only by SetupHarvester once the fly-in finishes; FixedUpdate and Update skip
		/// all gameplay until then.
		/// </summary>
		public bool crashed;
		public int hitPoints;
		public int waveToEnter;
		public int wave;
		public int harvesterNumber;
		Vector3[] spawnPoints;
		/// <summary>
		/// Enemies currently attacking; the count is the damage dealt per attack interval.
		/// </summary>
		List<Enemy> enemiesAttackHarvester = new List<Enemy>();	
		int attackingTimer;
		public int attackingTimerMax;
		GameObject mapIndicator;
		bool attackInProgress;
		GameObject labelPositioner;
		int notBeingAttackedTimer;
		public int notBeingAttackedTimerMax;
		int regainHealthTimer;
		public int regainHealthTimerMax;
		AudioSource audioSource;
		int updateTimer;
		public ParticleSystem fire;
		public GameObject explosion;
		public bool testHarvester;
		int destroyTimer;
		int destroyTimerMax = 30;
		bool markFordestroy;
		public ParticleSystem fireLocal;
		public ParticleSystem fireWorld;
		public bool healthCritical;
	//-- 

		void Start () {
			audioSource = gameObject.GetComponent<AudioSource>();
			labelPositioner = transform.FindChild("LabelPositioner").gameObject;
			GameObject flightPathObject = GameObject.Find("DronePaths");
			// Replaces any editor-assigned paths with every PathEditor found under the DronePaths
			// object.
			flightPaths = flightPathObject.transform.GetComponentsInChildren<PathEditor>();
		}
		void FlyIn(){
			bool pathFound = false;
			// Keeps picking random paths until it finds one not marked used, then marks it so
			// later fly-ins skip it.
			do {
				pathToUse = Random.Range(0, flightPaths.Length);
				if (!flightPaths[pathToUse].pathUsed){
					pathFound = true;
					flightPaths[pathToUse].pathUsed = true;
				}
			} while (!pathFound);
			transform.position = flightPaths[pathToUse].GetNodes()[0];
			// When the 6-second path finishes, iTween calls SetupHarvester by name on this object.
			iTween.MoveTo(gameObject, iTween.Hash("path", flightPaths[pathToUse].GetNodes(), 
				"time", 6f, 
				"easetype", iTween.EaseType.easeInCubic,
				"oncompletetarget", gameObject,
				"oncomplete", "SetupHarvester"));
			AudioManager.PlaySFX(GameManager.audioManager.droneEngine,GameManager.audioManager.droneEngineVolume, audioSource, false);
		}
		public void FlyThroughComplete(){
			// FixedUpdate then counts destroyTimerMax steps before the explosion and game over
			// screen.
			markFordestroy = true;
		}
		public void SetupHarvester(){
			//screen shake
				iTween.ShakeRotation(CameraFollow.shakeTransform, iTween.Hash("amount", new Vector3(1f, 1f, 1f), 
					"time", 1f, "space", Space.World));
			//label
				hitPointsLabelObject = (GameObject)Instantiate (hitPointsLabelObject);
				hitPointsLabelObject.transform.parent = GameManager.harvesterInfoPanel.transform;
				hitPointsLabel = hitPointsLabelObject.GetComponent<UILabel>();
				hitPointsLabel.text = "D " + harvesterNumber + "\n" + hitPoints;
				hitPointsLabel.GetComponent<WorldToScreenLabel>().worldObject = labelPositioner;
			//map indicator
				mapIndicator = (GameObject)Instantiate (GameManager.mapManager.indicatorHarvester);
				mapIndicator.transform.parent = GameManager.map.transform;
				// The attack marker stays hidden until UpdateAttack sees attackers.
				mapIndicator.GetComponent<HarvesterIndicator>().attackInProgress.gameObject.SetActive(false);
				MapManager.placeOnMap(mapIndicator, transform.position);
			//variables + 
				crashed = true;
				GameManager.harvesters.Add(this);
			//call out
				GameManager.callOutManager.createCallOut("DRONE " + harvesterNumber + " CRASHED", GameManager.audioManager.droneUnderAttack, 0f);
			//sound	
				AudioManager.PlaySFX(GameManager.audioManager.droneCrash,GameManager.audioManager.droneCrashVolume, audioSource, false);

			//fire
				if (GameManager.oldDevice){
					fireWorld.gameObject.SetActive(false);
				} else {
					fireLocal.gameObject.SetActive(true);
					fireWorld.loop = false;
				}
		}
		void FixedUpdate () {
			//destroy the drone a short while after the game over fly through
				if (GameManager.gameOver && markFordestroy){
					destroyTimer ++;
					if (destroyTimer >= destroyTimerMax){
						GameManager.missionOverMessage = "DRONE DESTROYED BY ENEMY";
						AudioManager.PlaySFX(GameManager.audioManager.droneCrash,GameManager.audioManager.droneCrashVolume, audioSource, false);
						explosion.SetActive(true);
						GameManager.showGameOverScreen = true;
						Destroy (droneModel);
						markFordestroy = false;
					}
				}
				if (GameManager.gameOver || GameManager.paused || GameManager.preGame)
					return;

			// Only a change of wave into waveToEnter launches FlyIn, so the drone flies in once
			// rather than every step.
			if (wave != GameManager.wave){
				wave = GameManager.wave;
				if (wave == waveToEnter)
					FlyIn ();
			}
			if (crashed){
				UpdateLabelActivity();
				if (!GameManager.betweenWaves){
					// After SetGameOver, later steps return early at the gameOver check, so this
					// branch runs once.
					if (hitPoints <= 0){
						GameManager.SetGameOver();
						GameManager.cameraFollow.followPlayer = false;
						GameManager.cameraFollow.GameOverFlyThrough(transform, gameObject, new Vector3(0f, 100f,100f));
					}
					UpdateSpawnTimer();
					UpdateAttack();

					if (testHarvester && Input.GetKeyDown(KeyCode.A)){
						GameManager.SetGameOver();
						GameManager.cameraFollow.followPlayer = false;
						GameManager.cameraFollow.GameOverFlyThrough(transform, gameObject, new Vector3(0f, 100f,100f));
					}
				}
			}
		}
		void UpdateAttack(){
			// Attack interval doubles in waves below 3, e.g. attackingTimerMax 60 gives one damage
			// tick every 120 steps.
			int timeToUse = attackingTimerMax;
			if (GameManager.wave < 3){
				timeToUse = attackingTimerMax * 2;	
			}
			if (enemiesAttackHarvester.Count > 0){
				// Start-of-attack effects run once per attack: indicator on, call-out, label
				// turned red.
				if (!attackInProgress){
					attackInProgress = true;
					mapIndicator.GetComponent<HarvesterIndicator>().attackInProgress.gameObject.SetActive(true);
					GameManager.callOutManager.createCallOut("DRONE " + harvesterNumber + " UNDER ATTACK", GameManager.audioManager.droneUnderAttack, GameManager.audioManager.droneUnderAttackVolume);

					hitPointsLabel.color = Color.red;
				}
				attackingTimer ++;
				if (attackingTimer >= timeToUse){
					attackingTimer = 0;
					// Damage equals the number of attackers, e.g. 3 enemies remove 3 points each
					// interval.
					UpdateHitPoints(-enemiesAttackHarvester.Count);
				}
				// Any attack restarts the quiet period that healing waits for.
				notBeingAttackedTimer = 0;
			} else {
				if (attackInProgress){
					attackInProgress = false;
					mapIndicator.GetComponent<HarvesterIndicator>().attackInProgress.gameObject.SetActive(false);
					hitPointsLabel.color = Color.white;
				}
				notBeingAttackedTimer ++;
				// After notBeingAttackedTimerMax quiet steps, one point returns every
				// regainHealthTimerMax steps; the check below 100 caps healing at 100.
				if (notBeingAttackedTimer >= notBeingAttackedTimerMax){
					regainHealthTimer ++;
					if (regainHealthTimer >= regainHealthTimerMax){
						regainHealthTimer = 0;
						if (hitPoints < 100)
							UpdateHitPoints(1);
					}
				}
			}
		}
		void UpdateHitPoints(int increment){
			hitPoints += increment;
			hitPointsLabel.text = "D " + harvesterNumber + "\n" + hitPoints;
			// Fill treats 100 hit points as full health, e.g. 40 shows 0.4.
			mapIndicator.GetComponent<HarvesterIndicator>().health.fillAmount = hitPoints/100f;
			// The call-out plays only on the first drop to 25 or below; rising above 25 re-arms
			// it.
			if (hitPoints <= 25){
				if (!healthCritical){
					healthCritical = true;
					GameManager.callOutManager.createCallOut("DAMAGE CRITICAL: DRONE " + harvesterNumber, GameManager.audioManager.droneUnderAttack, GameManager.audioManager.droneUnderAttackVolume);
				}
			} else {
				healthCritical = false;
			}
		}
		void UpdateSpawnTimer(){
			spawnEnemyTimer ++;
			if (spawnEnemyTimer >= spawnEnemyTimerMax){
				spawnEnemyTimer = 0;
				SpawnEnemy();
			}
		}
		void Update(){
			updateTimer ++;
			// The map indicator is repositioned only every second frame, and only after landing,
			// since mapIndicator exists only then.
			if (crashed && updateTimer >= 2){
				MapManager.placeOnMap(mapIndicator, transform.position);
				updateTimer = 0;
			}
		}
		void SpawnEnemy(){
				//cap the number of enemies alive to 25, so the player can concentrate on multiple enemies rather than swarms
				if ((GameManager.waveEnemiesReleased - GameManager.waveEnemiesKilled) > 25){
					return;
				}	
				// Once the wave quota is released, this only flags lastEnemySpawned.
				if (GameManager.waveEnemiesReleased < GameManager.waveEnemies){
					int spawnPointToUse = Random.Range(0, flightPaths[pathToUse].enemySpawnPoints.Length);				
					Vector3 spawnPoint = flightPaths[pathToUse].enemySpawnPoints[spawnPointToUse];
					// Casts down from height 200 for up to 500 units on layer 16; only a hit
					// tagged Ground yields an enemy, so misses spawn nothing and leave the
					// released count unchanged.
					spawnPoint.y = 200f;
					RaycastHit pointHit;
					pointHit = new RaycastHit();
					int layerMask = 1 << 16;
					if (Physics.Raycast(spawnPoint, -Vector3.up, out pointHit, 500, layerMask)){
						if (pointHit.collider.gameObject.tag == "Ground"){
							spawnPoint = pointHit.point;
							GameObject newEnemy;
							if (GameManager.oldDevice){
								newEnemy = (GameObject)Instantiate (enemyLowRes);
							} else {
								newEnemy = (GameObject)Instantiate (enemy);
							}
							GameManager.waveEnemiesReleased ++;
							newEnemy.transform.position = spawnPoint;
							// The enemy must know its target harvester before SetUpEnemy runs.
							newEnemy.GetComponent<Enemy>().harvesterAttacking = this;
							newEnemy.GetComponent<Enemy>().SetUpEnemy();
							newEnemy.transform.LookAt(transform);
						}
					}
				} else {
					GameManager.lastEnemySpawned = true;
				}
		}
		public void AddAttackingEnemy(Enemy enemyToAdd){
			enemiesAttackHarvester.Add(enemyToAdd);
		}
		public void RemoveAttackingEnemy(Enemy enemyToRemove){
			enemiesAttackHarvester.Remove(enemyToRemove);
		}
		public void UpdateLabelActivity(){
			// The label is shown only while the drone model is visible to a camera, toggling only
			// on change.
			if (droneModel.renderer.isVisible){
				if(!hitPointsLabel.gameObject.activeSelf)
					hitPointsLabel.gameObject.SetActive(true);
			} else {
				if(hitPointsLabel.gameObject.activeSelf)
					hitPointsLabel.gameObject.SetActive(false);
			}
		}
}
