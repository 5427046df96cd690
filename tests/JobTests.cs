/*
 * Drives whole scenes frame by frame through the Play helper and checks what a player would see:
 * menu moves, sound settings, the tutorial, flying, shooting, waves, drones, radiation, the HUD,
 * pausing, game over, sharing and effects. Each test starts with Play.Start, which resets the
 * engine and loads a scene. It then mixes Play.Frames for fixed spans, Play.Until for waits capped
 * by a frame budget, and Play.Command for simulated input (click, drag, release, swipe, tap,
 * press, key). Static GameManager fields and PlayerPrefs are shared across tests, which is why the
 * assembly-wide attribute in RuleTests turns off parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class JobTests {

	[Fact]
	public void TitleScreenFadesTitlesInAndScalesContent() {
		Play.Start("MenuScene");
		Transform light1 = Play.Find("TitleLight1").transform, light2 = Play.Find("TitleLight2").transform;
		Play.Frames(30);
		// Both ends of each range are excluded, so the check fails if the fade has not started by
		// frame 30 or has already finished.
		Assert.InRange(Play.Get<UISprite>("SubTitle").color.a, 0.01f, 0.99f);
		Assert.InRange(light1.localScale.y, 0.21f, 0.99f);
		Assert.InRange(light2.localScale.y, 1.01f, 4.99f);
		Play.Frames(60);
		foreach(string title in new[] { "TitleLeft", "TitleRight", "SubTitle" })
			Assert.Equal(1, Play.Get<UISprite>(title).color.a);
		Assert.Equal(Vector3.one, Play.Find("TitleButtons").transform.localScale);
		// The first light settles at 0.2 to three decimals, while the second keeps growing; the
		// last step only needs it to rise by at least 0.001 and stay at or below 5.
		Assert.Equal(0.2f, light1.localScale.y, 3);
		float y = light2.localScale.y;
		Play.Frames(30);
		Assert.InRange(light2.localScale.y, y + 0.001f, 5);
	}

	[Fact]
	public void MenuScreensMoveTheCameraAndSwapPanels() {
		Play.Start("MenuScene");
		Play.Frames(60);
		Play.Command("click StoryButton");
		// No frame runs between the click and this read, so the camera must be at x 3000 as soon
		// as the click is handled.
		Assert.Equal(new Vector3(3000, 0, -10), Play.Find("MenuCamera").transform.localPosition);
		Assert.True(Play.Find("StoryPanel").activeSelf && !Play.Find("TitlePanel").activeSelf);
		Assert.True(Play.Get<AudioSource>("MenuMusicMenuSfx").isPlaying);
		Play.Frames(20);
		// After 20 frames the story header has moved to y 330, to one decimal.
		Assert.Equal(330, Play.Find("StoryHeader").transform.localPosition.y, 1);
		Play.Command("click StoryBackButton");
		Assert.Equal(new Vector3(0, 0, -10), Play.Find("MenuCamera").transform.localPosition);
		Assert.True(Play.Find("TitlePanel").activeSelf && !Play.Find("StoryPanel").activeSelf);
	}

	[Fact]
	public void SoundSettingsFlipTheRadioAndAreRestoredOnTheNextStart() {
		Play.Start("MenuScene");
		Play.Command("click OptionsButton");
		Play.Command("click MusicRadio");
		// One click on the music radio turns it on, saves a musicVolume of 1 and sets the menu
		// music to full volume.
		Assert.Equal("radio_on", Play.Get<UISprite>("MusicRadioSprite").spriteName);
		Assert.Equal(1, PlayerPrefs.GetFloat("musicVolume"));
		Assert.Equal(1, Play.Get<AudioSource>("MenuMusicBackground").volume);
		Play.Command("click SFXRadio");
		Play.Command("click SFXRadio");
		Assert.Equal("radio_off", Play.Get<UISprite>("SFXRadioSprite").spriteName);
		// After two clicks the SFX radio ends on radio_off. HasKey is needed because GetFloat
		// returns 0 when the key is missing, so without it the check would pass even if nothing
		// had been saved.
		Assert.True(PlayerPrefs.HasKey("sfxVolume") && PlayerPrefs.GetFloat("sfxVolume") == 0);
		// Loading the game scene directly, without Play.Start, keeps the PlayerPrefs written
		// above, so the radios there must show the saved states.
		Engine.LoadLevelNow("GameScene");
		Play.Frames(2);
		Assert.Equal("radio_on", Play.Get<UISprite>("MusicRadioSprite").spriteName);
		Assert.Equal("radio_off", Play.Get<UISprite>("SFXRadioSprite").spriteName);
		Assert.True(Play.Get<AudioSource>("MusicBackground").isPlaying);
		// The game's music plays at 0.7 even though the saved musicVolume is 1.
		Assert.Equal(0.7f, Play.Get<AudioSource>("MusicBackground").volume, 3);
		Play.Command("click PauseButton");
		Play.Command("click SFXRadio");
		Assert.Equal("radio_on", Play.Get<UISprite>("SFXRadioSprite").spriteName);
		Assert.Equal(1, PlayerPrefs.GetFloat("sfxVolume"));
	}

	[Fact]
	public void StoryPagesSnapOnePageAtATimeAndTabsSwapSets() {
		Play.Start("MenuScene");
		Play.Command("click StoryButton");
		Play.Command("drag PageDragger -800 0");
		Play.Command("release PageDragger");
		Play.Frames(15);
		// One page is 1365 units wide and each page moves the active pagination mark 42 units. An
		// 800-unit drag to the left lands on page 1, giving x = -1365 and the mark at 42.
		Assert.Equal(-1365, Play.Find("StoryPages").transform.localPosition.x, 1);
		Assert.Equal(42, Play.Find("PaginationMarkOn").transform.localPosition.x, 1);
		Play.Command("click CrewTab");
		Play.Frames(1);
		Assert.True(Play.Find("CrewPages").activeSelf && !Play.Find("StoryPages").activeSelf);
		// Switching to the crew tab puts the mark back at 0 and swaps the pressed sprite from the
		// story tab to the crew tab.
		Assert.Equal(0, Play.Find("PaginationMarkOn").transform.localPosition.x, 1);
		Assert.Equal("crewtab_pressed", Play.Get<UISprite>("CrewTabBackground").spriteName);
		Assert.Equal("storytab", Play.Get<UISprite>("StoryTabBackground").spriteName);
	}

	[Fact]
	public void StartGameLoadsLoaderThenGameScene() {
		Play.Start("MenuScene");
		Play.Frames(60);
		Play.Command("click StartGameButton");
		Play.Frames(30);
		// After 30 frames the title buttons are shrinking below half size, and the Fader sits at
		// the origin partway through its fade.
		Assert.True(Play.Find("TitleButtons").transform.localScale.x < 0.5f);
		Assert.Equal(Vector3.zero, Play.Find("Fader").transform.localPosition);
		Assert.InRange(Play.Get<UISlicedSprite>("Fader").color.a, 0.01f, 0.99f);
		// The first scene after the menu must be LoaderScene, and GameScene must follow it within
		// five frames.
		Assert.True(Play.Until(() => Application.loadedLevelName != "MenuScene", 60));
		Assert.Equal("LoaderScene", Application.loadedLevelName);
		Assert.True(Play.Until(() => Application.loadedLevelName == "GameScene", 5));
	}

	[Fact]
	public void FirstPlayTutorialShowsThreeHelpPanelsThenResumes() {
		// Passing false for helpShown makes this a first play, which brings up the help panels;
		// every other test here uses the default of true.
		Play.Start("GameScene", false);
		Play.Frames(130);
		Assert.True(GameManager.paused);
		// While help shows, the game is paused, time is stopped and the HUD is hidden.
		Assert.True(Time.timeScale == 0 && !Play.Find("HUD").activeSelf);
		Assert.StartsWith("CONTROL YOUR SHIP", Play.Text("HelpText"));
		// Each click on the help screen moves to the next panel. The third click closes help,
		// unpauses the game and brings the HUD back.
		Play.Command("click HelpScreen");
		Assert.StartsWith("WEAPONS ARE AUTOMATIC", Play.Text("HelpText"));
		Assert.True(Play.Find("HelpImage2").activeSelf);
		Play.Command("click HelpScreen");
		Assert.StartsWith("PROTECT THE DRONES", Play.Text("HelpText"));
		Play.Command("click HelpScreen");
		Assert.True(!GameManager.paused && Play.Find("HUD").activeSelf);
		Play.Command("click PauseButton");
		// Help can also be opened from the pause menu; it swaps with the pause content and closing
		// it swaps back.
		Play.Command("click HelpButton");
		Assert.True(Play.Find("PauseHelp").activeSelf && !Play.Find("PauseMenuContent").activeSelf);
		Play.Command("click CloseHelpButton");
		Assert.True(Play.Find("PauseMenuContent").activeSelf && !Play.Find("PauseHelp").activeSelf);
	}

	[Fact]
	public void FlyingBySwipingMovesReticleShipAndMapMarker() {
		Play.Start("GameScene");
		Play.Frames(10);
		Transform ship = Play.Find("Ship").transform, marker = Play.Find("PlaneIndicator").transform;
		Vector3 start = marker.localPosition;
		// The swipe goes from (800, 400) to (700, 450), that is left and up, which puts the
		// reticle below 0.5 on x and above 0.5 on y.
		Play.Command("swipe 800 400 700 450");
		Vector3 reticle = Play.Find("Reticle").transform.localPosition;
		Assert.True(reticle.x < 0.5f && reticle.y > 0.5f);
		Play.Frames(30);
		Assert.True(PlaneController.camPitch < 0);
		// Euler angles are read in the range 0 to 360, so a turn the negative way shows as a yaw
		// between 270 and 359. The roll shows as a z between 1 and 90, and the height stays at 50
		// to one decimal.
		Assert.InRange(ship.eulerAngles.z, 1, 90);
		Assert.InRange(ship.eulerAngles.y, 270, 359);
		Assert.Equal(50, ship.position.y, 1);
		// On the map the marker moves left (smaller x) and up (larger y) from where it started.
		Assert.True(marker.localPosition.x < start.x && marker.localPosition.y > start.y);
	}

	[Fact]
	public void FlipTurnsTheShipAroundInThreeStages() {
		Play.Start("GameScene");
		Transform ship = Play.Find("Ship").transform, camera = Play.Find("MainCamera").transform;
		Play.Frames(30);
		// Two taps at the same point in a row start the flip.
		Play.Command("tap 800 400");
		Play.Command("tap 800 400");
		Play.Frames(10);
		// Stage one: the camera is parented to CameraDummy and the inner model is pitched.
		Assert.Equal("CameraDummy", camera.parent.name);
		Assert.NotEqual(0, Play.Find("ShipInnerModel").transform.localEulerAngles.x);
		Play.Frames(60);
		// Stages two and three: after 70 frames the ship faces 180, the camera has no parent, and
		// the ship then moves toward smaller z.
		Assert.Equal(180, ship.eulerAngles.y, 1);
		Assert.Null(camera.parent);
		float z = ship.position.z;
		Play.Frames(10);
		Assert.True(ship.position.z < z);
	}

	[Fact]
	public void BoostEasesSpeedUpAndSwapsFlames() {
		Play.Start("GameScene");
		Play.Command("press BoostButton");
		Play.Frames(2);
		// Speed eases up from 10000 instead of jumping: two frames after the press it is above
		// 10000 but at most 17000, and 30 frames later it is within 100 of 18000.
		Assert.InRange(GameManager.planeSpeed, 10001, 17000);
		Play.Frames(30);
		Assert.InRange(GameManager.planeSpeed, 17900, 18000);
		// Reads whether the particle system of that name is playing, so each boost state can check
		// that one set of flames is on and the other is off.
		Func<string, bool> on = name => Play.Get<ParticleSystem>(name).isPlaying;
		Assert.True(on("LeftFlamesLarge") && on("RightFlamesLarge") && !on("LeftFlames") && !on("RightFlames"));
		Play.Command("release BoostButton");
		Play.Frames(30);
		// Thirty frames after release the speed is back within 100 of 10000, and the small flames
		// replace the large ones.
		Assert.InRange(GameManager.planeSpeed, 10000, 10100);
		Assert.True(on("LeftFlames") && on("RightFlames") && !on("LeftFlamesLarge") && !on("RightFlamesLarge"));
	}

	[Fact]
	public void ShootingAnEnemyUnderTheReticleKillsIt() {
		Play.Start("GameScene");
		Play.Frames(10);
		Play.Command("swipe 800 400 800 370");
		Enemy enemy = null;
		// Keeps the Enemy of the first clone whose markedForDestroy is set. The ?. gives null
		// while no clone is marked, so Until keeps running frames, for up to 500.
		Assert.True(Play.Until(() => (enemy = Engine.Objects.Find(o => o.name == "Enemy(Clone)" && o.GetComponent<Enemy>().markedForDestroy)?.GetComponent<Enemy>()) != null, 500));
		Play.Frames(2);
		// Assert.True on a Unity object uses its bool conversion, so this means the marked enemy
		// still exists and the score has not moved: marking comes before the kill.
		Assert.True(enemy);
		Assert.Equal(0, GameManager.score);
		Assert.True(Play.Get<AudioSource>("Gun").isPlaying);
		Assert.True(Play.Find("MuzzleFlash").activeSelf && Play.Get<ParticleSystem>("MuzzleFlash").isPlaying);
		// the reticle leaves the enemy before the burst ends; the rest of it still goes there
		Play.Command("swipe 800 100 800 700");
		Assert.True(Play.Until(() => !enemy, 5));
		// The burst leaves exactly four PlayerBullet clones, and the kill is worth 100 points.
		Assert.Equal(4, Engine.Objects.Count(o => o.name == "PlayerBullet(Clone)"));
		Assert.Equal(100, GameManager.score);
		Assert.Equal(1, GameManager.enemiesKilled);
		Assert.True(Play.Get<ParticleSystem>("EnemyExplosion").isPlaying);
		Assert.NotEqual(Vector3.zero, Play.Find("GroundExplosion").transform.position);
	}

	[Fact]
	public void WavesCountDownAndShowResultsWithTheBonus() {
		Play.Start("GameScene");
		Play.Frames(45);
		Assert.True(Play.Find("WaveStartTimer").activeSelf);
		// At frame 45 the countdown before the first wave reads 4.
		Assert.Equal("4", Play.Text("WaveStartTimerLabel"));
		Assert.True(Play.Until(() => !GameManager.betweenWaves, 120));
		// The first wave has 2 enemies; this test sees 4 in the second wave.
		Assert.Equal(2, GameManager.waveEnemies);
		Play.Command("swipe 800 400 800 370");
		Assert.True(Play.Until(() => GameManager.wave == 2, 400));
		Play.Frames(1);
		Assert.True(Play.Find("WaveResults").activeSelf);
		Assert.Equal("2", Play.Text("KillsLabel"));
		Assert.Equal("2", Play.Text("DroneBonusLabel"));
		// The bonus labels use thousands separators, so the commas are removed before parsing.
		int bonus = int.Parse(Play.Text("WaveBonusLabel").Replace(",", ""));
		// The kills, health bonus and time bonus are added, then multiplied by one more than the
		// drone bonus. Two drones count here, giving × 3; RuleTests counts one drone and gets × 2.
		Assert.Equal((2 + int.Parse(Play.Text("HealthBonusLabel")) + int.Parse(Play.Text("TimeBonusLabel").Replace(",", ""))) * 3, bonus);
		// Two kills at 100 each, plus the wave bonus.
		Assert.Equal(200 + bonus, GameManager.score);
		Assert.True(Play.Until(() => !GameManager.betweenWaves, 160));
		Assert.Equal(4, GameManager.waveEnemies);
	}

	[Fact]
	public void DronesCrashSpawnEnemiesLosePointsHealAndEndTheGameAtZero() {
		Play.Start("GameScene");
		Harvester drone = Play.Get<Harvester>("Drone1"), test = Play.Get<Harvester>("TestDrone");
		Play.Frames(60);
		Assert.True(drone.transform.position.y > 100);
		// Exactly two objects have a PathEditor whose pathUsed is true. The ?. together with ==
		// true skips objects that have no PathEditor.
		Assert.Equal(2, Engine.Objects.Count(o => o.GetComponent<PathEditor>()?.pathUsed == true));
		Assert.True(Play.Until(() => drone.crashed, 200));
		// The label shows D, the drone number, a newline, then its hit points.
		Assert.Equal("D 1\n100", drone.hitPointsLabel.text);
		Assert.Equal(Play.Find("Map").transform, Play.Find("DroneIndicator(Clone)").transform.parent);
		Assert.True(Play.Until(() => Play.Has("Enemy(Clone)"), 60));
		Assert.True(Play.Until(() => Play.Text("CallOutLabel") == "DRONE 1 UNDER ATTACK", 400));
		// The double tap flips the ship, and 50 frames later the small upward swipe fires at
		// enemies.
		Play.Command("tap 800 400");
		Play.Command("tap 800 400");
		Play.Frames(50);
		Play.Command("swipe 800 400 800 370");
		Assert.True(Play.Until(() => GameManager.enemiesKilled == 1, 100));
		int hurt = test.hitPoints;
		// hurt is read after the kill. The test drone must be below 100 at that point and then
		// gain hit points back within 300 frames.
		Assert.True(hurt < 100 && Play.Until(() => test.hitPoints > hurt, 300));
		Assert.True(Play.Until(() => Play.Text("CallOutLabel") == "DAMAGE CRITICAL: DRONE 1", 600));
		Assert.True(Play.Until(() => GameManager.gameOver, 300));
		Play.Frames(60);
		// After game over the camera sits 100 above the crashed drone and 100 beyond it along z,
		// to within 0.1.
		Assert.True(Vector3.Distance(drone.transform.position + new Vector3(0, 100, 100), Camera.main.transform.position) < 0.1f);
		Assert.True(Play.Until(() => Play.Text("MissionOverMessage") == "DRONE DESTROYED BY ENEMY", 200));
	}

	[Fact]
	public void EnemiesRunToTheDroneFireAtTheShipAttackAndRunBack() {
		Play.Start("GameScene");
		Play.Command("press BoostButton");
		Assert.True(Play.Until(() => Play.Has("Enemy(Clone)"), 300));
		Enemy enemy = Play.Get<Enemy>("Enemy(Clone)");
		Transform ship = Play.Find("Ship").transform, drone = enemy.harvesterAttacking.transform;
		// Distance from the enemy to the drone it attacks, read again at each step to follow its
		// run in and out.
		Func<float> toDrone = () => Vector3.Distance(enemy.transform.position, drone.position);
		float start = toDrone();
		Assert.True(Play.Until(() => Play.Has("EnemyBullet(Clone)"), 200));
		Transform bullet = Play.Find("EnemyBullet(Clone)").transform;
		Vector3 at = bullet.position;
		Play.Frames(1);
		// A positive dot product between the bullet's one-frame step and the direction from its
		// first position to the ship means it is flying toward the ship.
		Assert.True(Vector3.Dot(bullet.position - at, ship.position - at) > 0);
		Assert.True(Play.Until(() => Vector3.Distance(enemy.transform.position, ship.position) < 400, 300));
		Assert.True(enemy.acitveAnimation.isPlaying);
		Assert.True(Play.Until(() => !enemy.acitveAnimation.isPlaying, 300));
		// After its animation stops, the enemy has closed at least 20 units on the drone but is
		// still at least 11 away from it.
		Assert.InRange(toDrone(), 11, start - 20);
		Assert.True(Play.Until(() => enemy.harvesterAttacking.hitPoints < 100, 300));
		float attacking = toDrone();
		Play.Command("key S");
		Play.Frames(30);
		// After key S the enemy moves more than 1 unit away from the drone within 30 frames, and
		// its animation runs again.
		Assert.True(toDrone() > attacking + 1);
		Assert.True(enemy.acitveAnimation.isPlaying);
	}

	[Fact]
	public void EnemyBulletsDamageTheShipWhichHealsAndExplodesAtZero() {
		Play.Start("GameScene");
		Assert.True(Play.Until(() => GameManager.health < 100, 500));
		// A single enemy bullet takes 2 health.
		Assert.Equal(98, GameManager.health);
		Assert.True(Play.Get<ParticleSystem>("HitExplosion").isPlaying);
		Assert.NotEqual(Vector3.zero, Play.Find("CameraShake").transform.eulerAngles);
		Play.Frames(2);
		// The health bar reads 0.98 two frames later and is scaled above 1 on y.
		Assert.Equal(0.98f, Play.Get<UIFilledSprite>("HealthBar").fillAmount, 3);
		Assert.True(Play.Find("HealthBar").transform.localScale.y > 1);
		// Health comes back to 100 on its own, given up to 900 frames.
		Assert.True(Play.Until(() => GameManager.health == 100, 900));
		Play.Command("key S");
		Assert.True(Play.Until(() => Play.Find("ShipExplosion").activeSelf, 60));
		Assert.True(Play.Until(() => Play.Find("GameOverContent").activeSelf, 150));
	}

	[Fact]
	public void RadiationZoneWarnsThenDrainsHealth() {
		Play.Start("GameScene");
		Play.Frames(30);
		// The double tap turns the ship around, and it flies on until the radiation warning shows.
		Play.Command("tap 800 400");
		Play.Command("tap 800 400");
		Assert.True(Play.Until(() => Play.Find("RadiationLabel").activeSelf, 600));
		AudioSource warning = Play.Get<AudioSource>("HUDManager");
		Assert.True(warning.isPlaying && warning.clip.name == "radiationZone");
		// The warning clip plays on HUDManager before any health is lost; damage starts later, at
		// 3000 or more from the origin.
		Assert.Equal(100, GameManager.health);
		Assert.True(Play.Until(() => GameManager.health < 100, 300));
		Assert.True(Vector3.Distance(Play.Find("Ship").transform.position, Vector3.zero) >= 3000);
		Assert.True(Play.Until(() => Play.Text("MissionOverMessage") == "AVOID RADIATION ZONES", 900));
	}

	[Fact]
	public void HudShowsScoreWaveHealthAndQueuesCallOuts() {
		Play.Start("GameScene");
		// The saved bests of 150 points and 1 kill mean the first 100-point kill beats neither, so
		// the call-outs for new bests come later.
		PlayerPrefs.SetInt("score", 150);
		PlayerPrefs.SetInt("enemiesKilled", 1);
		Play.Frames(10);
		Assert.Equal("1", Play.Text("WaveLabel"));
		Play.Command("swipe 800 400 800 370");
		Transform callOut = Play.Find("CallOutManager").transform;
		Assert.True(Play.Until(() => Play.Text("CallOutLabel") == "DRONE 1 CRASHED", 300));
		float x = callOut.localPosition.x;
		Play.Frames(15);
		// Within 15 frames the call-out panel slides 500 units along x.
		Assert.Equal(x + 500, callOut.localPosition.x, 1);
		Assert.True(Play.Until(() => Play.Text("CallOutLabel") == "DRONE 4 CRASHED", 100));
		// Call-outs are shown from a queue, so DRONE 4 CRASHED follows DRONE 1 CRASHED.
		Assert.True(Play.Until(() => GameManager.score == 100, 300));
		Assert.Equal("100", Play.Text("ScoreLabel"));
		Assert.True(Play.Until(() => Play.Text("CallOutLabel") == "NEW HIGHSCORE", 200));
		Assert.True(Play.Until(() => Play.Text("CallOutLabel") == "NEW BEST KILL COUNT", 200));
		// Once the score passes 999 the label uses a thousands separator, so it is compared
		// through the same format.
		Assert.Equal(GameManager.score.ToString("#,##0"), Play.Text("ScoreLabel"));
		Assert.Equal("2", Play.Text("WaveLabel"));
		Assert.Equal(GameManager.health / 100f, Play.Get<UIFilledSprite>("HealthBar").fillAmount, 3);
	}

	[Fact]
	public void GameOverScreenShowsResultsAndSavedBests() {
		Play.Start("MenuScene");
		PlayerPrefs.SetInt("score", 500);
		Play.Frames(60);
		Play.Command("click StartGameButton");
		Assert.True(Play.Until(() => Application.loadedLevelName == "GameScene", 150));
		Assert.True(Play.Until(() => Play.Get<Harvester>("TestDrone").crashed, 300));
		// With TestDrone crashed, key A ends the game with the drone-destroyed message, as
		// DebugKeysDoWhatTheirCodeSays also shows.
		Play.Command("key A");
		Assert.True(Play.Until(() => Play.Find("GameOverContent").activeSelf, 300));
		Assert.Equal("DRONE DESTROYED BY ENEMY", Play.Text("MissionOverMessage"));
		// Nothing was scored, so BestScore keeps the saved 500, while BestWave and the wave pref
		// take this run's 1.
		Assert.Equal(new[] { "0", "1", "0", "500", "1" }, new[] { "GameOverScore", "GameOverWave", "GameOverKills", "BestScore", "BestWave" }.Select(Play.Text));
		Assert.Equal(1, PlayerPrefs.GetInt("wave"));
		Assert.True(Play.Find("GameCenterButton").activeSelf);
	}

	[Fact]
	public void PauseMenuStopsTimeAndChangesSettings() {
		Play.Start("GameScene");
		Transform ship = Play.Find("Ship").transform;
		Play.Frames(10);
		Play.Command("click PauseButton");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Find("PauseMenu").activeSelf && !Play.Find("HUD").activeSelf);
		Vector3 paused = ship.position;
		// Sensitivity starts at 5: one step up gives 6 and two steps down give 4.
		Play.Command("click SensitivityUp");
		Assert.Equal("6", Play.Text("SensitivityLabel"));
		Play.Command("click SensitivityDown");
		Play.Command("click SensitivityDown");
		Assert.Equal("4", Play.Text("SensitivityLabel"));
		// The indicator sits at 40 per step minus 270: 4 gives -110, and 10 gives 130 as RuleTests
		// checks.
		Assert.Equal(-110, Play.Find("SensitivityIndicator").transform.localPosition.x);
		Play.Command("click ControlsButton");
		Assert.Equal(1, GameManager.controlsType);
		Assert.Equal("Controls: Spring", Play.Text("ControlsLabel"));
		Play.Command("click TurnSpeedButton");
		Assert.Equal("Turn Speed: 100", Play.Text("TurnSpeedLabel"));
		Play.Command("click PlaneSpeedButton");
		Assert.Equal("Plane Speed: " + GameManager.planeSpeed, Play.Text("PlaneSpeedLabel"));
		// With time stopped, the ship has not moved during any of these clicks.
		Assert.Equal(paused, ship.position);
		Play.Command("click HugLandButton");
		Assert.Equal("Hug Land: NO", Play.Text("HugLandLabel"));
		// HasKey rules out GetInt's default of 0 being taken for a saved NO.
		Assert.True(PlayerPrefs.HasKey("hugLand") && PlayerPrefs.GetInt("hugLand") == 0);
		Play.Command("click ResumeButton");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.Find("HUD").activeSelf && !Play.Find("PauseMenu").activeSelf);
		Assert.Equal(4, PlayerPrefs.GetInt("sensitivity"));
		Assert.Equal(100, PlayerPrefs.GetFloat("turnSpeed"));
		Assert.NotEqual(paused.z, ship.position.z);
	}

	[Fact]
	public void ReplayAndMainMenuGoThroughTheLoader() {
		Play.Start("GameScene");
		Play.Frames(30);
		Play.Command("key S");
		Assert.True(Play.Until(() => Play.Find("GameOverContent").activeSelf, 200));
		Play.Command("click ReplayButton");
		// No frame runs between the click and this check, so the loader is entered at once and
		// GameScene follows within 150 frames.
		Assert.Equal("LoaderScene", Application.loadedLevelName);
		Assert.True(Play.Until(() => Application.loadedLevelName == "GameScene", 150));
		Play.Frames(1);
		// The replayed game starts over, with no game over, no game over screen and full health.
		Assert.False(GameManager.gameOver);
		Assert.False(Play.Find("GameOverContent").activeSelf);
		Assert.Equal(100, GameManager.health);
		Play.Command("key S");
		Assert.True(Play.Until(() => Play.Find("GameOverContent").activeSelf, 200));
		Play.Command("click MainMenuButton");
		Assert.Equal("LoaderScene", Application.loadedLevelName);
		Assert.True(Play.Until(() => Application.loadedLevelName == "MenuScene", 150));
	}

	[Fact]
	public void SharingSlidesThePopupAndOpensTheLinks() {
		Play.Start("MenuScene");
		Play.Command("click StartGameButton");
		Assert.True(Play.Until(() => Application.loadedLevelName == "GameScene", 150));
		Play.Command("key S");
		Assert.True(Play.Until(() => Play.Find("GameOverContent").activeSelf, 200));
		Play.Command("click ShareButton");
		Play.Frames(30);
		// After 30 frames the share popup has slid to y -768; closing it sends it back to -1250.
		Assert.Equal(-768, Play.Find("SharePopup").transform.localPosition.y, 1);
		// What the share buttons write to Console is captured in a StringWriter, and the original
		// writer is put back before the asserts read the text.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// a scene holding the manager, loaded again, brings a second one
		new GameObject("SocialManager").AddComponent<SocialManager>();
		foreach(string button in new[] { "EmailButton", "FacebookButton", "TwitterButton", "TrailerButton", "GameCenterButton" })
			Play.Command("click " + button);
		Console.SetOut(console);
		string asked = output.ToString();
		Assert.Contains("mailto:?subject=Save%20the%20Drones&body=I%20just%20scored%200%20points", asked);
		// Assert.Single over the regex matches requires exactly one Facebook description line,
		// even with the second SocialManager present.
		Assert.Single(Regex.Matches(asked, "description: I scored 0 playing"));
		Assert.Contains("https://twitter.com/intent/tweet?text=I%20scored%200%20points", asked);
		Assert.Contains("OpenURL: http://www.youtube.com/user/", asked);
		Assert.Contains("leaderboard shown", asked);
		Play.Command("click CloseShareButton");
		Play.Frames(30);
		Assert.Equal(-1250, Play.Find("SharePopup").transform.localPosition.y, 1);
	}

	[Fact]
	public void EffectsFadeExplodeFollowAndAnimate() {
		Play.Start("MenuScene");
		string[] radar = new string[12];
		// The frame runs in the loop's increment, so radar[0] is read before any frame and the
		// twelve reads span eleven frames.
		for(int i = 0; i < 12; i++, Play.Frames(1))
			radar[i] = Play.Get<UISprite>("RadarSprite").spriteName;
		// Over those frames the sprite must take exactly the four names radar0 to radar3; sorting
		// makes the order they appeared in irrelevant.
		Assert.Equal(new[] { "radar0", "radar1", "radar2", "radar3" }, radar.Distinct().OrderBy(n => n));
		// Calling Play.Start a second time resets the engine and loads the game scene within the
		// same test.
		Play.Start("GameScene");
		Play.Frames(30);
		Assert.InRange(Play.Get<UISlicedSprite>("LevelFade").color.a, 0.1f, 0.9f);
		Assert.Equal(Play.Find("CameraTarget").transform.position, Play.Find("CameraDummy").transform.position);
		// The power-up is away from y 50 at frame 30; it has been removed by frame 90.
		Assert.NotEqual(50, Play.Find("PowerUp").transform.position.y);
		Play.Frames(60);
		Assert.False(Play.Find("LevelFade").activeSelf);
		Assert.False(Play.Has("PowerUp"));
		Assert.True(Play.Until(() => Play.Has("DroneLabel(Clone)"), 200));
		Play.Frames(2);
		WorldToScreenLabel label = Play.Get<WorldToScreenLabel>("DroneLabel(Clone)");
		Vector3 screen = Camera.main.WorldToScreenPoint(label.worldObject.transform.position);
		// The label's y maps a 768-pixel-high screen onto 1536 units centred on zero. A drone at
		// screen y 576 gives (0.75 - 0.5) * 1536 = 384.
		Assert.Equal((screen.y / 768 - 0.5f) * 1536, label.transform.localPosition.y, 1);
		Assert.True(Play.Until(() => Play.Has("Enemy(Clone)"), 60));
		Assert.True(Play.Get<Animation>("Enemy(Clone)").isPlaying);
		Play.Command("key S");
		Assert.True(Play.Until(() => Play.Get<ParticleSystem>("ShipExplosion").isPlaying, 100));
		Assert.False(Play.Find("ShipModel").activeSelf);
		Assert.True(Play.Get<AudioSource>("ExplosionCube0").isPlaying);
		Play.Frames(20);
		// Twenty frames into the ship's explosion the game over fade is fully opaque and the ship
		// fire is off.
		Assert.Equal(1, Play.Get<UISlicedSprite>("GameOverFade").color.a);
		Assert.False(Play.Find("ShipFire").activeSelf);
		Assert.True(Play.Until(() => Play.Find("GameOverContent").activeSelf, 100));
		Play.Frames(20);
		// The game over label has slid to y 320, and the explosion cubes are removed within 200
		// more frames.
		Assert.Equal(320, Play.Find("GameOverLabel").transform.localPosition.y, 1);
		Assert.True(Play.Until(() => !Play.Has("ExplosionCube0"), 200));
	}

	[Fact]
	public void MeshToolsJoinMeshesAndSwapUvs() {
		Play.Start("GameScene");
		Play.Frames(1);
		Vector3[] buildings = Play.Get<MeshFilter>("Buildings").sharedMesh.vertices;
		// After one frame the separate building and wreck parts are switched off, and their
		// geometry lives in the joined Buildings mesh (12 vertices) and Wreck mesh (8 vertices).
		Assert.Equal(12, buildings.Length);
		Assert.Contains(new Vector3(398, 0, 598), buildings);
		Assert.False(Play.Find("Building0").activeSelf);
		Assert.Equal(8, Play.Get<MeshFilter>("Wreck").sharedMesh.vertices.Length);
		Assert.False(Play.Find("WreckPart0").activeSelf);
		// After the UV swap the first UV of the overlay reads (0.5, 0.5).
		Assert.Equal(new Vector2(0.5f, 0.5f), Play.Get<MeshFilter>("RadiationOverlay").sharedMesh.uv[0]);
		Assert.Equal("HUDAtlasMaterial", Play.Get<UIAtlas>("HUDAtlas").spriteMaterial.name);
	}

	[Fact]
	public void DebugKeysDoWhatTheirCodeSays() {
		Play.Start("GameScene");
		ParticleSystem tester = Play.Get<ParticleSystem>("ParticleTester");
		Play.Frames(10);
		Play.Command("key Q");
		// Q moves the particle tester to x 10 and plays it; W moves it back to 0 and stops it.
		Assert.True(tester.transform.position.x == 10 && tester.isPlaying);
		Play.Command("key W");
		Assert.True(tester.transform.position.x == 0 && !tester.isPlaying);
		Play.Command("key D");
		Play.Frames(60);
		// D turns the ship to face 180 within 60 frames.
		Assert.Equal(180, Play.Find("Ship").transform.eulerAngles.y, 1);
		Assert.True(Play.Until(() => Play.Get<Harvester>("TestDrone").crashed, 300));
		Play.Command("key A");
		Assert.True(GameManager.gameOver);
		Assert.True(Play.Until(() => Play.Text("MissionOverMessage") == "DRONE DESTROYED BY ENEMY", 300));
		Play.Command("key S");
		Assert.True(Play.Until(() => Play.Get<PlaneController>("Ship").destroyed, 100));
		Assert.True(Play.Find("ShipExplosion").activeSelf);
	}
}
