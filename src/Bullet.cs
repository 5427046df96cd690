/*
 * Counts physics steps and destroys the bullet after lifeTime steps, or after enemyLifeTime steps
 * for enemy bullets. Update moves only enemy bullets, steering them toward the plane's static
 * position every frame.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public Vector3 direction;
	public Vector3 lookAt;
	public float bulletForce;
	public float enemyBulletSpeed;
	public int timer;
	public int timerMax;
	Vector3 initialMotion;
	Quaternion initialrotation;
	public int lifeTime;
	public int enemyLifeTime;
	int lifeTimer;
	public bool enemyBullet;

	void FixedUpdate () {
	

		lifeTimer++;
		if(!enemyBullet){
			if(lifeTimer >= lifeTime){
				Destroy(this.gameObject);
			}
		}else if(lifeTimer >= enemyLifeTime){
			Destroy(this.gameObject);
		}

	}

	void Update(){
		//if enemy bullet then have it slowly accelerate to the plane
		if(enemyBullet){
			float distance = Vector3.Distance(this.transform.position,PlaneController.position);
			// Dividing speed by distance makes difference * scale exactly enemyBulletSpeed long.
			// For example, speed 50 at distance 100 gives scale 0.5, a step of 50 units per second
			// at any range.
			float scale = enemyBulletSpeed / distance;
			Vector3 difference = PlaneController.position - this.transform.position;
			this.transform.position += difference * scale * Time.deltaTime;
			// While the frame's fraction of the gap stays under 0.3, the bullet moves a second
			// time this frame. Once the fraction reaches 0.3, the speed is set to 75 instead.
			if(scale * Time.deltaTime < 0.3f){
				this.transform.position += difference * scale * Time.deltaTime;
			}else{
				enemyBulletSpeed = 75.0f;
			}
			
		}
	}

}
