/*
 * Runs a summon attack for a living boss: after a short delay it enters an attack state, plays the
 * summon animation and faces the player, and SummonFinished returns to idle and after 1.25 s asks
 * the boss to choose a new action. CancelAction stops both named delays and clears IsAttacking.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HogreSummonAL : ActionLogic
{
    private const string ROUTINE_SUMMON_START_DELAY = "RoutineSummonStartDelay";
    private const string ROUTINE_SUMMON_END_DELAY = "RoutineSummonEndDelay";

    private Hogre Hogre { get; set; }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        Hogre = parent.GetComponent<Hogre>();
    }

    public override void RunAction()
    {
        if(Parent.IsDead == false)
        {
            base.RunAction();

            StartCoroutine(ROUTINE_SUMMON_START_DELAY);
        }
    }

    private IEnumerator RoutineSummonStartDelay()
    {
        float waitTime = 0.5f;
        // Form 0 starts the summon sooner, after 0.275 s instead of 0.5 s.
        if(Hogre.Form == 0)
        {
            waitTime = 0.275f;
        }
        yield return new WaitForSeconds(waitTime);

        Parent.SetState(new EnemyAttackCS());
        Parent.IsAttacking = true;
        IsAcceptingInputBuffer = false;

        Parent.PlayAnimForced("Summon");

        Hogre.FacePlayer();
    }

    public void SummonFinished()
    {
        Parent.PlayAnim("Idle");

        StartCoroutine(ROUTINE_SUMMON_END_DELAY);
    }

    private IEnumerator RoutineSummonEndDelay()
    {
        yield return new WaitForSeconds(1.25f);
        Hogre.ChooseNewAction();
    }

    public override void CancelAction()
    {
        if(IsActive == true)
        {
            base.CancelAction();

            // Cleared here because the start routine sets it and nothing else in this class resets
            // it.
            Parent.IsAttacking = false;

            StopCoroutine(ROUTINE_SUMMON_START_DELAY);
            StopCoroutine(ROUTINE_SUMMON_END_DELAY);
        }
    }
}
