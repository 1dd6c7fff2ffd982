/*
 * Fights each boss in the training room, or Lord Vroll in his castle, and checks the health meter,
 * signature attacks, death and the achievement earned. Fight boots the room, makes the player
 * invincible and clears recorded achievements before spawning the boss, so each later Contains
 * check sees only that fight. AssertHPBar must run after the meter appears and lands a 20-point
 * hit of its own; AssertDefeated then expects the meter gone and the achievement recorded. Bosses
 * are mostly finished by setting HP to 1 and striking once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Bosses (JOBS A4): each fight starts its HP bar, takes damage, and the boss's death is recorded.</summary>
public class BossTests : GameTest
{
	const int TrainingRoom = Constants.Scenes.BattleTest;

	/// <summary>A sword hit on the boss's body, below its head.</summary>
	static void Strike(Character boss, int damage)
	{
		// Goes through ApplyDamage rather than setting HP, so the boss's own handling of a hit
		// runs.
		boss.ApplyDamage(Hit(boss, damage));
	}

	/// <summary>Boots the training room with a boss, the player out of harm's way (the cheat), achievements cleared.</summary>
	T Fight<T>(float x) where T : Boss
	{
		Boot(TrainingRoom);
		Stage.Invincible = true;
		SteamStatsAndAchievements.Unlocked.Clear();
		return Spawn<T>(x, 0f);
	}

	/// <summary>The HP bar shows the boss's name and follows its HP.</summary>
	void AssertHPBar(Boss boss, string name)
	{
		BossHealthMeter meter = Find<BossHealthMeter>();
		Assert.NotNull(meter);
		// The name is read from the first Text found under the meter.
		Assert.Equal(name, meter.GetComponentInChildren<Text>().text);
		Strike(boss, 20);
		Assert.True(boss.HP < boss.HPMax, "the boss took the hit");
		// One frame lets the meter catch up with the hit; its full x scale is 60, so at HP 80 of
		// 100 it must read 48.
		Frames(1);
		Assert.Equal(60f * boss.HP / boss.HPMax, meter.healthBarObject.transform.localScale.x, 2);
	}

	static void AssertDefeated(AchievementType achievement)
	{
		// Passes once no meter is left in the scene after the death.
		Assert.Null(Find<BossHealthMeter>());
		Assert.Contains(achievement, SteamStatsAndAchievements.Unlocked);
		AssertNoScriptErrors();
	}

	[Fact]
	public void TheThornBeastRollsUpAtHalfHealthAndFallsToAFinalBlow()
	{
		ThornBeast beast = Fight<ThornBeast>(4f);
		Frames(120);
		AssertHPBar(beast, "Thorn Beast");

		Played();
		// HPMax / 2 + 10 followed by a 20 hit lands 10 below half: with HPMax 400, 210 becomes
		// 190, under 200, and the roll-up sound must follow within five seconds.
		beast.HP = beast.HPMax / 2 + 10;
		Strike(beast, 20);
		Frames(300);
		Assert.Contains("thornton_roll_up", Played());

		// At HP 1 the strike kills; the strike two seconds later on the dying body is what plays
		// Decapitate.
		beast.HP = 1;
		Strike(beast, 20);
		Assert.True(beast.IsDead);
		Frames(120);
		Strike(beast, 20);
		Assert.Equal("Decapitate", beast.CharacterAnimation.AnimCurrent);
		AssertDefeated(AchievementType.DEFEATED_THORN_BEAST);
	}

	[Fact]
	public void TheIceBeastWhirlsSprayingIceMeteorsAndDies()
	{
		IceBeast beast = Fight<IceBeast>(4f);
		Frames(120);
		AssertHPBar(beast, "Ice Beast");

		beast.HP = beast.HPMax / 2;
		Strike(beast, 20);
		int meteors = 0;
		// Keeps the most meteors present in any one frame over five seconds, so more than three
		// means several in the air at once.
		for (int i = 0; i < 300; i++)
		{
			Frames(1);
			meteors = Mathf.Max(meteors, Object.FindObjectsOfType<IceMeteor>().Length);
		}
		Assert.True(meteors > 3, "it sprayed ice meteors");

		beast.HP = 1;
		Strike(beast, 20);
		Frames(120);
		Strike(beast, 20);
		AssertDefeated(AchievementType.DEFEATED_ICE_BEAST);
	}

	[Fact]
	public void TheBansheeQueenLaysWitchEggsScreamsAndDies()
	{
		BansheeQueen queen = Fight<BansheeQueen>(4f);
		Frames(120);
		AssertHPBar(queen, "Banshee Queen");
		// Her scream kills the player it reaches, blocking and invincible as she is.
		Input.SetKey(KeyCode.E, true);
		bool eggs = false;
		// Ends early once the player dies, at most 900 frames (15 s) on.
		for (int i = 0; i < 900 && !Player.IsDead; i++)
		{
			Frames(1);
			eggs |= Object.FindObjectsOfType<WitchSpawned>().Length > 0;
		}
		Input.SetKey(KeyCode.E, false);
		Assert.True(eggs);
		Assert.Equal("banshee_scream_death", Player.CharacterAnimation.AnimCurrent);

		// Stunned in flight she vanishes to teleport; killed meanwhile, she stays dying where she fell.
		for (int i = 0; i < 900 && !(queen.State is BansheeFlyCS); i++)
		{
			Frames(1);
		}
		// Once she is in BansheeFlyCS, up to five strikes are landed until her box collider is
		// disabled, the sign she has vanished; she is then killed while hidden.
		BoxCollider2D body = queen.GetComponent<BoxCollider2D>();
		for (int i = 0; i < 5 && body.enabled; i++)
		{
			Strike(queen, 20);
		}
		Assert.False(body.enabled);
		queen.HP = 1;
		Strike(queen, 20);
		Assert.True(queen.IsDead);
		// Her x at death must be unchanged five seconds later, with her still in DyingCS rather
		// than reappearing elsewhere.
		float x = queen.Position.x;
		Frames(300);
		Assert.Equal(x, queen.Position.x);
		Assert.True(queen.State is DyingCS);
		AssertDefeated(AchievementType.DEFEATED_BANSHEE_QUEEN);
	}

	[Fact]
	public void TheWerebeastFightsThenExplodes()
	{
		Werebeast beast = Fight<Werebeast>(4f);
		Frames(300);
		AssertHPBar(beast, "Lupus Rex");

		beast.HP = 1;
		Strike(beast, 20);
		Assert.True(beast.IsDead);
		Frames(300);
		AssertDefeated(AchievementType.DEFEATED_WEREBEAST);
	}

	[Fact]
	public void TheMotherBeholderShootsAndDies()
	{
		MotherBeholder mother = Fight<MotherBeholder>(4f);
		Frames(300);
		AssertHPBar(mother, "Mother Beholder");
		// No Played() drain comes before this call, so the firing sound may come from any point of
		// the fight so far.
		Assert.Contains("beholder_firing_balls", Played());

		mother.HP = 1;
		Strike(mother, 20);
		Assert.True(mother.IsDead);
		Frames(300);
		AssertDefeated(AchievementType.DEFEATED_MOTHER_BEHOLDER);
		// The kill, about seven seconds into the fight, also earns the quick-kill achievement.
		Assert.Contains(AchievementType.MOTHER_BEHOLDER_QUICK_KILL, SteamStatsAndAchievements.Unlocked);
	}

	[Fact]
	public void TheHogreRisesAgainAsAFireDemonAndFallsToAFinalBlow()
	{
		Hogre hogre = Fight<Hogre>(4f);
		Frames(200);
		AssertHPBar(hogre, "Hogre");

		hogre.HP = 1;
		Strike(hogre, 20);
		Frames(240);
		// The first death turns it into form 1 with full HP instead of killing it.
		Assert.Equal(1, hogre.Form);
		Assert.Equal(hogre.HPMax, hogre.HP);
		Assert.False(hogre.IsDead);

		// Its three actions come round in turn (Hogre.ChooseNewAction), so it leaps on fire whatever the draw.
		int frames = 0;
		// Played() drains on each call, so each pass sees only the last frame's sounds; frames++
		// caps the wait at 900 frames.
		while (!Played().Contains("hogre_sky_smash") && frames++ < 900)
		{
			Frames(1);
		}
		// Ninety frames after the sky smash, the fire body must exist.
		Frames(90);
		Assert.NotNull(Find<HogreFireBody>());

		hogre.HP = 1;
		Strike(hogre, 20);
		Frames(90);
		Strike(hogre, 20);
		Assert.Equal("Death", hogre.CharacterAnimation.AnimCurrent);
		AssertDefeated(AchievementType.DEFEATED_HOGRE);
	}

	[Fact]
	public void LordVrollBecomesTheDragonThenHisSoulWhoseDeathEndsTheGame()
	{
		Boot(Constants.Scenes.VrollsCastle);
		Stage.Invincible = true;
		// All five talisman pieces are set so that the dragon fight brings the TalismanShield
		// checked below.
		CurrentGameData.HasTalismanPiece1 = CurrentGameData.HasTalismanPiece2 = CurrentGameData.HasTalismanPiece3 = true;
		CurrentGameData.HasTalismanPiece4 = CurrentGameData.HasTalismanPiece5 = true;
		SteamStatsAndAchievements.Unlocked.Clear();
		Ending ending = Find<Ending>();
		LordVroll lord = ending.LordVrollObj.GetComponent<LordVroll>();

		// Walking into the arena wakes him.
		Hold(KeyCode.RightArrow, 120);
		Frames(60);
		AssertHPBar(lord, "Lord Vroll");
		lord.HP = 1;
		Strike(lord, 20);
		Assert.True(lord.IsDead);
		Frames(60 * 5);
		// Five seconds on, the lord's object is off and VrollFormCurrent 1 marks the dragon form.
		Assert.False(lord.gameObject.activeSelf);
		DragonVroll dragon = lord.DragonVroll.GetComponent<DragonVroll>();
		Assert.Equal(1, CurrentGameData.VrollFormCurrent);
		Assert.NotNull(Find<TalismanShield>());
		AssertHPBar(dragon, "Dragon Vroll");
		// Its fire sweep and its fireball are fire, which the talisman's shield blocks; it lands and breathes.
		Stage.Invincible = false;
		Played();
		// Waits at most fifteen seconds for Breathe, then two more for the shot and shield sounds.
		for (int i = 0; i < 60 * 15 && dragon.CharacterAnimation.AnimCurrent != "Breathe"; i++)
		{
			Frames(1);
		}
		Frames(60 * 2);
		var played = Played();
		Assert.Contains("vroll_dragon_shoot", played);
		Assert.Contains("talisman active", played);
		Assert.Equal(100, Player.HP);
		dragon.HP = 1;
		Strike(dragon, 20);
		Assert.True(dragon.IsDead);
		// Twelve seconds let the dragon's death hand over to the soul, form 2.
		Frames(60 * 12);

		SoulVroll soul = ending.SoulVrollObj.GetComponent<SoulVroll>();
		Assert.Equal(2, CurrentGameData.VrollFormCurrent);
		AssertHPBar(soul, "Spirit of Vroll");
		soul.HP = 1;
		Strike(soul, 20);
		Assert.True(soul.IsDead);
		Frames(60 * 20);
		// This run also earns the quick-kill, no-damage and no-deaths achievements; 15 more
		// seconds reach the Credits scene.
		Assert.Contains(AchievementType.VROLL_QUICK_KILL, SteamStatsAndAchievements.Unlocked);
		Assert.Contains(AchievementType.VROLL_NO_DAMAGE, SteamStatsAndAchievements.Unlocked);
		Assert.Contains(AchievementType.FINISHED_GAME_NO_DEATHS, SteamStatsAndAchievements.Unlocked);
		Frames(60 * 15);
		Assert.Equal(Constants.Scenes.Credits, UnityEngine.SceneManagement.SceneManager.CurrentIndex);
		AssertNoScriptErrors();
	}

	[Fact]
	public void ABossAchievementNeedsNoDamageSinceItsHPBarAppeared()
	{
		Werebeast beast = Fight<Werebeast>(6f);
		Stage.Invincible = false;
		// Damage taken before the meter appears, which it does within 200 frames, must not cost
		// the achievement.
		Player.ApplyDamage(new DamageCoinData { iDamageAmount = 10, vPosition = Player.Position, damageType = DamageType.Melee });
		Frames(200);
		Assert.NotNull(Find<BossHealthMeter>());
		beast.Kill();
		Assert.Contains(AchievementType.DEFEATED_WEREBEAST, SteamStatsAndAchievements.Unlocked);

		beast = Fight<Werebeast>(6f);
		Stage.Invincible = false;
		Frames(200);
		// The same damage taken once the meter is up must cost it; Kill ends the fight at once
		// without a strike.
		Player.ApplyDamage(new DamageCoinData { iDamageAmount = 10, vPosition = Player.Position, damageType = DamageType.Melee });
		Assert.True(Player.HP < 100);
		beast.Kill();
		Assert.DoesNotContain(AchievementType.DEFEATED_WEREBEAST, SteamStatsAndAchievements.Unlocked);
	}
}
