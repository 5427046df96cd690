using UnityEngine;

/// <summary>
/// Animates an NGUI sprite by name, baseName plus frame index, e.g. frame 3 of "star" is "star3".
/// It also handles button, radio toggle, screen change and game start clicks.
/// </summary>
public class UIAnimation : MonoBehaviour {
	
	public string baseName;
	public int fps;
	public int nFrames;
	public bool randomStartFrame;
	public bool ignoreTimeFrame;
	public bool button;
	public bool pressed;
	public bool radioButton;
	public bool SFXButton;
	public bool musicButton;
	public bool changeScreenButton;
	public bool startGameButton;
	
	public bool on;
	
	public Transform newScreen;
	public Transform oldScreen;
	public string onState;
	public string offState;
	public UISprite radio;
	public Fader fader;
	
	
	//For button menu sound
	public AudioSourceMusic audioSource;
	
	private int currentFrame;
	private int updateCount;
	private UISprite sprite;
	
	void Start () {
		sprite = GetComponent<UISprite>();
		
		if(randomStartFrame) {
			currentFrame = Random.Range(0, nFrames);			
		}
	}
	
	/// <summary>
	/// Exactly one of FixedUpdate or Update drives the animation. With ignoreTimeFrame it runs from
	/// Update, which keeps going when timeScale is 0.
	/// </summary>
	void FixedUpdate () {
		if(ignoreTimeFrame)
			return;
		
		DoUpdate();
	}
	
	void Update() {
		if(!ignoreTimeFrame)
			return;
		
		DoUpdate();
	}
	
	void DoUpdate() {
		if(fps > 30) {
			Debug.LogError("FPS must be 30 or less");
			fps = 30;
		}
			
		if(!button)
			UpdateSprite();
		else
			UpdateButton();
	}
	
	void UpdateButton() {
		updateCount++;
		// Advances every 30/fps calls with integer division, e.g. fps 10 every 3 calls and fps 12
		// every 2. fps must be above 0.
		int convertToFPS = 30/fps;

		// While pressed it plays forward to the last frame and holds; on release it plays back to
		// frame 0.
		if(pressed) {
			if(updateCount >= convertToFPS) {
				updateCount = 0;
				if(currentFrame < (nFrames-1)) {
					currentFrame++;
					sprite.spriteName = baseName + currentFrame.ToString();
				}
			}
		} else {
			if(updateCount >= convertToFPS) {
				updateCount = 0;
				if(currentFrame > 0) {
					currentFrame--;
					sprite.spriteName = baseName + currentFrame.ToString();
				}
			}
		}
	}	
	
	void UpdateSprite() {
		updateCount++;
		int convertToFPS = 30/fps;

		if(updateCount >= convertToFPS) {
			updateCount = 0;
			currentFrame++;
			if(currentFrame > (nFrames-1))
				currentFrame = 0;
			
			sprite.spriteName = baseName + currentFrame.ToString();
		}

	}

	/// <summary>
	/// NGUI calls this with true on press and false on release. The radio toggles only on press,
	/// setting music or SFX volume to 0 or 1.
	/// </summary>
	public void OnPress(bool isDown) {
		
		
		pressed = isDown;
		
		//if its a radio button and being pressed
		if(radioButton && isDown) {
			if(on) {
				on = false;
				radio.spriteName = offState;
			
				//If its a music radio button change volume to 0
				if(musicButton) {
					AudioManager.changeMusicVolume(0);
				}
				
				//If its a sfx radio button change the sfx volume to 0
				if(SFXButton) {
					AudioManager.changeSFXVolume(0);
				}
			
			} else {
				on = true;
				radio.spriteName = onState;
				
				//If its a music radio button change volume to 1
				if(musicButton) {
					AudioManager.changeMusicVolume(1);
				}
				
				//If its a sfx radio button change the sfx volume to 1
				if(SFXButton) {
					AudioManager.changeSFXVolume(1);
				}
			}
		}
	}
	
	public void OnClick() {
		//Flurry event for button clicking
		
		//It its a change screen button do that
		if(changeScreenButton) {
			
			//At the moment this just moves the camera from one screen of the menu to the other.
			
			if (newScreen.name == "OptionsPanel") {
				AppControllerBinding.Flurry_trackEvent("Button Press: GameSettingsButton");
			}
			if (newScreen.name == "StoryPanel") {
				AppControllerBinding.Flurry_trackEvent("Button Press: TitleScreenPlayButton");
			}
			
			// The camera sits 10 units in front of the new panel on z.
			MenuManager.menuCamera.transform.localPosition = newScreen.localPosition + new Vector3(0, 0, -10);
			
			if(newScreen.GetComponent<MenuPanel>())
				newScreen.GetComponent<MenuPanel>().ShowPanel();
			
			if(oldScreen) {
				if(oldScreen.GetComponent<MenuPanel>())
				oldScreen.GetComponent<MenuPanel>().HidePanel();
			}
		}
		
		if(startGameButton) {
			//Flurry Event
			AppControllerBinding.Flurry_trackEvent("Button Press: GameBeginButton");
			
			//Do other stuff, before loading game
			float animTime = 0;
			
			// The fade waits for the time HidePanel(true) returns, or 0 without an old panel.
			if(oldScreen) {
				if(oldScreen.GetComponent<MenuPanel>())
					animTime = oldScreen.GetComponent<MenuPanel>().HidePanel(true);
			}
			
			// Fader loads LoaderScene first; Loader is given GameScene as the next scene.
			Loader.timerMax = 1;
			fader.sceneToLoad = "LoaderScene";
			Loader.sceneToLoad = "GameScene";
			fader.FadeOut(animTime);
		}
	
		//played a sound
		if(audioSource) 
			audioSource.PlayMenuSound();
	}
}
