/*
 * Adds the player-specific layer on top of Character. It keeps the HUD health and mana bars in
 * step with HP and MP, shortens jumps when the jump button is released, and plays a landing sound
 * for each ground type. It also handles portal warps, bounce pads, the blinking after a knockback,
 * death and gore effects, and a scripted run to a point. Animation events (the AE_ methods) end
 * attacks and enable input buffering; most of them are empty hooks for subclasses. PlayerControl
 * is fetched in Initiate, so Initiate has to run before UpdateNonFixed reads JumpHeld.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayableCharacter : Character
{
	/// <summary>
	/// Passed as a string to both StartCoroutine and StopCoroutine, so it must match the coroutine
	/// method's name exactly for Die to be able to stop it.
	/// </summary>
	const string ROUTINE_INVULNERABLE_FLASH = "RoutineInvulnerableFlash";

	// For specific weapon attack logic.
	public WeaponType EquippedWeapon { get; set; }

	public override ImpactType ImpactType
	{
		get
		{
			return ImpactType.PLAYER;
		}
	}

	public bool ReachedDestination { get; set; }

	// Controlinput van de speler wordt hierin geparsed.
	protected PlayerControl PlayerControl { get; set; }

	public bool AirAttackJustStarted { get; set; }

	/// <summary>
	/// Set by a bounce pad launch so that releasing jump does not cut the launch short; cleared
	/// again on landing in GroundFound.
	/// </summary>
	private bool JumpIsMaximum { get; set; }

	public override void Initiate()
	{
		base.Initiate();

		#pragma warning disable 0618
		PlayerControl = GetComponent<PlayerControl>();
		#pragma warning restore 0618
	}

	/// <summary>
	/// The HUD is refreshed after the base call, so the bar shows HP after the change.
	/// </summary>
	public override void AddHP(int amount)
	{
		base.AddHP(amount);

		UpdateHealthBar();
	}

	public override void AddMP(int amount)
	{
		base.AddMP(amount);

		UpdateManaBar();
	}

	protected void UpdateHealthBar()
	{
		Stage.UISystem.PlayerHUD.UpdateHealthBar(HP, HPMax);
	}

	protected void UpdateManaBar()
	{
		Stage.UISystem.PlayerHUD.UpdateManaBar(MP, MPMax);
	}

	/// <summary>
	/// The jump action is looked up by casting its PlayerActionOrder value to an index into
	/// Actions, and it only fires while grounded.
	/// </summary>
	public override void JumpPressed()
	{
		if (Grounded && State.IsAcceptingJumpInput)
		{
			#pragma warning disable 0618
			Actions[(int)PlayerActionOrder.JUMP].ActionPressed();
			#pragma warning restore 0618
		}
	}

	/// <summary>
	/// Variable jump height: while airborne with jump released, upward speed is capped at 2. For
	/// example, releasing at Velocity.y 6 drops it to 2, while 1.5 or any falling speed is left
	/// alone. A bounce pad launch sets JumpIsMaximum, which skips the cap.
	/// </summary>
	public override void UpdateNonFixed()
	{
		// Variablehopper, like playground.
		if (!Grounded && State.IsAcceptingJumpInput && !PlayerControl.JumpHeld && !JumpIsMaximum)
		{
			#pragma warning disable 0618
			if (Velocity.y > 2f)
			{
				Velocity = new Vector2(Velocity.x, 2f);
			}
		}
		base.UpdateNonFixed();
	}

	/// <summary>
	/// Landing clears the bounce flag and the air attack count. Ground types without a case play no
	/// landing sound.
	/// </summary>
	protected override void GroundFound()
	{
		base.GroundFound();
		JumpIsMaximum = false;
		JumpAttacksCount = 0;

		switch (GroundType)
		{
			case GroundType.STONE: Stage.SoundPlayer.PlaySound(SoundIdentifier.P_Land_Stone); break;
			case GroundType.GRASS: Stage.SoundPlayer.PlaySound(SoundIdentifier.P_Land_Dirt); break;
			case GroundType.WATER: Stage.SoundPlayer.PlaySound(SoundIdentifier.P_Land_Water); break;
			case GroundType.MUD: Stage.SoundPlayer.PlaySound(SoundIdentifier.P_Land_Mud); break;
		}
	}

	public override void FindGround()
	{
		base.FindGround();		
		JumpAttacksCount = 0;
	}

	/// <summary>
	/// DOOR places the character 0.4 above the destination and snaps it to the ground. TUNNEL and
	/// WARP place it 0.21 below the destination and zero only the vertical velocity. WARP also
	/// requires a Player component and then calls WarpIn. Any other portal type does nothing.
	/// </summary>
	public override void Warp(Vector3 warpDestination, PortalType portalType)
	{
		// Let op! Als een overschredenfunctie wordt gemaakt in een child, gebruik dan geen base(), en in plaats daarvan overschrijven!
		switch (portalType)
		{
			case PortalType.DOOR:
				{
					SetToPosition(warpDestination + (Vector3.up * 0.4f));
					FindGround();
				}
				break;

			case PortalType.TUNNEL:
				{
					SetToPosition(warpDestination + (Vector3.up * -0.21f));
#pragma warning disable 0618
					Velocity = new Vector2(Velocity.x, 0f);
#pragma warning restore 0618
				}
				break;

			case PortalType.WARP:
				{
					// Te gameobject kan nog worden verwerkt door derden, dus naast de portaltype specifieke checks doen we nog een check of de opvojer wel is geupdate.
					if (GetComponent<Player>())
					{						
						SetToPosition(warpDestination + (Vector3.up * -0.21f));
#pragma warning disable 0618
						Velocity = new Vector2(Velocity.x, 0f);
#pragma warning restore 0618

						GetComponent<Player>().WarpIn();
					}
				}
				break;
		}
	}

	//Playable Character gets these Animation Events from one of its subclasses (Humie / Monsterz), switch case statement can be used to select action for specific child class
	public virtual void AE_BlockFinished() { }
	public virtual void AE_ManaballFinished() { }
	public virtual void AE_DodgeFinished() { }
	public virtual void AE_DecapFinished() { }
	public virtual void AE_PlaySound(int soundValue) { }
	public virtual void AE_CreateFootStepDust() { }
	public virtual void AE_AirAttackNearlyFinished()
	{
		AirAttackJustStarted = false;
	}

	public virtual void AE_EnableAttackInputBuffer()
	{
		Actions[(int)PlayerActionOrder.ATTACK].EnableInputBuffer();
	}

	/// <summary>
	/// The attack is cancelled first. The combo counter is then reset unless the attack itself is
	/// buffered, so a buffered attack carries the combo on. Only after that is the buffered action
	/// used.
	/// </summary>
	public virtual void AE_AttackFinished()
	{
		ActionLogic attackAction = Actions[(int)PlayerActionOrder.ATTACK];
		attackAction.CancelAction();

		// We forceren het resetten van de attacks niet als de keuze nog niet gemaakt is - dit doen we bij UseBufferedAction();
		if (BufferedAction != null)
		{
			if (BufferedAction != attackAction)
			{
				attackAction.ResetAttacks();
			}
		}
		else
		{
			attackAction.ResetAttacks();
		}
		

		UseBufferedAction();		
	}

	public virtual void AE_EnableBlockInputBuffer(){}	
	public virtual void AE_EnableDodgeInputBuffer(){}
	public virtual void AE_EnableManaballInputBuffer(){}
	public virtual void AE_EnableDecapInputBuffer() { }
	public virtual void AE_DodgeMove()
	{
		
	}
	
	public virtual void AE_SetGsp(float newGSP){ }
	public virtual void AE_MoveForward(float speed){}
	public virtual void AE_StopMoveForward(){}
	public virtual void AE_CastManaball(){}
	public virtual void PlaySoundFootstep() { }
	public virtual void AE_BrutalAttackFinished() { }
	public virtual void AE_BrutalAttackFailed() { }
	public virtual void AE_BrutalAttackOpenWindow() { }
	public virtual void AE_BrutalAttackLaunch() { }
	public virtual void AE_EnableBrutalAttackInputBuffer() { }
	public virtual void AE_BrutalAttackPointOfNoReturn() { }
	public virtual void AE_BrutalAttackFailFinish() { }

	public virtual void AttemptToSwitchWeapon(WeaponType newWeapon) { }
	public virtual void AttemptToDecap() { }
	public virtual void ManaButtonPressed() { }
	public virtual void AttemptToCastManaball() { }
	public virtual void AttemptToStartChargingManaball() { }
	public virtual void AttemptToDodge () { }
	public virtual void AttackPressed() { }
	public virtual void AttackHeld() { }
	
	// Bouncepad and such landspots
	protected override void OnTriggerEnter2D(Collider2D col)
	{
		// The same check runs on enter and on stay, so a character already inside the pad still
		// bounces once it starts falling or the pad becomes active.
		base.OnTriggerEnter2D(col);
		if(UsesPhysicsMovement && col.gameObject.GetComponent<BouncePad>() && State.CanUseBouncePad)
		{			
			UseBouncePad(col.gameObject.GetComponent<BouncePad>());
		}		
	}

	protected override void OnTriggerStay2D(Collider2D col)
	{		
		base.OnTriggerStay2D(col);

		if (UsesPhysicsMovement && col.gameObject.GetComponent<BouncePad>() && State.CanUseBouncePad)
		{
			UseBouncePad(col.gameObject.GetComponent<BouncePad>());
		}
	}

	private void UseBouncePad(BouncePad bouncePad)
	{
		// Only bounces while airborne and moving down. Vertical speed is replaced by BouncePower
		// and horizontal speed is kept. Because the new Velocity.y is positive, repeated stay
		// calls do not bounce again until the character falls.
		if(bouncePad.IsActive && !Grounded)
		{
			if(Velocity.y < 0f)
			{
				bouncePad.Use();
				JumpAttacksCount = 0;
				JumpIsMaximum = true;
				SoundPlayer.PlaySound(SoundIdentifier.PW_Leap_0);
				Velocity = new Vector2(Velocity.x, bouncePad.BouncePower);
			}
		}
	}

	protected override void KnockBack (int dir, int damage)
	{
		base.KnockBack (dir, damage);
		Actions[(int)PlayerActionOrder.ATTACK].ResetAttacks();	
	}

	/// <summary>
	/// After knockback the sprite blinks for one second, then RoutineInvulnerableFlash clears
	/// FlashInvulnerable and stops the blinking.
	/// </summary>
	public override void KnockBackFinished()
	{
		base.KnockBackFinished();

		CharacterAnimation.SpriteFX.StartBlinking();
		StartCoroutine(ROUTINE_INVULNERABLE_FLASH);
	}

	IEnumerator RoutineInvulnerableFlash()
	{
		yield return new WaitForSeconds(1f);
		FlashInvulnerable = false;

		CharacterAnimation.SpriteFX.StopBlinking();
	}

	/// <summary>
	/// Blinking and the flash coroutine are stopped before base death, so the one second timer
	/// cannot later change FlashInvulnerable or the sprite of a dead character.
	/// </summary>
	protected override void Die()
	{
		CurrentGameData.TrackingBloodgroundsDeath = false;
		Stage.UISystem.MenuBusy = true;
		CharacterAnimation.SpriteFX.StopBlinking();
		StopCoroutine(ROUTINE_INVULNERABLE_FLASH);
		base.Die();
	}

	public override void Explode()
	{
		base.Explode();
		SoundPlayer.PlaySound(SoundIdentifier.I_Impact_Squishy);
		CharacterAnimation.SpriteFX.IsVisible = false;
		GameObject gore = GameObjectFactory.CreateObject(PathFinder.ForEffectPrefab("Explode Gore Player"), null);
		ExplodeGore goreScript = gore.GetComponent<ExplodeGore>();
		goreScript.Explode(GoreSpawnPoint.transform.position);
	}

	/// <summary>
	/// Only the destination's x position is used. ReachedDestination is cleared first so the
	/// coroutine's loop runs.
	/// </summary>
	public void RunToPoint(GameObject destinationObj)
	{
		ReachedDestination = false;
		StartCoroutine(RoutineRunToPoint(destinationObj.transform.position.x));
	}

	/// <summary>
	/// Each frame it steers toward xTarget, then zeroes the input within 0.06. For example, from x
	/// 2 toward 5 the input is 1, and at x 4.95 (distance 0.05) the input becomes 0 and the loop
	/// ends after this frame's yield.
	/// </summary>
	IEnumerator RoutineRunToPoint(float xTarget)
	{
		while(!ReachedDestination)
		{
			if(Position.x < xTarget)
			{
				ReceiveXInput(1);
			}
			else
			{
				ReceiveXInput(-1);
			}

			float distanceToTarget = Mathf.Abs(Position.x - xTarget);
			if(distanceToTarget < 0.06f)
			{
				ReceiveXInput(0);
				ReachedDestination = true;
			}

			yield return null;
		}
	}
}
