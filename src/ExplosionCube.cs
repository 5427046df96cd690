/*
 * Times a debris cube in fixed steps. Only cube number 0 plays the enemy death sound, on its first
 * step. After 120 steps the cube is scheduled for destruction.
 */
using UnityEngine;

public class ExplosionCube : MonoBehaviour {
	AudioSource audioSource;

	public int cubeNumber;

	int timerMax = 120;
	int timer; 

	// Use this for initialization
	void Start () {
		audioSource = this.gameObject.AddComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		timer ++;
		if(timer == 1 && cubeNumber ==0){
			playSFX();
		}
		if(timer > timerMax){
			// The destroy is delayed by the death clip's length, so the sound from cube 0 can
			// finish playing.
			Destroy(gameObject, GameManager.audioManager.enemyDie.length);
		}
	}

	public void playSFX(){
		AudioManager.PlaySFX(GameManager.audioManager.enemyDie,GameManager.audioManager.enemyDieVolume,audioSource,false);
	}
}
