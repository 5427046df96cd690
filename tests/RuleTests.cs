/*
 * Checks single game rules. Some call GameManager's static methods directly with no scene loaded;
 * others load a scene with Play.Start, run frames, then overwrite static fields or prefs and read
 * the outcome. The assembly attribute turns off xUnit's parallel runs, because this class and
 * JobTests both write the same static GameManager fields and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests {

	[Fact]
	public void WavesNeedMoreEnemiesAndMoveOncePerWave() {
		GameManager.enemiesPerWave = 3;
		GameManager.originalTimeBouns = 500;
		GameManager.wave = 2;
		GameManager.betweenWaves = true;
		// While betweenWaves is set, increaseWave leaves the wave unchanged.
		GameManager.increaseWave();
		Assert.Equal(2, GameManager.wave);

		GameManager.startNextWave();
		// With 3 enemies per wave at wave 2, the wave needs 6 enemies, and the time bonus starts
		// at 700 against an originalTimeBouns of 500.
		Assert.Equal(6, GameManager.waveEnemies);
		Assert.Equal(700, GameManager.timeBonus);
		Assert.False(GameManager.betweenWaves);

		// After a wave has started, two calls in a row raise the wave only once. The first sets
		// betweenWaves, and the second is then ignored like the first call above.
		GameManager.increaseWave();
		GameManager.increaseWave();
		Assert.Equal(3, GameManager.wave);
		Assert.True(GameManager.betweenWaves);
	}

	[Fact]
	public void HealthStopsAtZeroWithTheMessageOfWhatHitLast() {
		GameManager.health = 3;
		// The second argument picks the cause: 0 gives SHOT DOWN BY ENEMY and 1 gives AVOID
		// RADIATION ZONES. While health stays above 0, the radiation message is not set.
		GameManager.reduceHealth(2, 1);
		Assert.Equal(1, GameManager.health);
		Assert.NotEqual("AVOID RADIATION ZONES", GameManager.missionOverMessage);
		GameManager.reduceHealth(5, 0);
		Assert.Equal(0, GameManager.health);
		Assert.Equal("SHOT DOWN BY ENEMY", GameManager.missionOverMessage);
		// A hit at 0 keeps health at 0 but still replaces the message with the latest cause.
		GameManager.reduceHealth(1, 1);
		Assert.Equal(0, GameManager.health);
		Assert.Equal("AVOID RADIATION ZONES", GameManager.missionOverMessage);
	}

	[Fact]
	public void EndOfWaveBonusCountsKillsHealthTimeAndFullHealthDrones() {
		Play.Start("GameScene");
		Play.Frames(420);
		Harvester[] drones = GameManager.harvesters.ToArray();
		Assert.Equal(2, drones.Length);
		// Lowering one drone to 90 leaves one drone at full health, so the drone bonus is 1 and
		// the multiplier is 2.
		drones[1].hitPoints = 90;
		int score = GameManager.score = 1000;
		GameManager.health = 80;
		GameManager.timeBonus = 180;
		GameManager.waveEnemiesKilled = GameManager.waveEnemies;
		Play.Frames(2);
		Assert.Equal(2, GameManager.wave);
		// The label shows the remaining timeBonus divided by 1.8 and truncated. 180 / 1.8 = 100,
		// and the bonus may drop slightly over the two frames, hence the range 98 to 100.
		int timeBonus = (int)(GameManager.timeBonus / 1.8);
		Assert.InRange(timeBonus, 98, 100);
		Assert.Equal(timeBonus.ToString(), Play.Text("TimeBonusLabel"));
		Assert.Equal("1", Play.Text("DroneBonusLabel"));
		Assert.Equal(GameManager.health.ToString(), Play.Text("HealthBonusLabel"));
		// For example, with 2 enemies and a time bonus of 100: (2 + 80 + 100) × 2 = 364, added to
		// the score of 1000.
		int bonus = (GameManager.waveEnemies + GameManager.health + timeBonus) * 2;
		Assert.Equal(bonus.ToString("#,##0"), Play.Text("WaveBonusLabel"));
		Assert.Equal(score + bonus, GameManager.score);
	}

	[Fact]
	public void HealthComesBackOnlyAfterAQuietSpellAndStopsAt100() {
		Play.Start("GameScene");
		Play.Frames(3);
		GameManager.reduceHealth(40, 0);
		Play.Frames(87);
		Assert.Equal(60, GameManager.health);
		// A zero-damage hit still restarts the quiet spell: 87 frames later health is still 60,
		// and the first point returns by frame 105.
		GameManager.reduceHealth(0, 0);
		Play.Frames(87);
		Assert.Equal(60, GameManager.health);
		Play.Frames(18);
		Assert.Equal(61, GameManager.health);
		// Starting from 99, 60 frames of healing must stop at exactly 100.
		GameManager.health = 99;
		Play.Frames(60);
		Assert.Equal(100, GameManager.health);
	}

	[Fact]
	public void SensitivityStaysWithinOneToTenAndIsSaved() {
		Play.Start("GameScene");
		Play.Frames(2);
		Play.Command("click PauseButton");
		// Seven steps up from the starting 5 would reach 12, but the label and the pref stop at
		// 10; twelve steps down stop at 1.
		for(int i = 0; i < 7; i++)
			Play.Command("click SensitivityUp");
		Assert.Equal("10", Play.Text("SensitivityLabel"));
		Assert.Equal(10, PlayerPrefs.GetInt("sensitivity"));
		Assert.Equal(130, Play.Find("SensitivityIndicator").transform.localPosition.x);
		for(int i = 0; i < 12; i++)
			Play.Command("click SensitivityDown");
		Assert.Equal("1", Play.Text("SensitivityLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("sensitivity"));
	}

	[Fact]
	public void DroneLosesAPointPerAttackerAndHealsWhenCalmWithOneCriticalCallOut() {
		Play.Start("GameScene");
		Play.Frames(240);
		Harvester drone = Play.Get<Harvester>("Drone1");
		Enemy enemy = Play.Get<Enemy>("Enemy(Clone)");
		drone.hitPoints = 27;
		// Adding the same enemy twice counts as two attackers. 27 falls to 17 over 30 frames, 10
		// points between the two.
		drone.AddAttackingEnemy(enemy);
		drone.AddAttackingEnemy(enemy);
		Play.Frames(30);
		Assert.Equal(17, drone.hitPoints);
		Assert.Equal("D 1\n17", drone.hitPointsLabel.text);
		string[] callOuts = GameManager.callOutManager.callOutsToShow.Select(c => c.callOutText).ToArray();
		// Assert.Single with a value requires the critical call-out to be queued exactly once,
		// although hit points fall past it over several frames.
		Assert.Single(callOuts, "DAMAGE CRITICAL: DRONE 1");
		drone.RemoveAttackingEnemy(enemy);
		drone.RemoveAttackingEnemy(enemy);
		// Healing waits after the last attacker leaves: hit points are unchanged after 102 frames,
		// and one has returned by 108.
		Play.Frames(102);
		Assert.Equal(17, drone.hitPoints);
		Play.Frames(6);
		Assert.Equal(18, drone.hitPoints);
	}

	[Fact]
	public void DronesStopSpawningWhileMoreThan25EnemiesAreAlive() {
		Play.Start("GameScene");
		Play.Frames(240);
		GameManager.waveEnemies = 100;
		GameManager.waveEnemiesReleased = 30;
		GameManager.waveEnemiesKilled = 4;
		Play.Frames(150);
		// With 30 released and 4 killed, 26 enemies are alive, and no more are released.
		Assert.Equal(4, GameManager.waveEnemiesKilled);
		Assert.Equal(30, GameManager.waveEnemiesReleased);
		// At 5 killed, 25 are alive, and releasing starts again.
		GameManager.waveEnemiesKilled = 5;
		Play.Frames(150);
		Assert.True(GameManager.waveEnemiesReleased > 30);
	}

	[Fact]
	public void EnemiesStillOnTheirWayAndFarFromTheShipRunBackAnimatedOnceTheGameIsOver() {
		Play.Start("GameScene");
		Assert.True(Play.Until(() => Play.Has("Enemy(Clone)"), 300));
		Enemy enemy = Play.Get<Enemy>("Enemy(Clone)");
		Play.Frames(20);
		Play.Command("key S");
		Assert.True(Play.Until(() => GameManager.gameOver, 100));
		Vector3 from = enemy.transform.position;
		// The frame runs in the increment, so four reads span three frames after game over.
		for(int i = 0; i < 4; i++, Play.Frames(1))
			Assert.True(enemy.acitveAnimation.isPlaying);
		Assert.NotEqual(from, enemy.transform.position);
	}

	[Fact]
	public void RadiationWarnsPastTheFirstBoundaryAndHurtsOnlyPastTheSecond() {
		Play.Start("GameScene");
		Play.Frames(3);
		Transform ship = Play.Find("Ship").transform;
		// Positions at z 2400 and 2600 lie on either side of the warning boundary: the label is
		// off at the first and on at the second, with health untouched.
		ship.position = new Vector3(0, 50, 2400);
		Play.Frames(2);
		Assert.False(Play.Find("RadiationLabel").activeInHierarchy);
		ship.position = new Vector3(0, 50, 2600);
		Play.Frames(30);
		Assert.True(Play.Find("RadiationLabel").activeInHierarchy);
		Assert.Equal(100, GameManager.health);
		ship.position = new Vector3(0, 50, 3500);
		Play.Frames(30);
		// Beyond the second boundary, 30 frames cost about 10 health.
		Assert.InRange(GameManager.health, 89, 91);
	}

	[Fact]
	public void CallOutsShowOneAtATimeInTheOrderMade() {
		Play.Start("GameScene");
		Play.Frames(3);
		GameManager.callOutManager.createCallOut("FIRST", null, 0);
		GameManager.callOutManager.createCallOut("SECOND", null, 0);
		Play.Frames(60);
		// The first call-out is still showing at frame 60, and the second has replaced it by frame
		// 90.
		Assert.Equal("FIRST", Play.Text("CallOutLabel"));
		Play.Frames(30);
		Assert.Equal("SECOND", Play.Text("CallOutLabel"));
	}

	[Fact]
	public void PagesSnapWithinTheSet() {
		Play.Start("MenuScene");
		Play.Command("click StoryButton");
		Play.Command("drag PageDragger 900 0");
		Play.Command("release PageDragger");
		Play.Frames(15);
		// Dragging right from the first page stays on page 0.
		Assert.Equal(0, Play.Find("StoryPages").transform.localPosition.x);
		Play.Command("drag PageDragger -9000 0");
		Play.Command("release PageDragger");
		Play.Frames(15);
		// An oversized drag to the left stops on the last page: 2 × -1365 = -2730, with the marks
		// 2 × 42 = 84 apart.
		Assert.Equal(-2730, Play.Find("StoryPages").transform.localPosition.x);
		Assert.Equal(2, Play.Get<PageDragger>("PageDragger").currentPageNumber);
		Assert.Equal(84, Play.Find("PaginationMarkOn").transform.localPosition.x - Play.Find("PaginationMark").transform.localPosition.x);
	}

	[Fact]
	public void LoaderWaitsItsFramesBeforeLoading() {
		// The static fields are set before the loader scene loads. It stays for 119 frames and
		// switches on the 120th.
		Loader.sceneToLoad = "MenuScene";
		Loader.timerMax = 120;
		Play.Start("LoaderScene");
		Play.Frames(119);
		Assert.Equal("LoaderScene", Application.loadedLevelName);
		Play.Frames(1);
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void BestScoresAreKeptFieldByField() {
		Play.Start("GameScene");
		Play.Frames(2);
		PlayerPrefs.SetInt("score", 5000);
		PlayerPrefs.SetInt("wave", 1);
		PlayerPrefs.SetInt("enemiesKilled", 10);
		GameManager.score = 100;
		GameManager.wave = 3;
		GameManager.enemiesKilled = 2;
		// Each best is kept field by field: the saved 5000 score and 10 kills stay, while wave 3
		// replaces the saved 1 and is written back to prefs.
		GameManager.showGameOverScreen = true;
		Play.Frames(40);
		Assert.Equal("100", Play.Text("GameOverScore"));
		Assert.Equal("5,000", Play.Text("BestScore"));
		Assert.Equal("3", Play.Text("BestWave"));
		Assert.Equal("10", Play.Text("BestKills"));
		Assert.Equal(3, PlayerPrefs.GetInt("wave"));
		Assert.Equal(5000, PlayerPrefs.GetInt("score"));
	}
}
