using UnityEngine;

public class JumpAL : ActionLogic 
{
	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();
			IsAcceptingInputBuffer=false;

			Parent.PerformJump();

			// The jump is done as it leaves the ground: in the air the character is free to act again.
			CancelAction();
		}
	}
}
