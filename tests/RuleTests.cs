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
		GameManager.increaseWave();
		Assert.Equal(2, GameManager.wave);

		GameManager.startNextWave();
		Assert.Equal(6, GameManager.waveEnemies);
		Assert.Equal(700, GameManager.timeBonus);
		Assert.False(GameManager.betweenWaves);

		GameManager.increaseWave();
		GameManager.increaseWave();
		Assert.Equal(3, GameManager.wave);
		Assert.True(GameManager.betweenWaves);
	}
}
