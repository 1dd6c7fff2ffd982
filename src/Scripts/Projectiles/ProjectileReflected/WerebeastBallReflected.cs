/*
 * Configures a reflected werebeast ball only through overrides: it hits enemies but not the
 * player, moves at speed 3, has lifespan 8.5 and a plasma impact sound.
 */
using UnityEngine;

public class WerebeastBallReflected : Projectile {
    protected override bool CanHitPlayer { get { return false; } }
    protected override bool CanHitEnemies { get { return true; } }

    protected override float Speed { get { return 3f; } }
    protected override float Lifespan { get { return 8.5f; } }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Plasma_0; } }
}
