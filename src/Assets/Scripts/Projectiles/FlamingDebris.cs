/*
 * A heavy falling rock projectile, with gravity 4, whose child Rock starts at a random angle and
 * spins at a random rate of 120 to 300 degrees per second.
 */
using UnityEngine;

public class FlamingDebris : Projectile
{
    protected override float Speed { get { return 3.25f; } }

    // Override
    protected override bool UsesGravity { get { return true; } }
    protected override float Grav { get { return 4.0f; } }

    Transform Rock { get; set; }
    float RotSpeed { get; set; }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Fireball; } }

    #region Launch

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        RotSpeed = Random.Range(120.0f, 300.0f);
        Rock = transform.Find("Rock");

        // DirFacing sets the spin direction; for example, a rate of 200 becomes -200 degrees per
        // second when DirFacing is -1.
        RotSpeed *= DirFacing;

        var randRotation = Random.Range(0.0f, 360.0f);
        Rock.transform.Rotate(Vector3.forward * randRotation);
    }

    #endregion

    #region Regular Update

    void Update()
    {
        // RotSpeed is in degrees per second, so the spin is the same at any frame rate.
        Rock.transform.Rotate(Vector3.forward * RotSpeed * Time.deltaTime);
    }

    #endregion
}
