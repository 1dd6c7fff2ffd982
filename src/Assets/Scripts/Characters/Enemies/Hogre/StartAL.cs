/*
 * Opens the fight by playing the summon animation in an attack state; once SummonFinished is
 * called it returns to idle and, one second later, hands control to RunSearchAndDestroy on the
 * Hogre component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HogreStartAL : ActionLogic
{

    private Hogre Hogre { get; set; }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        Hogre = parent.GetComponent<Hogre>();
    }

    public override void RunAction()
    {
        base.RunAction();

        Parent.SetState(new EnemyAttackCS());
        Parent.PlayAnim("Summon");
    }

    public void SummonFinished()
    {
        StartCoroutine(RoutineEndAction());
        Parent.PlayAnim("Idle");
    }

    private IEnumerator RoutineEndAction()
    {
        yield return new WaitForSeconds(1.0f);

        Hogre.RunSearchAndDestroy();
    }
}
