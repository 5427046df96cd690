/*
 * Drives the camera. While following, it sits y above the target and adds the shake object's
 * rotation to the plane's pitch and the target's yaw. During a ship flip it is parented to a dummy
 * transform whose yaw iTween sweeps through 180 degrees. FixedUpdate eases y toward newZ and, once
 * y settles, explodes the plane if it is marked for it. ShipFlipCamera and StopFlippingShip work
 * as a pair, because stopping reparents the camera to its parent's parent.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {


	public Transform target;
	public Transform targetPosition;
	public Transform lookAt;
	public Transform dummyTransform;
	public GameObject shakeTransformInstance;
	public static GameObject shakeTransform;

	public float y;
	public float z;

	public float newZ;

	public bool followPlayer = false;
	bool flipping;

	float flippingRotation;

	void Start(){
		// Exposes the shake object statically so that other scripts, such as the bullet collision
		// handler, can shake it with iTween. Update reads it every frame, so it must be assigned
		// here.
		shakeTransform = shakeTransformInstance;
	}
	
	void Update () {
		if(followPlayer){
			transform.position = target.position + new Vector3(0,y,0);
			transform.rotation = Quaternion.Euler((PlaneController.camPitch + shakeTransform.transform.rotation.eulerAngles.x), target.eulerAngles.y + shakeTransform.transform.rotation.eulerAngles.y, shakeTransform.transform.rotation.eulerAngles.z);
		}

		if(flipping){
			transform.localPosition = new Vector3(transform.localPosition.x, 1.5f,-4.0f);

			dummyTransform.position = targetPosition.position;
			// Only the yaw changes, as the target's yaw plus the tweened 0 to 180 degrees. Since
			// the camera is a child of the dummy, this swings it around the ship.
			Vector3 rot = new Vector3(dummyTransform.rotation.eulerAngles.x, target.localRotation.eulerAngles.y + flippingRotation, dummyTransform.rotation.eulerAngles.z);
			dummyTransform.rotation = Quaternion.Euler(rot);

		}
	}

	void FixedUpdate(){
		// Moves 10% of the remaining gap each fixed step until y is within 0.1 of newZ. Worked
		// example: y of 2 toward 0.5 becomes 1.85, then 1.715. Only after y settles does the
		// explosion branch run, so the 0.5 set by ShipExplosionCamera delays ExplodeShip until the
		// camera has dropped.
		if((newZ > y + 0.1) || (newZ < y - 0.1)){
			y = Mathf.Lerp(y,newZ, 0.1f);
		}else if(GameManager.planeController.markedForDestory && !GameManager.planeController.destroyed){
			GameManager.planeController.ExplodeShip();
		}
	}

	public void GameOverFlyThrough(Transform objectToLookAt, GameObject onCompleteTarget, Vector3 offset){
		Vector3 offsetPosition = objectToLookAt.position;

		offsetPosition += offset; 

		iTween.MoveTo(this.gameObject,iTween.Hash("position",offsetPosition,"easetype",iTween.EaseType.easeInCubic,"time",2.0f,"oncompletetarget",onCompleteTarget, "oncomplete", "FlyThroughComplete"));
		
		// The dummy is placed at the end point and aimed, so its rotation becomes the camera's
		// final rotation for the fly-through.
		dummyTransform.position = offsetPosition;
		dummyTransform.LookAt(objectToLookAt);
		
		iTween.RotateTo(this.gameObject,iTween.Hash("rotation",dummyTransform.rotation.eulerAngles,"easetype",iTween.EaseType.easeInCubic,"time",2.0f));
		
	}

	public void ShipExplosionCamera(){
		newZ = 0.5f;
	}

	public void ShipFlipCamera(){
		followPlayer = false;
		flipping = true;
		iTween.ValueTo(this.gameObject,iTween.Hash("from",0.0f,"to",180.0f,"time",1.0f,"onupdate","UpdateFlippingRotation"));
		dummyTransform.position = targetPosition.position;
		dummyTransform.rotation = Quaternion.Euler(0, target.localRotation.eulerAngles.y, 0);
		// Following stays off until StopFlippingShip, so Update's follow code does not fight the
		// orbit.
		transform.parent = dummyTransform;
	}

	void UpdateFlippingRotation(float newValue){
		flippingRotation = newValue;
	}

	public void StopFlippingShip(){
		flipping = false;
		followPlayer = true;
		flippingRotation = 0;
		// Restores the camera's previous parent, which is the dummy's parent, because
		// ShipFlipCamera inserted the dummy above it.
		transform.parent = transform.parent.parent;
	}
}
