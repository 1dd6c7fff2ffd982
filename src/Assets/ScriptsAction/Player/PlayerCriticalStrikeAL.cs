/*
 * Performs the decapitation critical strike. The attacker is invulnerable and deals critical-level
 * damage of the weapon's type, and the achievement manager is told about the strike. CancelAction
 * undoes the invulnerability and the power level.
 */
using UnityEngine;

public class PlayerCriticalStrikeAL : ActionLogic 
{

	private Player Player {get; set;}

	public override void Initiate(Character parent) 
	{
		base.Initiate(parent);
		Player = parent.GetComponent<Player>();
	}
	
	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();
			
			Parent.MeleeDamageCoin.NewAttack();
			Parent.Invulnerable = true;
			Parent.MeleeDamageCoin.AttackPowerLevel = AttackPowerLevel.CRITICAL;
			
			Parent.Stage.AchievementManager.PerformedCriticalStrike();
			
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
			
			Parent.MeleeDamageCoin.AttackHeight = AttackHeight.HIGH;
			
			Parent.Stage.SoundPlayer.PlaySound(SoundIdentifier.P_DecapAttack);
			Parent.PlayAnimForced("decap");
			Parent.SetState(new DecapCS());
			
			IsAcceptingInputBuffer=false;
		}
	}

	public override void CancelAction()
	{
		// Without this guard, a cancel on an inactive action could clear invulnerability granted
		// by something else.
		if(IsActive)
		{
			base.CancelAction();
			Parent.Invulnerable = false;
			Parent.MeleeDamageCoin.AttackPowerLevel = AttackPowerLevel.NORMAL;
		}
	}
}
