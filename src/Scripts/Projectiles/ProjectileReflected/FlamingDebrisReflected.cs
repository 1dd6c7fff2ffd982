/*
 * Keeps FlamingDebris behaviour but turns it against enemies instead of the player, swaps the
 * impact sound and adds a plasma sound on launch.
 */
using UnityEngine;

public class FlamingDebrisReflected : FlamingDebris {
    protected override bool CanHitPlayer { get { return false; } }
    protected override bool CanHitEnemies { get { return true; } }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Fireball; } }

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        SoundPlayer.PlaySound(SoundIdentifier.I_Plasma_0);
    }
}
