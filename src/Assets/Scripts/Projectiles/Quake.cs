/*
 * Configures a projectile purely through overrides: it hits neither the player nor objects, moves
 * at speed 2, has lifespan 7.5 and a smash impact sound.
 */
using UnityEngine;

public class Quake : Projectile {
    protected override bool CanHitPlayer { get { return false; } }
    protected override bool CanHitObjects { get { return false; } }
    protected override float Lifespan { get { return 7.5f; } }

    protected override float Speed { get { return 2f; } }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Smash_1; } }
}
