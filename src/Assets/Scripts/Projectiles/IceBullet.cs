/*
 * A slower projectile that lives five seconds, has CanHitObjects turned off, plays an energy sound
 * on impact and rotates to face its travel direction.
 */
using UnityEngine;

public class IceBullet : Projectile
{
    protected override float Speed { get { return 2.5f; } }
    protected override bool CanHitObjects { get { return false; } }
    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Energy_Destroy; } }
    protected override float Lifespan { get { return 5.0f; } }

    #region Launch

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        var angle = Calculations.GetAngle(dir.x, dir.y);
        transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    #endregion
}
