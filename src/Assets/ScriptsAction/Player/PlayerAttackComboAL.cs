/*
 * Runs the player's melee attack on the ground or in the air for whichever weapon is equipped.
 * Initiate caches the PlayableCharacter component and the animation names. RunAction sets up the
 * damage coin and facing, then picks a standing, crouching or aerial attack before
 * PlayAttackAnimation plays it. GroundFound and CancelAction use the shared AirAttackJustStarted
 * flag to decide whether landing during an aerial attack restarts it as a ground attack or ends
 * it.
 */
using UnityEngine;

public class PlayerAttackComboAL : ActionLogic 
{
	
	string[] GroundAttackSteelSwordStr {get; set; }
	string[] GroundAttackFireSwordStr {get; set; }
	string[] GroundAttackIceAxeStr {get; set; }
	string[] GroundAttackBloodSwordStr {get; set; }
	AttackType AttackType {get; set;}

	
	PlayableCharacter PlayableCharacter {get; set;}


	public override void Initiate(Character parent) 
	{
		base.Initiate(parent);
		PlayableCharacter = Parent.GetComponent<PlayableCharacter>();
		// Each weapon's array holds the three steps of the standing combo, indexed by
		// AttackCurrent.
		GroundAttackSteelSwordStr = new string[3]{"attack1", "attack2", "attack3"};
		GroundAttackFireSwordStr = new string[3]{"fire_attack1", "fire_attack2", "fire_attack3"};
		GroundAttackIceAxeStr = new string[3]{"ice_attack1", "ice_attack2", "ice_attack3"};
		GroundAttackBloodSwordStr = new string[3]{"blood_attack1", "blood_attack2", "blood_attack3"};
	}

	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();
			// Cleared first so that only an aerial attack started by this call sets it again.
			PlayableCharacter.AirAttackJustStarted = false;
			Parent.MeleeDamageCoin.NewAttack();
			Parent.IsAttacking = true;
			IsAcceptingInputBuffer=false;
			
			// A DesiredDir of zero means no input, so the current facing is kept.
			if(Parent.DesiredDir != 0)
			{
				Parent.ForceDir(Parent.DesiredDir);
			}
			
			
			if(Parent.DesiredCrouch)
			{
				Parent.Crouch();
			}
			else
			{
				Parent.UnCrouch();
			}
			
			
			// No case sets a damage type for the blood sword.
			switch(WeaponType)
			{
			case WeaponType.SWORD:
				Parent.MeleeDamageCoin.DamageTypeEnum = DamageType.Melee;
				break;
			case WeaponType.FIRE_SWORD:
				Parent.MeleeDamageCoin.DamageTypeEnum = DamageType.Fire;
				break;
			case WeaponType.ICE_AXE:
				Parent.MeleeDamageCoin.DamageTypeEnum = DamageType.Ice;
				break;
			}
			
			// Every attack starts as high, and only the crouching branch below lowers it.
			Parent.MeleeDamageCoin.AttackHeight = AttackHeight.HIGH;
			
			if(Parent.Grounded)
			{
				if(Parent.IsCrouching == false)
				{
					AttackType = AttackType.STANDING;
				}
				else
				{
					AttackType = AttackType.CROUCHING;
					Parent.MeleeDamageCoin.AttackHeight = AttackHeight.LOW;
				}
				
				Parent.SetState(new AttackGroundCS());
				
				PlayAttackAnimation();
			}
			else
			{
				// Once the per-jump limit is reached, the attack is cancelled instead of started.
				if(Parent.JumpAttacksCount < Parent.MaximumAttacksPerJump)
				{
					AttackType = AttackType.AERIAL;
					Parent.SetState(new AttackAerialCS());
					
					PlayableCharacter.AirAttackJustStarted = true;
					
					PlayAttackAnimation();
					
				}
				else
				{
					CancelAction();
				}
			}
		}
	}
	
	private void PlayAttackAnimation()
	{
		switch (AttackType)
		{
		case AttackType.STANDING:
			//Play the animation depending on which attack was played
			
			string attackStr = null;
			
			// The blood sword uses the steel sword animation names.
			switch(WeaponType)
			{
			case WeaponType.SWORD:
				attackStr = GroundAttackSteelSwordStr[AttackCurrent];
				break;
			case WeaponType.FIRE_SWORD:
				attackStr = GroundAttackFireSwordStr[AttackCurrent];
				break;
			case WeaponType.ICE_AXE:
				attackStr = GroundAttackIceAxeStr[AttackCurrent];
				break;
			case WeaponType.BLOOD_SWORD:
				attackStr = GroundAttackSteelSwordStr[AttackCurrent];
				break;
			}
			Parent.PlayAnimForced(attackStr);
			
			// The combo advances only for standing attacks and wraps at the array length. For
			// example, an AttackCurrent of 2 plays "attack3", becomes 3, equals the length and
			// resets to 0.
			AttackCurrent++;
			if (AttackCurrent == GroundAttackSteelSwordStr.Length)
			{
				AttackCurrent = 0;
			}
			break;
		case AttackType.AERIAL:

			Parent.PlayAnimForced("air_atck");
			// This counts toward the MaximumAttacksPerJump check in RunAction.
			Parent.JumpAttacksCount++;
			break;
		case AttackType.CROUCHING:
			Parent.PlayAnimForced("crouch_attack");
			break;
		}
	}

	public override void GroundFound()
	{
		base.GroundFound();
		if(IsActive)
		{
			if(AttackType == AttackType.AERIAL)
			{
				// If the flag is still true, the character landed while this aerial attack was
				// starting, so RunAction runs again on the ground as a standing or crouching
				// attack. Otherwise the attack is dropped.
				if(PlayableCharacter.AirAttackJustStarted == true)
				{
					RunAction();
				}
				else
				{
					CancelAction();
				}
			}
		}
	}

	public override void CancelAction()
	{
		base.CancelAction();
		PlayableCharacter.AirAttackJustStarted = false;
		Parent.IsAttacking = false;
	}
}
