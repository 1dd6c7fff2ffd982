/*
 * Defines a reflected thorn bullet that hits enemies but not the player, moves at speed 3, is
 * removed on leaving the frame, and uses the energy-destroy sound both on launch and on impact.
 */
using UnityEngine;

public class ThornBulletReflected : Projectile {
    protected override bool CanHitPlayer { get { return false; } }
    protected override bool CanHitEnemies { get { return true; } }
    protected override bool DestroyOnLeavingFrame { get { return true; } }

    protected override float Speed { get { return 3f; } }
    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Energy_Destroy; } }

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);
        SoundPlayer.PlaySound(SoundIdentifier.I_Energy_Destroy);
    }
}
