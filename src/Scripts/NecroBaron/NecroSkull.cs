/*
 * Defines a gravity-affected projectile whose impact spawns an Enemy in place of a plain impact
 * effect.
 */
using UnityEngine;

public class NecroSkull : Projectile {
    protected override float Speed { get { return 2f; } }
    protected override bool UsesGravity { get { return true; } }
    protected override float Grav { get { return 1.5f; } }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Sploosh; } }

    protected override void SpawnImpact()
    {
        // ImpactObj must carry an Enemy component; the enemy is placed at the rigidbody position,
        // then FindGround and ActivationSpawn run in that order.
        GameObject impactObj = Instantiate<GameObject>(ImpactObj);
        Enemy impactEnemy = impactObj.GetComponent<Enemy>();
        impactEnemy.SetToPosition(RB.position);
        impactEnemy.FindGround();
        impactEnemy.ActivationSpawn();
    }
}
