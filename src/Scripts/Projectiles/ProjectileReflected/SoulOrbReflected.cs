/*
 * Defines a reflected soul orb that hits enemies but not the player, moves at speed 4 and plays a
 * plasma sound on launch.
 */
using UnityEngine;

public class SoulOrbReflected : Projectile {
    protected override bool CanHitPlayer { get { return false; } }
    protected override bool CanHitEnemies { get { return true; } }
    protected override float Speed { get { return 4f; } }

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);
        SoundPlayer.PlaySound(SoundIdentifier.I_Plasma_0);
    }
}
