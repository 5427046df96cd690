/*
 * Flies the player's craft. Each frame Update runs either normal flight or the scripted flip, then
 * publishes the position, the heading and the map marker. Normal flight reads the joystick reticle
 * in CalculateRotation, eases roll and camera pitch, moves the transform along its forward axis by
 * speed, and eases altitude toward the terrain or a fixed height. FlipShip chains iTween value
 * tweens that drive speed, model pitch and model roll through the private callbacks, and
 * FlippingStageThree ends the flip by turning the heading 180 degrees. Results live in static
 * fields so other scripts can read them without a reference, so a second instance would overwrite
 * them.
 */
using UnityEngine;

public class PlaneController : MonoBehaviour {
	
	public Rigidbody planeRigidbody;
	public float drag;
	
	public float accelerationRate = 5f;
	/// <summary>
	/// Rises toward the throttle target but is never lowered in CalculateNormalFlight; speed is
	/// thrust times GameManager.planeSpeed.
	/// </summary>
	private float thrust;
	
	/// <summary>
	/// Eased joystick pitch, written by CalculateRotation and never applied to this transform.
	/// </summary>
	public static float camPitch;
	
	public float pitch;
	public float roll;
	public float yaw;
	
	/// <summary>
	/// smoothingRate eases toward smoothingRateTarget and sets how fast roll, yaw and camPitch
	/// follow the stick.
	/// </summary>
	private float smoothingRateTarget;
	private float smoothingRate;
	
	
	public static float speed;
	public static int speedHUD;
	public static float heading;
	public static float acceleration;
	private float previousSpeed;
	
	private Transform collisionModel;
	
	private float throttleMutiplier = 0.02f;
	
	public float throttle = 10f;

	public float accelerationDueToGravity = 9.8f;
	
	public float minSmoothingRate = 0.5f;
	public float maxSmoothingRate = 500f;
	
	public float minControlSpeedPercent = 25f;
	
	public static Vector3 motion;
	public static Quaternion rot;
	public static Rigidbody rig;

	public GameObject mapPlaneIndicator;
	
	private float targetY;
	
	public static Transform shakeTransform;
	public static Transform targetForEnemies;
	public Transform bulletReceiver;
	public static Vector3 position; 
	
	public GameObject model;
	private float modelPitch;

	private AudioSource audioSource;
	private AudioSource flipShipAudioSource;

	public bool markedForDestory;
	public bool destroyed;
	
	public GameObject[] explosions;
	
	public int showGameOverScreenTimer;
	public int showGameOverScreenTimerMax = 20;
	
	private float enginePitch;
	private float flippingAltitude;
	
	private float modelRoll;
	public Transform innerModel;
	
	private bool flipping;
	
	// Use this for initialization
	void Start () {
		if(GameManager.oldDevice)
			Application.targetFrameRate = 25;
		else
			Application.targetFrameRate = 30;
		
		destroyed = false;
		
		drag = 0f;
		
		// Starts just above minSmoothingRate so the first CalculateRotation falls inside its open
		// (min, max) window.
		smoothingRateTarget = minSmoothingRate + 0.01f;
		
		collisionModel = transform.FindChild("PlaneCollisionModel");
		
		thrust = 1f;
		
		rig = rigidbody;

		modelRoll = 0f;
		
		// The looping engine sound and the flip sound each get their own source, so the flip sound
		// does not cut off the engine.
		audioSource = gameObject.AddComponent<AudioSource>();
		AudioManager.PlaySFX(GameManager.audioManager.shipEngine, GameManager.audioManager.shipEngineVolume, audioSource, true);
		flipShipAudioSource = gameObject.AddComponent<AudioSource>();
	}

	void FixedUpdate () {
		UpdateBoost();
	}
	
