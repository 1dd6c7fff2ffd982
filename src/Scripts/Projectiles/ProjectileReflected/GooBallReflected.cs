/*
 * Defines a reflected goo ball that hits enemies but not the player, staggers on hit, is removed
 * on leaving the frame, moves at speed 2 and plays a plasma sound after the base launch.
 */
using UnityEngine;

public class GooBallReflected : Projectile {
    protected override bool CanHitPlayer { get { return false; } }
    protected override bool CanHitEnemies { get { return true; } }
    protected override bool DestroyOnLeavingFrame { get { return true; } }
    protected override bool CausesStagger { get { return true; } }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Impact_Squishy; } }
    protected override float Speed { get { return 2f; } }

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        SoundPlayer.PlaySound(SoundIdentifier.I_Plasma_0);
    }
}
