/*
 * An arcing projectile. After the base launch it keeps the horizontal velocity but sets the
 * vertical velocity to 0.2, so it lifts slightly before a gravity of 1.0 pulls it down.
 */
using UnityEngine;

public class GooBall : Projectile
{
    protected override float Speed { get { return 2f; } }

    // Override
    protected override bool UsesGravity { get { return true; } }
    protected override float Grav { get { return 1.0f; } }
    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.E_HellHound_Burn; } }

    #region Launch

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        Velocity = new Vector2(Velocity.x, 0.2f);
    }

    #endregion
}
