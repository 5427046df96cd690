using UnityEngine;

public class AudioSourceMusic : MonoBehaviour {
	

	public AudioSource musicBackground;
	public AudioSource musicBetweenRounds;
	public AudioSource menuSfx;
	public bool mainMenu;

	void Start(){
		
		// Start reads GameManager.musicVolume; Update later applies AudioManager.musicVolume.
		this.musicBackground.volume = GameManager.musicVolume;
		if(musicBetweenRounds)
			this.musicBetweenRounds.volume = GameManager.musicVolume;

	}

	void Update () {
		if(!GameManager.preGame){
			// In game the stored volume is 0.7 of the setting, so it differs whenever the setting
			// is above 0, e.g. 0.7 against 1.
			if(musicBackground.volume != AudioManager.musicVolume ){
				//play the music if we are not currently in the main menu
				if(!mainMenu){
					if(!musicBackground.isPlaying)
						musicBackground.Play();
					this.musicBackground.volume = AudioManager.musicVolume * 0.7f;
				//if we are in the main menu then play the song back at its original volume(without the * 0.7)	
				}else{
					this.musicBackground.volume = AudioManager.musicVolume;
				}
				if(musicBetweenRounds)
					this.musicBetweenRounds.volume = AudioManager.musicVolume;
				
			}
			
			// The between-waves track is only started here when not already playing; nothing here
			// stops it.
			if(GameManager.betweenWaves && musicBetweenRounds){
				if(!musicBetweenRounds.isPlaying)
					this.musicBetweenRounds.Play();
			}
		}
		
	}

	public void PlayMenuSound(){
		menuSfx.volume = AudioManager.sfxVolume;
		menuSfx.Play();
	}

}
