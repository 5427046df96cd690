/*
 * Builds MenuScene, LoaderScene and GameScene in code and registers each builder with Engine under
 * its scene name; no scene is built here. Each builder makes GameObjects with Make, attaches
 * components with Add or the helpers below, then fills the fields that wire components to one
 * another and to shared objects such as the music, the reticle and the UI camera. Objects that
 * must start hidden are switched off only after their children are attached. Register has to run
 * before any builder, because UICam reads Screen.height for every orthographic camera.
 */
using UnityEngine;

/// <summary>
/// Builds the three scenes in code, as their scene files would: objects, components and Inspector
/// values. Prefabs are kept under an inactive holder, so they never run but their clones do.
/// Missing art is a blank placeholder: a clip with a length, a material, a mesh of four vertices.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Sets the screen size first, then hands over the three builders as delegates; none of them is
	/// called here.
	/// </summary>
	public static void Register() {
		// UICam sizes each UI camera from Screen.height, so 768 gives an orthographic size of 384
		// and a view 768 units tall and 1024 wide.
		Screen.width = 1024;
		Screen.height = 768;
		Engine.RegisterScene("MenuScene", BuildMenu);
		Engine.RegisterScene("LoaderScene", BuildLoader);
		Engine.RegisterScene("GameScene", BuildGame);
	}

	// ---- MenuScene: title, story and options panels side by side; the camera moves between them

	static void BuildMenu() {
		// MenuRoot at the origin parents the camera, the manager, the music, the audio manager and
		// all three panels.
		GameObject root = Make("MenuRoot", null, Vector3.zero);
		GameObject camObj = Make("MenuCamera", root, V(0, 0, -10));
		Camera cam = UICam(camObj);
		// The tag lets Camera.main find this camera, which Program.PrintScreen uses for its "seen"
		// lines.
		camObj.tag = "MainCamera";
		AudioListener listener = Add<AudioListener>(camObj);
		// The manager is given this camera itself, the one that moves between the panels.
		Add<MenuManager>(Make("MenuManager", root, Vector3.zero)).menuCameraInstance = cam;

		// With mainMenu true the background theme starts playing during the build.
		AudioSourceMusic music = Music("MenuMusic", root, true);
		// The fader sits 5000 units left of and below the camera's centre, outside the 1024 by 768
		// view, and the next line makes it fully transparent; the start button holds it.
		Fader fader = Add<Fader>(Sprite<UISlicedSprite>("Fader", camObj, V(-5000, -5000, 0), "black").gameObject);
		fader.GetComponent<UISlicedSprite>().color = new Color(0, 0, 0, 0);

		// Title at x 0, story 3000 to its right, options 3000 to its left.
		GameObject title = Make("TitlePanel", root, Vector3.zero);
		GameObject story = Make("StoryPanel", root, V(3000, 0, 0));
		GameObject options = Make("OptionsPanel", root, V(-3000, 0, 0));
		Add<MenuPanel>(title);
		Add<MenuPanel>(story);
		Add<MenuPanel>(options);

		// title: the titles fade in, the lights pulse, the buttons scale in
		TitleAnimation titleAnimation = Add<TitleAnimation>(Make("TitleAnimation", title, Vector3.zero));
		titleAnimation.titleLeft = Sprite<UIFilledSprite>("TitleLeft", title, V(-200, 250, 0), "title_left");
		titleAnimation.titleRight = Sprite<UIFilledSprite>("TitleRight", title, V(200, 250, 0), "title_right");
		titleAnimation.subTitle = Sprite<UISprite>("SubTitle", title, V(0, 160, 0), "subtitle");
		// All three title sprites start with alpha 0, so they are invisible until TitleAnimation
		// raises it.
		titleAnimation.titleLeft.color = titleAnimation.titleRight.color = titleAnimation.subTitle.color = new Color(1, 1, 1, 0);
		titleAnimation.lightTransform = Sprite<UISprite>("TitleLight1", title, V(-350, 0, 0), "light").gameObject;
		titleAnimation.lightTransform2 = Sprite<UISprite>("TitleLight2", title, V(350, 0, 0), "light").gameObject;
		// The radar starts on sprite radar0, with baseName radar, 4 frames and 10 fps, so one
		// frame every 0.1 s.
		UIAnimation radar = Add<UIAnimation>(Sprite<UISprite>("RadarSprite", title, V(0, 60, 0), "radar0").gameObject);
		radar.baseName = "radar";
		radar.fps = 10;
		radar.nFrames = 4;
		radar.randomStartFrame = true;
		GameObject buttons = Make("TitleButtons", title, V(0, -100, 0));
		// The group starts at 1% size; the Part on the next line scales it to Vector3.one over 0.5
		// s.
		buttons.transform.localScale = V(0.01f, 0.01f, 0.01f);
		Part(buttons, false, Vector3.one, 0.5f);
		titleAnimation.content = new GameObject[] { buttons };
		// Start is the only menu button flagged startGameButton and the only one given the fader;
		// it names the title as the screen it leaves.
		UIAnimation start = Button("StartGameButton", buttons, Vector3.zero, "start");
		start.startGameButton = true;
		start.oldScreen = title.transform;
		start.fader = fader;
		start.audioSource = music;
		Label("StartGameLabel", start.gameObject, Vector3.zero, "START GAME");
		// Both open a panel from the title; each panel's back button below swaps the same pair the
		// other way.
		ScreenButton("StoryButton", buttons, V(0, -90, 0), story, title, music);
		ScreenButton("OptionsButton", buttons, V(0, -180, 0), options, title, music);

		// story: two page sets dragged a page at a time, tabs to swap them, pagination marks
		Part(Label("StoryHeader", story, V(0, 520, 0), "STORY").gameObject, true, V(0, 330, 0), 0.5f);
		GameObject pages = Make("Pages", story, Vector3.zero);
		PagePanelManager pageManager = Add<PagePanelManager>(pages);
		// Three story pages and two crew pages, each set under its own positioner inside Pages.
		PagePositioner storyPages = PageSet("StoryPages", "StoryPage", pages, 3);
		PagePositioner crewPages = PageSet("CrewPages", "CrewPage", pages, 2);
		pageManager.pageDragger = Add<PageDragger>(Make("PageDragger", story, Vector3.zero));
		GameObject pagination = Make("Pagination", story, V(-42, -280, 0));
		// Both marks share the Pagination parent; the on-mark is one unit nearer the camera, which
		// sits at z -10.
		pageManager.paginationMark = Sprite<UISprite>("PaginationMark", pagination, Vector3.zero, "dot").gameObject;
		pageManager.paginationMarkOn = Sprite<UISprite>("PaginationMarkOn", pagination, V(0, 0, -1), "dot_on").gameObject;
		// The inactivePages holder sits 5000 units below the panel.
		pageManager.inactivePages = Make("InactivePages", story, V(0, -5000, 0)).transform;
		// The story tab starts active, the crew tab does not.
		PageTab("StoryTab", story, V(-150, 250, 0), pageManager, storyPages, true);
		PageTab("CrewTab", story, V(150, 250, 0), pageManager, crewPages, false);
		ScreenButton("StoryBackButton", story, V(-420, -320, 0), title, story, music);

		// options: the sound radios
		Part(Label("OptionsHeader", options, V(0, 520, 0), "OPTIONS").gameObject, true, V(0, 330, 0), 0.5f);
		// Menu radios keep ignoreTimeScale false; the pause menu's radios in GameScene set it
		// true.
		UIAnimation musicRadio = Radio("MusicRadio", options, V(-150, 0, 0), true, false);
		UIAnimation sfxRadio = Radio("SFXRadio", options, V(150, 0, 0), false, false);
		// Both radios are given the same menu music object.
		musicRadio.audioSource = sfxRadio.audioSource = music;
		ScreenButton("OptionsBackButton", options, V(-420, -320, 0), title, options, music);
		// The menu's AudioManager is built under MenuRoot and holds both radios and the camera's
		// listener.
		MakeAudio(root, musicRadio, sfxRadio, listener);

		// Deactivated last, after all their children exist, so only the title panel is active when
		// the scene opens.
		story.SetActive(false);
		options.SetActive(false);
	}

	/// <summary>
	/// Makes count pages named pageName plus an index from 0, e.g. StoryPage0 to StoryPage2 with
	/// sprites storypage0 to storypage2, all at the positioner's origin, each with pageNumber equal
	/// to its index.
	/// </summary>
	static PagePositioner PageSet(string name, string pageName, GameObject parent, int count) {
		PagePositioner positioner = Add<PagePositioner>(Make(name, parent, Vector3.zero));
		// The same spacer value is given to every page set.
		positioner.spacer = 1365;
		for(int i = 0; i < count; i++)
			Add<Page>(Sprite<UISprite>(pageName + i, positioner.gameObject, V(0, 0, 0), pageName.ToLower() + i).gameObject).pageNumber = i;
		return positioner;
	}

	static void PageTab(string name, GameObject parent, Vector3 position, PagePanelManager manager, PagePositioner pages, bool startActive) {
		// Sprite names come from the tab name in lower case: StoryTab uses storytab,
		// storytab_hover and storytab_pressed.
		string sprite = name.ToLower();
		UISprite target = Sprite<UISprite>(name, parent, position, sprite);
		UIImageButton button = Add<UIImageButton>(target.gameObject);
		// The image button swaps sprites on its own UISprite.
		button.target = target;
		button.normalSprite = sprite;
		button.hoverSprite = sprite + "_hover";
		button.pressedSprite = sprite + "_pressed";
		ButtonChangePages tab = Add<ButtonChangePages>(target.gameObject);
		tab.pagePanelManager = manager;
		tab.pageToChange = pages;
		tab.startActive = startActive;
		// The background reuses the tab's normal sprite as a child one unit further from the
		// camera.
		tab.background = Sprite<UISprite>(name + "Background", target.gameObject, V(0, 0, 1), sprite);
	}

	/// <summary>
	/// A UIAnimation button on the button sprites, flagged to change screens from oldScreen to
	/// newScreen, with the given music as its audio source.
	/// </summary>
	static UIAnimation ScreenButton(string name, GameObject parent, Vector3 position, GameObject newScreen, GameObject oldScreen, AudioSourceMusic music) {
		UIAnimation button = Button(name, parent, position, "button");
		button.changeScreenButton = true;
		button.newScreen = newScreen.transform;
		button.oldScreen = oldScreen.transform;
		button.audioSource = music;
		return button;
	}

	// ---- LoaderScene

	static void BuildLoader() {
		// LoaderScene has no root object; the camera, label and Loader all sit at the top level of
		// the scene.
		GameObject camObj = Make("LoaderCamera", null, V(0, 0, -10));
		UICam(camObj);
		camObj.tag = "MainCamera";
		Add<AudioListener>(camObj);
		Label("LoadingLabel", null, Vector3.zero, "LOADING...");
		Add<Loader>(Make("Loader", null, Vector3.zero));
	}

	// ---- GameScene: the world around the map centre, the ship 1500 south of it heading north, the HUD far above

	static void BuildGame() {
		// One material is shared by every model in GameScene except the radiation overlay, which
		// gets its own.
		Material world = Mat("WorldMaterial");

		// prefabs: enemy, bullets, drone label, map markers, call-out
		GameObject prefabs = Make("Prefabs", null, Vector3.zero);
		// Deactivated before any child is added, so every prefab below is inactive in the
		// hierarchy from the moment it is made.
		prefabs.SetActive(false);
		// Enemy bullets carry a trigger box 3 units a side, speed 150 and life time 250; Enemy
		// gets this prefab as its bullet.
		GameObject enemyBullet = Make("EnemyBullet", prefabs, Vector3.zero);
		enemyBullet.tag = "EnemyBullet";
		Model(enemyBullet, world);
		Box(enemyBullet, Vector3.zero, V(3, 3, 3), true);
		Bullet bullet = Add<Bullet>(enemyBullet);
		bullet.enemyBullet = true;
		bullet.enemyBulletSpeed = 150;
		bullet.enemyLifeTime = 250;
		// The player bullet has a Rigidbody but no collider of its own; its bulletForce of 20000
		// equals the one given to JoyStickManager, which holds this prefab.
		GameObject playerBullet = Make("PlayerBullet", prefabs, Vector3.zero);
		Model(playerBullet, world);
		Add<Rigidbody>(playerBullet);
		bullet = Add<Bullet>(playerBullet);
		bullet.lifeTime = 25;
		bullet.bulletForce = 20000;

		GameObject enemy = Make("Enemy", prefabs, Vector3.zero);
		enemy.tag = "Enemy";
		// Layer 18 is set only on the enemy; the ground uses 16.
		enemy.layer = 18;
		// Centre 22 and height 44 put the box from y 0 to 44, below the ship's start height of 50
		// and the camera's 53.
		Box(enemy, V(0, 22, 0), V(60, 44, 60), false);	// big, but under the camera's eye line
		Enemy enemyScript = Add<Enemy>(enemy);
		enemyScript.objRenderer = Model(enemy, world);
		// acitveAnimation and EnemyAnimation share the single clip named run made on the next
		// lines.
		enemyScript.acitveAnimation = Add<Animation>(enemy);
		AnimationClip run = new AnimationClip();
		run.name = "run";
		enemyScript.acitveAnimation.clip = run;
		Add<EnemyAnimation>(enemy).run = run;
		// The death explosion is a one-shot child of the enemy and starts inactive.
		enemyScript.explosion = Particles("EnemyDeathExplosion", enemy, V(0, 10, 0), false, false).gameObject;
		enemyScript.explosion.SetActive(false);
		enemyScript.bullet = enemyBullet;
		// The gun point is 10 up and 5 forward of the enemy's origin.
		enemyScript.gun = Make("EnemyGun", enemy, V(0, 10, 5)).transform;
		// firingDistance 600 is larger than viewingDistance 400.
		enemyScript.firingDistance = 600;
		enemyScript.viewingDistance = 400;
		enemyScript.runSpeed = 15;
		enemyScript.gunTimerMax = 15;
		enemyScript.planeInViewTimeMax = 10;

		// The drone label prefab has empty text; Drone gives this same object to every harvester
		// as hitPointsLabelObject.
		GameObject droneLabel = Label("DroneLabel", prefabs, Vector3.zero, "").gameObject;
		Add<WorldToScreenLabel>(droneLabel);
		// The drone's map marker, with a health fill and an attack marker as children; MapManager
		// gets it as indicatorHarvester.
		GameObject droneIndicator = Sprite<UISprite>("DroneIndicator", prefabs, Vector3.zero, "map_drone").gameObject;
		HarvesterIndicator indicator = Add<HarvesterIndicator>(droneIndicator);
		indicator.health = Sprite<UIFilledSprite>("DroneIndicatorHealth", droneIndicator, Vector3.zero, "map_drone_health");
		indicator.attackInProgress = Sprite<UISprite>("DroneIndicatorAttack", droneIndicator, Vector3.zero, "map_drone_attack");
		GameObject enemyIndicator = Sprite<UISprite>("EnemyIndicator", prefabs, Vector3.zero, "map_enemy").gameObject;
		// An empty object with a CallOut component, handed to CallOutManager as callOutTemp.
		GameObject callOut = Make("CallOut", prefabs, Vector3.zero);
		Add<CallOut>(callOut);

		// ground (layer 16, "Ground") with buildings joined into one mesh, a wreck of skinned parts
		GameObject mapCenter = Make("MapCenter", null, Vector3.zero);
		// The ground box is centred at y -5 and 10 high, so its top is y 0; at 12000 wide it spans
		// -6000 to 6000 on x and z, past the deathBoundary of 3000 given to GameManager.
		GameObject ground = Make("Ground", null, Vector3.zero);
		ground.tag = "Ground";
		ground.layer = 16;
		Box(ground, V(0, -5, 0), V(12000, 10, 12000), false);
		GameObject buildings = Make("Buildings", ground, Vector3.zero);
		Model(buildings, world);
		// The Buildings parent has a model of its own plus CombineUnskinnedMeshes set to the tag
		// Building.
		Add<CombineUnskinnedMeshes>(buildings).tagToCombine = "Building";
		for(int i = 0; i < 3; i++)
			Model(Make("Building" + i, buildings, V(400 - 400 * i, 0, 600 - 700 * i)), world);
		GameObject wreck = Make("Wreck", null, Vector3.zero);
		Model(wreck, world);
		// The wreck parts use SkinnedMeshRenderer rather than MeshFilter, each with a quad 40
		// units across, at x -300 and 300, z 400.
		Add<CombineMeshes>(wreck).tagToCombine = "Wreck";
		for(int i = 0; i < 2; i++) {
			SkinnedMeshRenderer part = Add<SkinnedMeshRenderer>(Make("WreckPart" + i, wreck, V(-300 + 600 * i, 0, 400)));
			part.sharedMesh = Quad("WreckPartMesh" + i, 20, 0);
			part.material = world;
		}
		// At height 50 and x 0 the power-up lies on the ship's starting line, 300 units ahead of
		// its start at z -1500.
		GameObject powerUp = Make("PowerUp", null, V(0, 50, -1200));
		Model(powerUp, world);
		Box(powerUp, Vector3.zero, V(10, 10, 10), true);
		Add<PowerUp>(powerUp);
		// The particle tester loops but does not play on awake.
		Add<ParticleTester>(Particles("ParticleTester", null, V(0, 20, 300), true, false).gameObject);
		// Three one-shot systems at the origin, handed on below: the first two to GameManager, the
		// ground explosion to two JoyStickManager fields.
		ParticleSystem enemyExplosion = Particles("EnemyExplosion", null, Vector3.zero, false, false);
		ParticleSystem enemyFiringExplosion = Particles("EnemyFiringExplosion", null, Vector3.zero, false, false);
		ParticleSystem groundExplosion = Particles("GroundExplosion", null, Vector3.zero, false, false);

		// drone paths: from far out down to a crash site on the ship's line; enemies spawn beyond it, 40 aside
		GameObject paths = Make("DronePaths", null, Vector3.zero);
		// Every end point lies on x 0, the ship's line.
		Vector3[] ends = { V(0, 0, 0), V(0, 0, 250), V(0, 0, -250), V(0, 0, 125), V(0, 0, -125) };
		for(int p = 0; p < ends.Length; p++) {
			GameObject pathObj = Make("DronePath" + (p + 1), paths, Vector3.zero);
			PathEditor path = Add<PathEditor>(pathObj);
			// Even paths come in from +x, odd ones from -x; e.g. p 1 ends at z 250 with nodes
			// (-3000, 800, 2250), (-1000, 250, 950) and (0, 0, 250).
			float side = p % 2 == 0 ? 1 : -1;
			Vector3[] nodes = { V(side * 3000, 800, ends[p].z + 2000), V(side * 1000, 250, ends[p].z + 700), ends[p] };
			// Each node is stored twice, as a child Transform in nodeArray and as a Vector3 in
			// nodes, in the same order.
			path.nodeArray = new Transform[nodes.Length];
			for(int i = 0; i < nodes.Length; i++) {
				path.nodeArray[i] = Make(pathObj.name + "Node" + i, pathObj, nodes[i]).transform;
				path.nodes.Add(nodes[i]);
			}
			// Two spawn points a path, 150 past its end in z and 40 to either side in x.
			path.spawnPointTransforms = new Transform[] {
				Make(pathObj.name + "SpawnPoint0", pathObj, ends[p] + V(40, 0, 150)).transform,
				Make(pathObj.name + "SpawnPoint1", pathObj, ends[p] + V(-40, 0, 150)).transform };
		}

		// UI, far above the world: its own orthographic camera, 1 unit a pixel
		GameObject ui = Make("UIRoot", null, V(0, 10000, 0));
		GameObject uiCamObj = Make("UICamera", ui, V(0, 0, -10));
		// This camera is the one handed to HUDManager, CallOutManager and HelpScreen.
		Camera uiCam = UICam(uiCamObj);
		UIAtlas atlas = Add<UIAtlas>(Make("HUDAtlas", ui, Vector3.zero));
		atlas.spriteMaterial = Mat("HUDAtlasMaterial");
		// The swapper holds the atlas and a second, low-res material.
		AtlasMaterialSwapper swapper = Add<AtlasMaterialSwapper>(atlas.gameObject);
		swapper.atlas = atlas;
		swapper.material = Mat("HUDAtlasMaterialLowRes");

		GameObject hud = Make("HUD", ui, Vector3.zero);
		// Score starts at 0 and wave at 1; GameManager and HUDManager both receive these two
		// labels.
		UILabel scoreLabel = Label("ScoreLabel", hud, V(-400, 340, 0), "0");
		UILabel waveLabel = Label("WaveLabel", hud, V(400, 340, 0), "1");
		UIFilledSprite healthBar = Sprite<UIFilledSprite>("HealthBar", hud, V(0, 340, 0), "health_bar");
		// The HealthMeter on the bar is also given to HUDManager as healthBarAnimation.
		Add<HealthMeter>(healthBar.gameObject);
		InGameButton boost = GameButton("BoostButton", hud, V(-452, -324, 0));
		boost.boostButton = true;
		InGameButton pause = GameButton("PauseButton", hud, V(460, 330, 0));
		pause.pauseButton = true;
		GameObject radiationLabel = Label("RadiationLabel", hud, V(0, 220, 0), "RADIATION DETECTED").gameObject;
		// The timer group, its label and radial fill are built active, then the group is switched
		// off.
		GameObject waveTimer = Make("WaveStartTimer", hud, V(0, 120, 0));
		UILabel waveTimerLabel = Label("WaveStartTimerLabel", waveTimer, Vector3.zero, "5");
		UIFilledSprite waveTimerRadial = Sprite<UIFilledSprite>("WaveStartRadialTimer", waveTimer, Vector3.zero, "radial");
		waveTimer.SetActive(false);
		GameObject map = Sprite<UISprite>("Map", hud, V(380, -260, 0), "map").gameObject;
		MapManager mapManager = Add<MapManager>(map);
		mapManager.indicatorHarvester = droneIndicator;
		mapManager.indicatorEnemy = enemyIndicator;
		mapManager.mapToWorldRatio = 0.03f;
		// The ship marker is a child of the map; PlaneController gets it as mapPlaneIndicator.
		GameObject planeIndicator = Sprite<UISprite>("PlaneIndicator", map, Vector3.zero, "map_ship").gameObject;
		Material radiationMaterial = Mat("RadiationMaterial");
		// The overlay lies one unit behind the map and uses RadiationMaterial, the material
		// GameManager also receives.
		GameObject radiationOverlay = Make("RadiationOverlay", map, V(0, 0, 1));
		Model(radiationOverlay, radiationMaterial);
		// The UVSwapper's mesh has uvShift 0.5, so its uvs run from 0.5 to 1.5 where the overlay's
		// own run from 0 to 1.
		Add<UVSwapper>(radiationOverlay).meshToApply = Quad("RadiationOverlayUV", 1, 0.5f);
		// An empty panel, given to both HUDManager and GameManager.
		GameObject infoPanel = Make("HarvesterInfoPanel", ui, Vector3.zero);

		GameObject results = Make("WaveResults", ui, V(0, 40, 0));
		Label("WaveResultsTitle", results, V(0, 160, 0), "WAVE COMPLETE");
		UILabel[] resultLabels = new UILabel[5];
		string[] resultNames = { "KillsLabel", "HealthBonusLabel", "TimeBonusLabel", "DroneBonusLabel", "WaveBonusLabel" };
		// Rows at x 120 stepping 50 down from y 100: kills, health, time, drone and wave bonus at
		// 100, 50, 0, -50 and -100.
		for(int i = 0; i < 5; i++)
			resultLabels[i] = Label(resultNames[i], results, V(120, 100 - 50 * i, 0), "0");

		// A root object at (0.5, 0.5, 0); Program.PrintScreen scales it by the 1024 by 768 screen
		// to (512, 384), the centre.
		GameObject reticle = Make("Reticle", null, V(0.5f, 0.5f, 0));
		Add<GUITexture>(reticle).pixelInset = new Rect(0, 0, 64, 64);

		HUDManager hudManager = Add<HUDManager>(Make("HUDManager", ui, Vector3.zero));
		hudManager.waveLabel = waveLabel;
		hudManager.scoreLabel = scoreLabel;
		hudManager.waveStartTimerLabel = waveTimerLabel;
		hudManager.waveStartRadialTimer = waveTimerRadial;
		hudManager.waveStartTimerObject = waveTimer;
		hudManager.healthBar = healthBar;
		hudManager.healthBarAnimation = healthBar.GetComponent<HealthMeter>();
		hudManager.radiationLabel = radiationLabel;
		// Indices follow resultNames, so index 3, DroneBonusLabel, is the harvester health bonus.
		hudManager.scavsKilledLabel = resultLabels[0];
		hudManager.healthBonusLabel = resultLabels[1];
		hudManager.timeBonusLabel = resultLabels[2];
		hudManager.harvesterHealthBonusLabel = resultLabels[3];
		hudManager.waveCompleteBonusLabel = resultLabels[4];
		// The same five label objects are also the items of the results panel.
		hudManager.waveResultsItems = new GameObject[5];
		for(int i = 0; i < 5; i++)
			hudManager.waveResultsItems[i] = resultLabels[i].gameObject;
		hudManager.waveResultsPanel = results;
		hudManager.reticle = reticle;
		hudManager.HUD = hud;
		hudManager.boostButton = boost.gameObject;
		hudManager.harvesterInfoPanel = infoPanel;
		hudManager.UICam = uiCam;

		// call-outs slide in from the left edge
		GameObject callOuts = Make("CallOutManager", ui, V(0, 280, 0));
		CallOutManager callOutManager = Add<CallOutManager>(callOuts);
		callOutManager.callOutLabel = Label("CallOutLabel", callOuts, V(250, 0, 0), "");
		callOutManager.callOutBackground = Sprite<UISlicedSprite>("CallOutBackground", callOuts, V(250, 0, 1), "callout").gameObject;
		// The sliced background is scaled to 500 by 80 and lies one unit behind the label.
		callOutManager.callOutBackground.transform.localScale = V(500, 80, 1);
		callOutManager.callOutTemp = callOut;
		callOutManager.UICam = uiCam;

		// first-play tutorial
		GameObject help = Make("HelpScreen", ui, Vector3.zero);
		// Like the title buttons, the help screen starts at 1% scale.
		help.transform.localScale = V(0.01f, 0.01f, 0.01f);
		HelpScreen helpScreen = Add<HelpScreen>(help);
		helpScreen.helpText = Label("HelpText", help, V(0, -200, 0), "");
		helpScreen.helpImages = new GameObject[3];
		// Images help1 to help3 are stored at index 0 to 2 and all start inactive.
		for(int i = 0; i < 3; i++) {
			helpScreen.helpImages[i] = Sprite<UISprite>("HelpImage" + (i + 1), help, V(0, 50, 0), "help" + (i + 1)).gameObject;
			helpScreen.helpImages[i].SetActive(false);
		}
		// The help screen holds both the HUD and the reticle in its hud list.
		helpScreen.hud = new GameObject[] { hud, reticle };
		helpScreen.UICam = uiCam;
		hudManager.helpScreen = help;

		// pause menu: every setting, the radios, a help page
		GameObject pauseMenu = Make("PauseMenu", ui, Vector3.zero);
		GameObject pauseContent = Make("PauseMenuContent", pauseMenu, Vector3.zero);
		Label("PausedLabel", pauseContent, V(0, 320, 0), "PAUSED");
		// Pause shows the pause menu and hides the HUD; Resume below does the reverse.
		pause.objectToActivate = pauseMenu;
		pause.objectToDeactivate = hud;
		InGameButton resume = GameButton("ResumeButton", pauseContent, V(0, -300, 0));
		resume.resumeButton = true;
		resume.objectToActivate = hud;
		resume.objectToDeactivate = pauseMenu;
		UILabel sensitivityLabel = Label("SensitivityLabel", pauseContent, V(0, 240, 0), "5");
		GameObject sensitivityIndicator = Sprite<UISprite>("SensitivityIndicator", pauseContent, V(-70, 200, 0), "slider").gameObject;
		InGameButton up = GameButton("SensitivityUp", pauseContent, V(200, 240, 0));
		up.sensitivityButtonUp = true;
		InGameButton down = GameButton("SensitivityDown", pauseContent, V(-200, 240, 0));
		down.sensitivityButtonDown = true;
		// Both sensitivity buttons share one label, starting at 5, and one indicator.
		up.buttonLabel = down.buttonLabel = sensitivityLabel;
		up.indicator = down.indicator = sensitivityIndicator;
		// Setting rows 60 apart from y 140 to -40, each with a label named after its button.
		SettingButton("ControlsButton", pauseContent, 140).controlsButton = true;
		SettingButton("TurnSpeedButton", pauseContent, 80).turnSpeedButton = true;
		SettingButton("PlaneSpeedButton", pauseContent, 20).planeSpeedButton = true;
		SettingButton("HugLandButton", pauseContent, -40).hugLandButton = true;
		// These radios ignore the time scale, unlike the menu's.
		UIAnimation musicRadio = Radio("MusicRadio", pauseContent, V(-150, -120, 0), true, true);
		UIAnimation sfxRadio = Radio("SFXRadio", pauseContent, V(150, -120, 0), false, true);
		GameObject pauseHelp = Make("PauseHelp", pauseMenu, Vector3.zero);
		Sprite<UISprite>("PauseHelpImage", pauseHelp, V(0, 60, 0), "help_controls");
		Label("PauseHelpText", pauseHelp, V(0, -150, 0), "SWIPE TO STEER. DOUBLE TAP TO FLIP. HOLD BOOST TO SPEED UP.");
		// Help and Close Help swap PauseMenuContent and PauseHelp in turn.
		InGameButton helpButton = GameButton("HelpButton", pauseContent, V(0, -200, 0));
		helpButton.helpButton = true;
		helpButton.objectToActivate = pauseHelp;
		helpButton.objectToDeactivate = pauseContent;
		InGameButton closeHelp = GameButton("CloseHelpButton", pauseHelp, V(0, -300, 0));
		closeHelp.closeHelpButton = true;
		closeHelp.objectToActivate = pauseContent;
		closeHelp.objectToDeactivate = pauseHelp;
		// The help page is switched off before the whole menu, so activating the menu later shows
		// its content, not the help page.
		pauseHelp.SetActive(false);
		pauseMenu.SetActive(false);

		// game over panel, with the share popup below the screen
		GameOverPanel gameOver = Add<GameOverPanel>(Make("GameOverPanel", ui, Vector3.zero));
		GameObject content = Make("GameOverContent", gameOver.gameObject, Vector3.zero);
		Add<MenuPanel>(content);
		hudManager.gameOverLabel = Label("GameOverLabel", content, V(0, 600, 0), "MISSION OVER");
		// The game-over label is made at y 600 and its Part moves it to y 320 in 0.5 s.
		Part(hudManager.gameOverLabel.gameObject, true, V(0, 320, 0), 0.5f);
		gameOver.missionOverMessage = Label("MissionOverMessage", content, V(0, 250, 0), "");
		gameOver.scoreLabel = Label("GameOverScore", content, V(-100, 150, 0), "0");
		gameOver.waveLabel = Label("GameOverWave", content, V(-100, 100, 0), "0");
		gameOver.enemiesKilled = Label("GameOverKills", content, V(-100, 50, 0), "0");
		gameOver.scoreLabelBest = Label("BestScore", content, V(150, 150, 0), "0");
		gameOver.waveLabelBest = Label("BestWave", content, V(150, 100, 0), "0");
		gameOver.enemiesKilledBest = Label("BestKills", content, V(150, 50, 0), "0");
		gameOver.content = content;
		gameOver.reticle = reticle;
		gameOver.HUD = hud;
		GameButton("ReplayButton", content, V(-200, -100, 0)).replayButton = true;
		GameButton("MainMenuButton", content, V(0, -100, 0)).mainMenuButton = true;
		// The Game Center button starts hidden; GameOverPanel holds it as gameCenterButton.
		InGameButton gameCenter = GameButton("GameCenterButton", content, V(200, -100, 0));
		gameCenter.gameCenterButton = true;
		gameCenter.gameObject.SetActive(false);
		gameOver.gameCenterButton = gameCenter.gameObject;
		// At y -1250 the popup is well below the 768-high view; its buttons at 300 and 400 within
		// it are still at -950 and -850 in the content.
		GameObject sharePopup = Make("SharePopup", content, V(0, -1250, 0));
		// Share and Close Share both point at the popup.
		InGameButton share = GameButton("ShareButton", content, V(0, -200, 0));
		share.shareButton = true;
		share.sharePopup = sharePopup;
		InGameButton closeShare = GameButton("CloseShareButton", sharePopup, V(0, 300, 0));
		closeShare.closeShareButton = true;
		closeShare.sharePopup = sharePopup;
		GameButton("EmailButton", sharePopup, V(-300, 400, 0)).emailButton = true;
		GameButton("FacebookButton", sharePopup, V(-100, 400, 0)).facebookButton = true;
		GameButton("TwitterButton", sharePopup, V(100, 400, 0)).twitterButton = true;
		GameButton("TrailerButton", sharePopup, V(300, 400, 0)).viewTrailerButton = true;
		// The content is hidden only after every child is built.
		content.SetActive(false);

		// fades: the level fades in, the mission label fades away, the game-over cover stops the fire
		FadeInGame levelFade = Add<FadeInGame>(Sprite<UISlicedSprite>("LevelFade", uiCamObj, V(0, 0, 5), "black").gameObject);
		levelFade.GetComponent<UISlicedSprite>().color = new Color(0, 0, 0, 1);
		levelFade.fadeIn = true;
		// The mission label is faded in the same way.
		Add<FadeInGame>(Label("MissionLabel", ui, V(0, 150, 0), "DEFEND THE DRONES").gameObject).fadeIn = true;
		FadeInGame gameOverFade = Add<FadeInGame>(Sprite<UISlicedSprite>("GameOverFade", uiCamObj, V(0, 0, 6), "white").gameObject);
		gameOverFade.GetComponent<UISlicedSprite>().color = new Color(1, 1, 1, 0);
		// The in-game fader copies the menu fader, 5000 units off and clear; GameManager gets it
		// as faderInstance.
		Fader gameFader = Add<Fader>(Sprite<UISlicedSprite>("GameFader", uiCamObj, V(-5000, -5000, 0), "black").gameObject);
		gameFader.GetComponent<UISlicedSprite>().color = new Color(0, 0, 0, 0);

		// the ship: the root is the camera's pivot, the model 6 ahead of it
		GameObject ship = Make("Ship", null, V(0, 50, -1500));
		ship.tag = "Player";
		Box(ship, V(0, 0, 6), V(8, 4, 8), true);
		Rigidbody body = Add<Rigidbody>(ship);
		// The body is kinematic.
		body.isKinematic = true;
		Make("PlaneCollisionModel", ship, V(0, 0, 6));
		GameObject cameraTarget = Make("CameraTarget", ship, V(0, 0, 6));
		GameObject receiver = Make("BulletReceiver", ship, V(0, 0, 6));
		GameObject model = Make("ShipModel", ship, V(0, 0, 6));
		GameObject inner = Make("ShipInnerModel", model, Vector3.zero);
		Model(inner, world);
		// Small flames loop and play on awake; the large ones loop but start stopped; all four go
		// to GameManager.
		ParticleSystem leftFlames = Particles("LeftFlames", inner, V(-1, 0, -2), true, true);
		ParticleSystem rightFlames = Particles("RightFlames", inner, V(1, 0, -2), true, true);
		ParticleSystem leftFlamesLarge = Particles("LeftFlamesLarge", inner, V(-1, 0, -2), true, false);
		ParticleSystem rightFlamesLarge = Particles("RightFlamesLarge", inner, V(1, 0, -2), true, false);
		Transform[] hitPositions = new Transform[3];
		for(int i = 0; i < 3; i++)
			hitPositions[i] = Make("HitPosition" + i, model, V(i - 1, 0.5f, 0)).transform;
		GameObject gun = Make("Gun", model, V(0, 0, 3));
		Gun gunScript = Add<Gun>(gun);
		gunScript.muzzleFlash = Particles("MuzzleFlash", gun, V(0, 0, 1), false, false).gameObject;
		gunScript.muzzleFlash.SetActive(false);
		ParticleSystem hitExplosion = Particles("HitExplosion", ship, V(0, 0, 6), false, false);
		// Ship fire loops with a delay of 1; the ship explosion is one-shot with a delay of 30 and
		// knows the model and the game-over fade; both start inactive.
		GameObject shipFire = Particles("ShipFire", ship, V(0, 0, 6), true, false).gameObject;
		Add<DelayedExplosion>(shipFire).delay = 1;
		GameObject shipExplosion = Particles("ShipExplosion", ship, V(0, 0, 6), false, false).gameObject;
		DelayedExplosion delayed = Add<DelayedExplosion>(shipExplosion);
		delayed.delay = 30;
		delayed.model = model;
		delayed.fader = gameOverFade;
		for(int i = 0; i < 3; i++) {
			// Cubes at x -1, 0 and 1, numbered 0 to 2.
			GameObject cube = Make("ExplosionCube" + i, shipExplosion, V(i - 1, 0, 0));
			Model(cube, world);
			Add<ExplosionCube>(cube).cubeNumber = i;
		}
		shipFire.SetActive(false);
		shipExplosion.SetActive(false);
		// The game-over fade is given the ship fire as the one explosion to stop.
		gameOverFade.explosionsToStop = new GameObject[] { shipFire };
		PlaneController plane = Add<PlaneController>(ship);
		plane.planeRigidbody = body;
		plane.mapPlaneIndicator = planeIndicator;
		plane.bulletReceiver = receiver.transform;
		plane.model = model;
		plane.innerModel = inner.transform;
		plane.explosions = new GameObject[] { shipFire, shipExplosion };
		BulletCollision bulletCollision = Add<BulletCollision>(ship);
		bulletCollision.hitExplosion = hitExplosion;
		bulletCollision.hitPositions = hitPositions;

		// its camera: the dummy is made first, so the camera's flip turn is the last word each frame
		GameObject dummy = Make("CameraDummy", null, ship.transform.position);
		Add<DummyFollow>(dummy).target = cameraTarget.transform;
		GameObject shake = Make("CameraShake", null, Vector3.zero);
		// The camera starts at y 53, 3 above the ship; follow.y and newZ are both set to 3.
		GameObject camObj = Make("MainCamera", null, V(0, 53, -1500));
		camObj.tag = "MainCamera";
		Add<Camera>(camObj).fieldOfView = 60;
		AudioListener listener = Add<AudioListener>(camObj);
		CameraFollow follow = Add<CameraFollow>(camObj);
		follow.target = ship.transform;
		follow.targetPosition = cameraTarget.transform;
		follow.lookAt = model.transform;
		follow.dummyTransform = dummy.transform;
		follow.shakeTransformInstance = shake;
		follow.y = follow.newZ = 3;

		JoyStickManager joyStick = Add<JoyStickManager>(Make("JoyStickManager", null, Vector3.zero));
		joyStick.reticle = reticle;
		joyStick.gun = gun.transform;
		joyStick.plane = ship;
		joyStick.bullet = playerBullet;
		// The player's gunTimerMax is 3, the enemy's 15.
		joyStick.gunTimerMax = 3;
		joyStick.bulletForce = 20000;
		// Both explosion fields take the same ground explosion system.
		joyStick.explosion = groundExplosion.gameObject;
		joyStick.groundExplosion = groundExplosion;

		// drones, parked below the ground until their wave
		GameObject drones = Make("Drones", null, V(0, -5000, 0));
		Drone("Drone1", drones, 1, 1, false, enemy, droneLabel, world);
		Drone("Drone2", drones, 2, 2, false, enemy, droneLabel, world);
		Drone("Drone3", drones, 3, 3, false, enemy, droneLabel, world);
		// The test drone shares wave 1 with Drone1 but is number 4, so it sits at x 400; the
		// others sit at 100, 200 and 300.
		Drone("TestDrone", drones, 1, 4, true, enemy, droneLabel, world);

		// Game music is not started here and gets a between-rounds source, unlike the menu music.
		AudioSourceMusic music = Music("Music", null, false);
		AudioManager audio = MakeAudio(null, musicRadio, sfxRadio, listener);
		// The radios' audio source is set after MakeAudio has already taken the radios.
		musicRadio.audioSource = sfxRadio.audioSource = music;

		GameManager game = Add<GameManager>(Make("GameManager", null, Vector3.zero));
		game.mapManagerObject = mapManager;
		game.mapObject = map;
		game.enemyShip = enemy;
		game.waveLabel = waveLabel;
		game.scoreLabel = scoreLabel;
		game.HUDPanelInstance = hud;
		game.harvesterInfoPanelInstance = infoPanel;
		game.planeSpeedInstance = 10000;
		game.enemiesPerWaveInstance = 2;
		// radiationBoundary 2500 and deathBoundary 3000, while the ground spans 6000 each way from
		// the origin.
		game.radiationBoundary = 2500;
		game.deathBoundary = 3000;
		game.radiationTimerMax = 5;
		game.mapCenter = mapCenter.transform;
		game.timeBonusPublic = 500;
		// notBeingAttackedTimerMax 150 and regainHealthTimerMax 25 match the values Drone gives
		// each Harvester.
		game.notBeingAttackedTimerMax = 150;
		game.regainHealthTimerMax = 25;
		game.audioManagerInstance = audio;
		game.radiationMaterial = radiationMaterial;
		game.callOutManagerInstance = callOutManager;
		game.cameraFollowInstance = follow;
		game.planeControllerInstance = plane;
		game.enemyExplosionInstance = enemyExplosion;
		game.enemyFiringExplosionInstance = enemyFiringExplosion;
		game.faderInstance = gameFader;
		game.leftFlames = leftFlames;
		game.rightFlames = rightFlames;
		game.leftFlamesLarge = leftFlamesLarge;
		game.rightFlamesLarge = rightFlamesLarge;
	}

	/// <summary>
	/// Builds one drone under parent at x number times 100, with a model, fire and explosion
	/// systems and a LabelPositioner 40 above, and returns its Harvester.
	/// </summary>
	static Harvester Drone(string name, GameObject parent, int wave, int number, bool test, GameObject enemy, GameObject label, Material material) {
		GameObject drone = Make(name, parent, V(number * 100, 0, 0));
		// Its AudioSource does not play on awake.
		Add<AudioSource>(drone).playOnAwake = false;
		Harvester harvester = Add<Harvester>(drone);
		// enemy and enemyLowRes get the same prefab.
		harvester.enemy = harvester.enemyLowRes = enemy;
		harvester.hitPointsLabelObject = label;
		harvester.droneModel = Make(name + "Model", drone, Vector3.zero);
		Model(harvester.droneModel, material);
		Make("LabelPositioner", drone, V(0, 40, 0));	// found by this name
		harvester.hitPoints = 100;
		harvester.waveToEnter = wave;
		harvester.harvesterNumber = number;
		harvester.testHarvester = test;
		harvester.attackingTimerMax = 5;
		harvester.notBeingAttackedTimerMax = 150;
		harvester.regainHealthTimerMax = 25;
		// fire loops but starts stopped; fireLocal and fireWorld loop and play on awake, though
		// fireLocal's object is switched off; the explosion is one-shot and inactive.
		harvester.fire = Particles(name + "Fire", drone, V(0, 5, 0), true, false);
		harvester.fireLocal = Particles(name + "FireLocal", drone, V(0, 5, 0), true, true);
		harvester.fireLocal.gameObject.SetActive(false);
		harvester.fireWorld = Particles(name + "FireWorld", drone, V(0, 5, 0), true, true);
		harvester.explosion = Particles(name + "Explosion", drone, V(0, 5, 0), false, true).gameObject;
		harvester.explosion.SetActive(false);
		return harvester;
	}

	/// <summary>
	/// A game button with a label child named by replacing Button with Label, e.g. ControlsButton
	/// gets ControlsLabel, one unit nearer the camera.
	/// </summary>
	static InGameButton SettingButton(string name, GameObject parent, float y) {
		InGameButton button = GameButton(name, parent, V(0, y, 0));
		button.buttonLabel = Label(name.Replace("Button", "Label"), button.gameObject, V(0, 0, -1), "");
		return button;
	}

	// ---- shared parts

	static AudioManager MakeAudio(GameObject parent, UIAnimation musicButton, UIAnimation sfxButton, AudioListener listener) {
		// Each clip is a blank AudioClip with only a name and a length in seconds; every volume
		// lies between 0.4 and 1.
		AudioManager audio = Add<AudioManager>(Make("AudioManager", parent, Vector3.zero));
		audio.heroFire = Clip("heroFire", 0.3f);
		audio.heroFireVolume = 0.6f;
		audio.shipEngine = Clip("shipEngine", 2);
		audio.shipEngineVolume = 0.4f;
		// Ship hits are the only sound with two clips.
		audio.shipHit = new AudioClip[] { Clip("shipHit1", 0.4f), Clip("shipHit2", 0.4f) };
		audio.shipHitVolume = 0.8f;
		audio.shipCritical = Clip("shipCritical", 1);
		audio.shipCriticalVolume = 0.8f;
		audio.flipShip = Clip("flipShip", 1.5f);
		audio.flipShipVolume = 0.7f;
		audio.enemyFire = Clip("enemyFire", 0.5f);
		audio.enemyFireVolume = 0.6f;
		audio.enemyDie = Clip("enemyDie", 1);
		audio.enemyDieVolume = 0.7f;
		audio.droneCrash = Clip("droneCrash", 2);
		audio.droneCrashVolume = 1;
		audio.droneEngine = Clip("droneEngine", 6);
		audio.droneEngineVolume = 0.7f;
		audio.gameOver = Clip("gameOver", 3);
		audio.gameOverVolume = 1;
		audio.endOfWave = Clip("endOfWave", 2);
		audio.endOfWaveVolume = 0.8f;
		audio.droneUnderAttack = Clip("droneUnderAttack", 1.5f);
		audio.droneUnderAttackVolume = 0.8f;
		audio.droneCritical = Clip("droneCritical", 1.5f);
		audio.droneCriticalVolume = 0.8f;
		audio.radiationZone = Clip("radiationZone", 2);
		audio.radiationZoneVolume = 0.6f;
		audio.blip = Clip("blip", 0.2f);
		audio.blipVolume = 0.5f;
		audio.listener = listener;
		audio.musicButton = musicButton;
		audio.sfxButton = sfxButton;
		return audio;
	}

	static AudioSourceMusic Music(string name, GameObject parent, bool mainMenu) {
		// The background source loops a 120 s clip named after the object, e.g. MenuMusicTheme.
		AudioSourceMusic music = Add<AudioSourceMusic>(Make(name, parent, Vector3.zero));
		music.mainMenu = mainMenu;
		music.musicBackground = Source(name + "Background", music.gameObject, Clip(name + "Theme", 120), true);
		// Menu music plays at build time; game music instead gets a non-looping 20 s
		// between-rounds source and stays stopped.
		if(mainMenu)
			music.musicBackground.Play();
		else
			music.musicBetweenRounds = Source(name + "BetweenRounds", music.gameObject, Clip(name + "BetweenRounds", 20), false);
		// Every music object also gets a menu blip source.
		music.menuSfx = Source(name + "MenuSfx", music.gameObject, Clip("menuBlip", 0.2f), false);
		return music;
	}

	static UIAnimation Radio(string name, GameObject parent, Vector3 position, bool music, bool ignoreTimeScale) {
		// A UIAnimation button on the radio_button sprites; exactly one of musicButton and
		// SFXButton is set.
		UIAnimation radio = Button(name, parent, position, "radio_button");
		radio.radioButton = true;
		radio.musicButton = music;
		radio.SFXButton = !music;
		radio.ignoreTimeFrame = ignoreTimeScale;
		radio.onState = "radio_on";
		radio.offState = "radio_off";
		// The on/off sprite is a child 60 to the left starting on radio_off; the label is 60 to
		// the right.
		radio.radio = Sprite<UISprite>(name + "Sprite", radio.gameObject, V(-60, 0, 0), "radio_off");
		Label(name + "Label", radio.gameObject, V(60, 0, 0), music ? "MUSIC" : "SFX");
		return radio;
	}

	// An NGUI button animated by UIAnimation: frames baseName0..2 play while pressed.
	static UIAnimation Button(string name, GameObject parent, Vector3 position, string baseName) {
		// The first frame's sprite is baseName plus 0; at 15 fps the 3 frames take 0.2 s.
		UIAnimation button = Add<UIAnimation>(Sprite<UISprite>(name, parent, position, baseName + "0").gameObject);
		button.button = true;
		button.baseName = baseName;
		button.fps = 15;
		button.nFrames = 3;
		return button;
	}

	/// <summary>
	/// A game button's sprite is its name in lower case, e.g. BoostButton uses boostbutton.
	/// </summary>
	static InGameButton GameButton(string name, GameObject parent, Vector3 position) {
		return Add<InGameButton>(Sprite<UISprite>(name, parent, position, name.ToLower()).gameObject);
	}

	// A part of a MenuPanel that tweens in when the panel shows and back when it hides.
	static iTweenAnimation Part(GameObject go, bool move, Vector3 to, float time) {
		// moveTo and scaleTo are set opposite, so a part either moves or scales to the target in
		// local space, and names itself as OnCompleteTarget.
		iTweenAnimation part = Add<iTweenAnimation>(go);
		part.moveTo = move;
		part.scaleTo = !move;
		part.local = true;
		part.time = time;
		part.vectorVariable = to;
		part.OnCompleteTarget = go;
		return part;
	}

	static Camera UICam(GameObject go) {
		Camera cam = Add<Camera>(go);
		cam.orthographic = true;
		// Half the screen height: 768 gives 384, a view 768 units tall, one unit a pixel.
		cam.orthographicSize = Screen.height / 2f;
		Add<UICamera>(go);
		return cam;
	}

	static UILabel Label(string name, GameObject parent, Vector3 position, string text) {
		UILabel label = Add<UILabel>(Make(name, parent, position));
		label.text = text;
		return label;
	}

	/// <summary>
	/// The constraint means the UIFilledSprite and UISlicedSprite used above are kinds of UISprite.
	/// </summary>
	static T Sprite<T>(string name, GameObject parent, Vector3 position, string spriteName) where T : UISprite {
		T sprite = Add<T>(Make(name, parent, position));
		sprite.spriteName = spriteName;
		return sprite;
	}

	static ParticleSystem Particles(string name, GameObject parent, Vector3 position, bool loop, bool playing) {
		ParticleSystem particles = Add<ParticleSystem>(Make(name, parent, position));
		// Only loop and playOnAwake are set; everything else is the system's default.
		particles.loop = loop;
		particles.playOnAwake = playing;
		return particles;
	}

	static MeshRenderer Model(GameObject go, Material material) {
		// A flat square of half-size 2, 4 units across, named after the object; Program.Show
		// reports its 4 vertices.
		Add<MeshFilter>(go).sharedMesh = Quad(go.name + "Mesh", 2, 0);
		MeshRenderer renderer = Add<MeshRenderer>(go);
		renderer.material = material;
		return renderer;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider box = Add<BoxCollider>(go);
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Sources do not play on awake; Music starts the menu theme itself.
	/// </summary>
	static AudioSource Source(string name, GameObject parent, AudioClip clip, bool loop) {
		AudioSource source = Add<AudioSource>(Make(name, parent, Vector3.zero));
		source.clip = clip;
		source.loop = loop;
		source.playOnAwake = false;
		return source;
	}

	static AudioClip Clip(string name, float length) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	static Material Mat(string name) {
		Material material = new Material();
		material.name = name;
		return material;
	}

	// A blank square of four vertices, its uvs shifted by uvShift.
	static Mesh Quad(string name, float size, float uvShift) {
		// Vertices lie in the x-z plane at y 0, from -size to size; size 20 gives a square 40
		// across. UVs follow the same corner order, shifted: 0.5 moves them to 0.5 through 1.5.
		Mesh mesh = new Mesh();
		mesh.name = name;
		mesh.vertices = new Vector3[] { V(-size, 0, -size), V(size, 0, -size), V(-size, 0, size), V(size, 0, size) };
		mesh.uv = new Vector2[] { new Vector2(uvShift, uvShift), new Vector2(1 + uvShift, uvShift), new Vector2(uvShift, 1 + uvShift), new Vector2(1 + uvShift, 1 + uvShift) };
		return mesh;
	}

	static GameObject Make(string name, GameObject parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so the position is taken relative to the parent;
		// with no parent it is a world position.
		if(parent)
			go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		// Rotation and scale are reset to identity and one.
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	static T Add<T>(GameObject go) where T : Component {
		return go.AddComponent<T>();
	}

	static Vector3 V(float x, float y, float z) {
		return new Vector3(x, y, z);
	}
}
