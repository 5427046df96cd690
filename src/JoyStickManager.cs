/*
 * Moves an aiming reticle with swipes and fires bursts at whatever it covers. Update, skipped when
 * the game is over or paused, steers the reticle from touches and publishes its position and the
 * last swipe delta in static fields. FixedUpdate casts a ray through the reticle each step, marks
 * struck enemies, and advances the burst and double-tap counters.
 */
using UnityEngine;

public class JoyStickManager : MonoBehaviour {

	public GameObject reticle;
	public Transform gun;
	public GameObject plane;
	public GameObject bullet;
	public int gunTimer;
	public int gunTimerMax;
	public float bulletForce;
	Vector2 initialTouch;
	bool shouldFire;
	int bulletsFired;
	public GameObject explosion;
	Gun gunScript;
	bool firing;
	public static Vector2 touchDelta;
	bool beingPressed;
	int touchID;
	bool touchPresent;
	public ParticleSystem groundExplosion;
	int doubleTapTimer;
	int doubleTapTimerMax = 10;
	public static Vector2 reticlePos;
	// the last point the gun's ray hit; a burst keeps firing there if the reticle then finds nothing
	Vector3 hitPoint;

	void Start() {
		// Starting at 4 means no burst is under way until a ray strikes an enemy.
		bulletsFired = 4;
		gunScript = gun.gameObject.GetComponent<Gun>();
		Rect pixelInset = reticle.guiTexture.pixelInset;
		// The pixel inset is scaled for screen height against a 768-pixel reference and centred: a
		// 64-pixel inset on a 1536-pixel-tall screen becomes 128 wide at x -64.
		pixelInset.width = pixelInset.width * (Screen.height/768f);
		pixelInset.height = pixelInset.height * (Screen.height/768f);
		pixelInset.x = pixelInset.width / -2;
		pixelInset.y = pixelInset.height / -2;
		reticle.guiTexture.pixelInset = pixelInset;
		touchID = UICamera.currentTouchID;
		reticlePos = reticle.transform.localPosition;
	}
	public void Update() {
		if(GameManager.gameOver || GameManager.paused) {
			return;
		}
		CheckTouches();
	}
	void CheckTouches() {
		foreach (Touch touch in Input.touches) {
           CheckIndividualTouch(touch);
        }
	}
	void CheckIndividualTouch(Touch t) {
		Vector2 touchCurrent = new Vector2(t.position.x, t.position.y);
		if(!touchPresent) {
			// Only a touch beginning on the right half is taken; once one is tracked, other
			// fingers are ignored until it ends or is canceled.
			if(t.position.x < Screen.width / 2) {
				return;
			}
			if(t.phase == TouchPhase.Began) {
				// doubleTapTimer counts fixed steps; a touch starting before it reaches 10 flips
				// the ship, otherwise the count restarts. A flip does not reset it, so a third
				// quick tap flips again.
				if(doubleTapTimer < doubleTapTimerMax) {
					plane.GetComponent<PlaneController>().FlipShip();
				}
				else {
					doubleTapTimer = 0;
				}
				initialTouch = new Vector2(t.position.x, t.position.y);
				touchDelta = Vector2.zero;
				touchID = t.fingerId;
				touchPresent = true;
			}
		}
		else if(t.fingerId == touchID) {
			if(touchCurrent != initialTouch) {
				touchDelta = (touchCurrent - initialTouch);
				initialTouch = touchCurrent;
			}
			else {
				touchDelta = Vector2.zero;
			}
			float xMov = touchDelta.x;
			float yMov = touchDelta.y;
			xMov = xMov / Screen.width;
			yMov = yMov / Screen.height;
			xMov = Mathf.Clamp(xMov, -1, 1);
			yMov = Mathf.Clamp(yMov, -1, 1);
			// Per-frame movement is a fraction of the screen scaled by 1 + sensitivity/3: at
			// sensitivity 5, a drag of a tenth of the width moves the reticle about 0.27, then it
			// is clamped to 0–1.
			Vector3 reticlePos = reticle.transform.localPosition + new Vector3(xMov * (1 + (GameManager.sensitivity/3f)), yMov * (1 + (GameManager.sensitivity/3f)), 0);
			reticlePos.x = Mathf.Clamp(reticlePos.x, 0, 1);
			reticlePos.y = Mathf.Clamp(reticlePos.y, 0, 1);
			reticle.transform.localPosition = reticlePos;
			JoyStickManager.reticlePos = reticle.transform.localPosition;
			if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
				touchPresent = false;
			}
		}
	}
	/// <summary>
	/// Mouse counterpart of the tracked-touch branch, with button 0 as the finger and no
	/// half-screen check.
	/// </summary>
	void CheckMouse() {
		Vector2 mouseCurrent = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		if(Input.GetMouseButtonDown(0)) {
			initialTouch = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			touchDelta = Vector2.zero;
		}
		if(Input.GetMouseButton(0)) {
			if(mouseCurrent != initialTouch) {
				touchDelta = (mouseCurrent - initialTouch);
				initialTouch = mouseCurrent;
			}
			else {
				touchDelta = Vector2.zero;
			}
			
			float xMov = touchDelta.x;
			float yMov = touchDelta.y;
			xMov = xMov / Screen.width;
			yMov = yMov / Screen.height;
			xMov = Mathf.Clamp(xMov, -1, 1);
			yMov = Mathf.Clamp(yMov, -1, 1);
			Vector3 reticlePos = reticle.transform.localPosition + new Vector3(xMov * (1 + (GameManager.sensitivity/3f)), yMov * (1 + (GameManager.sensitivity/3f)), 0);
			reticlePos.x = Mathf.Clamp(reticlePos.x, 0, 1);
			reticlePos.y = Mathf.Clamp(reticlePos.y, 0, 1);
			reticle.transform.localPosition = reticlePos;
			JoyStickManager.reticlePos = reticle.transform.localPosition;
		}
	}
	void FixedUpdate() {
		CheckFiring();
		doubleTapTimer++;
	}
	void CheckFiring() {
		Ray ray = Camera.main.ScreenPointToRay(new Vector2(reticle.transform.position.x * Screen.width, reticle.transform.position.y*Screen.height));
		RaycastHit hit;
		// Only colliders on layers 16 and 18 within 3000 units are considered.
		int mask1 = 1 << 18;
		int mask2 = 1 << 16;
 		int mask = mask1 | mask2;
		if(Physics.Raycast(ray, out hit, 3000, mask)) {
			hitPoint = hit.point;
			if(hit.collider.gameObject.tag == "Enemy") {
				hit.collider.gameObject.GetComponent<Enemy>().markedForDestroy = true;
				// A hit enemy restarts a burst only when none is running, so each burst stays at 4
				// shots.
				if(!firing) {
					bulletsFired = 0;
				}
			}
		}
		if(bulletsFired < 4) {
			firing = true;
			// Shots come gunTimerMax fixed steps apart, e.g. 3 gives a shot every third step; the
			// first shot of each burst plays the gun sound.
			if(gunTimer >= gunTimerMax) {
				gunTimer = 0;
				GameObject newBullet = (GameObject)Instantiate(bullet);
				newBullet.transform.position = gun.position;
				newBullet.transform.LookAt(hitPoint);
				Vector3 direct = hitPoint - gun.position;
				newBullet.GetComponent<Bullet>().direction = direct;
				newBullet.transform.parent = gun.transform;
				newBullet.rigidbody.AddForce(Vector3.Normalize(direct) * 20000);
				iTween.ShakeRotation(CameraFollow.shakeTransform, iTween.Hash("amount", new Vector3(0.2f,0.2f,0.2f), "time", 1f ,"space", Space.World));
				if(bulletsFired == 0) {
					gunScript.PlaySFX();
				}
				bulletsFired++;
				groundExplosion.transform.position = hitPoint;
				groundExplosion.Play();
			}
			gunTimer++;
		}
		else {
			firing = false;
		}
	}
	void OnCLick() {
	}
}
