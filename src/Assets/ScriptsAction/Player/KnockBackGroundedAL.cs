using UnityEngine;
using System.Collections;

// The beast is struck: it is pushed back along the ground for a moment, without leaving it.
public class KnockBackGroundedAL : ActionLogic 
{
	private const string ROUTINE_KNOCK_BACK = "RoutineKnockBack";
	private const float KnockBackSpeedX = 1.5f;
	private const float KnockBackDuration = 0.3f;

	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();
			IsAcceptingInputBuffer=false;

			Parent.SetState(new KnockBackCS());
			Parent.PlayAnimForced("hit");

			// No further hits while being pushed back.
			Parent.FlashInvulnerable = true;

			Parent.Gsp = Dir * KnockBackSpeedX;

			StopCoroutine(ROUTINE_KNOCK_BACK);
			StartCoroutine(ROUTINE_KNOCK_BACK);
		}
	}

	IEnumerator RoutineKnockBack()
	{
		yield return new WaitForSeconds(KnockBackDuration);

		FinishAction();

		// The short blinking invulnerability follows (PlayableCharacter.KnockBackFinished).
		Parent.FlashInvulnerable = true;
		Parent.KnockBackFinished();
	}

	public override void CancelAction()
	{
		if(IsActive)
		{
			StopCoroutine(ROUTINE_KNOCK_BACK);
			base.CancelAction();
			Parent.FlashInvulnerable = false;
		}
	}
}