	void Update() {	
		if(Input.GetKeyDown(KeyCode.S)) 
			GameManager.health = 0;
	
		if(Input.GetKeyDown(KeyCode.D))
			FlipShip();
		
		// After ExplodeShip the craft stops flying and this counts frames; at 30 frames per second
		// the default of 20 is about two thirds of a second before the game-over screen.
		if(destroyed) {
			showGameOverScreenTimer++;
			if(showGameOverScreenTimer >= showGameOverScreenTimerMax) 
				GameManager.showGameOverScreen = true;
			return;
		}
		
		// Repeats every frame while health stays 0; ExplodeShip sets health back to 100 and
		// destroyed to true, after which the early return above takes over.
		if(GameManager.health == 0) {
			markedForDestory = true;
			GameManager.SetGameOver();
			GameManager.cameraFollow.ShipExplosionCamera();
		}
							

		if(!flipping)
			CalculateNormalFlight();
		else
			CalculateFlipping();
					
		MapManager.placeOnMap(mapPlaneIndicator, transform.position);
		// The marker turns opposite to the heading: heading 0 gives a z rotation of 180, and
		// heading 90 gives 90.
		mapPlaneIndicator.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f - transform.rotation.eulerAngles.y));
		
		position = bulletReceiver.position;
		targetForEnemies = collisionModel;
		// Compared first so the volume is only assigned when the sfx or engine volume setting has
		// changed.
		if(audioSource.volume != AudioManager.sfxVolume*GameManager.audioManager.shipEngineVolume)
				audioSource.volume = AudioManager.sfxVolume*GameManager.audioManager.shipEngineVolume;
		
		heading = transform.rotation.eulerAngles.y;		
		
		UpdateEnginePitch();
	}
	
	
	/// <summary>
	/// Steers first, then sets speed and the forward move, then altitude and model pitch, and
	/// finally writes yaw and roll to the transform.
	/// </summary>
	void CalculateNormalFlight() {
		CalculateRotation();
		
		//speed
		float angle = Vector3.Angle(Vector3.up, collisionModel.transform.forward);
		// angleRatio is 1 in level flight (90 degrees from up), 0 with the nose straight up and 2
		// straight down.
		float angleRatio = angle / 90f;
		float throttleFactor = this.throttleMutiplier * angleRatio;
		// Target thrust is throttle × 0.02 × angleRatio; with throttle 10 in level flight that is
		// 0.2, so from the starting thrust of 1 this branch runs only once throttle reaches 50.
		if ((this.throttle * throttleFactor) >= this.thrust)
		{
			// t is accelerationRate × deltaTime, about 0.17 at 5 and 30 fps, which SmoothStep
			// turns into roughly 0.07 of the gap per frame.
			this.thrust = Mathf.SmoothStep(this.thrust, this.throttle * throttleFactor, this.accelerationRate * Time.deltaTime);
		}
		
		speed = this.thrust * GameManager.planeSpeed;
		// The craft moves forward only while thrust does not exceed planeSpeed; otherwise motion
		// and rot keep last frame's values.
		if (this.thrust <= GameManager.planeSpeed)
		{
			Vector3 pos = transform.position;
			// Moves along local z; for example, speed 3000 with drag 0 at 1/30 s moves 1 unit per
			// frame. motion and rot record that step.
			Vector3 moveAmount = new Vector3(0f, 0f, ((speed - this.drag) / 100f) * Time.deltaTime);
			transform.Translate(moveAmount);

			motion = transform.position - pos;
			rot = transform.rotation;
		}
		
		//height
		if(GameManager.hugLand) {
			// With hugLand the target follows the terrain; without it the target is fixed at 150.
			RaycastHit hit = new RaycastHit();
			Vector3 pos = transform.position;
			// The ray starts 200 above the craft and runs down 500 units, so it finds ground up to
			// 300 below; the mask keeps only layers 16 and 17 (bits 65536 and 131072).
			pos.y += 200f;
			int buildingsLayer = 16;
			int buildingsMask = 1 << buildingsLayer;
			int hillsLayer = 17;
			int hillsMask = 1 << hillsLayer;
			int mask = buildingsMask | hillsMask;
			if (Physics.Raycast(pos, Vector3.down, out hit, 500f, mask))
			{
				// Only Ground or Building tags set the target to 50 above the hit; a miss or any
				// other tag leaves the previous target.
				if (hit.collider.gameObject.tag == "Ground" || hit.collider.gameObject.tag == "Building")
				{
					targetY = hit.point.y + 50f;
				} 
			} 
		} else targetY = 150f;
				
		// The craft climbs at 0.15 of the gap per frame and descends at half that rate; from 100
		// toward 200 it reaches 115 on the first frame.
		float yLerpAmount = 0.15f;
		float myY = transform.position.y;
		if(targetY < myY) yLerpAmount = 0.075f;
		transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, targetY, transform.position.z), yLerpAmount);
		
		// myY becomes this frame's drop, positive when descending. A 2-unit climb gives newPitch
		// −30, clamped to ±80, and the model eases toward it faster when climbing (0.15) than when
		// descending (0.05).
		myY = myY - transform.position.y;
		
		float newPitch = 15*myY;
		newPitch = Mathf.Clamp(newPitch, -80f, 80f);
		
		if(myY <= 0)
			modelPitch = Mathf.Lerp(modelPitch, newPitch, 0.15f);
		else
			modelPitch = Mathf.Lerp(modelPitch, newPitch, 0.05f);
		
		// Seeded on the first frame so acceleration does not start with a jump equal to the whole
		// speed.
		if(previousSpeed == 0) previousSpeed = speed;
		acceleration = Mathf.SmoothStep(acceleration, speed-previousSpeed, 0.1f);
		previousSpeed = speed;
		
		
		// Heading changes by roll/(110 − turnSpeed)/0.03 degrees per second; roll 30 and turnSpeed
		// 50 give 30/60/0.03 ≈ 16.7, leftward for positive roll, so turnSpeed must stay below 110.
		// Pitch comes from the public pitch field.
		transform.rotation = Quaternion.Euler(new Vector3(this.pitch, transform.rotation.eulerAngles.y - roll/(110 - GameManager.turnSpeed)/0.03f * Time.deltaTime, roll));
		// modelPitch is applied on the model's local z axis; its x and y are kept.
		model.transform.localRotation = Quaternion.Euler(new Vector3(model.transform.localRotation.eulerAngles.x, model.transform.localRotation.eulerAngles.y, modelPitch));
	}
	
	/// <summary>
	/// Flip frames take no stick or throttle input: the tweens set speed, roll eases to zero at 0.4
	/// of the gap per frame, and flippingAltitude grows by 30 units per second.
	/// </summary>
	void CalculateFlipping() {
		
		//roll
		roll = Mathf.Lerp(roll, 0f, 0.4f);
		
		Vector3 pos = transform.position;
		// In stage two speed is negative, so the craft backs along its old facing, which becomes
		// forward once FlippingStageThree turns it 180 degrees.
		Vector3 moveAmount = new Vector3(0f, 0f, ((speed - this.drag) / 100f) * Time.deltaTime);
		transform.Translate(moveAmount);
			
		motion = transform.position - pos;
		rot = transform.rotation;
		
		flippingAltitude += 30*Time.deltaTime;
		
		//height
		if(GameManager.hugLand) {
			RaycastHit hit = new RaycastHit();
			Vector3 pos2 = transform.position;
			pos2.y += 200f;
			int buildingsLayer = 16;
			int buildingsMask = 1 << buildingsLayer;
			int hillsLayer = 17;
			int hillsMask = 1 << hillsLayer;
			int mask = buildingsMask | hillsMask;
			if (Physics.Raycast(pos2, Vector3.down, out hit, 500f, mask))
			{
				if (hit.collider.gameObject.tag == "Ground" || hit.collider.gameObject.tag == "Building")
				{
					// flippingAltitude raises the target only when hugLand is on and the ray hits
					// a tagged surface.
					targetY = hit.point.y + 50f + flippingAltitude;
				} 
			} 
		}
		
		float yLerpAmount = 0.15f;
		transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, targetY, transform.position.z), yLerpAmount);
	
		transform.rotation = Quaternion.Euler(new Vector3(this.pitch, transform.rotation.eulerAngles.y - roll/(110 - GameManager.turnSpeed)/0.03f * Time.deltaTime, roll));
		model.transform.localRotation = Quaternion.Euler(new Vector3(model.transform.localRotation.eulerAngles.x, model.transform.localRotation.eulerAngles.y, modelPitch));
		// modelRoll spins the inner model about its x axis, from 0 to 180 over the flip.
		innerModel.localRotation = Quaternion.Euler(new Vector3(modelRoll, 0f, 0f));
	}

	/// <summary>
	/// iTween calls these three by name as onupdate handlers, so their names must match the strings
	/// in FlipShip and FlippingStageTwo.
	/// </summary>
	private void UpdateFlippingPitch(float newValue) {
		modelPitch = newValue;
	}
	
	private void UpdateFlippingSpeed(float newValue) {
		speed = newValue;
	}
	
	private void UpdateFlippingRoll(float newValue) {
		modelRoll = newValue;
	}
	
	/// <summary>
	/// Ignored while a flip runs. In stage one (0.75 s) speed falls to 0 and model pitch to −90,
	/// while a 1.5 s eased tween takes modelRoll to 180 across both stages. The pitch tween's
	/// completion calls FlippingStageTwo.
	/// </summary>
	public void FlipShip() {
		if(flipping) return;
		
		AudioManager.PlaySFX(GameManager.audioManager.flipShip, GameManager.audioManager.flipShipVolume, flipShipAudioSource, false);
		flipping = true;
				
		GameManager.cameraFollow.ShipFlipCamera();
		
		iTween.ValueTo(gameObject, iTween.Hash("from", speed, "to", 0f, "time", 0.75f, "onupdate", "UpdateFlippingSpeed"));
		iTween.ValueTo(gameObject, iTween.Hash("from",  modelRoll, "to", 180f, "time", 1.5f, "easetype",  iTween.EaseType.easeInOutBack, "onupdate", "UpdateFlippingRoll"));
		iTween.ValueTo(gameObject, iTween.Hash("from", modelPitch, "to", -90f, "time", 0.75f, "onupdate", "UpdateFlippingPitch", "oncompletetarget", gameObject, "oncomplete", "FlippingStageTwo"));

	}
	
	private void FlippingStageTwo() {
		// In stage two (0.75 s) pitch goes on to −180 and speed runs from 0 to −planeSpeed; the
		// speed tween's completion calls FlippingStageThree.
		iTween.ValueTo(gameObject, iTween.Hash("from", modelPitch, "to", -180f, "time", 0.75f, "onupdate", "UpdateFlippingPitch"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", -GameManager.planeSpeed, "time", 0.75f, "onupdate", "UpdateFlippingSpeed", "oncompletetarget", gameObject, "oncomplete", "FlippingStageThree"));

	}
	
	/// <summary>
	/// Clears the flip state and model rotations, then turns the heading by 180 so the craft faces
	/// the direction it was backing in.
	/// </summary>
	private void FlippingStageThree() {
		flipping = false;
		modelPitch = 0f;
		flippingAltitude = 0f;
		innerModel.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		model.transform.localRotation = Quaternion.Euler(new Vector3(model.transform.localRotation.eulerAngles.x, model.transform.localRotation.eulerAngles.y, 0f));
		transform.rotation = Quaternion.Euler(new Vector3(this.pitch, transform.rotation.eulerAngles.y - 180f, roll));
		modelRoll = 0f;
		
		GameManager.cameraFollow.StopFlippingShip();
	}
	
	private void UpdateEnginePitch() {
		// Engine pitch is 0.5 + planeSpeed/18000 plus half of |roll|/50; planeSpeed 9000 and roll
		// 25 give 0.5 + 0.5 + 0.25 = 1.25.
		enginePitch = 0.5f + GameManager.planeSpeed/18000f;
		float rollEffect = Mathf.Abs(roll/50f);
		enginePitch += rollEffect/2f;
		
		if(audioSource.pitch != enginePitch)
			audioSource.pitch = enginePitch;
	}

	private void UpdateBoost() {
	}
		
	/// <summary>
	/// Plays the crash sound, shows every explosion object, and sets destroyed so that Update stops
	/// flight and starts the game-over timer.
	/// </summary>
	public void ExplodeShip() {
		AudioManager.PlaySFX(GameManager.audioManager.droneCrash, GameManager.audioManager.droneCrashVolume, audioSource, false);
		foreach(GameObject exp in explosions)
			exp.SetActive(true);
		destroyed = true;
		GameManager.health = 100;
	}

	/// <summary>
	/// The stick is the reticle's offset from centre, negated: a reticle at (0.75, 0.25) gives
	/// pitch 12.5 (clamped to −8..30) and roll −25. The local pitch goes only to camPitch, and the
	/// local yaw is always 0, so this.yaw eases toward 0.
	/// </summary>
	private void CalculateRotation() {
		float pitch = 0f;
		float roll = 0f;
		float yaw = 0f;
		
		float finalRoll = 0f;
		
		float stickY = 0f;
		
		float stickX = 0f;		
		
		stickY = (JoyStickManager.reticlePos.y - 0.5f) * -1;
		stickX = (JoyStickManager.reticlePos.x - 0.5f) * -1;
		
		finalRoll = stickY * 100;
		
		pitch = stickY * 50;
				pitch = Mathf.Clamp(pitch, -8f, 30f);
		roll = stickX * 100;
		
		if(transform.position.y > 4010f)
			finalRoll = Mathf.Clamp(finalRoll, 0, 100f);
		else if(transform.position.y < 3090f)
			finalRoll = Mathf.Clamp(finalRoll, -100f, 0f);
				
		// Inside the window the target moves toward thrust by (planeSpeed −
		// planeSpeed/minControlSpeedPercent) × deltaTime, which Lerp clamps to 1; with planeSpeed
		// 3000 that is 96, so the target jumps straight to thrust.
		if(smoothingRateTarget > minSmoothingRate && smoothingRateTarget < maxSmoothingRate) {
			smoothingRateTarget = Mathf.Lerp(smoothingRateTarget, this.thrust, (GameManager.planeSpeed-GameManager.planeSpeed/minControlSpeedPercent) * Time.deltaTime);
		}
		
		// At or below the minimum the target creeps up by 0.01 per frame; at or above the maximum
		// it creeps down by 0.1, but only while thrust is under minControlSpeedPercent of
		// planeSpeed.
		if(smoothingRateTarget <= minSmoothingRate) {
			smoothingRateTarget = smoothingRateTarget + 0.01f;
			
		}
		
		if(smoothingRateTarget >= maxSmoothingRate && this.thrust < GameManager.planeSpeed*(minControlSpeedPercent/100f)) {
			smoothingRateTarget = smoothingRateTarget - 0.1f;
		}
		
		// With smoothingRate at 1 and 30 fps, roll closes 1/30 of its gap each frame.
		smoothingRate = Mathf.Lerp(smoothingRate, smoothingRateTarget, 5f * Time.deltaTime);
		
		camPitch = Mathf.Lerp(camPitch, pitch, (smoothingRate) * Time.deltaTime);
				
		this.roll = Mathf.Lerp(this.roll, roll, (smoothingRate) * Time.deltaTime);

		this.yaw = Mathf.Lerp(this.yaw, yaw, (smoothingRate) * Time.deltaTime);

	}
	
	public void PlaySFX() {
			
	}
}
