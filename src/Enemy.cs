using UnityEngine;

/// <summary>
/// Ground trooper: iTween moves an invisible puppeteer at height 200 toward the harvester, and the
/// model is dropped onto the ground below it.
/// </summary>
public class Enemy :MonoBehaviour {

	//the harvester that this enemy is attacking
	public Harvester harvesterAttacking;

	private bool addedToHarvester;
	//used to mark the enemy for destruction( when the player shoots the enemy)
	public bool markedForDestroy;
	int destroyTimer;
	int destroyTimerMax = 15;
	//the enemy renderer, ie the model renderer
	public Renderer objRenderer;
	//the explosion particle system, must be set in the editor
	public GameObject explosion;
	//the bullet object to be instantiated and fired from the enemy, must be set in the editor
	public GameObject bullet;
	//the distance where the enemy stops and starts firing
	public float firingDistance;
	//distance where the enemy can first see the player to start running
	public float viewingDistance;
	//the speed for the enemy
	public float runSpeed;
	//the time the enemy has to wait between bullets
	public int gunTimer;
	//this is a timer that will be used to see if the player is in front of the enemy. after a set time
	//if player is in front for a specific time, the enemy will fire
	public int planeInViewTime;
	public int gunTimerMax = 30;
	public int planeInViewTimeMax = 60;

	//how many bullets have been fired since the player has came into firing distance
	int bulletsFired;

	public Animation acitveAnimation;

	//the enemy will have a puppeteer object that will simply be one unit tall to navigate the map, increasing the speed of the enemy
	//increases its navigation. He will have an unavoidable path
	public GameObject puppeteer;
	//where he is on the map
	private GameObject mapIndicator;

	//the spawning point of the enemy. Where he returns to after he is done attacking the harvester
	private Vector3 spawnPoint;
	//to count how many tims enemy has updated. Only updates every 2 calls to save performance
	int updateTimer;
	//if the enemy is currently running away after the game is over
	bool runningAway;
	private Vector3 puppeteerHarvesterPos;

	private bool animating;
	//the point the gun fires from
	public Transform gun;

	private AudioSource audioSource;

	private int hitPoints;
	
	/// <summary>
	/// Call only after harvesterAttacking, runSpeed and acitveAnimation are set. bulletsFired
	/// starts at 1 so nothing fires until the plane has been in view long enough.
	/// </summary>
	public void SetUpEnemy(){
		bulletsFired = 1;
		puppeteer = new GameObject("EnemyPuppeteer");
		//make sure the puppeteer stays above the ground so it does not collide with terrain while he is moving
		puppeteer.transform.position = new Vector3(transform.position.x,200,transform.position.z);
		puppeteerHarvesterPos = new Vector3(harvesterAttacking.transform.position.x,200,harvesterAttacking.transform.position.z);

		iTween.MoveTo(puppeteer,iTween.Hash("position",puppeteerHarvesterPos,"easetype",iTween.EaseType.linear,"speed",runSpeed));
		mapIndicator = (GameObject)Instantiate(GameManager.mapManager.indicatorEnemy);
		mapIndicator.transform.parent = GameManager.map.transform;
		audioSource = this.gameObject.AddComponent<AudioSource>();


		// The spawn point is the puppeteer's start at height 200; RunAway lowers its y before
		// LookAt.
		spawnPoint = puppeteer.transform.position;
		acitveAnimation.wrapMode = WrapMode.Loop;
	}

	void Update () {
		//if the game is over then have the enemy run away
		if(GameManager.gameOver){
			// RunAway steps updateTimer itself, so nothing below runs once the game is over.
			RunAway ();
			return;
		}else{
			//distance between the puppeteer( the distance for ground navigation) and the harvester
			float distance = Vector3.Distance(puppeteer.transform.position,puppeteerHarvesterPos);

			//if the enemy is not attacking a harvester and the enemy is closer then 10.0f from the harvester
			//it will attack the harvester(the enemy stops stop moving(ITween) and adds its self to the harvester
			//element in its script
			if(!addedToHarvester && distance < 10.0f){
				// Within 10 units the puppeteer stops and the enemy registers with the harvester
				// once; after that it no longer fires or switches the run animation.
				iTween.Stop(puppeteer);
				harvesterAttacking.AddAttackingEnemy(this);
				addedToHarvester = true;

				if(animating){
					animating = false;
					acitveAnimation.Stop();
				}
			}
		
			//only update the enemy position( the enemys ground position and rotation) very 2nd update call
			//this is done to save performance
			if(updateTimer == 0){
				//create the raycast to test for terrain
				RaycastHit hit = new RaycastHit();
				// The ray hits only layer 16, up to 500 units down; a miss or a non-Ground hit
				// leaves the position unchanged.
				int layerMask = 1 << 16;
				//set the x and y position to the puppeteer (navigation) and sets their y position to the
				//terrain hit height
				if(Physics.Raycast(puppeteer.transform.position,Vector3.down,out hit, 500, layerMask))
					if(hit.collider.gameObject.tag == "Ground" ){
						transform.position = hit.point;
					}
				
				MapManager.placeOnMap(mapIndicator,this.transform.position);
			}
		}

		//only check the plane firing distance if the enemy is not already attacking a harvester and
		//the plane has been in its target system for an certain amount of time(on the 2nd call to update)
		if(!addedToHarvester){
			// updateTimer is 0 or 1 here, so firing is checked every other frame and ship distance
			// on the frames between.
			if(updateTimer == 2 || updateTimer == 0){
				CheckFiring();
			}
		}

		//check distance from ship to turn on the militia animation
		if(updateTimer == 1){
			CheckDistanceFromShip();
		}

		//More code for the update cycle ( update every 2 calls to Update()
		updateTimer++;
		// Two-frame cycle: 0 places the model and checks firing, 1 checks distance to the ship.
		if(updateTimer == 2){
			updateTimer = 0;
		}
	}

