/*
 * Runs the beast form's attack, using one standing animation and one aerial animation. RunAction
 * chooses ground or air, sets the attack cooldown and the trail effect, and calls
 * PlayAttackAnimation. That method also counts attacks so that a snarl sound plays every two to
 * four of them.
 */
using UnityEngine;

public class PlayerBeastAttackComboAL : ActionLogic 
{
	
	AttackType AttackType {get; set;}
	string[] GroundAttackStr {get; set;}
	
	/// <summary>
	/// Counts the attacks played since the last snarl.
	/// </summary>
	int AttackCount { get; set; }
	int AttackToSnarlOn { get; set; }

	PlayerBeast PlayerBeast {get; set;}

	PlayableCharacter PlayableCharacter {get; set;}
	
	
	public override void Initiate(Character parent) 
	{
		base.Initiate(parent);
		
		PlayerBeast = Parent.GetComponent<PlayerBeast>();
		PlayableCharacter = Parent.GetComponent<PlayableCharacter>();

		// With only one entry, AttackCurrent wraps back to 0 after every standing attack.
		GroundAttackStr = new string[1]{"attack2"};
		
		SetSnarlAttack();
	}
	
	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();
			
			Parent.MeleeDamageCoin.NewAttack();
			PlayableCharacter.AirAttackJustStarted = false;
			Parent.IsAttacking = true;
			IsAcceptingInputBuffer=false;

			if(Parent.Grounded)
			{
				AttackType = AttackType.STANDING;

				Parent.SetState(new AttackGroundBeastCS());

				PlayerBeast.StartTrail();
				// Ground attacks get a 0.62 cooldown and aerial attacks get none.
				PlayerBeast.AttackCD = 0.62f;

				PlayAttackAnimation();
			}
			else
			{
				if(Parent.JumpAttacksCount < Parent.MaximumAttacksPerJump)
				{
					AttackType = AttackType.AERIAL;
					Parent.SetState(new AttackAerialCS());

					PlayerBeast.AttackCD = 0.0f;
					PlayAttackAnimation();
				}
				else
				{
					CancelAction();
				}
			}
		}
	}

	private void SetSnarlAttack()
	{
		// The integer overload excludes its maximum, so the snarl falls on attack 2, 3 or 4.
		AttackToSnarlOn = UnityEngine.Random.Range(2, 5);
	}
	
	private void PlayAttackAnimation()
	{
		switch (AttackType)
		{
		case AttackType.STANDING:
			string attackStr = GroundAttackStr[AttackCurrent];
			Parent.PlayAnimForced(attackStr);

			Parent.SoundPlayer.PlaySound(SoundIdentifier.E_BigSwing_1);
			
			AttackCurrent++;
			if (AttackCurrent == GroundAttackStr.Length)
			{
				AttackCurrent = 0;
			}
			break;
		case AttackType.AERIAL:
			Parent.PlayAnimForced("attack1");
			Parent.SoundPlayer.PlaySound(SoundIdentifier.PW_Swipe);
			// The flag is set here, so GroundFound can turn a landing during this attack into a
			// ground attack.
			PlayableCharacter.AirAttackJustStarted = true;
			Parent.JumpAttacksCount++;
			break;
		}

		Parent.SoundPlayer.StopSound(SoundIdentifier.PW_Footsteps);
		
		// Ground and air attacks both count. For example, with AttackToSnarlOn at 3, the third
		// attack snarls, the count resets and a new target is drawn.
		AttackCount++;
		if(AttackCount == AttackToSnarlOn)
		{
			Parent.SoundPlayer.PlaySound(SoundIdentifier.PW_Swipe_Snarl);
			AttackCount = 0;
			SetSnarlAttack();
		}
	}

	public override void GroundFound()
	{
		base.GroundFound();
		if(IsActive)
		{
			if(AttackType == AttackType.AERIAL)
			{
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
		// The guard means a second cancel does nothing and does not stop the trail or reset the
		// coin again.
		if(IsActive)
		{
			base.CancelAction();
			Parent.MeleeDamageCoin.NewAttack();
			PlayerBeast.StopTrail();
			PlayableCharacter.AirAttackJustStarted = false;
			Parent.IsAttacking = false;
		}
	}
}
