using UnityEngine;

/// <summary>
/// This function is to be put on the plane and is designed to detect collisions with bullets.
/// The plane will be hit, create explosions, play sounds, and will lose health.
/// </summary>
public class BulletCollision : MonoBehaviour {
	
	private AudioSource audioSource;
	public ParticleSystem hitExplosion;
	public Transform[] hitPositions;

	void Start () {
		// Runtime source for hit sounds; a new hit replaces the clip still playing on it.
		audioSource = this.gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// If this collider collides with a bullet with the tag "EnemyBullet" then play an explosion
	/// and reduce the player's health.
	/// </summary>
	/// <param name="collider">Collider.</param>
	void OnTriggerEnter(Collider collider) {
		//only do something if the bullet was a bullet from the enemy. Ignores the players bullets
		if(collider.gameObject.tag == "EnemyBullet"){
			// Int Random.Range excludes the maximum, so any shipHit index can come up; the array
			// must not be empty.
			int randomSound = Random.Range(0,GameManager.audioManager.shipHit.Length);
			AudioManager.PlaySFX(GameManager.audioManager.shipHit[randomSound],GameManager.audioManager.shipHitVolume,audioSource,false);
			iTween.ShakeRotation(CameraFollow.shakeTransform,iTween.Hash("amount",new Vector3(1.2f,1.2f,1.2f),"time",1.0f,"space",Space.World));
			GameManager.reduceHealth(2,0);

			// One shared explosion is moved to a random hit point, so every hit reuses the same
			// system.
			int randomExplosion = Random.Range(0,hitPositions.Length);
			hitExplosion.transform.position = hitPositions[randomExplosion].position;
			hitExplosion.Play();

			//destroy the bullet as soon as it collides with us
			Destroy(collider.gameObject);
		}
    }

}
