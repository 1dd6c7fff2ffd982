/*
 * Holds a living player crouched in ManaBombCS and finishes the action after ManaBombDuration (1
 * s) through a named coroutine, which CancelAction stops before cancelling.
 */
using UnityEngine;
using System.Collections;

public class ManaBombAL : ActionLogic 
{
	private const string ROUTINE_MANA_BOMB = "RoutineManaBomb";
	private const float ManaBombDuration = 1f;

	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();
			IsAcceptingInputBuffer=false;

			Parent.SetState(new ManaBombCS());
			Parent.PlayAnim("crouch");

			// The player holds still, crouched, while the Mana Bomb charges until it detonates.
			StopCoroutine(ROUTINE_MANA_BOMB);
			// The stop just above means a repeated RunAction leaves one timer running, not two
			// that would each call FinishAction.
			StartCoroutine(ROUTINE_MANA_BOMB);
		}
	}

	IEnumerator RoutineManaBomb()
	{
		yield return new WaitForSeconds(ManaBombDuration);

		FinishAction();
	}

	public override void CancelAction()
	{
		if(IsActive)
		{
			StopCoroutine(ROUTINE_MANA_BOMB);
			base.CancelAction();
		}
	}
}
