using UnityEngine;

// The recoil of a blocked or parried hit (Player.BlockAttack, Player.ParryAttack); ends with AE_BlockFinished.
public class BlockAL : ActionLogic 
{
	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();
			IsAcceptingInputBuffer=false;

			Parent.SetState(new BlockCS());

			if(Parent.IsCrouching)
			{
				Parent.PlayAnimForced("block crouch recoil");
			}
			else
			{
				Parent.PlayAnimForced("block standing recoil");
			}
		}
	}

	public override void CancelAction()
	{
		if(IsActive)
		{
			base.CancelAction();
			// A parry leaves the player invulnerable for the length of the recoil only.
			Parent.Invulnerable = false;
		}
	}
}