	/// <summary>
	/// Runs every frame once the game is over; the retreat move is set up only on the first call.
	/// </summary>
	void RunAway(){
		if(!runningAway){
			//if not already leaving, set the parameters to run away
			runningAway = true;
			// The retreat uses a fixed speed of 10, whatever runSpeed is.
			iTween.MoveTo(puppeteer,iTween.Hash("position",spawnPoint,"easetype",iTween.EaseType.linear,"speed",10.0f));

			//set the spawn point to a new object without the setting
			//so we can look at the where the enemy will go which is back behind him at his spawn
			//if we look at where the enemys puppeteer will end, he will not be back at his initial y pos and
			//will look at him from a side angle
			spawnPoint.y = transform.position.y;
			this.transform.LookAt(spawnPoint);
		}
		if(!animating){
			animating = true;
			acitveAnimation.Play();
		}
		//update his map postion which will be attached to the puppeteer
		if(updateTimer == 0){
			RaycastHit hit = new RaycastHit();
			int layerMask = 1 << 16;

			if(Physics.Raycast(puppeteer.transform.position,Vector3.down,out hit, 500, layerMask))
				if(hit.collider.gameObject.tag == "Ground" ){
					transform.position = hit.point;
				}
			
			MapManager.placeOnMap(mapIndicator,this.transform.position);
		}
		updateTimer++;
		if(updateTimer == 2){
			updateTimer = 0;
		}
	}

	/// <summary>
	/// Dies 15 physics steps after being marked. Clearing the flag first stops later steps in the
	/// same frame from scoring it twice.
	/// </summary>
	void FixedUpdate () {
		if(markedForDestroy){
			destroyTimer++;
			if(destroyTimer >= destroyTimerMax){
				DestroyEnemy();
			}
		}
	}

	/// <summary>
	/// Each kill adds 100 to the score and 1 to both kill counters.
	/// </summary>
	private void DestroyEnemy(){
		markedForDestroy = false;
		GameManager.score += 100;
		GameManager.waveEnemiesKilled++;
		GameManager.enemiesKilled++;

		Destroy(mapIndicator);
		Destroy(this.puppeteer);
		harvesterAttacking.RemoveAttackingEnemy(this);

		// One shared explosion is moved here, so kills close together reuse the same system.
		GameManager.enemyExplosion.transform.position = this.transform.position;
		GameManager.enemyExplosion.Play();

		Destroy(this.gameObject);
	}
	//function to check the enemys distance from the ship
	void CheckDistanceFromShip(){
		//dont update to add running( if the enemy is already running to harvester)
		if(addedToHarvester){
			return;
		}
		//make sure the enemy is in running distance from the ship, what is the viewing distance
		if(Vector3.Distance(transform.position,PlaneController.position) < viewingDistance){
			if(!animating){
				animating = true;
				acitveAnimation.Play();
			}
		}else{
			if(animating){
				animating = false;
				acitveAnimation.Stop();
			}
		}
	}

	//check the firing distance for the enemy, also counts how long the enemy has the player in view
	//to determine if the enemy is allowed to fire
	void CheckFiring(){
		// The angle is taken on the ground plane, ignoring height; up to 75 degrees from facing
		// counts as in view.
		Vector2 x = new Vector2(transform.position.x,transform.position.z);
		Vector2 y = new Vector2(PlaneController.position.x,PlaneController.position.z);
		Vector2 difference = y - x;

		Vector2 forwards = new Vector2(transform.forward.x,transform.forward.z);
	

		float angle = Vector2.Angle(difference, forwards);

		// Only consecutive checks count; looking away resets it. At one check per two frames, the
		// default 60 is about 120 frames.
		if(angle < 75.0f){
			planeInViewTime++;
		}else{
			planeInViewTime = 0;
		}
		//if the time is passed, set bullets fired to 0 so we can start firing
		if(planeInViewTime >= planeInViewTimeMax && Vector3.Distance(transform.position,PlaneController.position) < firingDistance){
			bulletsFired = 0;
		}

		//only fire while fewer than one bullet has been fired
		if(bulletsFired < 1){
			//check if the are waited the gunTimer in this function
			if(gunTimer >= gunTimerMax){
				//reset the timer to fire
				gunTimer = 0;
				GameObject bulletObj = (GameObject)Instantiate(bullet);
				bulletObj.transform.position = gun.position;
				//rotate the bullet towards the targetForEnemies
				bulletObj.transform.LookAt(PlaneController.targetForEnemies.position);
				GameManager.enemyFiringExplosion.transform.position = gun.position;
				GameManager.enemyFiringExplosion.transform.LookAt(PlaneController.targetForEnemies.position);
				GameManager.enemyFiringExplosion.Play();
				//play the sound when we first start firing
				if(bulletsFired == 0){
					AudioManager.PlaySFX(GameManager.audioManager.enemyFire,GameManager.audioManager.enemyFireVolume,audioSource,false);
				}

				//add to bullets fired
				bulletsFired++;
			}

			//add one to the gunTimer
			gunTimer ++;
		}
	}

}
