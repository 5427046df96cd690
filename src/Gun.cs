/*
 * Plays the hero fire sound on its own AudioSource and ties a muzzle flash to whether that sound
 * is playing. The muzzleFlashing flag makes each flash start and stop happen once per change.
 */
using UnityEngine;

public class Gun : MonoBehaviour {

	private AudioSource audioSource;

	public GameObject muzzleFlash;

	private bool muzzleFlashing;

	// Use this for initialization
	void Start () {
		audioSource = gameObject.AddComponent<AudioSource>();
		// A dopplerLevel of 0 keeps the pitch from shifting as the source moves.
		audioSource.dopplerLevel = 0;
		AudioManager.PlaySFX (GameManager.audioManager.heroFire, 0, audioSource, false);
	}

	public void PlaySFX(){
		AudioManager.PlaySFX (GameManager.audioManager.heroFire, GameManager.audioManager.heroFireVolume, audioSource, false);
	}
	
	// Update is called once per frame
	public void Update () {
	
		if(audioSource.isPlaying){
			if(!muzzleFlashing){
				muzzleFlashing = true;
				muzzleFlash.SetActive(true);
				muzzleFlash.particleSystem.Play();
			}
		} else {
			if(muzzleFlashing){
				muzzleFlashing = false;
				muzzleFlash.particleSystem.Stop();
				muzzleFlash.SetActive(false);
			}
		}
	}
}
