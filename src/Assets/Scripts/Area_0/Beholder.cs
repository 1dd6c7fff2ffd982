/*
 * A flying ranged enemy that switches between swooping at the player and hovering at an offset
 * above and beside them. It steers by choosing target speeds on each axis, and FlyVelocity eases
 * toward them every fixed step. Three timers drive it: MakeDecision flips the mode every 2–3 s
 * (patrol nodes can force a mode and side), UpdateBeholderDirection re-aims every 0.4–1 s, and
 * UpdateShots fires every 3.25–4.75 s. Shots fire only while the player is in tracking range and
 * between the patrol nodes. Four ground raycasts in UpdateBeholderCollision push it away from
 * nearby walls. On death the sprite is hidden, the trail stops, and the object is destroyed 1.5 s
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Beholder : Enemy
{
	/// <summary>
	/// MakeDecision toggles between these two modes.
	/// </summary>
	private enum BeholderAction
	{
		SWOOP_AT_PLAYER,
		FLY_AWAY
	}

	//const
	private const float MaximumDistanceX = 2f;
	/// <summary>
	/// While flying away, the target point is this far above the aim height and MaximumDistanceX to
	/// one side of the player; MaximumDistanceX also gates the hello sound horizontally.
	/// </summary>
	private const float MaximumDistanceY = 1.35f;
	/// <summary>
	/// The coroutine is started and stopped by this name, so RunDeathAction can cancel a hello
	/// sound that is still waiting.
	/// </summary>
	private const string ROUTINE_PLAY_HELLO_SOUND = "RoutinePlayHelloSound";
	
	// editor exposed
	[SerializeField] private GameObject ProjectileObj;
	[SerializeField] private GameObject ProjectilePTFXObj;
	
	// properties
	public override int HPMax { get { return 25; } }
	public override float GspMax { get { return 0.7f; } }
	/// <summary>
	/// Used as the MoveTowards rate in UpdateFixed, in units/s per second. Reversing from +0.7 to
	/// -0.7 takes 1.4 s.
	/// </summary>
	public override float Air { get { return 1f; } }
	public override float CollisionWidth { get { return 0.15f; } }
	public override float CollisionUpper { get { return 0.15f; } }
	public override float CollisionLower { get { return -0.15f; } }
	public override float AttackRange { get { return 0.95f; } }
	public override float AttackCooldown { get { return 2.85f; } }
	public override float PlayerTrackingRange { get { return 2.5f; } } 
	public override float ActivationRange { get { return 7f; } }
	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	protected override float StunDuration { get { return 0f; } }
	public override float KnockbackMultiplier { get { return 0.75f; } }
	protected override float StunThreshold { get { return float.PositiveInfinity; } }
	public override bool IsRanged { get { return true; } }
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_Beholder_Death; } }
	public override float MeleeDamageMultiplier { get { return 1f; } }
	public override float FireDamageMultiplier { get { return 1f; } }
	public override float IceDamageMultiplier { get { return 1f; } }
	public override float MagicDamageMultiplier { get { return 1f; } }
	public override bool UsesCollisions { get { return false; } }
	public override bool UsesPhysicsMovement { get { return false; } }
	/// <summary>
	/// Current flight velocity, integrated into Position in UpdateFixed and overwritten on the x
	/// axis by KnockBack.
	/// </summary>
	private Vector2 FlyVelocity { get; set; }
	private float TargetSpeedX { get; set; }
	private float TargetSpeedY { get; set; }
	public override ImpactType ImpactType { get { return ImpactType.FLESH; } }
	protected override int ManaReturn { get { return 12; } }

	// private
	private float ActionCounter { get; set; }
	private float ActionCounterTarget { get; set; }
	private BeholderAction BeholderActionCurrent { get; set; }
	/// <summary>
	/// +1 hovers to the right of the player, -1 to the left. It is set only when entering FLY_AWAY
	/// or when a patrol node forces it.
	/// </summary>
	private int PlayerSide { get; set; }
	private float DecisionTick { get; set; }
	private float DecisionTickTarget { get; set; }
	protected float ShotCounter { get; set; }
	protected float ShotCounterTarget { get; set; }
	protected virtual float ShotTimeMin { get { return 3.25f; } }
	protected virtual float ShotTimeMax { get { return 4.75f; } }
	/// <summary>
	/// Length of the four wall probes. A hit closer than CollisionWidth (0.15) also snaps the
	/// position.
	/// </summary>
	protected virtual float RayLength { get { return 0.625f; } }
	private float PlayerDistance { get; set; }
	private bool HasPlayedHelloSound { get; set; }

	// ai
	protected override void SetupActions()
	{
		Actions = new List<ActionLogic> ();
		Actions.Add (gameObject.AddComponent<EmptyAL> ());
		Actions.Add (gameObject.AddComponent<EmptyAL> ());
		Actions.Add (gameObject.AddComponent<EmptyAL> ());		
		Actions.Add (gameObject.AddComponent<EnemyStunAL> ());
		Actions.Add (gameObject.AddComponent<EnemyDeathAL> ());
		Actions.Add (gameObject.AddComponent<EmptyAL> ());		
		InitiateActions ();
	}
	
	/// <summary>
	/// These base hooks do nothing here; behaviour comes from the timers in UpdateNonFixed.
	/// </summary>
	protected override void InitiateAI () {}
	
	public override void CancelAllActions () {}

	public override void FindGround () {}

	public override void Stagger () {}

	// init
	public override void Initiate ()
	{
		base.Initiate ();
		SetState (new BeholderCS ());
		// The random start is flipped at once by MakeDecision. A FLY_AWAY start therefore begins
		// by swooping, and a SWOOP start begins flying away on a random side.
		float rand = UnityEngine.Random.Range (0f, 100f);
		if (rand < 50f) {
			BeholderActionCurrent = BeholderAction.FLY_AWAY;
		} else {
			BeholderActionCurrent = BeholderAction.SWOOP_AT_PLAYER;
		}
		SetShotCounterTarget ();
		MakeDecision ();
	}

	protected virtual void PlayHelloSound ()
	{
		SoundIdentifier[] sounds = new SoundIdentifier[] { SoundIdentifier.E_Beholder_Hello_1, SoundIdentifier.E_Beholder_Hello_2, SoundIdentifier.E_Beholder_Hello_3 };
		// The integer Range excludes its maximum, so each of the three clips has equal chance.
		int rand = UnityEngine.Random.Range (0, sounds.Length);
		SoundPlayer.PlaySoundDistance (sounds [rand], Position);
	}
		
	public override void UpdateStandardAnimations ()
	{}
	
	// update 	
	private void Update ()
	{
		// Measured to a point 0.21 above the player, the same aim height used in
		// UpdateBeholderDirection.
		PlayerDistance = Vector2.Distance (Position, Player.Position + Vector2.up * 0.21f);
		
		if (PlayerDistance < ActivationRange) {
			IsActive = true;
		} else {
			IsActive = false;
		}
	}
	
	public override void UpdateNonFixed ()
	{
		if (!IsDead) {
			
			// Plays once per life, when within 2 horizontally and 1.4 vertically, after a random
			// 0.3–1.6 s delay.
			if (!HasPlayedHelloSound) {
				float xDistance = GetXDistanceToPlayer ();
				float yDistance = GetYDistanceToPlayer ();
				if (xDistance < MaximumDistanceX && yDistance < 1.4f) {
					HasPlayedHelloSound = true;
					StartCoroutine (ROUTINE_PLAY_HELLO_SOUND);
				}
			}
			
			ActionCounter += Time.deltaTime;
			if (ActionCounter >= ActionCounterTarget) {
				MakeDecision ();
			}	
			
			DecisionTick += Time.deltaTime;
			if (DecisionTick >= DecisionTickTarget) {
				UpdateBeholderDirection ();
			}
			
			// A missing patrol node leaves that side unbounded. The shot timer only advances here,
			// so leaving range pauses it rather than resetting it.
			if (PlayerDistance < PlayerTrackingRange) {
				bool allow = true;
				if (PatrolNodeA != null) {
					if (Player.Position.x < PatrolNodeA.transform.position.x) {
						allow = false;
					}
				}
				if (PatrolNodeB != null) {
					if (Player.Position.x > PatrolNodeB.transform.position.x) {
						allow = false;
					}
				}
				if (allow) {
					UpdateShots ();	
				}
				
			}
		}
		// The base update runs even after death.
		base.UpdateNonFixed ();
	}

	IEnumerator RoutinePlayHelloSound ()
	{
		float randomTimeWait = UnityEngine.Random.Range (0.3f, 1.6f);
		yield return new WaitForSeconds (randomTimeWait);
		PlayHelloSound ();
	}


	public override void UpdateFixed ()
	{
		UpdateBeholderCollision ();
		// Each axis moves at most Air*dt per step. For example, with dt 0.02 it takes 35 steps to
		// go from 0 to 0.7.
		FlyVelocity = new Vector2 (Mathf.MoveTowards (FlyVelocity.x, TargetSpeedX, Time.deltaTime * Air), Mathf.MoveTowards (FlyVelocity.y, TargetSpeedY, Time.deltaTime * Air));
		Position += FlyVelocity * Time.deltaTime;
		base.UpdateFixed ();
	}
	
	/// <summary>
	/// A hit above sets TargetSpeedY to -GspMax, below to +GspMax, left to +GspMax x, and right to
	/// -GspMax x. dirX/dirY persist across the loop, so a later hit in the same call reapplies
	/// earlier directions. A hit closer than CollisionWidth places the beholder exactly
	/// CollisionWidth from the hit point and zeroes velocity on that axis. For example, a ceiling
	/// hit at 0.1 sets y to hit.y - 0.15.
	/// </summary>
	private void UpdateBeholderCollision ()
	{
		Vector2[] rays = new Vector2[] { Vector2.up, -Vector2.up, -Vector2.right, Vector2.right };
		
		int dirX = 0;
		int dirY = 0;
		for (int i = 0; i < rays.Length; i++) {
			RaycastHit2D hit = Physics2D.Raycast (Position, rays [i], RayLength, LayerMaskGround);
			if (hit.collider) {
				switch (i) {
				case 0: 
					dirY = -1;
					break;
				case 1: 
					dirY = 1;
					break;
				case 2:  
					dirX = 1;
					break;
				case 3:	
					dirX = -1;
					break;
				}
				if (dirX != 0) {
					TargetSpeedX = dirX * GspMax;
				}
				if (dirY != 0) {
					TargetSpeedY = dirY * GspMax;
				}
				if (hit.distance < CollisionWidth) {
					if (i == 0 || i == 1) {
						Position = new Vector2 (Position.x, hit.point.y + CollisionWidth * dirY);
						FlyVelocity = new Vector2 (FlyVelocity.x, 0f);
					} else {
						Position = new Vector2 (hit.point.x + CollisionWidth * dirX, Position.y);
						FlyVelocity = new Vector2 (0f, FlyVelocity.y);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the mode timer, toggles the mode, and rolls a side when entering FLY_AWAY. If the
	/// beholder is left of node A it is forced to fly away with side +1; if right of node B, with
	/// side -1. Calling UpdateBeholderDirection applies the new mode immediately and restarts the
	/// re-aim timer.
	/// </summary>
	private void MakeDecision ()
	{
		
		ActionCounter = 0f;
		ActionCounterTarget = UnityEngine.Random.Range (2f, 3f);
		
		if (BeholderActionCurrent == BeholderAction.FLY_AWAY) {
			BeholderActionCurrent = BeholderAction.SWOOP_AT_PLAYER;
		} else {
			BeholderActionCurrent = BeholderAction.FLY_AWAY;
			float rand = UnityEngine.Random.Range (0f, 100f);
			if (rand < 50f) {
				PlayerSide = -1;
			} else {
				PlayerSide = 1;
			}
		}
		if (PatrolNodeA != null) {
			if (Position.x < PatrolNodeA.transform.position.x) {
				BeholderActionCurrent = BeholderAction.FLY_AWAY;
				PlayerSide = 1;
			}
		}
		if (PatrolNodeB != null) {
			if (Position.x > PatrolNodeB.transform.position.x) {
				BeholderActionCurrent = BeholderAction.FLY_AWAY;
				PlayerSide = -1;
			}
		}
		UpdateBeholderDirection ();
		
	}
	
	/// <summary>
	/// Bang-bang steering: each axis targets ±GspMax, so the beholder overshoots and oscillates
	/// around its goal. Swoop aims at the player's x and the adjusted y. Fly-away aims at player.x
	/// + PlayerSide*2 and adjustedY + 1.35. For example, with the player at x=5, side -1 and the
	/// beholder at x=4, the goal x is 3, so TargetSpeedX = -0.7.
	/// </summary>
	private void UpdateBeholderDirection ()
	{
		DecisionTick = 0f;
		DecisionTickTarget = UnityEngine.Random.Range (0.4f, 1f);
		float adjustedPlayerY = Player.Position.y + 0.21f;
		if (BeholderActionCurrent == BeholderAction.SWOOP_AT_PLAYER) {
			if (Position.x < Player.Position.x) {
				TargetSpeedX = GspMax;
			} else {
				TargetSpeedX = -GspMax;
			}
			if (Position.y < adjustedPlayerY) {
				TargetSpeedY = GspMax;
			} else {
				TargetSpeedY = -GspMax;
			}			
		} else {			
			if (PlayerSide == 1) {
				if (Position.x < Player.Position.x + MaximumDistanceX) {
					TargetSpeedX = GspMax;
				} else {
					TargetSpeedX = -GspMax;
				}
			} else {
				if (Position.x > Player.Position.x - MaximumDistanceX) {
					TargetSpeedX = -GspMax;
				} else {
					TargetSpeedX = GspMax;
				}
			}
			if (Position.y < (adjustedPlayerY + MaximumDistanceY)) {
				TargetSpeedY = GspMax;
			} else {
				TargetSpeedY = -GspMax;
			}
		}
	}	

	/// <summary>
	/// Each shot rerolls the interval, plays ShootSound, launches ProjectileObj, and spawns the
	/// particle effect at the Turret position.
	/// </summary>
	private void UpdateShots ()
	{
		ShotCounter += Time.deltaTime;
		if (ShotCounter >= ShotCounterTarget) {
			SetShotCounterTarget ();
			SoundPlayer.PlaySoundDistance (ShootSound, Position);
			LaunchProjectile (ProjectileObj, Turret.transform.position);
			GameObject particle = Instantiate (ProjectilePTFXObj);
			particle.transform.position = Turret.transform.position;
		}
	}
	
	protected virtual void SetShotCounterTarget ()
	{	
		// Range(3.25, 4.75) by default; subclasses can override the bounds.
		ShotCounterTarget = UnityEngine.Random.Range (ShotTimeMin, ShotTimeMax);
		ShotCounter = 0f;
	}
	
	/// <summary>
	/// Damage is clamped to 0–40 and sets only the x velocity. For example, 20 damage with dir 1
	/// and a State multiplier of 1 gives 20*0.1*0.75 = 1.5. UpdateFixed then eases this back at 1
	/// unit/s².
	/// </summary>
	protected override void KnockBack (int dir, int damage)
	{
		int clampedDamage = Mathf.Clamp (damage, 0, 40);
		float force = (float)clampedDamage * dir * 0.1f * KnockbackMultiplier * State.KnockbackMultiplier;
		FlyVelocity = new Vector2 (force, FlyVelocity.y);
	}
	
	protected override void TakeDamage ()
	{
		base.TakeDamage ();
		CharacterAnimation.SpriteFX.Shaker.Shake (0.05f, 0.25f);
	}	
	
	protected override void RunDeathAction ()
	{
		base.RunDeathAction ();
		// Cancels a hello sound still pending in RunPlayHelloSound's wait.
		StopCoroutine (ROUTINE_PLAY_HELLO_SOUND);
		RunBeholderDeathAction ();
	}
	
	protected virtual void RunBeholderDeathAction ()
	{
		CharacterAnimation.SpriteFX.IsVisible = false;
		
		// Expects a child named "particle trail" under CharacterTrans.
		ParticleSystem system = CharacterTrans.transform.Find ("particle trail").GetComponent<ParticleSystem> ();
		system.Stop ();
	
		StartCoroutine (DestroyRoutine ());
	}
	
	protected IEnumerator DestroyRoutine ()
	{
		// The hidden object stays in the scene for 1.5 s before being destroyed.
		yield return new WaitForSeconds (1.5f);
		Destroy (gameObject);
	}
}
