/*
 * Holds the game's sound clips, each with its own volume, and keeps the global SFX and music
 * volumes in static fields that are saved to PlayerPrefs. Start loads both volumes and presses the
 * matching toggle buttons. The static change methods update a volume and save it. PlaySFX scales
 * every clip played through it by the SFX setting.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	
	//SFX volume, used in the PlaySFX method to define the volume of each sound effect
	public static float sfxVolume;
	public static float musicVolume;

	public AudioClip heroFire;
	public float heroFireVolume;
	public AudioClip shipEngine;
	public float shipEngineVolume;
	public AudioClip[] shipHit;
	public float shipHitVolume;
	public AudioClip shipCritical;
	public float shipCriticalVolume;
	public AudioClip flipShip;
	public float flipShipVolume;
	public AudioClip enemyFire;
	public float enemyFireVolume;
	public AudioClip enemyDie;
	public float enemyDieVolume;
	public AudioClip droneCrash;
	public float droneCrashVolume;
	public AudioClip droneEngine;
	public float droneEngineVolume;
	public AudioClip gameOver;
	public float gameOverVolume;
	public AudioClip endOfWave;
	public float endOfWaveVolume;
	public AudioClip droneUnderAttack;
	public float droneUnderAttackVolume;
	public AudioClip droneCritical;
	public float droneCriticalVolume;
	public AudioClip radiationZone;
	public float radiationZoneVolume;

	public AudioListener listener;
	private static AudioListener listenerStatic;

	public UIAnimation musicButton;
	public UIAnimation sfxButton;

	public AudioClip blip;
	public float blipVolume;

	void Start(){
		// GetFloat returns 0 for a key that was never saved, so on first run both volumes start at
		// 0.
		sfxVolume = PlayerPrefs.GetFloat("sfxVolume");
		musicVolume = PlayerPrefs.GetFloat("musicVolume");

		// Only an exact 1 calls OnPress(true) on the toggle. Any other stored value leaves the
		// button untouched.
		if(sfxVolume == 1)
			sfxButton.OnPress(true);
		if(musicVolume == 1)
			musicButton.OnPress(true);
	}

	public static void changeSFXVolume(float volume){
		sfxVolume = volume;
		PlayerPrefs.SetFloat("sfxVolume",sfxVolume);
	}

	public static void changeMusicVolume(float volume){
		musicVolume = volume;
		PlayerPrefs.SetFloat("musicVolume",musicVolume);
	}

	public static void PlaySFX(AudioClip audioClip, float volume, AudioSource audioSource,  bool loop){
		
		
		audioSource.clip = audioClip;
		// Worked example: a clip volume of 0.8 with sfxVolume 0.5 plays at 0.4. An sfxVolume of 0
		// silences every clip played through here.
		audioSource.volume = volume * sfxVolume;
		// A disabled source still gets its clip and volume but is not started.
		if(audioSource.enabled)
			audioSource.Play();
		
		audioSource.loop = loop;
		
	}

	public static void StopSFX(AudioSource audioSource){
		
		if(audioSource.enabled)
			audioSource.Stop();
		
	}
}
