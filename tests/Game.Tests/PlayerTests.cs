/*
 * Plays the player's moves by pressing keys frame by frame in a booted scene, then checks
 * position, state, animation, health, mana, played clips, saves and achievements. Foes are spawned
 * beside her, and the damage she deals is read as HPMax minus HP. UntilSwing times her guard, or a
 * hit, against a foe's attack animation, and PeakOfJump, FirstBlow and WindUp wrap moves that
 * several tests share. Press and Let change a key without running frames, so a key can stay down
 * across later waits. Tests clear the clips with Played() before a move, so the next Played()
 * holds only that move's clips.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player's abilities (JOBS.md A3), played in the training room (scene 18) and the first stage (scene 6).</summary>
public class PlayerTests : GameTest
{
	const int TrainingRoom = 18;
	const int FirstStage = 6;

	/// <summary>
	/// The cast throws if the tagged player is not a Player, as after turning into the wolf.
	/// </summary>
	static Player Hero { get { return (Player)Player; } }

	static void Press(KeyCode key) { Input.SetKey(key, true); }
	static void Let(KeyCode key) { Input.SetKey(key, false); }

	/// <summary>Runs frames until the foe swings, then on a few frames into the swing.</summary>
	static void UntilSwing(Enemy foe, int framesIntoSwing)
	{
		// Polls the foe for at most 400 frames; if its attack never starts, the assertion fails
		// and the loop doesn't run on.
		for (int i = 0; i < 400 && foe.CharacterAnimation.AnimCurrent != "Attack"; i++)
		{
			Host.Frames(1);
		}
		Assert.Equal("Attack", foe.CharacterAnimation.AnimCurrent);
		// The offset chooses the outcome: at 14 frames there is still time to parry, at 20 the
		// blow lands, and at 30 a guard held up has taken it.
		Host.Frames(framesIntoSwing);
	}

	[Fact]
	public void HoldingRightRunsThePlayerRightWithFootsteps()
	{
		Boot(TrainingRoom);
		float x = Hero.Position.x;
		Played();
		Hold(KeyCode.RightArrow, 60);
		Assert.True(Hero.Position.x > x + 0.8f, "x " + Hero.Position.x);
		Assert.Equal(1, Hero.CharacterAnimation.FacingDir);
		Assert.Contains(Played(), s => s.StartsWith("stone"));
		AssertNoScriptErrors();
	}

	[Fact]
	public void CrouchingLowersTheGuardAndHoldsThePlayerInPlace()
	{
		Boot(TrainingRoom);
		Press(KeyCode.DownArrow);
		Frames(3);
		Assert.True(Hero.IsCrouching);
		Assert.Equal(BlockHeight.LOWER, Hero.BlockHeight);
		float x = Hero.Position.x;
		Hold(KeyCode.RightArrow, 30);
		Assert.Equal(x, Hero.Position.x, 2);
		Let(KeyCode.DownArrow);
		Frames(2);
		Assert.False(Hero.IsCrouching);
		Assert.Equal(BlockHeight.UPPER, Hero.BlockHeight);
		AssertNoScriptErrors();
	}

	float PeakOfJump(int heldFrames)
	{
		float peak = Hero.Position.y;
		Press(KeyCode.UpArrow);
		// Samples 90 frames, enough for the jump to land, and keeps the highest y seen; the key is
		// let go on frame heldFrames.
		for (int i = 0; i < 90; i++)
		{
			if (i == heldFrames)
			{
				Let(KeyCode.UpArrow);
			}
			Frames(1);
			peak = Mathf.Max(peak, Hero.Position.y);
		}
		// Lets go again for hold times of 90 or more, which the loop never reaches.
		Let(KeyCode.UpArrow);
		return peak;
	}

	[Fact]
	public void JumpRisesAndLandsAndLettingGoEarlyCutsItShort()
	{
		Boot(TrainingRoom);
		float ground = Hero.Position.y;
		Played();
		// With 40 frames held she must rise more than 0.6 above the ground; with 3 held, less than
		// 0.45.
		float high = PeakOfJump(40) - ground;
		Assert.True(Hero.Grounded);
		Assert.Contains(Played(), s => s.StartsWith("player_jump_"));
		float low = PeakOfJump(3) - ground;
		Assert.True(high > 0.6f, "held jump " + high);
		Assert.True(low < 0.45f, "tapped jump " + low);
		AssertNoScriptErrors();
	}

	[Fact]
	public void FallingOntoABouncePadThrowsThePlayerUp()
	{
		Boot(TrainingRoom);
		// The pad is placed at her feet, so a tapped jump brings her down onto it.
		Spawn<BouncePad>(Hero.Position.x, Hero.Position.y);
		Frames(5);
		Played();
		Tap(KeyCode.UpArrow);
		bool bounced = false;
		for (int i = 0; i < 120; i++)
		{
			Frames(1);
			// Any single frame with upward speed above 3.8 counts, since she has that speed only
			// for a short while.
			bounced |= Hero.Velocity.y > 3.8f;
		}
		Assert.True(bounced);
		Assert.Contains("wolf_jump_0", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void ThreeAttacksInARowRunTheComboAndAHitCostsTheFoe20()
	{
		Boot(TrainingRoom);
		Played();
		// Three attacks 20 frames apart make the chain a, b, c; after 30 more frames she is back
		// in the normal state.
		for (int i = 0; i < 3; i++)
		{
			Tap(KeyCode.W);
			Frames(20);
		}
		Frames(30);
		var played = Played();
		Assert.Contains(played, s => s.StartsWith("player_combo_a"));
		Assert.Contains("player_combo_b", played);
		Assert.Contains("player_combo_c", played);
		Assert.IsType<NormalCS>(Hero.State);

		// At 0.45 ahead the foe is close enough for the next blow to land.
		Witch foe = Spawn<Witch>(Hero.Position.x + 0.45f, 0.5f);
		Tap(KeyCode.W);
		Frames(12);
		Assert.Equal(foe.HPMax - 20, foe.HP);
		AssertNoScriptErrors();
	}

	/// <summary>The damage of the first blow on a fresh foe, with weapon key 1/2/3, standing or leaping.</summary>
	int FirstBlow<T>(KeyCode weapon, bool leaping) where T : Enemy
	{
		// Each call boots anew, so every blow hits a fresh foe and comes from a fresh player.
		Boot(TrainingRoom);
		// The weapon key and 40 frames switch the sword before the foe is spawned.
		Tap(weapon);
		Frames(40);
		T foe = Spawn<T>(Hero.Position.x + 0.45f, 0.5f);
		Played();
		Press(KeyCode.W);
		if (leaping)
		{
			// Up pressed on the same frame as the attack makes the blow a leaping one.
			Press(KeyCode.UpArrow);
		}
		Frames(1);
		// Keys are let go after one frame so that only one blow is made; 12 frames later it has
		// landed.
		Input.ReleaseAll();
		Frames(12);
		return foe.HPMax - foe.HP;
	}

	[Fact]
	public void BlowsAreScaledByTheFoesWeaknessesAndAHeadHitAddsAThird()
	{
		// WolfGard: melee x1, fire x0.75, ice x2 (its weakness).
		Assert.Equal(20, FirstBlow<WolfGard>(KeyCode.Alpha1, false));
		// 20 at x0.75 is 15, and at x2 it is 40; the leaping blow hits the head, and 20 plus a
		// third is 26.67, expected as 27.
		Assert.Equal(15, FirstBlow<WolfGard>(KeyCode.Alpha2, false));
		Assert.Equal(40, FirstBlow<WolfGard>(KeyCode.Alpha3, false));
		// The clip list still holds the ice blow's hit, since FirstBlow clears clips only before
		// its blow.
		Assert.Contains(Played(), s => s.StartsWith("hit positive"));
		Assert.Equal(27, FirstBlow<WolfGard>(KeyCode.Alpha1, true));
		Assert.Contains("head_strike", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void BlockingASwingTakesOnlyAFractionOfIt()
	{
		Boot(TrainingRoom);
		// The guard is up before the foe appears and stays up through the swing.
		Press(KeyCode.E);
		Frames(20);
		PlagueSkelly foe = Spawn<PlagueSkelly>(Hero.Position.x + 1.6f, 0.5f);
		UntilSwing(foe, 30);
		// Guarded, the swing costs only 2 of her 100; unguarded it costs 15.
		Assert.Equal(98, Hero.HP);
		Assert.Contains("block_light", Played());
		Assert.True(Hero.IsBlocking);
		AssertNoScriptErrors();
	}

	/// <summary>Raises the guard just before the foe's swing lands.</summary>
	void ParrySwing(Enemy foe)
	{
		// The guard rises 14 frames into the swing and stays up 8 frames.
		UntilSwing(foe, 14);
		Press(KeyCode.E);
		Frames(8);
		Let(KeyCode.E);
	}

	[Fact]
	public void AGuardRaisedJustInTimeParriesAndStaggersTheFoe()
	{
		Boot(TrainingRoom);
		PlagueSkelly foe = Spawn<PlagueSkelly>(Hero.Position.x + 1.6f, 0.5f);
		Played();
		ParrySwing(foe);
		Assert.Equal(100, Hero.HP);
		Assert.Contains("parry_start", Played());
		Assert.True(foe.Staggered);
		// The parry slows time to 0.45, and 60 frames later it is back to 1.
		Assert.Equal(0.45f, Time.timeScale, 2);
		Frames(60);
		Assert.Equal(1f, Time.timeScale, 2);
		AssertNoScriptErrors();
	}

	[Fact]
	public void AttackingAStaggeredFoeStrikesCriticallyForTwelveTimesTheBlow()
	{
		Boot(TrainingRoom);
		// One short of 100, so this critical strike is the hundredth, and the test expects the
		// achievement unlocked.
		OverallGameData.NumberOfCriticalStrikes = 99;
		PlagueSkelly foe = Spawn<PlagueSkelly>(Hero.Position.x + 1.6f, 0.5f);
		ParrySwing(foe);
		Frames(30);
		// Begun where the stagger detector first reaches the foe.
		var detector = Find<StaggerDetector>();
		Press(KeyCode.RightArrow);
		// She walks right until the stagger detector overlaps the staggered foe, for at most 60
		// frames.
		for (int i = 0; i < 60 && !detector.IsOverlappingStaggeredFoe; i++)
		{
			Frames(1);
		}
		Let(KeyCode.RightArrow);
		Assert.True(foe.Staggered);
		Played();
		Tap(KeyCode.W);
		Assert.Equal("decap", Hero.CharacterAnimation.AnimCurrent);
		Frames(30);
		// 240 is twelve times the plain blow of 20.
		Assert.Equal(foe.HPMax - 240, foe.HP);
		var played = Played();
		Assert.Contains("player_decap_attack", played);
		Assert.Contains("critical_hit", played);
		Assert.Equal(100, OverallGameData.NumberOfCriticalStrikes);
		Assert.Contains(AchievementType.CRITICAL_STRIKES, SteamStatsAndAchievements.Unlocked);
		AssertNoScriptErrors();
	}

	[Fact]
	public void DodgeLeapsBackAndNeedsAMomentBeforeTheNext()
	{
		Boot(TrainingRoom);
		float x = Hero.Position.x;
		Played();
		Tap(KeyCode.R);
		Assert.IsType<DodgeCS>(Hero.State);
		Assert.Contains("player_dodge", Played());
		Frames(24);
		// She leaps back more than 0.5 to the left of where she stood and is in the normal state
		// again within 24 frames.
		Assert.True(Hero.Position.x < x - 0.5f, "x " + Hero.Position.x);
		Assert.IsType<NormalCS>(Hero.State);
		// A dodge straight after the last one is refused; after 15 more frames a new dodge is
		// taken.
		Tap(KeyCode.R);
		Assert.IsType<NormalCS>(Hero.State);
		Frames(15);
		Tap(KeyCode.R);
		Assert.IsType<DodgeCS>(Hero.State);
		AssertNoScriptErrors();
	}

	[Fact]
	public void AManaSpiritCosts15AndTheFirstUseIsSaved()
	{
		Boot(FirstStage);
		string save = Path.Combine(DataDir, "SlainData0.dat");
		// The save is deleted first, so the file coming back proves that the first use of mana was
		// saved.
		File.Delete(save);
		GhostChild ghost = Spawn<GhostChild>(Hero.Position.x + 1f, 0f);
		Hold(KeyCode.Q, 10);
		Frames(30);
		// 100 less 15 for one spirit.
		Assert.Equal(85, Hero.MP);
		ManaBall bolt = Find<ManaBall>();
		Assert.NotNull(bolt);
		Assert.True(bolt.transform.position.x > Hero.Position.x + 0.3f);
		// It strikes as magic, which the ghost child takes at half: 31 (3, and 2% of its 50 HP) to 15, and 5 more at its head.
		Frames(30);
		Assert.Equal(30, ghost.HP);
		Assert.True(CurrentGameData.HasUsedMana);
		Assert.True(File.Exists(save));
		AssertNoScriptErrors();
	}

	[Fact]
	public void AChargedManaSpiritCosts45AndNoneIsCastBelow15()
	{
		Boot(TrainingRoom);
		Played();
		// Held 60 frames, the charge completes: 100 less 45 leaves 55, and the ready clip plays.
		Hold(KeyCode.Q, 60);
		Frames(40);
		Assert.Equal(55, Hero.MP);
		Assert.Contains("mana charge ready", Played());
		Hero.AddMP(-11);
		// At 44, below the 45 a charge costs, holding Q gives a plain spirit: 44 less 15 is 29,
		// and no ready clip plays.
		Hold(KeyCode.Q, 60);
		Frames(40);
		Assert.Equal(29, Hero.MP);
		Assert.DoesNotContain("mana charge ready", Played());
		Hero.AddMP(-15);
		// At 14, below 15, no spirit is cast and the mana stays.
		Hold(KeyCode.Q, 10);
		Frames(40);
		Assert.Equal(14, Hero.MP);
		AssertNoScriptErrors();
	}

	[Fact]
	public void AManaBlastFromACrouchAtFullManaStrikesAround()
	{
		Boot(TrainingRoom);
		Witch foe = Spawn<Witch>(Hero.Position.x + 1.5f, 0.5f);
		Press(KeyCode.DownArrow);
		Frames(3);
		Played();
		Tap(KeyCode.Q);
		// At full mana a tap from a crouch spends all 100 and starts the blast state with its
		// bomb.
		Assert.Equal(0, Hero.MP);
		Assert.IsType<ManaBombCS>(Hero.State);
		Assert.NotNull(Find<ManaBomb>());
		Let(KeyCode.DownArrow);
		Frames(70);
		Assert.True(foe.HP < foe.HPMax);
		Assert.Contains("player_manabomb_detonate", Played());
		AssertNoScriptErrors();
	}

	/// <summary>Holds attack until the brutal attack starts winding up (after the first blow).</summary>
	static void WindUp()
	{
		Press(KeyCode.W);
		// Polls for at most 60 frames with attack held; the first blow comes before the wind-up
		// starts.
		for (int i = 0; i < 60 && !(Hero.State is BrutalAttackCS); i++)
		{
			Host.Frames(1);
		}
		Assert.IsType<BrutalAttackCS>(Hero.State);
	}

	[Fact]
	public void HeldAttackWindsUpABrutalBlowOfTwelveTimesTheBlow()
	{
		Boot(TrainingRoom);
		WindUp();
		// Thirty-two frames of wind-up reach the second phase, where letting go strikes.
		Frames(32);
		Assert.IsType<BrutalAttackSecondPhaseCS>(Hero.State);
		PlagueSkelly foe = Spawn<PlagueSkelly>(Hero.Position.x + 0.45f, 0.5f);
		Played();
		Let(KeyCode.W);
		Frames(15);
		// Twelve times 20 again, the same as a critical strike.
		Assert.Equal(foe.HPMax - 240, foe.HP);
		Assert.Contains("player_brutal_attack", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void WeaponKeysSwitchOnlyToWeaponsOwnedAndTheFireSwordIsGained()
	{
		Boot(FirstStage);
		// Clears the weapons she owns, so the fire sword key does nothing until the sword is
		// picked up.
		CurrentGameData.ResetValues();
		Tap(KeyCode.Alpha2);
		Frames(30);
		Assert.Equal(WeaponType.SWORD, Hero.EquippedWeapon);
		string save = Path.Combine(DataDir, "SlainData0.dat");
		File.Delete(save);
		// The pickup at her feet must be taken at once, equipping the fire sword and saving.
		Spawn<FirePickup>(Hero.Position.x, Hero.Position.y);
		Frames(30);
		Assert.True(CurrentGameData.HasFireSword);
		Assert.True(File.Exists(save));
		Assert.Equal(WeaponType.FIRE_SWORD, Hero.EquippedWeapon);
		Assert.Equal(WeaponType.FIRE_SWORD, CurrentGameData.EquippedWeapon);
		// Key 3 is refused, as that sword isn't owned.
		Tap(KeyCode.Alpha3);
		Frames(30);
		Assert.Equal(WeaponType.FIRE_SWORD, Hero.EquippedWeapon);
		Tap(KeyCode.Alpha1);
		Frames(30);
		Assert.Equal(WeaponType.SWORD, Hero.EquippedWeapon);

		// An Xbox pad's right stick: down for the fire sword, right for the sword.
		Do("pad Controller (XBOX 360 For Windows)", "frames 2", "axis Axis 5 1", "frames 30", "axis Axis 5 0", "frames 30");
		Assert.Equal(WeaponType.FIRE_SWORD, Hero.EquippedWeapon);
		Do("axis Axis 4 1", "frames 30", "axis Axis 4 0", "frames 30");
		Assert.Equal(WeaponType.SWORD, Hero.EquippedWeapon);

		// The weapon carried is set up anew when the stage loads again (as at a respawn), the blood sword too: its HUD icon shows.
		CurrentGameData.EquippedWeapon = WeaponType.BLOOD_SWORD;
		UnityEngine.SceneManagement.SceneManager.LoadScene(FirstStage);
		Frames(10);
		// After the stage loads again she carries the weapon named in the game data.
		Assert.Equal(WeaponType.BLOOD_SWORD, Hero.EquippedWeapon);
		Assert.True(Stage.UISystem.PlayerHUD.transform.Find("Sword Icon").GetComponent<Image>().enabled);
		AssertNoScriptErrors();
	}

	[Fact]
	public void AHitKnocksThePlayerBackThenSheBlinksUnhurtableForASecond()
	{
		Boot(TrainingRoom);
		PlagueSkelly foe = Spawn<PlagueSkelly>(Hero.Position.x + 1.6f, 0.5f);
		Played();
		UntilSwing(foe, 20);
		// An unguarded swing costs 15 of her 100 and knocks her back.
		Assert.Equal(85, Hero.HP);
		Assert.IsType<KnockBackCS>(Hero.State);
		Assert.Contains(Played(), s => s.StartsWith("player damaged"));
		// Waits up to 60 frames for the knockback to end with her on the ground.
		for (int i = 0; i < 60 && !Hero.Grounded; i++)
		{
			Frames(1);
		}
		Frames(2);
		Assert.True(Hero.FlashInvulnerable);
		// The blinking is still on 2 frames after landing and off 65 frames later.
		Frames(65);
		Assert.False(Hero.FlashInvulnerable);
		AssertNoScriptErrors();
	}

	[Fact]
	public void DeathShowsTheDeathScreenThenRestartsAtTheCheckpoint()
	{
		Boot(FirstStage);
		SteamStatsAndAchievements.Unlocked.Clear();
		// One short of 50, so this death is the fiftieth.
		OverallGameData.NumberOfDeaths = 49;
		CurrentGameData.CheckPointCurrent = 1;
		Vector3 checkpoint = Stage.CheckPoints[0].transform.position;
		// 100 less 90 leaves 10, below the 15 a swing costs, so the swing kills her.
		Hero.AddHP(-90);
		Played();
		PlagueSkelly foe = Spawn<PlagueSkelly>(Hero.Position.x + 1.6f, 0.5f);
		UntilSwing(foe, 20);
		Assert.True(Hero.IsDead);
		Assert.Equal("death", Hero.CharacterAnimation.AnimCurrent);
		Frames(150);
		Assert.NotNull(Find<DeathEffectsController>());
		Assert.Contains("heartbeat", Played());
		Assert.True(CurrentGameData.HasDied);
		Assert.Contains(AchievementType.DIED_ONCE, SteamStatsAndAchievements.Unlocked);
		Assert.Contains(AchievementType.DIED_MANY_TIMES, SteamStatsAndAchievements.Unlocked);
		// Counts scene loads before the press, so exactly one more load afterwards shows that the
		// restart loaded the stage once.
		int loads = UnityEngine.SceneManagement.SceneManager.Loaded.Count;
		Frames(30);
		Tap(KeyCode.W);
		Frames(60);
		Assert.Equal(loads + 1, UnityEngine.SceneManagement.SceneManager.Loaded.Count);
		Assert.Equal(100, Hero.HP);
		Assert.False(Hero.IsDead);
		// Checkpoint 1 is CheckPoints[0], whose position was read before the death.
		Assert.Equal(checkpoint.x, Hero.Position.x, 1);
		AssertNoScriptErrors();

		Boot(Constants.Scenes.Title);
		// The count survives a fresh boot, so it was stored.
		Assert.Equal(50, OverallGameData.NumberOfDeaths);
	}

	[Fact]
	public void ATalismanPieceIsKeptSavedAndShown()
	{
		Boot(7);
		string save = Path.Combine(DataDir, "SlainData0.dat");
		File.Delete(save);
		// With pieces 2 to 5 already owned, the piece picked up completes the set.
		CurrentGameData.HasTalismanPiece2 = CurrentGameData.HasTalismanPiece3 = CurrentGameData.HasTalismanPiece4 = CurrentGameData.HasTalismanPiece5 = true;
		Spawn<ItemTalismanPiece>(Hero.Position.x, Hero.Position.y);
		Frames(40);
		Assert.True(CurrentGameData.HasTalismanPiece1);
		Assert.Contains(AchievementType.TALISMAN_COMPLETE, SteamStatsAndAchievements.Unlocked);
		Assert.True(File.Exists(save));
		Assert.NotNull(Find<TalismanUI>());
		// Inputs are off while the talisman screen shows, and they return within 240 frames.
		Assert.False(Stage.InputsActive);
		Frames(240);
		Assert.True(Stage.InputsActive);
		AssertNoScriptErrors();
	}

	[Fact]
	public void ABrutalWindUpLetGoEarlyStopsQuietlyButLateOrHeldTooLongFails()
	{
		Boot(TrainingRoom);
		WindUp();
		// Let go 3 frames into the wind-up: she is back to normal with no failure.
		Frames(3);
		Let(KeyCode.W);
		Frames(3);
		Assert.IsType<NormalCS>(Hero.State);
		Frames(20);
		Played();
		WindUp();
		Frames(20);
		// Let go 20 frames in: the fail animation plays, with its clip.
		Let(KeyCode.W);
		Frames(3);
		Assert.Equal("brutal attack fail", Hero.CharacterAnimation.AnimCurrent);
		Assert.Contains("brutal attack charge fail", Played());
		Frames(40);
		WindUp();
		// Held 85 frames: the failure plays while the key is still down, and the normal state
		// returns 40 frames after letting go.
		Frames(85);
		Assert.Equal("brutal attack fail", Hero.CharacterAnimation.AnimCurrent);
		Let(KeyCode.W);
		Frames(40);
		Assert.IsType<NormalCS>(Hero.State);
		AssertNoScriptErrors();
	}

	/// <summary>A blow of 20 on the player, in front of (1) or behind (-1) her, as a projectile strikes.</summary>
	static void Strike(int side, AttackHeight height)
	{
		// Side times facing puts the point 0.3 in front of her when side is 1 and behind her when
		// it is -1, and 0.2 up.
		Vector2 at = Hero.Position + new Vector2(side * Hero.CharacterAnimation.FacingDir * 0.3f, 0.2f);
		Hero.ApplyDamage(new DamageCoinData { iDamageAmount = 20, KnockbackMultiplier = 1f, IsProjectile = true, xDirection = -side, AttackHeight = height, vPosition = at });
	}

	[Fact]
	public void TheGuardHoldsFrontBlowsAtItsHeightAndWearsDownUntilItBreaks()
	{
		Boot(TrainingRoom);
		Press(KeyCode.E);
		Frames(2);
		for (int i = 0; i < 5; i++)
		{
			Strike(1, AttackHeight.HIGH);
		}
		// Each guarded blow costs 4 more than the last, 4, 8, 12, 16 and 20, which leaves 40, and
		// the guard still holds.
		Assert.Equal(100 - 4 - 8 - 12 - 16 - 20, Hero.HP);
		Assert.IsType<BlockCS>(Hero.State);
		// The sixth blow breaks the guard, costs the full 20 to leave 20, and knocks her back.
		Strike(1, AttackHeight.HIGH);
		Assert.Equal(20, Hero.HP);
		Assert.IsType<KnockBackCS>(Hero.State);

		Boot(TrainingRoom);
		Press(KeyCode.E);
		Frames(20);
		Strike(-1, AttackHeight.HIGH);
		// A blow from behind gets past the guard at full cost: 100 less 20.
		Assert.Equal(80, Hero.HP);

		Boot(TrainingRoom);
		Press(KeyCode.E);
		Press(KeyCode.DownArrow);
		Frames(20);
		// A crouched guard holds a low blow for 4, leaving 96, but a high blow costs the full 20,
		// leaving 76.
		Strike(1, AttackHeight.LOW);
		Assert.Equal(96, Hero.HP);
		Strike(1, AttackHeight.HIGH);
		Assert.Equal(76, Hero.HP);
		AssertNoScriptErrors();
	}

	[Fact]
	public void AManaBlastNeedsACrouchAndAFullManaBar()
	{
		Boot(TrainingRoom);
		Tap(KeyCode.Q);
		Frames(30);
		Assert.Null(Find<ManaBomb>());
		// Standing, Q casts a spirit and not a blast: 100 less 15.
		Assert.Equal(85, Hero.MP);
		// 85 plus 14 is 99, one short of full, so the crouched tap makes no blast.
		Hero.AddMP(14);
		Press(KeyCode.DownArrow);
		Frames(3);
		Tap(KeyCode.Q);
		Frames(30);
		Assert.Null(Find<ManaBomb>());
		AssertNoScriptErrors();
	}

	[Fact]
	public void OneAirAttackOrManaSpiritPerLeap()
	{
		Boot(TrainingRoom);
		Press(KeyCode.UpArrow);
		Frames(2);
		Tap(KeyCode.W);
		Assert.Equal("air_atck", Hero.CharacterAnimation.AnimCurrent);
		Frames(25);
		Tap(KeyCode.W);
		Hold(KeyCode.Q, 3);
		// The second attack and the spirit in the same leap are both refused, so the air attack
		// doesn't restart and the mana stays at 100.
		Assert.NotEqual("air_atck", Hero.CharacterAnimation.AnimCurrent);
		Assert.Equal(100, Hero.MP);
		Assert.False(Hero.Grounded);
		Let(KeyCode.UpArrow);
		Frames(60);
		Press(KeyCode.UpArrow);
		Frames(3);
		Hold(KeyCode.Q, 3);
		Hold(KeyCode.Q, 3);
		// In a new leap only one of the two spirits is cast: 100 less 15.
		Assert.Equal(85, Hero.MP);
		AssertNoScriptErrors();
	}

	[Fact]
	public void TheHeadbangChanceEndsAfterThreeSecondsAndTheStageGoesOn()
	{
		// The Blood Tower's boss, reached from its last checkpoint and killed.
		Boot(Constants.Scenes.BloodTower);
		// Set after the first boot, with the stage then loaded again, so she starts at checkpoint
		// 5 and runs on to the boss.
		CurrentGameData.CheckPointCurrent = 5;
		UnityEngine.SceneManagement.SceneManager.LoadScene(Constants.Scenes.BloodTower);
		Hold(KeyCode.RightArrow, 200);
		Frames(90);
		ThornBeast beast = Find<ThornBeast>();
		// A hit as large as the boss's remaining HP kills it.
		beast.ApplyDamage(Hit(beast, beast.HP));
		Frames(200);
		// 200 frames after the kill the headbang chance is over, and an attack no longer starts
		// one.
		Assert.False(Hero.HeadbangingOn);
		Tap(KeyCode.W);
		Assert.IsNotType<HeadbangCS>(Hero.State);
		Assert.False(OverallGameData.ThornBeast_HeadBanged);
		Assert.True(Stage.BossDefeatedEvent.activeSelf);
		Frames(60);
		Assert.Equal(Constants.Scenes.TheSkullPub, UnityEngine.SceneManagement.SceneManager.CurrentIndex);
		AssertNoScriptErrors();
	}

	[Fact]
	public void TheWerebeastBurstsAtDeathAndTheDeathScreenFollows()
	{
		Boot(FirstStage);
		Stage.TransformIntoWolf(Hero.Position);
		Frames(40);
		PlayerBeast beast = Find<PlayerBeast>();
		// Brings the beast to 10 HP whatever it had, so the foe's swing kills it.
		beast.AddHP(10 - beast.HP);
		PlagueSkelly foe = Spawn<PlagueSkelly>(beast.Position.x + 1.6f, 0.5f);
		Played();
		UntilSwing(foe, 20);
		Assert.True(beast.IsDead);
		Assert.Contains("wolf death", Played());
		Frames(10);
		// Ten frames after the death, a gore chunk has risen more than 0.2 above the beast's gore
		// spawn point.
		Assert.True(GameObject.Find("Gore Chunk(Clone)").transform.position.y > beast.GoreSpawnPoint.transform.position.y + 0.2f);
		Frames(150);
		Assert.NotNull(Find<DeathEffectsController>());
		AssertNoScriptErrors();
	}
}
