/*
 * Drives the training room through scripted frames and key taps to check projectile behaviour. A
 * ball of goo sent back by the sword becomes a GooBallReflected that can kill the enemy, and an
 * ice meteor can be sent back at its IceBeast. Each test presets a kill or return counter one
 * short of its target, so a single success must both raise the counter and unlock the matching
 * achievement.
 */
using UnityEngine;
using Xunit;

/// <summary>Projectiles (JOBS A5): launch, hits, and the sword's reflection into the *Reflected classes.</summary>
public class ProjectileTests : GameTest
{
	const int TrainingRoom = Constants.Scenes.BattleTest;

	[Fact]
	public void TheSwordReflectsGooThatKillsAnEnemyAndCountsTowardsTheAchievement()
	{
		Boot(TrainingRoom);
		SteamStatsAndAchievements.Unlocked.Clear();
		OverallGameData.NumberOfEnemiesKilledByReflectedProjectiles = 29;
		// The crawler stands behind the goo at 1.8, so the goo has to be hit by the sword and sent
		// back to reach it.
		Crawler crawler = Spawn<Crawler>(2.8f, 0f);
		Spawn<GooBall>(1.8f, 0.2f);
		Frames(10);
		Tap(KeyCode.W);
		Frames(15);
		Assert.NotNull(Find<GooBallReflected>());
		Frames(50);

		Assert.True(crawler.IsDead);
		// HP still at 100 shows the goo never touched the player on its way in or out.
		Assert.Equal(100, Player.HP);
		Assert.Equal(30, OverallGameData.NumberOfEnemiesKilledByReflectedProjectiles);
		Assert.Contains(AchievementType.ENEMIES_KILLED_BY_REFLECTED_PROJECTILES, SteamStatsAndAchievements.Unlocked);
		AssertNoScriptErrors();
	}

	[Fact]
	public void AnEnemysShotPassesEnemiesAReflectedOneHurtsAndStaggersThem()
	{
		Boot(TrainingRoom);
		WolfGard bystander = Spawn<WolfGard>(8.5f, 0f);
		GooBall goo = Spawn<GooBall>(9.2f, 0.3f);
		Frames(30);
		// An enemy's own shot at 9.2 ends up left of the WolfGard at 8.5 while still active, and
		// the WolfGard keeps full HP.
		Assert.True(goo.IsActive && goo.transform.position.x < 8.3f, "it flew on through the WolfGard");
		Assert.Equal(bystander.HPMax, bystander.HP);

		Hound hound = Spawn<Hound>(4f, 0f);
		for (int i = 0; i < 2; i++)
		{
			Spawn<GooBall>(1.8f, 0.2f);
			Frames(10);
			Tap(KeyCode.W);
			Frames(60);
		}
		// Two reflected hits together take 60 HP off the hound.
		Assert.Equal(hound.HPMax - 60, hound.HP);
		Assert.True(hound.Staggered, "two reflected hits stagger a hound");
		AssertNoScriptErrors();
	}

	[Fact]
	public void IceMeteorsReturnedToTheIceBeastCountTowardsTheAchievement()
	{
		Boot(TrainingRoom);
		SteamStatsAndAchievements.Unlocked.Clear();
		// Preset to 5 so that one returned meteor gives 6 and unlocks the achievement.
		CurrentGameData.ReturnedIceMeteors = 5;
		IceBeast beast = Spawn<IceBeast>(2.6f, 0f);
		Frames(120);
		Spawn<IceMeteor>(1.5f, 0.4f);
		Tap(KeyCode.W);
		Frames(60);
		Assert.Equal(6, CurrentGameData.ReturnedIceMeteors);
		Assert.Contains(AchievementType.RETURNED_ICE_METEORS, SteamStatsAndAchievements.Unlocked);
		AssertNoScriptErrors();
	}
}
