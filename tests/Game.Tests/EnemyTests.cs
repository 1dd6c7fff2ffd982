/*
 * Spawns enemies in the training room and checks their AI against the player: waking by distance,
 * chasing and attacks, stun and stagger thresholds, death animations, multi-kill timing, and the
 * spawners, turrets and generators. Each test boots the room, spawns at a set x and y, runs a
 * fixed number of frames at sixty a second, and asserts on positions, animation names, HP, sounds
 * from Played() and counts of objects found with FindObjectsOfType. Kill and ApplyDamage with Hit
 * skip any fighting not under test, and every test ends by checking that no script error was
 * logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies (JOBS A4): the default loop, stun, stagger, death, and each AI family; spawners (A14).</summary>
public class EnemyTests : GameTest
{
	const int TrainingRoom = Constants.Scenes.BattleTest;

	[Fact]
	public void ACrawlerWakesWhenThePlayerIsNearWalksToHerAndBites()
	{
		Boot(TrainingRoom);
		// At 9 units the crawler is out of waking range and must not move in six seconds; at 3 it
		// wakes, comes past x = 2 and bites.
		Crawler far = Spawn<Crawler>(9f, 0f);
		Crawler near = Spawn<Crawler>(3f, 0f);
		Played();
		Frames(360);

		Assert.Equal(9f, far.Position.x, 2);
		Assert.False(far.IsActive);
		Assert.True(near.Position.x < 2f, "the crawler came to the player");
		Assert.True(Player.HP < 100, "the crawler bit the player");
		Assert.Contains("lake_horror_attack", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void ASwordHitKillsACrawlerWhichFadesAndGoes()
	{
		Boot(TrainingRoom);
		// At 1.45 units it is within reach of a single W attack.
		Crawler crawler = Spawn<Crawler>(1.45f, 0f);
		Played();
		Tap(KeyCode.W);
		Frames(20);

		Assert.True(crawler.IsDead);
		Assert.Equal("Death", crawler.CharacterAnimation.AnimCurrent);
		Assert.Contains("lake_horror_death", Played());
		Frames(60 * 9);
		// The crawler reference is compared with null after its object is destroyed: the body must
		// still lie there at nine seconds and be gone by eleven.
		Assert.True(crawler != null, "still lying there before 9 s");
		Frames(60 * 2);
		Assert.True(crawler == null, "faded out and destroyed");
		AssertNoScriptErrors();
	}

	[Fact]
	public void StunBuildsUpToTheThresholdAndDecays()
	{
		Boot(TrainingRoom);
		Hound hound = Spawn<Hound>(6f, 0f);
		Frames(5);

		// Threshold 65: three hits of 20 don't stun, the fourth does.
		for (int i = 0; i < 3; i++)
		{
			hound.ApplyDamage(Hit(hound, 20, AttackPowerLevel.NORMAL));
		}
		Assert.False(hound.State is EnemyStunCS);
		// Three hits make 60, under 65; the fourth makes 80 and stuns, playing Knockback until the
		// clip ends within a second.
		hound.ApplyDamage(Hit(hound, 20, AttackPowerLevel.NORMAL));
		Assert.True(hound.State is EnemyStunCS);
		Assert.Equal("Knockback", hound.CharacterAnimation.AnimCurrent);
		Frames(60);
		Assert.False(hound.State is EnemyStunCS, "the stun ends with its clip");

		// The build-up drains a point a second.
		for (int i = 0; i < 3; i++)
		{
			hound.ApplyDamage(Hit(hound, 20, AttackPowerLevel.NORMAL));
		}
		// Three hits rebuild 60, and six seconds at a point a second bring it to 54; the 10-point
		// hit makes 64, one under the threshold, while without the drain it would be 70 and stun.
		Frames(60 * 6);
		hound.ApplyDamage(Hit(hound, 10, AttackPowerLevel.NORMAL));
		Assert.False(hound.State is EnemyStunCS);
		AssertNoScriptErrors();
	}

	[Fact]
	public void StaggerComesAtTheThresholdLoopsAndEnds()
	{
		Boot(TrainingRoom);
		Hound hound = Spawn<Hound>(6f, 0f);
		Frames(5);

		// Two AddStagger calls reach the threshold; Stagger Start gives way to Stagger Loop within
		// half a second, and the stagger is over two seconds after it began.
		hound.AddStagger();
		Assert.False(hound.Staggered);
		hound.AddStagger();
		Assert.True(hound.Staggered);
		Assert.Equal("Stagger Start", hound.CharacterAnimation.AnimCurrent);
		Frames(30);
		Assert.Equal("Stagger Loop", hound.CharacterAnimation.AnimCurrent);
		Frames(90);
		Assert.False(hound.Staggered, "the stagger lasts 1.7 s");
		AssertNoScriptErrors();
	}

	[Fact]
	public void EightKillsWithinThreeQuartersOfASecondUnlockMultiKill()
	{
		Boot(TrainingRoom);
		SteamStatsAndAchievements.Unlocked.Clear();
		// Nine crawlers are spawned but only eight are killed: seven at once and the eighth 50
		// frames (about 0.83 s) later, outside the 0.75 s window, so MULTI_KILL must stay locked.
		Crawler[] crawlers = Enumerable.Range(0, 9).Select(i => Spawn<Crawler>(8f + 0.1f * i, 0f)).ToArray();
		for (int i = 0; i < 7; i++)
		{
			crawlers[i].Kill();
		}
		Frames(50);
		crawlers[7].Kill();
		Assert.DoesNotContain(AchievementType.MULTI_KILL, SteamStatsAndAchievements.Unlocked);

		crawlers = Enumerable.Range(0, 8).Select(i => Spawn<Crawler>(8f + 0.1f * i, 0f)).ToArray();
		foreach (Crawler crawler in crawlers)
		{
			crawler.Kill();
			// Eight kills five frames apart span 35 frames, about 0.58 s, inside the window.
			Frames(5);
		}
		Assert.Contains(AchievementType.MULTI_KILL, SteamStatsAndAchievements.Unlocked);
		AssertNoScriptErrors();
	}

	[Fact]
	public void CriticalKillsDecapAndReturnManaNormalKillsDont()
	{
		Boot(TrainingRoom);
		LakeHorror plain = Spawn<LakeHorror>(7f, 0f);
		LakeHorror decapped = Spawn<LakeHorror>(8f, 0f);
		Frames(5);

		// A normal 100-point hit kills with Death and drops no ManaOrb; the critical 10-point hit
		// below kills with Decap and drops mana.
		plain.ApplyDamage(Hit(plain, 100, AttackPowerLevel.NORMAL));
		Assert.True(plain.IsDead);
		Assert.Equal("Death", plain.CharacterAnimation.AnimCurrent);
		Assert.Empty(Object.FindObjectsOfType<ManaOrb>());

		decapped.ApplyDamage(Hit(decapped, 10, AttackPowerLevel.CRITICAL));
		Assert.True(decapped.IsDead);
		Assert.Equal("Decap", decapped.CharacterAnimation.AnimCurrent);
		Assert.NotEmpty(Object.FindObjectsOfType<ManaOrb>());
		AssertNoScriptErrors();
	}

	[Fact]
	public void AHoundKeepsItsDistanceAndSpitsGooAtThePlayer()
	{
		Boot(TrainingRoom);
		Hound hound = Spawn<Hound>(4f, 0f);
		Played();
		Frames(300);

		// Five seconds after spawning 4 units away, the hound must still be more than 1.1 units
		// from the player in x.
		Assert.True(hound.GetXDistanceToPlayer() > 1.1f, "it stays at range");
		Assert.True(Player.HP < 100, "the goo burnt the player");
		Assert.Contains("hellhound_attack", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void AWitchCasterSummonsFourWitchesThenCastsOrStrikesByDistance()
	{
		Boot(TrainingRoom);
		WitchCaster caster = Spawn<WitchCaster>(3.2f, 0f);
		Frames(90);
		WitchSpawned[] witches = Object.FindObjectsOfType<WitchSpawned>();
		// Four witches appear within 1.5 s; once they are killed the caster attacks, and at this
		// range that yields a Fireball.
		Assert.Equal(4, witches.Length);
		foreach (WitchSpawned witch in witches)
		{
			witch.Kill();
		}
		Played();
		Frames(200);
		Assert.Contains("witch_caster_attack", Played());
		Assert.NotEmpty(Object.FindObjectsOfType<Fireball>());

		// Set 0.9 units from the caster, the player is close enough for its close attack, expected
		// with the sound tentacle_flyer_death.
		Player.SetToPosition(new Vector3(caster.Position.x - 0.9f, 0f, 0f));
		Frames(200);
		Assert.Contains("tentacle_flyer_death", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void AWolfGardThrowsBombsAtRangeAtMostTwoAndSlashesUpClose()
	{
		Boot(TrainingRoom);
		WolfGard wolfGard = Spawn<WolfGard>(3f, 0f);
		WolfGard idle = Spawn<WolfGard>(8.5f, 0f);
		Played();
		Frames(150);
		Assert.Contains("explosion", Played());

		// Two projectiles spawned directly reach the limit of two, so Attack must not play Shoot;
		// 100 frames later it does.
		idle.AE_SpawnProjectile();
		idle.AE_SpawnProjectile();
		idle.Attack();
		Assert.NotEqual("Shoot", idle.CharacterAnimation.AnimCurrent);
		Frames(100);
		idle.Attack();
		Assert.Equal("Shoot", idle.CharacterAnimation.AnimCurrent);

		// One unit from the near WolfGard, the player draws its slash.
		Player.SetToPosition(new Vector3(wolfGard.Position.x - 1f, 0f, 0f));
		Frames(240);
		Assert.Contains("red_skeleton_attack_swish", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void ABeholderFliesAboutAndItsShotsHomeOnThePlayer()
	{
		Boot(TrainingRoom);
		Beholder beholder = Spawn<Beholder>(2.5f, 0.6f);
		int shots = 0;
		float lowest = float.MaxValue;
		for (int i = 0; i < 420; i++)
		{
			Frames(1);
			// Keeps the most shots present at once and the lowest y the beholder reached over
			// seven seconds.
			shots = Mathf.Max(shots, Object.FindObjectsOfType<BeholderNestShot>().Length);
			lowest = Mathf.Min(lowest, beholder.Position.y);
		}
		Assert.True(shots > 0, "it shot");
		Assert.True(Player.HP < Player.HPMax, "a shot reached the grounded player");
		Assert.True(lowest > 0.1f, "it never touched the ground");
		AssertNoScriptErrors();
	}

	[Fact]
	public void AGhostChildTeleportsBesideThePlayerAndRunsAtHer()
	{
		Boot(TrainingRoom);
		GhostChild ghost = Spawn<GhostChild>(4f, 0f);
		Played();
		float lastX = ghost.Position.x;
		bool jumped = false;
		// Holding right moves the player; any jump of more than 0.5 in one frame counts as the
		// teleport and ends the loop.
		Input.SetKey(KeyCode.RightArrow, true);
		for (int i = 0; i < 300 && !jumped; i++)
		{
			Frames(1);
			jumped = Mathf.Abs(ghost.Position.x - lastX) > 0.5f;
			lastX = ghost.Position.x;
		}
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.True(jumped, "she teleported");
		// She must land 1 to 1.3 units from the player and be running ten frames later.
		Assert.InRange(Mathf.Abs(ghost.Position.x - Player.Position.x), 1f, 1.3f);
		Assert.Contains(Played(), s => s.StartsWith("ghostgirllaugh"));
		Frames(10);
		Assert.Equal("Run", ghost.CharacterAnimation.AnimCurrent);
		AssertNoScriptErrors();
	}

	[Fact]
	public void AnEggHatchesIntoItsSpawn()
	{
		Boot(TrainingRoom);
		Egg egg = Spawn<Egg>(3f, 0.5f);
		Played();
		Frames(170);
		// The destroyed egg compares equal to null, and its hatchling must be marked
		// SpawnedByBoss.
		Assert.True(egg == null, "the egg is gone");
		BeholderSpawned baby = Find<BeholderSpawned>();
		Assert.NotNull(baby);
		Assert.True(baby.SpawnedByBoss);
		Assert.Contains("egg hatch", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void ALakeHorrorTyrantBurrowsAndBurstsUpUnderThePlayer()
	{
		Boot(TrainingRoom);
		LakeHorrorTyrant tyrant = Spawn<LakeHorrorTyrant>(3.5f, 0f);
		Played();
		bool burrowed = false;
		// Played() drains on each call, so each frame's sounds are searched for the burrow, for up
		// to seven seconds.
		for (int i = 0; i < 420 && !burrowed; i++)
		{
			Frames(1);
			burrowed = Played().Contains("tyrant burrow");
		}
		Assert.True(burrowed);
		Frames(60 * 4);
		Assert.Contains("explosion", Played());
		// Four seconds after burrowing it must have burst up within 0.5 of the player's x.
		Assert.InRange(tyrant.Position.x, Player.Position.x - 0.5f, Player.Position.x + 0.5f);

		// Killed while underground, it bursts up no more.
		for (int i = 0; i < 600 && tyrant.CharacterAnimation.SpriteFX.IsVisible; i++)
		{
			Frames(1);
		}
		// The wait above ends once its sprite is hidden underground; killed then, it must neither
		// explode nor move within four seconds.
		Assert.False(tyrant.CharacterAnimation.SpriteFX.IsVisible);
		tyrant.Kill();
		Vector2 at = tyrant.Position;
		Played();
		Frames(60 * 4);
		Assert.DoesNotContain("explosion", Played());
		Assert.Equal(at, tyrant.Position);
		AssertNoScriptErrors();
	}

	[Fact]
	public void ABloodHoundBreathesFireThatBurnsThePlayer()
	{
		Boot(TrainingRoom);
		Spawn<BloodHound>(2.5f, 0f);
		Played();
		bool breathed = false;
		for (int i = 0; i < 480 && !breathed; i++)
		{
			Frames(1);
			// Waits up to eight seconds for a breath object; 40 frames later the player's HP must
			// have dropped, with Fire as her last damage type.
			breathed = Find<BloodHoundBreath>() != null;
		}
		Assert.True(breathed);
		Assert.Contains("enemy charge up", Played());
		int hp = Player.HP;
		Frames(40);
		Assert.True(Player.HP < hp, "the flame reached the player");
		Assert.Equal(DamageType.Fire, Player.DamageType);
		AssertNoScriptErrors();
	}

	[Fact]
	public void ASpawnerSpawnsInRangeOnItsCooldownAtMostSevenAlive()
	{
		Boot(TrainingRoom);
		Stage.Invincible = true;
		// A spawner 8.5 units away spawns nothing in a second; the one at 3.5 spawns a crawler
		// within five frames.
		Spawn<SpawnerBase>(8.5f, 0.3f);
		Frames(60);
		Assert.Empty(Object.FindObjectsOfType<Crawler>());

		SpawnerBase spawner = Spawn<SpawnerBase>(3.5f, 0.3f);
		Played();
		Frames(5);
		Assert.Single(Object.FindObjectsOfType<Crawler>());
		Assert.Contains("warp 5", Played());
		Assert.Equal(2, Object.FindObjectsOfType<SpawnManager>().Length);
		// Still one crawler after three seconds and two by about 4.2 s, so the next spawn falls
		// between those times.
		Frames(60 * 3);
		Assert.Single(Object.FindObjectsOfType<Crawler>());
		Frames(60 * 1 + 10);
		Assert.Equal(2, Object.FindObjectsOfType<Crawler>().Length);

		// A 0.05 s cooldown would spawn far more in 90 frames; the count must stop at seven alive.
		spawner.CoolDown = 0.05f;
		Frames(90);
		Crawler[] crawlers = Object.FindObjectsOfType<Crawler>();
		Assert.Equal(7, crawlers.Length);
		foreach (Crawler crawler in crawlers)
		{
			crawler.Kill();
		}
		// Killed crawlers no longer count toward the seven, so within ten frames a living one is
		// spawned among the bodies.
		Frames(10);
		Assert.Contains(Object.FindObjectsOfType<Crawler>(), c => !c.IsDead);
		AssertNoScriptErrors();
	}

	[Fact]
	public void ATurretShootsAtThePlayerInRangeOncePerCooldown()
	{
		Boot(TrainingRoom);
		Spawn<TurretBase>(6f, 0.3f);
		Spawn<TurretBase>(1.8f, 0.5f).PlayerRange = new Vector2(3f, 1f);
		// A HashSet keeps each projectile once however many frames it lives, so the count is of
		// shots fired over 2.5 s.
		var shots = new System.Collections.Generic.HashSet<SimpleProjectile>();
		for (int i = 0; i < 150; i++)
		{
			Frames(1);
			shots.UnionWith(Object.FindObjectsOfType<SimpleProjectile>());
		}
		Assert.Equal(2, shots.Count);
		Assert.True(Player.HP < Player.HPMax, "HP " + Player.HP);
		// Shots already destroyed compare equal to null and pass; the others must lie left of x =
		// 1.8, toward the player.
		Assert.All(shots, shot => Assert.True(shot == null || shot.transform.position.x < 1.8f, "it flies at the player"));
		AssertNoScriptErrors();
	}

	[Fact]
	public void AGhostWolfGeneratorHatchesGhostWolvesThatRunIntoThePlayer()
	{
		Boot(TrainingRoom);
		GhostWolfGenerator generator = Spawn<GhostWolfGenerator>(4f, 0.3f);
		Played();
		// Go starts the generator; the wolf found after 100 frames must move within half a second
		// and hurt the player within two more seconds.
		generator.Go();
		Frames(100);
		GhostWolf wolf = Find<GhostWolf>();
		Assert.NotNull(wolf);
		Assert.Contains("egg hatch", Played());
		float x = wolf.Position.x;
		Frames(30);
		Assert.NotEqual(x, wolf.Position.x);
		Frames(120);
		Assert.True(Player.HP < Player.HPMax, "a wolf's body struck her");
		AssertNoScriptErrors();
	}

	[Fact]
	public void ANecroSkullRaisesAnEnemyWhereItLands()
	{
		Boot(TrainingRoom);
		Spawn<NecroSkull>(4f, 0.6f);
		Frames(120);
		Crawler raised = Find<Crawler>();
		Assert.NotNull(raised);
		// The raised crawler must lie between x 1 and 4, between the player and the skull's spawn
		// point.
		Assert.InRange(raised.Position.x, 1f, 4f);
		AssertNoScriptErrors();
	}

	[Fact]
	public void EachTrainingRoomButtonSpawnsItsEnemyAtTheSpawnPoint()
	{
		Boot(TrainingRoom);
		// Only buttons whose names start with Spawn count; the room must have 19 of them.
		string[] buttons = Object.FindObjectsOfType<UnityEngine.UI.Button>().Select(b => b.name).Where(n => n.StartsWith("Spawn")).ToArray();
		Assert.Equal(19, buttons.Length);
		foreach (string button in buttons)
		{
			Enemy[] before = Object.FindObjectsOfType<Enemy>();
			Do("click " + button);
			// Except and Single require exactly one new Enemy per click, placed at the spawn point
			// x 3.56.
			Enemy spawned = Object.FindObjectsOfType<Enemy>().Except(before).Single();
			Assert.Equal(3.56f, spawned.Position.x, 2);
			Frames(2);
			// Each spawned enemy is destroyed and given a frame to go before the next click, so
			// foes don't pile up in the room.
			Object.Destroy(spawned.gameObject);
			Frames(1);
		}
		AssertNoScriptErrors();
	}
}
