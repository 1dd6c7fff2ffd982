/*
 * An egg enemy that is made invulnerable during setup and becomes hittable half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//The egg that the skull crawler miniboss spawns.
public class SkullCrawlerEgg : Egg
{
    public override float CollisionWidth
    {
        get { return 0.09f; }
    }

    public override float CollisionUpper
    {
        get { return 0.09f; }
    }

    public override float CollisionLower
    {
        get { return -0.09f; }
    }

    public override void Initiate()
    {
        base.Initiate();

        Invulnerable = true;
        StartCoroutine(RoutineInvulnerabilityEnd());
    }

    private IEnumerator RoutineInvulnerabilityEnd()
    {
        // This runs as a coroutine on this component, so the flag clears 0.5 seconds after
        // Initiate unless the coroutine is stopped first.
        yield return new WaitForSeconds(0.5f);
        Invulnerable = false;
    }
}
