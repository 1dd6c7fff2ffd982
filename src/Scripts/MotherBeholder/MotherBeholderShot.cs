/*
 * Aims each shot at the player whatever direction the caller passes, then plays the shoot sound at
 * the shot's position.
 */
using UnityEngine;

public class MotherBeholderShot : Projectile {
    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Sploosh; } }
    protected override float Speed { get { return 1.75f; } }

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        // Discards the given dir and points from pos to 0.21 above Player.Position, normalized to
        // unit length.
        dir = (Player.Position + Vector2.up * .21f - pos).normalized;

        base.Launch(dir, pos, soundPlayer);
        SoundPlayer.PlaySoundDistance(SoundIdentifier.B_MotherBeholder_Shoot, transform.position);
    }
}
