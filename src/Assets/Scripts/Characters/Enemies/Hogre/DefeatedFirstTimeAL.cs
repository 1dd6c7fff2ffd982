/*
 * On a first defeat the boss holds still in an attack state on its idle animation, shakes its
 * sprite, then calls LeapEscape on its Hogre component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HogreDefeatedFirstTimeAL : ActionLogic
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

        Parent.PlayAnimForced("Idle");

        StartCoroutine(RoutineLeapDelay());
    }

    private IEnumerator RoutineLeapDelay()
    {
        // One value sets both the shake length and the wait, so the shake ends as the escape
        // begins.
        float waitTime = 1.0f;

        Parent.CharacterAnimation.SpriteFX.Shaker.SideShake(0.03f, waitTime);

        yield return new WaitForSeconds(waitTime);

        Hogre.LeapEscape();
    }
}
