using UnityEngine;

// Headbanging to the boss's defeat; BossDefeatedEvents runs the song and ends the action.
public class HeadbangAL : ActionLogic 
{
	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();
			IsAcceptingInputBuffer=false;

			Parent.UnCrouch();
			Parent.SetState(new HeadbangCS());
			Parent.ReceiveXInput(0f);

			Parent.PlayAnimForced("Headbang");

			Parent.Stage.BossDefeatedEvents.HeadbangInitiated();
		}
	}
}
