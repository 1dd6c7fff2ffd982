/*
 * Runs the werebeast's ranged attack and then hands over to search and destroy. RunAction plays
 * the wind-up animation. StartShooting and ShootFinished, which nothing in this class calls, begin
 * the shot loop and end the attack. RoutineShoot fires one shot in phase 0 or three in phase 1,
 * then plays the end animation. ShootFinished restores the normal state and after 0.65 s calls
 * RunSearchAndDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WerebeastShootAL : ActionLogic
{
    const string ROUTINE_SHOOT = "RoutineShoot";
    const string ROUTINE_SHOOT_END_DELAY = "RoutineShootEndDelay";

    private Werebeast Werebeast { get; set; }

    public WerebeastShootAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        Werebeast = parent.GetComponent<Werebeast>();
    }

    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();
            Parent.SetState(new EnemyAttackCS());
            Parent.PlayAnim("Shoot");
        }
    }

    public override void CancelAction()
    {
        if (IsActive)
        {
            // Both routines were started by name, which is what lets StopCoroutine(string) stop
            // them here.
            StopCoroutine(ROUTINE_SHOOT);
            StopCoroutine(ROUTINE_SHOOT_END_DELAY);
            base.CancelAction();
        }
    }

    public void StartShooting()
    {
        Parent.PlayAnimForced("Shoot Loop");
        StartCoroutine(ROUTINE_SHOOT);
    }

    IEnumerator RoutineShoot()
    {
        int shotTotal = 1;
        float shotInterval = 0.5f;
        if (Werebeast.Phase == 1)
        {
            shotTotal = 3;
            shotInterval = 0.475f;
        }
        int shotCurrent = 0;

        while (shotCurrent < shotTotal)
        {
            Werebeast.Shoot();
            shotCurrent += 1;
            // The wait also follows the last shot, so "Shoot End" plays 0.5 s after a single shot,
            // or 3 * 0.475 = 1.425 s after the first of three.
            yield return new WaitForSeconds(shotInterval);
        }

        Parent.PlayAnim("Shoot End");
    }

    public void ShootFinished()
    {
        Parent.SetState(new NormalCS());
        StartCoroutine(ROUTINE_SHOOT_END_DELAY);
    }

    IEnumerator RoutineShootEndDelay()
    {
        yield return new WaitForSeconds(0.65f);
        Werebeast.RunSearchAndDestroy();
    }
}
