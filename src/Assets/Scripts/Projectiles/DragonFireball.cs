/*
 * Fires a fireball that flies along its launch direction and turns to face it. On impact it spawns
 * an explosion whose secondary projectile count is set to zero.
 */
using UnityEngine;

public class DragonFireball : Projectile
{
    protected override float Speed { get { return 3.5f; } }

    #region Launch

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        // Forces unit scale so the fireball's size does not depend on the prefab's scale.
        transform.localScale = new Vector3(1, 1, 1);

        var angle = Calculations.GetAngle(dir.x, dir.y);
        transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    #endregion

    #region Destroy

    protected override void SpawnImpact()
    {
        var spawnedImpact = Instantiate(ImpactObj);
        spawnedImpact.transform.position = transform.position;

        var fireBallExp = spawnedImpact.GetComponent<FireballExplosion>();
        // The explosion reads this value in its Start, which runs after this line, so zero makes
        // its spawn loop run no times.
        fireBallExp.ProjectileTotal = 0;
    }

    #endregion
}
