using UnityEngine;

// Hold attack to wind up, release it while the attack window is open to strike (AttackPowerLevel.BRUTAL).
// "brutal attack wind up": AE_BrutalAttackPointOfNoReturn, AE_BrutalAttackOpenWindow, then AE_BrutalAttackFailed when held too long.
// "brutal attack go": AE_BrutalAttackLaunch, AE_EnableBrutalAttackInputBuffer, AE_BrutalAttackFinished.
// "brutal attack fail": AE_BrutalAttackFailFinish.
public class BrutalAttackAL : ActionLogic 
{
	private Player Player {get; set;}

	private bool HasPassedPointOfNoReturn {get; set;}
	private bool IsWindowOpen {get; set;}
	private bool HasLaunched {get; set;}
	private bool HasFailed {get; set;}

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
			IsAcceptingInputBuffer=false;

			HasPassedPointOfNoReturn = false;
			IsWindowOpen = false;
			HasLaunched = false;
			HasFailed = false;

			WeaponType = Player.EquippedWeapon;

			Parent.UnCrouch();
			Parent.SetState(new BrutalAttackCS());
			Parent.PlayAnimForced("brutal attack wind up");

			Parent.SoundPlayer.PlaySound(SoundIdentifier.P_Brutal_Attack_Charge);
		}
	}

	// From here on, letting go of attack before the window opens is a failed attack, not a quiet stop.
	public void PassedPointOfNoReturn()
	{
		if(IsActive)
		{
			HasPassedPointOfNoReturn = true;
		}
	}

	public void OpenAttackWindow()
	{
		if(IsActive && !HasLaunched && !HasFailed)
		{
			IsWindowOpen = true;
			Parent.SetState(new BrutalAttackSecondPhaseCS());
			Parent.SoundPlayer.PlaySound(SoundIdentifier.P_Brutal_Attack_Ready);
		}
	}

	// The attack button was let go (Player.UpdateNonFixed).
	public void AttackReleased()
	{
		if(IsActive && !HasLaunched && !HasFailed)
		{
			if(IsWindowOpen)
			{
				IsWindowOpen = false;
				HasLaunched = true;

				Parent.SetState(new AttackGroundCS());
				Parent.SoundPlayer.StopSound(SoundIdentifier.P_Brutal_Attack_Charge);
				Parent.PlayAnimForced("brutal attack go");
			}
			else if(HasPassedPointOfNoReturn)
			{
				Fail();
			}
			else
			{
				CancelAction();
			}
		}
	}

	// The window closed with attack still held.
	public void HeldTooLong()
	{
		if(IsActive && !HasLaunched && !HasFailed)
		{
			Fail();
		}
	}

	private void Fail()
	{
		IsWindowOpen = false;
		HasFailed = true;

		Parent.SetState(new AttackGroundCS());
		Parent.PlayAnimForced("brutal attack fail");
		Player.PlayBrutalAttackFailEffect();
	}

	// The blow itself: the sword's damage coin strikes with brutal power.
	public void AttackLaunch()
	{
		if(IsActive && HasLaunched)
		{
			Parent.MeleeDamageCoin.NewAttack();
			Parent.IsAttacking = true;
			Parent.MeleeDamageCoin.AttackPowerLevel = AttackPowerLevel.BRUTAL;

			SetMeleeDamageType(WeaponType);

			Parent.MeleeDamageCoin.AttackHeight = AttackHeight.HIGH;

			Parent.SoundPlayer.PlaySound(SoundIdentifier.P_Brutal_Attack_Go);
		}
	}

	public void FailFinished()
	{
		if(HasFailed)
		{
			FinishAction();
		}
	}

	// Also the end of the strike (AE_BrutalAttackFinished): an action pressed during its input buffer runs next.
	public override void CancelAction()
	{
		if(IsActive)
		{
			bool useBufferedAction = IsAcceptingInputBuffer;

			base.CancelAction();

			if(!HasLaunched && !HasFailed)
			{
				Parent.SoundPlayer.StopSound(SoundIdentifier.P_Brutal_Attack_Charge);
			}

			Parent.IsAttacking = false;
			Parent.MeleeDamageCoin.AttackPowerLevel = AttackPowerLevel.NORMAL;

			IsWindowOpen = false;
			HasLaunched = false;
			HasFailed = false;
			HasPassedPointOfNoReturn = false;

			if(useBufferedAction)
			{
				Parent.UseBufferedAction();
			}
		}
	}
}
