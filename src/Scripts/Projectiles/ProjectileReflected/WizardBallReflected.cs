/*
 * Defines a reflected wizard ball that hits enemies but not the player, staggers, is removed on
 * leaving the frame, moves at 2.5, and plays I_Plasma_1 on launch while using I_Plasma_0 on
 * impact.
 */
using UnityEngine;

public class WizardBallReflected : Projectile {
    protected override bool CanHitPlayer { get { return false; } }
    protected override bool CanHitEnemies { get { return true; } }
    protected override bool DestroyOnLeavingFrame { get { return true; } }
    protected override bool CausesStagger { get { return true; } }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Plasma_0; } }

    protected override float Speed { get { return 2.5f; } }

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        SoundPlayer.PlaySound(SoundIdentifier.I_Plasma_1);
    }
}
