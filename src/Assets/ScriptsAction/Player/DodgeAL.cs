/*
 * A living, grounded character starts a dodge under DodgeCS with IsDodging set. CancelAction, only
 * while the action is active, clears IsDodging and puts DodgeCooldown (0.25) into
 * Player.DodgeCounter. Initiate must run first, because it fetches that Player.
 */
using UnityEngine;

// A dodge backwards: AE_DodgeMove pushes the player back, AE_DodgeFinished ends it.
public class DodgeAL : ActionLogic 
{
	private const float DodgeCooldown = 0.25f;

	private Player Player {get; set;}

	public override void Initiate(Character parent) 
	{
		base.Initiate(parent);
		Player = parent.GetComponent<Player>();
	}

	public override void RunAction()
	{
		if(!Parent.IsDead && Parent.Grounded)
		{
			base.RunAction();
			IsAcceptingInputBuffer=false;

			Parent.IsDodging = true;
			Parent.UnCrouch();
			Parent.SetState(new DodgeCS());

			Parent.Stage.SoundPlayer.PlaySound(SoundIdentifier.P_Dodge);
			Parent.PlayAnimForced("dodge");
		}
	}

	public override void CancelAction()
	{
		if(IsActive)
		{
			base.CancelAction();
			Parent.IsDodging = false;
			Player.DodgeCounter = DodgeCooldown;
		}
	}
}
