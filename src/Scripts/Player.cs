/*
 * Drives the player character: it fixes the movement and size values, loads its projectile and
 * effect prefabs, and turns input and animation events into calls on a list of action components.
 * Per-frame timers for dodge, block, parry, critical hits, held attack and mana charge are kept as
 * properties and counted down in UpdateNonFixed, and the attempt methods read them to decide what
 * may run. Weapon changes swap the animator controller, the charge-particle tints and the manaball
 * prefab chosen at cast time. Blocking builds up a damage meter that sets how much of each blocked
 * hit is returned, while a short window after raising the guard turns a block into a parry that
 * slows time and moves the camera. Initiate must run before anything else, because every other
 * method uses the objects it finds or creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Player-only numbers are returned from overridden properties rather than fields, so a base-class
/// lookup always gets these constants.
/// </summary>
public class Player : PlayableCharacter 
{
	// Properties overrriden from Character
	public override int HPMax { get { return 100; } }
	public override int MPMax { get { return 100; } }
	public override float GspMax { get { return 1.5f; } }

	// Properties overrriden from Character
	public override float JumpForce { get { return 3.7f; } }
	/// <summary>
	/// Negative because it caps downward vertical speed.
	/// </summary>
	public override float TerminalVelocity { get { return -4.5f; } }
	public override float Acc { get { return 6.5f; } }
	public override float Dec { get { return 12f; } }
	public override float Grav { get { return 10f; } }
	public override float Air { get { return 10f; } }
	public override float Frc { get { return 7f; } }
	public override float CollisionWidth { get { return 0.11f; } }
	public override float CollisionUpper { get { return 0.33f; } }
	public override float CollisionLower { get { return -0.01f; } }

	// Properties
	public SwordEffect SwordEffect { get; set; }
	public GameObject SwordEffectObject { get; set; }

	GameObject ManaballSpawnPoint { get; set; }
	RuntimeAnimatorController DefaultAnimatorController { get; set; }
	GameObject ManaballStandardObj { get; set; }
	GameObject ManaballStandardLargeObj { get; set; }
	GameObject ManaballFireObj { get; set; }
	GameObject ManaballFireLargeObj { get; set; }
	GameObject ManaballIceObj { get; set; }
	GameObject ManaballIceLargeObj { get; set; }
	GameObject ManaBombObj { get; set; }
	GameObject BlueSparksObj { get; set; }
	GameObject CriticalHitObj { get; set; }
	GameObject BrutalAttackFailObj { get; set; }

	/// <summary>
	/// Counts down in seconds in UpdateNonFixed, and a dodge is only allowed once it is back at
	/// exactly 0.
	/// </summary>
	public float DodgeCounter { get; set; }
	/// <summary>
	/// Reset to 0.5 s on every call to SetBlockingOn, so a parry window only opens if the guard has
	/// not been changed for that long.
	/// </summary>
	float BlockCooldown { get; set; }
	float ParryWindow { get; set; }
	/// <summary>
	/// Grows by the damage of each blocked hit, up to 125, and drains at 7.5 per second;
	/// GetBlockDamageDecimal turns it into a 0–1 fraction.
	/// </summary>
	float BlockDamageBuildup { get; set; }
	float CriticalCooldown { get; set; }
	OldCameraFollow Cam { get; set; }
	StaggerDetector StaggerDetector { get; set; }
	BoxCollider2D HitBox { get; set; }

	public bool HeadbangingOn { get; set; }

	/// <summary>
	/// AttackHeld sets AttackHeldCounter to 2 on each call and UpdateNonFixed subtracts 1 per
	/// update, so the hold ends two updates after AttackHeld stops being called.
	/// </summary>
	bool AttackIsHeld { get; set; }
	public int AttackHeldFrames { get; set; }
	int AttackHeldCounter { get; set; }

	// Mana
	bool ManaIsHeld { get; set; }
	float ManaChargeCounter { get; set; }
	bool ManaFullyCharged { get; set; }
	/// <summary>
	/// The small bolt needs 15 MP to cast, but charging only starts with at least 45 MP, the cost
	/// of the large bolt.
	/// </summary>
	const int ManaballCost 				= 15;
	const int LargeManaballCost			= 45;
	/// <summary>
	/// Seconds of held charge before the next cast becomes the large manaball.
	/// </summary>
	const float ManaballChargeDuration 	= 0.90f;
	/// <summary>
	/// Time.time of the last mana bomb; a new bomb needs more than fSmartBombCoolDown seconds past
	/// it.
	/// </summary>
	float fSmartBombStartTime			= 0f;
	const float fSmartBombCoolDown		= 0.5f;
	/// <summary>
	/// Coroutines are started and stopped by these names, so they must match the iterator method
	/// names exactly.
	/// </summary>
	const string ROUTINE_PARRY_TIME_SLOW		 	= "RoutineParryTimeSlow";
	const string ROUTINE_MANA_CHARGED_EFFECT 		= "RoutineManaChargedEffect";

	BrutalAttackAL BrutalAttack { get; set; }

	// Mana Glow
	bool CastingLargeManaball { get; set; }
	SpriteFX ManaGlow { get; set; }
	Color ManaGlowColour { get; set; }
	ParticleSystem ManaChargeUpFX { get; set; }
	ParticleSystem ManaFullChargedFX { get; set; }
	Color ManaChargeUpColourStandard { get; set; }
	Color ManaChargeUpColourFire { get; set; }
	Color ManaChargeUpColourIce { get; set; }


	int FootStepCount { get; set; }
	SoundIdentifier[] FootStepDirtSounds { get; set; }
	SoundIdentifier[] FootStepStoneSounds { get; set; }
	SoundIdentifier[] FootStepWaterSounds { get; set; }
	SoundIdentifier[] FootStepMudSounds { get; set; }

	TalismanShield TalismanShield { get; set; }

	#region Initiation

	/// <summary>
	/// Order matters: base.Initiate runs first, child objects and prefabs are found before any
	/// weapon switch touches SwordEffect or the charge particles, and the glow and footstep tables
	/// are filled last.
	/// </summary>
	public override void Initiate()
	{
		// Important pre-initiation stuffs
		base.Initiate();
		CanCrouch = true;

		Cam = Camera.main.GetComponent<OldCameraFollow>();
		HitBox = GetComponent<BoxCollider2D>();
		ManaballSpawnPoint = CharacterTrans.transform.Find("Fireball Spawn Point").gameObject;

		ManaChargeUpFX = transform.Find("Mana Charge Up").GetComponent<ParticleSystem>();
		ManaFullChargedFX = transform.Find("Mana Fully Charged").GetComponent<ParticleSystem>();

		// Particle tints for the charge effects, applied in SwitchToWeapon according to the
		// equipped weapon.
		ManaChargeUpColourStandard = new Color(0.243f, 0.812f, 1f, 0.5f);
		ManaChargeUpColourFire = new Color(1f, 0.267f, 0.051f, 0.5f);
		ManaChargeUpColourIce = new Color(0.074f, 0.231f, 1f, 0.5f);

		MaximumAttacksPerJump = 1;

		SetupStaggerDetector();

		// Load prefabs
		ManaballStandardObj = GameObjectFactory.GetObject(PathFinder.ForProjectilePrefab("Mana Bolt Standard"));
		ManaballStandardLargeObj = GameObjectFactory.GetObject(PathFinder.ForProjectilePrefab("Mana Bolt Standard Large"));
		ManaballFireObj = GameObjectFactory.GetObject(PathFinder.ForProjectilePrefab("Mana Bolt Fire"));
		ManaballFireLargeObj = GameObjectFactory.GetObject(PathFinder.ForProjectilePrefab("Mana Bolt Fire Large"));
		ManaballIceObj = GameObjectFactory.GetObject(PathFinder.ForProjectilePrefab("Mana Bolt Ice"));
		ManaballIceLargeObj = GameObjectFactory.GetObject(PathFinder.ForProjectilePrefab("Mana Bolt Ice Large"));


		ManaBombObj = GameObjectFactory.GetObject(PathFinder.ForEffectPrefab("Mana Bomb"));
		BlueSparksObj = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("blue_sparks"));
		CriticalHitObj = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("critical_hit"));
		BrutalAttackFailObj = GameObjectFactory.GetObject(PathFinder.ForEffectPrefab("Brutal Attack Fail"));

		DefaultAnimatorController = CharacterAnimation.Animator.runtimeAnimatorController;

		UpdateHealthBar();
		UpdateManaBar();

		SwordEffectObject = CharacterTrans.transform.Find("SwordEffect").gameObject;
		SwordEffect = SwordEffectObject.GetComponent<SwordEffect>();
		SwordEffect.Initiate(Stage.SoundPlayer);

		SetInitialPosition();

		// Set weapon (from none, so that the switch sets up whichever one is carried)
		EquippedWeapon = (WeaponType)(-1);
		SwitchToWeapon(CurrentGameData.EquippedWeapon, false, true);

		ManaGlow = transform.Find("ManaGlow").gameObject.AddComponent<SpriteFX>();
		ManaGlow.IsVisible = false;

		// Same tint as the glow's default but at half its alpha, used for both the charge-start
		// and fully-charged glow.
		ManaGlowColour = new Color(ManaGlow.TintColourDefault.r, ManaGlow.TintColourDefault.g, ManaGlow.TintColourDefault.b, ManaGlow.TintColourDefault.a * 0.5f);

		CharacterAnimation.SpriteFX.AddSpriteTrail();

		FootStepStoneSounds = new SoundIdentifier[] { 
			SoundIdentifier.P_FootStep_Stone_1, 
			SoundIdentifier.P_FootStep_Stone_2, 
			SoundIdentifier.P_FootStep_Stone_3,
			SoundIdentifier.P_FootStep_Stone_4,
			SoundIdentifier.P_FootStep_Stone_5,
			SoundIdentifier.P_FootStep_Stone_6,
			SoundIdentifier.P_FootStep_Stone_7,
		};

		FootStepDirtSounds = new SoundIdentifier[] { 
			SoundIdentifier.P_FootStep_Dirt_1, 
			SoundIdentifier.P_FootStep_Dirt_2, 
			SoundIdentifier.P_FootStep_Dirt_3,
			SoundIdentifier.P_FootStep_Dirt_4,
			SoundIdentifier.P_FootStep_Dirt_5,
			SoundIdentifier.P_FootStep_Dirt_6,
			SoundIdentifier.P_FootStep_Dirt_7,
		};

		FootStepWaterSounds = new SoundIdentifier[] { 
			SoundIdentifier.P_FootStep_Water_1, 
			SoundIdentifier.P_FootStep_Water_2, 
			SoundIdentifier.P_FootStep_Water_3,
			SoundIdentifier.P_FootStep_Water_4,
			SoundIdentifier.P_FootStep_Water_5,
			SoundIdentifier.P_FootStep_Water_6,
			SoundIdentifier.P_FootStep_Water_7
		};

		FootStepMudSounds = new SoundIdentifier[] { 
			SoundIdentifier.P_FootStep_Mud_1, 
			SoundIdentifier.P_FootStep_Mud_2, 
			SoundIdentifier.P_FootStep_Mud_3,
			SoundIdentifier.P_FootStep_Mud_4,
			SoundIdentifier.P_FootStep_Mud_5,
			SoundIdentifier.P_FootStep_Mud_6,
			SoundIdentifier.P_FootStep_Mud_7
		};
	}

	void SetupStaggerDetector()
	{
		GameObject tempObj = GameObjectFactory.CreateObject(PathFinder.ForPlayerPrefab("Stagger Detector"));
		StaggerDetector = tempObj.GetComponent<StaggerDetector>();
		// Gives the detector this character plus two size vectors; AttackPressed later asks it
		// whether a staggered foe overlaps the player.
		StaggerDetector.Initiate(gameObject.GetComponent<Character>(), new Vector2(0.4f, 0.2f), new Vector2(0.47f, 0.4f));
	}

	void SetInitialPosition()
	{
		// Moves the player to the checkpoint only when the stage reports a warp; otherwise the
		// scene's own position stays.
		bool isWarping = Stage.WarpToCheckPoint();

		if (isWarping)
		{
			SetToPosition(Stage.GetCheckPointPosition());
		}

		// Do not like this, but it was easier to change the look direction in the latter part of the SkullPub Scene
		if (Stage.StageType != StageType.SKULL_PUB)
		{
			// Snaps the player onto the ground, except in the SKULL_PUB stage.
			FindGround();
		}
	}

	/// <summary>
	/// Other methods index Actions with (int)PlayerActionOrder values, so the order of these Add
	/// calls decides which component each index reaches; moving one line would send events to the
	/// wrong action.
	/// </summary>
	protected override void SetupActions()
	{
		Actions = new List<ActionLogic>();

		Actions.Add(gameObject.AddComponent<JumpAL>());
		Actions.Add(gameObject.AddComponent<PlayerAttackComboAL>());
		Actions.Add(gameObject.AddComponent<ManaballAL>());
		Actions.Add(gameObject.AddComponent<ManaBombAL>());
		Actions.Add(gameObject.AddComponent<DecapAL>());
		Actions.Add(gameObject.AddComponent<BlockAL>());
		Actions.Add(gameObject.AddComponent<KnockBackAL>());
		Actions.Add(gameObject.AddComponent<DodgeAL>());
		Actions.Add(gameObject.AddComponent<PlayerDyingAL>());
		Actions.Add(gameObject.AddComponent<PlayerCriticalStrikeAL>());
		// Also kept in its own property, because the brutal-attack animation events and the hold
		// release call methods found only on BrutalAttackAL.
		BrutalAttack = gameObject.AddComponent<BrutalAttackAL>();
		Actions.Add(BrutalAttack);
		Actions.Add(gameObject.AddComponent<HeadbangAL>());

		InitiateActions();
	}
	#endregion Initiation

	#region Updates
	/// <summary>
	/// Every timer uses Mathf.MoveTowards, which stops at exactly 0, so the == 0f checks elsewhere
	/// are reliable; all drain at 1 per second except the block meter at 7.5, e.g. a meter at 60
	/// empties in 8 s.
	/// </summary>
	public override void UpdateNonFixed()
	{
		if (DodgeCounter > 0f)
		{
			DodgeCounter = Mathf.MoveTowards(DodgeCounter, 0f, Time.deltaTime);
		}

		if (BlockCooldown > 0f)
		{
			BlockCooldown = Mathf.MoveTowards(BlockCooldown, 0f, Time.deltaTime);
		}

		if (ParryWindow > 0f)
		{
			ParryWindow = Mathf.MoveTowards(ParryWindow, 0f, Time.deltaTime);
		}

		if (CriticalCooldown > 0f)
		{
			CriticalCooldown = Mathf.MoveTowards(CriticalCooldown, 0f, Time.deltaTime);
		}

		if (BlockDamageBuildup > 0f)
		{
			BlockDamageBuildup = Mathf.MoveTowards(BlockDamageBuildup, 0f, Time.deltaTime * 7.5f);
		}

		// Ends the attack hold once AttackHeld has missed two updates: the flags are cleared and
		// an active brutal attack is told the button was let go.
		if (AttackHeldCounter > 0)
		{
			AttackHeldCounter--;

			if (AttackHeldCounter == 0)
			{
				AttackIsHeld = false;
				AttackHeldFrames = 0;

				if (BrutalAttack.IsActive)
				{
					BrutalAttack.AttackReleased();
				}
			}
		}

		// If the state forbids charging, or the button is no longer held, any charge in progress
		// is undone in CancelManaCharge.
		if (State.CanChargeManaball)
		{
			if (ManaIsHeld)
			{
				// With less than 45 MP the button stays held but nothing builds up, so only the
				// small bolt can be cast.
				if (MP >= LargeManaballCost)
				{
					// A counter of exactly 0 marks the first frame of a charge, which starts the
					// glow, the charge sound and the rising particles once.
					if (ManaChargeCounter == 0f)
					{
						ManaGlow.IsVisible = true;
						ManaGlow.StartGlowWithFadeIn(ManaGlowColour, 0.3f, 0, 0.25f);

						SoundPlayer.PlaySound(SoundIdentifier.P_Mana_Charge);
	
						ManaChargeUpFX.Play();
					}
					
					ManaChargeCounter += Time.deltaTime;

					// The ManaFullyCharged flag makes this run once per charge; e.g. at 60 fps the
					// counter passes 0.9 after about 54 frames.
					if (ManaFullyCharged == false && ManaChargeCounter >= ManaballChargeDuration)
					{
						ManaFullyCharged = true;
						ManaChargeUpFX.Stop();
						ManaFullChargedFX.Play();
						SoundPlayer.FadeOutSound(SoundIdentifier.P_Mana_Charge, 0.15f);
                        SoundPlayer.PlaySound(SoundIdentifier.P_Mana_Charge_Ready);

						Color colour1 = GetTrailColour(0, EquippedWeapon);
						Color colour2 = GetTrailColour(1, EquippedWeapon);

						float duration = 0.13f;

						ManaGlow.StartGlow(ManaGlowColour, duration, 0);
						CharacterAnimation.SpriteFX.StartGlow(new Color(0.25f, 0.75f, 1f, 1f), duration, 0);
						CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1.4f, 0.1f, colour1, colour2, new Vector2(0f, 0.25f));

						// Stops the sprite trail 0.2 s later; AttackHeld stops this routine by
						// name when a brutal attack begins.
						StartCoroutine(ROUTINE_MANA_CHARGED_EFFECT);

                        // White for the standard sword and any weapon not listed, red for the fire
                        // sword, blue for the ice axe.
                        FlashColourType flashColour = FlashColourType.WHITE;
                        switch (EquippedWeapon)
                        {
                            case WeaponType.FIRE_SWORD:
                                flashColour = FlashColourType.RED;
                                break;
                            case WeaponType.ICE_AXE:
                                flashColour = FlashColourType.BLUE;
                                break;
                        }

                        CharacterAnimation.SpriteFX.StartFlashing(2, flashColour);
					}
				}
			}
			else
			{
				CancelManaCharge();
			}
		}
		else
		{
			CancelManaCharge();
		}

		// The base update runs after all the player timers and the charge logic for this frame.
		base.UpdateNonFixed();
	}

	IEnumerator RoutineManaChargedEffect()
	{
		yield return new WaitForSeconds(0.2f);

		CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
	}

	// 0 = Inner, otherwise Outer
	public Color GetTrailColour(int type, WeaponType weapon)
	{
		switch (weapon)
		{
			case WeaponType.SWORD:
				if (type == 0)
				{
					return new Color(0.4f, 0.9f, 1f, 0.8f);
				}
				else
				{
					return new Color(0.2f, 0.7f, 1f, 0.8f);
				}
			case WeaponType.ICE_AXE:
				if (type == 0)
				{
					return new Color(0.2f, 0.75f, 1f, 0.9f);
				}
				else
				{
					return new Color(0.1f, 0.5f, 1f, 0.9f);
				}
			case WeaponType.FIRE_SWORD:
				if (type == 0)
				{
					return new Color(1f, 0.5f, 0f, 0.9f);
				}
				else
				{
					return new Color(1f, 0.05f, 0f, 0.9f);
				}
		}

		return Color.clear;
	}
	#endregion Updates

	#region Movement

	/// <summary>
	/// Also drops any mana charge, so an interrupted move cannot leave the glow or the charge sound
	/// running.
	/// </summary>
	public override void CancelMovement()
	{
		base.CancelMovement();
		CancelManaCharge();
	}

	public override void AE_SetGsp(float newGSP) 
	{
		// newGSP is relative to facing: positive moves forward, negative moves back, e.g. -2.2
		// from AE_DodgeMove while facing left gives Gsp = 2.2.
		Gsp = CharacterAnimation.FacingDir * newGSP; // Gsp
	}

	public override void AE_MoveForward(float speed)
	{
		// A horizontal push in the facing direction kept until AE_StopMoveForward clears it.
		ExtraVelocity = new Vector2(CharacterAnimation.FacingDir * speed, 0);
	}
	
	public override void AE_StopMoveForward()
	{
		ExtraVelocity = Vector2.zero;
	}

	/// <summary>
	/// Picks a clip by surface, then steps FootStepCount through 0–6 and back to 0; ground types
	/// not listed play no sound but still move the count.
	/// </summary>
	public override void PlaySoundFootstep()
	{
		switch (GroundType)
		{
			case GroundType.STONE:

				SoundPlayer.PlaySound(FootStepStoneSounds[FootStepCount]);

				break;

			case GroundType.GRASS:

				SoundPlayer.PlaySound(FootStepDirtSounds[FootStepCount]);

				break;
			
			case GroundType.WATER:

				SoundPlayer.PlaySound(FootStepWaterSounds[FootStepCount]);
				
				break;

			case GroundType.MUD:

				SoundPlayer.PlaySound(FootStepMudSounds[FootStepCount]);
				
				break;
		}

		FootStepCount++;

		// All four sound tables hold seven entries, so the water table's length serves as the wrap
		// point for all of them.
		if (FootStepCount == FootStepWaterSounds.Length)
		{
			FootStepCount = 0;
		}
	}

	public override void PerformJump()
	{
		base.PerformJump();

		// Random.value lies in 0–1, so each jump sound plays about half the time and the vocal
		// below about 60% of the time.
		float randomValue = UnityEngine.Random.value;

		if (randomValue > 0.5f)
		{
			Stage.SoundPlayer.PlaySound(SoundIdentifier.P_Jump_0);
		}
		else
		{
			Stage.SoundPlayer.PlaySound(SoundIdentifier.P_Jump_1);
		}

		float randomValue2 = UnityEngine.Random.value;

		if (randomValue2 > 0.4f)
		{
			SoundIdentifier[] sound = new SoundIdentifier[] { SoundIdentifier.P_Vocal_Jump_1,
				SoundIdentifier.P_Vocal_Jump_2, SoundIdentifier.P_Vocal_Jump_3, SoundIdentifier.P_Vocal_Jump_4 };

			int random = UnityEngine.Random.Range(0, sound.Length);

			Stage.SoundPlayer.PlaySound(sound[random]);
		}
	}

	/// <summary>
	/// The guard makes repeated calls harmless; crouching lowers the block height and shrinks the
	/// hit box from 0.36 to 0.25 high, with its centre moved down from 0.17 to 0.115.
	/// </summary>
	public override void Crouch()
	{
		if (IsCrouching == false)
		{
			IsCrouching = true;
			BlockHeight = BlockHeight.LOWER;
			HitBox.offset = new Vector2(0, 0.115f);
			HitBox.size = new Vector2(0.195f, 0.25f);
		}
	}

	public override void UnCrouch()
	{
		if (IsCrouching == true)
		{
			IsCrouching = false;
			BlockHeight = BlockHeight.UPPER;
			HitBox.offset = new Vector2(0, 0.17f);
			HitBox.size = new Vector2(0.195f, 0.36f);
		}
	}
	#endregion Movement

	#region Animations

	/// <summary>
	/// soundValue comes from animation events: 0–2 are the standard sword's combo steps, 3–5 the
	/// fire sword's, 6–8 the ice axe's; any other value plays no combo voice, though a swing sound
	/// may still play.
	/// </summary>
	public override void AE_PlaySound(int soundValue)
	{
		switch (soundValue)
		{
			case 0:
				float voiceValue1 = UnityEngine.Random.value;

				if (voiceValue1 > 0.5f)
				{
					SoundPlayer.PlaySound(SoundIdentifier.P_Combo_A_0);
				}
				else
				{
					SoundPlayer.PlaySound(SoundIdentifier.P_Combo_A_1);
				}

				break;

			case 1:
				SoundPlayer.PlaySound(SoundIdentifier.P_Combo_B);
				break;

			case 2:
				SoundPlayer.PlaySound(SoundIdentifier.P_Combo_C);
				break;

			case 3:
				float voiceValueFireSword = UnityEngine.Random.value;

				if (voiceValueFireSword > 0.5f)
				{
					SoundPlayer.PlaySound(SoundIdentifier.P_FireSword_Combo_A_0);
				}
				else
				{
					SoundPlayer.PlaySound(SoundIdentifier.P_FireSword_Combo_A_1);
				}

				break;

			case 4:
				SoundPlayer.PlaySound(SoundIdentifier.P_FireSword_Combo_B);
				break;

			case 5:
				SoundPlayer.PlaySound(SoundIdentifier.P_FireSword_Combo_C);
				break;


			case 6:

				float voiceValueIceSword = UnityEngine.Random.value;

				if (voiceValueIceSword > 0.5f)
				{
					SoundPlayer.PlaySound(SoundIdentifier.P_IceAxe_Combo_A_0);
				}
				else
				{
					SoundPlayer.PlaySound(SoundIdentifier.P_IceAxe_Combo_A_1);
				}
				
				break;
				
			case 7:
				SoundPlayer.PlaySound(SoundIdentifier.P_IceAxe_Combo_B);
				break;
				
			case 8:
				SoundPlayer.PlaySound(SoundIdentifier.P_IceAxe_Combo_C);
				break;
					
		}

		// About 60% of calls add one of three swing sounds picked evenly.
		float randomValue = UnityEngine.Random.value;

		if (randomValue > 0.4f)
		{
			SoundIdentifier[] sound = new SoundIdentifier[] { SoundIdentifier.P_SwordSwing_1,
				SoundIdentifier.P_SwordSwing_2, SoundIdentifier.P_SwordSwing_3 };

			int random = UnityEngine.Random.Range(0, sound.Length);

			Stage.SoundPlayer.PlaySound(sound[random]);
		}
	}

	#region Action Finished Events
	public override void AE_BlockFinished()
	{
		Actions[(int)PlayerActionOrder.BLOCK].FinishAction();
	}

	public override void AE_ManaballFinished()
	{
		Actions[(int)PlayerActionOrder.MANABALL].FinishAction();
	}

	public override void AE_DodgeFinished()
	{
		Actions[(int)PlayerActionOrder.DODGE].FinishAction();
	}

	/// <summary>
	/// The decap and critical-strike animations send the same finish event, so an active critical
	/// strike is finished first and the decap otherwise.
	/// </summary>
	public override void AE_DecapFinished()
	{
		if (Actions[(int)PlayerActionOrder.CRITICAL_STRIKE].IsActive)
		{
			Actions[(int)PlayerActionOrder.CRITICAL_STRIKE].FinishAction();
		}
		else
		{
			Actions[(int)PlayerActionOrder.DECAP].FinishAction();
		}
	}
	#endregion Action Finished Events

	#region Input Buffering Events
	public override void AE_EnableBlockInputBuffer()
	{
		Actions[(int)PlayerActionOrder.BLOCK].EnableInputBuffer();
	}

	public override void AE_EnableDodgeInputBuffer()
	{
		Actions[(int)PlayerActionOrder.DODGE].EnableInputBuffer();
	}
	
	public override void AE_EnableManaballInputBuffer()
	{
		Actions[(int)PlayerActionOrder.MANABALL].EnableInputBuffer();
	}

	public override void AE_EnableDecapInputBuffer()
	{
		Actions[(int)PlayerActionOrder.DECAP].EnableInputBuffer();
	}
	#endregion Input Buffering Events

	#region Dodge Events

	public override void AE_DodgeMove()
	{
		// Negative speed, so the dodge moves the player backwards against the facing direction.
		AE_SetGsp(-2.2f);
	}
	#endregion Dodge Events

	// animation and state syncing
	protected override void UpdateAnimatorValues()
	{
		// Speed gets the absolute ground speed so left and right movement share one blend value.
		CharacterAnimation.SetAnimatorFloat("Speed", Mathf.Abs(Gsp));
		CharacterAnimation.SetAnimatorFloat("vSpeed", Velocity.y);
	}

	/// <summary>
	/// Chooses the looping animation from ground, crouch, block, input and push state; it only runs
	/// while no action owns the animation.
	/// </summary>
	public override void UpdateStandardAnimations()
	{
		if (Grounded)
		{
			if (IsCrouching == false)
			{
				if (IsBlocking == false)
				{
					if (InputDir == 0)
					{
						PlayAnim("Idle");
					}
					else
					{
						if (IsPushing == false)
						{
							// The stand2run start-up is skipped when the player is already
							// running, landing from a jump, or coming out of an air attack, so
							// motion flows straight into Run.
							if (CharacterAnimation.AnimCurrent != "Jump Blend Tree" &&
							    CharacterAnimation.AnimCurrent != "Run" &&
							    CharacterAnimation.AnimCurrent != "air_atck")
							{
								PlayAnim("stand2run");
							}
							else
							{
								PlayAnim("Run");
							}
						}
						else
						{
							PlayAnim("push");
						}
					}
				}
				else
				{
					PlayAnim("block standing idle");
				}
			}
			else
			{
				if (IsBlocking == false)
				{
					PlayAnim("crouch");
				}
				else
				{
					PlayAnim("block crouch idle");
				}
			}
		}
		else // Airborne
		{
			PlayAnim("Jump Blend Tree");
		}
	}
	
	void SwitchToNewAnimatorController(RuntimeAnimatorController thisController)
	{
		// A missing controller leaves the current one in place.
		if (thisController)
		{
			CharacterAnimation.Animator.runtimeAnimatorController = thisController;
		}
	}

	void SwitchToDefaultAnimatorController()
	{
		CharacterAnimation.Animator.runtimeAnimatorController = DefaultAnimatorController;
	}
	#endregion Animations

	#region Weapon Control
	/// <summary>
	/// The save happens only the first time the sword is gained; the effect, camera shake, sound
	/// and switch attempt run on every call.
	/// </summary>
	public void GainFireSword()
	{
		if (CurrentGameData.HasFireSword == false)
		{
			CurrentGameData.HasFireSword = true;
			
			Stage.GameSaver.SaveGame();
		}

		GameObject gainFire = GameObjectFactory.CreateObject(PathFinder.ForEffectPrefab("Gain Fire"));
		gainFire.transform.position = Position;

		Cam.ShakeCamera(0.1f, 0.5f);
		SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_ChangeElement_Fire);
		AttemptToSwitchWeapon(WeaponType.FIRE_SWORD);
	}

	public void GainIceAxe()
	{
		if (CurrentGameData.HasIceAxe == false)
		{
			CurrentGameData.HasIceAxe = true;
			
			Stage.GameSaver.SaveGame();
		}

		GameObject gainIce = GameObjectFactory.CreateObject(PathFinder.ForEffectPrefab("Gain Ice"));
		gainIce.transform.position = Position;

		Cam.ShakeCamera(0.1f, 0.5f);
		SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_ChangeElement_Ice);
		AttemptToSwitchWeapon(WeaponType.ICE_AXE);
	}

	/// <summary>
	/// The standard sword and any weapon not listed count as owned; a switch also needs the state
	/// to allow it and the sword effect not to be mid-change.
	/// </summary>
	public override void AttemptToSwitchWeapon(WeaponType newWeapon)
	{
		bool hasWeapon = true;

		switch (newWeapon)
		{
			case WeaponType.FIRE_SWORD:

				hasWeapon = CurrentGameData.HasFireSword;
				break;

			case WeaponType.ICE_AXE:

				hasWeapon = CurrentGameData.HasIceAxe;

				break;

			case WeaponType.BLOOD_SWORD:

				hasWeapon = CurrentGameData.HasBloodSword;

				break;
		}

		if (hasWeapon && State.CanChangeWeapon && SwordEffect.IsChanging == false)
		{
			SwitchToWeapon(newWeapon, true, false);
		}
	}

	/// <summary>
	/// Does nothing when the weapon is already equipped; non-standard weapons use the animator
	/// given by SwordEffect, and the standard sword gets the controller saved in Initiate.
	/// </summary>
	public void SwitchToWeapon(WeaponType newWeapon, bool playSound, bool immediateSwitch)
	{
		if (EquippedWeapon != newWeapon)
		{
			EquippedWeapon = newWeapon;
			SwordEffect.SetWeapon(EquippedWeapon, immediateSwitch);
			
			if (EquippedWeapon != WeaponType.SWORD)
			{
				SwitchToNewAnimatorController(SwordEffect.GetEffectAnimator());
			}
			else
			{
				SwitchToDefaultAnimatorController();
			}

			// Only switches made by the player store the weapon in CurrentGameData; clearing
			// AnimCurrent makes UpdateStandardAnimations replay the current pose on the new
			// controller.
			if (playSound)
			{
				SwordEffect.PlayEquipSound();
				CurrentGameData.EquippedWeapon = EquippedWeapon;

				CharacterAnimation.AnimCurrent = null;
				UpdateStandardAnimations();
			}

			// Tints the charge particles' materials to match the weapon; a weapon not listed keeps
			// the previous tint.
			Renderer chargeUpRenderer = ManaChargeUpFX.GetComponent<Renderer>();
			Renderer fullChargedRenderer = ManaFullChargedFX.GetComponent<Renderer>();
			
			switch (EquippedWeapon)
			{
				case WeaponType.SWORD:
					
					chargeUpRenderer.material.SetColor("_TintColor", ManaChargeUpColourStandard);
					fullChargedRenderer.material.SetColor("_TintColor", ManaChargeUpColourStandard);
					
					break;

				case WeaponType.FIRE_SWORD:
					
					chargeUpRenderer.material.SetColor("_TintColor", ManaChargeUpColourFire);
					fullChargedRenderer.material.SetColor("_TintColor", ManaChargeUpColourFire);
					
					break;

				case WeaponType.ICE_AXE:
					
					chargeUpRenderer.material.SetColor("_TintColor", ManaChargeUpColourIce);
					fullChargedRenderer.material.SetColor("_TintColor", ManaChargeUpColourIce);
					
					break;
			}
		}
	}
	#endregion Weapon Control

	/// <summary>
	/// Called while the attack button stays down and only counts while grounded and in a state that
	/// allows a charge; on the 5th counted call the brutal attack begins, and its trail routine is
	/// stopped so it cannot clear the new trail.
	/// </summary>
	public override void AttackHeld()
	{
		if (State.CanChargeUpAttack && Grounded)
		{
			AttackIsHeld = true;
			AttackHeldCounter = 2;
			AttackHeldFrames++;
			
			if (AttackHeldFrames == 5)
			{
				StopCoroutine(ROUTINE_MANA_CHARGED_EFFECT);
				Actions[(int)PlayerActionOrder.BRUTAL_ATTACK].ActionPressed();
			}
		}
	}

	public override void AttackPressed()
	{
		if (StaggerDetector.IsOverlappingStaggeredFoe == false)
		{
			// && binds tighter than ||, so this is true unless headbanging is on and the player is
			// on the ground; only that case runs the headbang action.
			if (HeadbangingOn == false || HeadbangingOn == true && Grounded == false)     
			{
				Actions[(int)PlayerActionOrder.ATTACK].WeaponType = EquippedWeapon;
				Actions[(int)PlayerActionOrder.ATTACK].ActionPressed();
			}
			else
			{
				Actions[(int)PlayerActionOrder.HEADBANG].RunAction();
			}
		}
		else
		{
			// An overlapping staggered foe turns any attack press into a critical strike with the
			// current weapon.
			Actions[(int)PlayerActionOrder.CRITICAL_STRIKE].WeaponType = EquippedWeapon;
			Actions[(int)PlayerActionOrder.CRITICAL_STRIKE].ActionPressed();
		}
	}

	public override void AttemptToDecap()
	{
		if (Grounded)
		{
			Actions[(int)PlayerActionOrder.DECAP].ActionPressed();
		}
	}

	#region Brutal Attack Events
	
	// Finish
	public override void AE_BrutalAttackFinished()
	{
		BrutalAttack.CancelAction();
	}

	// Failed
	public override void AE_BrutalAttackFailed()
	{
		BrutalAttack.HeldTooLong();
	}

	// Attack Window
	public override void AE_BrutalAttackOpenWindow()
	{
		BrutalAttack.OpenAttackWindow();
	}

	public override void AE_BrutalAttackLaunch()
	{
		BrutalAttack.AttackLaunch();
	}

	public override void AE_EnableBrutalAttackInputBuffer()
	{
		BrutalAttack.EnableInputBuffer();
	}

	public override void AE_BrutalAttackPointOfNoReturn()
	{
		BrutalAttack.PassedPointOfNoReturn();
	}

	public override void AE_BrutalAttackFailFinish()
	{
		BrutalAttack.FailFinished();
	}
	#endregion Brutal Attack Events

	public override void AttemptToDodge()
	{
		if (DodgeCounter == 0f)
		{
			Actions[(int)PlayerActionOrder.DODGE].ActionPressed(); // Dodge
		}
	}

	// Casting Functions
	public override void AE_CastManaball()
	{
		GameObject manaballPrefab = null;
		
		UsedMana();

		if (CastingLargeManaball == false)
		{
			switch (EquippedWeapon)
			{
				case WeaponType.SWORD:
					manaballPrefab = ManaballStandardObj;
					break;

				case WeaponType.FIRE_SWORD:
					manaballPrefab = ManaballFireObj;
					break;

				case WeaponType.ICE_AXE:
					manaballPrefab = ManaballIceObj;
					break;
			}

			// MP is taken at cast time: 15 for the small bolt and 45 for the large one.
			AddMP(-ManaballCost);
		}
		else
		{
			switch (EquippedWeapon)
			{
				case WeaponType.SWORD:
					manaballPrefab = ManaballStandardLargeObj;
					break;

				case WeaponType.FIRE_SWORD:
					manaballPrefab = ManaballFireLargeObj;
					break;

				case WeaponType.ICE_AXE:
					manaballPrefab = ManaballIceLargeObj;
					break;
			}

			AddMP(-LargeManaballCost);
		}

		GameObject manaball = Instantiate(manaballPrefab);
		Projectile proj = manaball.GetComponent<Projectile>();
		// Fired along the facing axis from the spawn point, which hangs under the character
		// transform and so follows it.
		proj.Launch(Vector2.right * CharacterAnimation.FacingDir, ManaballSpawnPoint.transform.position, SoundPlayer);
	}
	
	/// <summary>
	/// Needs a held charge and at least 15 MP; a full charge makes the bolt large, and the charge
	/// is cleared afterwards whether or not a bolt left.
	/// </summary>
	public override void AttemptToCastManaball()
	{
		if (ManaIsHeld && MP >= ManaballCost)
		{
			if (ManaFullyCharged)
			{
				CastingLargeManaball = true;
			}
			else
			{
				CastingLargeManaball = false;
			}
			
			if (Grounded)
			{
				Actions[(int)PlayerActionOrder.MANABALL].ActionPressed();
			}
			else
			{
				// In the air the bolt is cast at once without the action, and only
				// MaximumAttacksPerJump times (1) per jump.
				if (JumpAttacksCount < MaximumAttacksPerJump)
				{
					Stage.SoundPlayer.PlaySound(SoundIdentifier.P_FireballAttack);
					AE_CastManaball();
					JumpAttacksCount++;
				}
			}

			CancelManaCharge();
		}
	}

	public override void ManaButtonPressed()
	{
		// The mana button alone only fires a mana bomb, and only while grounded, crouching and at
		// full MP; AttemptToUseManaBomb's result is not used here.
		if (Grounded && IsCrouching && MP == MPMax)
		{
			AttemptToUseManaBomb();
		}
	}

	public override void AttemptToStartChargingManaball()
	{
		if (State.CanChargeManaball)
		{
			ManaIsHeld = true;
		}
	}

	/// <summary>
	/// Each cast clears the mana tracking flag, and the first ever cast also saves the game.
	/// </summary>
	void UsedMana()
	{
		CurrentGameData.TrackingUseOfMana = false;

		if (CurrentGameData.HasUsedMana == false)
		{
			CurrentGameData.HasUsedMana = true;
			
			Stage.GameSaver.SaveGame();
		}
	}

	/// <summary>
	/// Guarded by ManaIsHeld, so the calls made every frame while not charging leave the effects
	/// untouched; it resets the counter and flags so the next charge starts again from 0.
	/// </summary>
	void CancelManaCharge()
	{
		if (ManaIsHeld)
		{
			ManaIsHeld = false;
			ManaChargeCounter = 0f;
			ManaFullyCharged = false;

			CharacterAnimation.SpriteFX.StopGlow();
			ManaGlow.StopGlow();
			ManaGlow.IsVisible = false;
			SoundPlayer.StopSound(SoundIdentifier.P_Mana_Charge);
			ManaChargeUpFX.Stop();
			ManaFullChargedFX.Stop();
		}
	}
	
	/// <summary>
	/// Clears IsPushing after each frame's updates, so it only holds while something sets it again
	/// on the next frame.
	/// </summary>
	void LateUpdate()
	{
		IsPushing = false;
	}

	bool AttemptToUseManaBomb()
	{
		bool casted = false;

		if (MP >= MPMax)
		{
			// Needs more than 0.5 s since the last bomb; e.g. a bomb at Time.time 10.0 blocks
			// another until after 10.5.
			if (Time.time > fSmartBombStartTime + fSmartBombCoolDown)
			{
				casted = true;
			}
		}
		
		if (casted)
		{
			fSmartBombStartTime = Time.time;
			// Takes all of MPMax, emptying a full bar.
			AddMP(-MPMax);
			Actions[(int)PlayerActionOrder.MANABOMB].RunAction();
			UsedMana();
		
			GameObject smartBomb = Instantiate(ManaBombObj);
			ManaBomb manaBomb = smartBomb.GetComponent<ManaBomb>();
			manaBomb.Initiate(this);

		}

		return casted;
	}

	protected override void TakeDamage()
	{
		base.TakeDamage();

		// Any damage taken in these two stages clears that stage's no-damage tracking flag.
		if (Stage.StageType == StageType.BLOOD_TOWER)
		{
			CurrentGameData.TrackingHoundsNoDamage = false;
		}
		else if (Stage.StageType == StageType.VROLLS_CASTLE)
		{
			CurrentGameData.TrackingVrollNoDamage = false;
		}
	}

	#region Gore Effect
	public void CreateCriticalEffect(Vector3 goreSpawnPoint)
	{
		// CriticalCooldown limits the effect to once per 0.25 s, so several hits in that time
		// produce only one freeze, shake and gore burst.
		if (CriticalCooldown == 0f)
		{
			CriticalCooldown = 0.25f;
			
			// C# has no octal literals, so 025 is the integer 25.
			Stage.FreezeFrame(025);
			
			Cam.ShakeCameraFreezeFrame(0.19f, 0.55f);
			
			SoundPlayer.PlaySound(SoundIdentifier.I_Critical_Hit);
			
			GameObject gore = Instantiate(CriticalHitObj);
			// The effect takes the x of the hit point but sits 0.275 above the player's own y, so
			// it lines up with the body whatever the hit height.
			gore.transform.position = (Vector3.right * goreSpawnPoint.x) + (Vector3.up * (Position.y + 0.275f));
			
			if (CharacterAnimation.FacingDir == 1)
			{
				gore.transform.localEulerAngles = new Vector3(0, 90, -90);
			}
			else
			{
				gore.transform.localEulerAngles = new Vector3(0, -90, -90);
			}
		}
	}

	public void CreateBrutalEffect(Vector3 goreSpawnPoint)
	{
		// Frozen frames start after a short delay here, unlike the immediate freeze for critical
		// hits.
		Stage.FreezeFrameDelayed(13, 0.06f);
		
		Stage.Cam.ShakeCameraFreezeFrame(0.1f, 0.4f);
		
		GameObject gorePrefab = null;

		switch (EquippedWeapon)
		{
			case WeaponType.SWORD:
				gorePrefab = Stage.BrutalAttackImpact;
				break;

			case WeaponType.FIRE_SWORD:
				gorePrefab = Stage.BrutalAttackImpactFire;
				break;

			case WeaponType.ICE_AXE:
				gorePrefab = Stage.BrutalAttackImpactIce;
				break;
		}
		
		GameObject gore = Instantiate(gorePrefab);
		gore.transform.position = (Vector3.right * goreSpawnPoint.x) + (Vector3.up * (Position.y + 0.275f));
		
		Transform blood = gore.transform.Find("Blood");
		Transform shockwave = gore.transform.Find("Shockwave");
		Transform shine = gore.transform.Find("Shine");

		// A random spin about the vertical axis so repeated brutal hits do not look identical.
		shine.transform.Rotate(Vector3.up * UnityEngine.Random.Range(0f, 360f));
		
		// Blood and shockwave are turned to 90 or 270 degrees so they follow the player's facing.
		if (CharacterAnimation.FacingDir == 1)
		{
			blood.transform.localEulerAngles = new Vector3(330, 90, 0);
			shockwave.transform.localEulerAngles = new Vector3(0, 90, 0);
		}
		else
		{
			blood.transform.localEulerAngles = new Vector3(330, 270, 0);
			shockwave.transform.localEulerAngles = new Vector3(0, 270, 0);
		}
	}

	public void PlayBrutalAttackFailEffect()
	{
		SoundPlayer.StopSound(SoundIdentifier.P_Brutal_Attack_Charge);
		SoundPlayer.PlaySound(SoundIdentifier.P_Brutal_Attack_Charge_Fail);
		
		GameObject gore = Instantiate(BrutalAttackFailObj);
		// Parented to the sword's light so the effect follows the weapon while it plays.
		gore.transform.SetParent(SwordEffect.PlayerLight.transform);
		gore.transform.localPosition = Vector3.zero;
		gore.transform.localEulerAngles = Vector3.zero;
	}
	#endregion Gore Effect
	
	/// <summary>
	/// Runs on both raising and lowering the guard; a parry window of 0.145 s opens only if the
	/// cooldown has already reached 0, and every call restarts the 0.5 s cooldown, so quick
	/// repeated blocking gives no parry.
	/// </summary>
	protected override void SetBlockingOn(bool blockOn)
	{
		base.SetBlockingOn(blockOn);
		
		if (BlockCooldown == 0f)
		{
			ParryWindow = 0.145f;
		}
		
		BlockCooldown = 0.5f;
	}
	
	protected override DamageCollisionType CheckForBlockOrParry()
	{
		if (ParryWindow > 0f)
		{
			return DamageCollisionType.PARRIED;
		}
		
		return DamageCollisionType.BLOCKED;
	}
	
	/// <summary>
	/// A hit can still be blocked while the meter is under 100, the value where
	/// GetBlockDamageDecimal reaches 1.
	/// </summary>
	protected override bool CanBlockAttack()
	{
		float damage = GetBlockDamageDecimal();
		
		if (damage < 1f)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Adds the hit to the meter before reading the fraction, so the hit counts against itself:
	/// meter 0 and damage 20 gives meter 20, fraction 0.2 and a return of round(20 × 0.2) = 4.
	/// </summary>
	protected override int BlockAttack(int damageAmount, int damageDir, bool invulnerable)
	{
		int damageBlocked = 0;
		
		if (invulnerable == false)
		{
			BlockDamageBuildup += damageAmount;
			BlockDamageBuildup = Mathf.Clamp(BlockDamageBuildup, 0f, 125f);

			float blockDecimal = GetBlockDamageDecimal();
			float value = Mathf.Round(damageAmount * blockDecimal);
			damageBlocked = (int)value;
		}

		Actions[(int)PlayerActionOrder.BLOCK].RunAction();
		
		// Knockback speed uses damage capped at 40, so Gsp ranges up to 2 either way; e.g. 20
		// damage with dir -1 gives Gsp -1.
		int damageLimit = Mathf.Clamp(damageAmount, 0, 40);

		Gsp = (damageLimit * damageDir) * 0.05f;

		SoundPlayer.PlaySound(SoundIdentifier.P_Block_Light);

		CreateBlockSparks();
		
		return damageBlocked;
	}

	/// <summary>
	/// The meter divided by 100 and kept in 0–1, e.g. 125 gives 1; while Invulnerable the fraction
	/// is always 0.
	/// </summary>
	float GetBlockDamageDecimal()
	{
		float blockPercentage = Mathf.Clamp(BlockDamageBuildup * 0.01f, 0f, 1f);

		if (Invulnerable)
		{
			blockPercentage = 0f;
		}

		return blockPercentage;
	}
	
	/// <summary>
	/// A parry empties the block meter, makes the player invulnerable and closes the window, so one
	/// parry cannot be used twice.
	/// </summary>
	protected override void ParryAttack()
	{
		SoundPlayer.PlaySound(SoundIdentifier.P_Parry_Start);
		SoundPlayer.PlaySound(SoundIdentifier.P_Block_Heavy);
		
		BlockDamageBuildup = 0f;
		Invulnerable = true;
		ParryWindow = 0f;

		Actions[(int)PlayerActionOrder.BLOCK].RunAction();
		
		Stage.SetTimeScale(0.45f);
	
		Cam.SetZoomTarget(1.04f, 0.125f);
		Cam.ShakeCameraFreezeFrame(0.05f, 0.25f);
		Cam.RememberLookTarget();
		Cam.SetLookTarget(Position + (Vector2.right * CharacterAnimation.FacingDir * 0.37f) + (Vector2.up * 0.51f), 0.125f);
		
		// Stopping first restarts the 0.45 s timer, so a second parry inside the slow-down extends
		// it rather than running two routines.
		StopCoroutine(ROUTINE_PARRY_TIME_SLOW);
		StartCoroutine(ROUTINE_PARRY_TIME_SLOW);
		
		CreateBlockSparks();
	}

	void CreateBlockSparks()
	{
		GameObject sparks = Instantiate(BlueSparksObj);
		
		Vector2 sparkLocalOffset = Vector2.zero;
		
		float sparkRotation = 0f;
		
		// Spark position moves down and in while crouching; x is mirrored by facing and the tilt
		// is -45 or -135 degrees.
		if(!IsCrouching)
		{
			sparkLocalOffset = new Vector2(0.12f,0.34f);
		}
		else 
		{ 
			sparkLocalOffset = new Vector2(0.085f, 0.19f);
		}
		
		if(CharacterAnimation.FacingDir == 1) 
		{
			sparkRotation = -45f;
		}
		else 
		{ 
			sparkRotation = -135f; 
		}
		
		sparks.transform.position = Position + new Vector2(sparkLocalOffset.x * CharacterAnimation.FacingDir, sparkLocalOffset.y);
		sparks.transform.localEulerAngles = new Vector3(sparkRotation,90f,90f);
	}

	/// <summary>
	/// After the wait, normal speed and zoom return; the camera goes back to a remembered target
	/// unless it is tagged Player or missing, in which case it eases back to this object.
	/// </summary>
	IEnumerator RoutineParryTimeSlow()
	{
		yield return new WaitForSeconds(0.45f);
		
		Stage.SetTimeScale(1f);
		
		Cam.RevertToDefaultZoom(0.75f);
		
		bool returnToPlayer = true;
		
		if (Cam.RememberedLookTarget != null)
		{
			if (Cam.RememberedLookTarget.tag != "Player")
			{
				returnToPlayer = false;
				Cam.SetCameraTarget(Cam.RememberedLookTarget);
				Cam.RememberedLookTarget = null;
			}
		}
		
		if (returnToPlayer)
		{
			Cam.RevertCameraTargetToPlayerWithDampening(gameObject, 0.75f);
		}
	}

	protected override void KnockBack(int dir, int damage)
	{
		base.KnockBack(dir, damage);

		// The damage sound plays only for damage above 0, while about 80% of knockbacks add a hurt
		// vocal.
		if (damage > 0)
		{
			SoundIdentifier[] sound = new SoundIdentifier[] { SoundIdentifier.I_Player_Damaged_1,
				SoundIdentifier.I_Player_Damaged_2, SoundIdentifier.I_Player_Damaged_3 };

			int random = UnityEngine.Random.Range(0, sound.Length);

			SoundPlayer.PlaySound(sound[random]);
		}

		float randomValue = UnityEngine.Random.value;

		if (randomValue > 0.2f)
		{
			SoundIdentifier[] sound = new SoundIdentifier[] { SoundIdentifier.P_Hurt_1,
				SoundIdentifier.P_Hurt_2, SoundIdentifier.P_Hurt_3, SoundIdentifier.P_Hurt_4, 
				SoundIdentifier.P_Hurt_5, SoundIdentifier.P_Hurt_6 };

			int random = UnityEngine.Random.Range(0, sound.Length);

			Stage.SoundPlayer.PlaySound(sound[random]);
		}
	}

	protected override void Die()
	{
		base.Die();

		// The player's box collider is switched off so nothing more can collide with it after
		// death.
		GetComponent<BoxCollider2D>().enabled = false;

		DeactivateTalisman();

		Actions[(int)PlayerActionOrder.DYING].RunAction();
	}

	public void Teleport()
	{
		CreateTeleportPTFX();
		
		CharacterAnimation.SpriteFX.FadeOut(0.2f);
		
		SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_9);
	}

	void CreateTeleportPTFX()
	{
		GameObject teleport = Instantiate(Stage.TeleportPTFX);
		teleport.transform.position = (Vector3)this.Position + (Vector3.up * 0.2f);
	}

	public void WarpIn()
	{
		GameObject teleport = Instantiate(Stage.TeleportPTFX);
		teleport.transform.position = (Vector3)this.Position + (Vector3.up * 0.2f);

		CharacterAnimation.SpriteFX.FadeIn(0.225f);
	}

	public void GotoNextScene()
	{
		Stage.GoToNextScene();
	}

	public void VrollVaporise()
	{
		// Puts the player in the AttackGroundCS state before the death animation plays.
		SetState(new AttackGroundCS());
		PlayAnim("banshee_scream_death");
	}

	/// <summary>
	/// Makes a new shield object and sets fire immunity; DeactivateTalisman destroys the shield and
	/// clears the immunity.
	/// </summary>
	public void ActivateTalisman()
	{
		SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_4);

		GameObject tempObj = GameObjectFactory.CreateObject(PathFinder.ForEffectPrefab("Talisman Shield"));
		TalismanShield = tempObj.GetComponent<TalismanShield>();
		TalismanShield.Initiate(this);
		IsImmuneToFire = true;
	}

	public void DeactivateTalisman()
	{
		if (TalismanShield != null)
		{
			Destroy(TalismanShield.gameObject);
			IsImmuneToFire = false;
		}
	}

	/// <summary>
	/// Empties the stagger detector's list, so AttackPressed treats the player as overlapping no
	/// staggered foe until the detector fills it again.
	/// </summary>
	public void ClearStaggerList()
	{
		StaggerDetector.ClearList();
	}

	/// <summary>
	/// Fire hits are passed to the shield created by ActivateTalisman.
	/// </summary>
	protected override void BlockedFire()
	{
		TalismanShield.BlockFire();
	}
}
