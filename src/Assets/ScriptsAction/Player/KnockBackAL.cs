using UnityEngine;

// The player is struck: thrown back and up away from the hit (Dir), until she lands again.
public class KnockBackAL : ActionLogic 
{
	private const float KnockBackSpeedX = 1.5f;
	private const float KnockBackSpeedY = 1.5f;

	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();
			IsAcceptingInputBuffer=false;

			Parent.SetState(new KnockBackCS());
			Parent.PlayAnimForced("hit");

			// No further hits while being thrown back.
			Parent.FlashInvulnerable = true;

			Parent.Gsp = Dir * KnockBackSpeedX;
			Parent.DisconnectFromGround();
			Parent.Velocity = new Vector2(Parent.Velocity.x, KnockBackSpeedY);
		}
	}

	public override void GroundFound()
	{
		base.GroundFound();
		if(IsActive)
		{
			FinishAction();

			// Landed: the short blinking invulnerability follows (PlayableCharacter.KnockBackFinished).
			Parent.FlashInvulnerable = true;
			Parent.KnockBackFinished();
		}
	}

	public override void CancelAction()
	{
		if(IsActive)
		{
			base.CancelAction();
			Parent.FlashInvulnerable = false;
		}
	}
}
