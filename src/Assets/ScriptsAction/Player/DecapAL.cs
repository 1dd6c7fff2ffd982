/*
 * Runs the decap attack: RunAction opens a new MeleeDamageCoin attack at critical power and high
 * height, typed by the equipped weapon, and puts a living character into DecapCS; CancelAction,
 * only while the action is active, clears the attacking flag and sets the power back to normal.
 * Initiate must run first, because it fetches the PlayableCharacter whose weapon RunAction reads.
 */
using UnityEngine;

public class DecapAL : ActionLogic 
{
	private PlayableCharacter PlayableCharacter {get; set;}

	public override void Initiate(Character parent) 
	{
		base.Initiate(parent);
		PlayableCharacter = parent.GetComponent<PlayableCharacter>();
	}

	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();

			Parent.MeleeDamageCoin.NewAttack();
			Parent.IsAttacking = true;
			Parent.MeleeDamageCoin.AttackPowerLevel = AttackPowerLevel.CRITICAL;

			SetMeleeDamageType(PlayableCharacter.EquippedWeapon);

			Parent.MeleeDamageCoin.AttackHeight = AttackHeight.HIGH;

			Parent.UnCrouch();
			Parent.Stage.SoundPlayer.PlaySound(SoundIdentifier.P_DecapAttack);
			Parent.PlayAnimForced("decap");
			Parent.SetState(new DecapCS());

			IsAcceptingInputBuffer=false;
		}
	}

	public override void CancelAction()
	{
		if(IsActive)
		{
			base.CancelAction();
			Parent.IsAttacking = false;
			Parent.MeleeDamageCoin.AttackPowerLevel = AttackPowerLevel.NORMAL;
		}
	}
}
