/*
 * A gravity-driven projectile that SetMeteorSpeed lobs. Its child IceChunk spins while it flies,
 * and its impact also shakes the main camera.
 */
using UnityEngine;

public class VrollIceMeteor : Projectile
{
    protected override bool UsesGravity { get { return true; } }
    protected override float Grav { get { return 6; } }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Glass_Break; } }

    Transform IceChunk { get; set; }
    float RotSpeed { get; set; }

    #region Launch

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        IceChunk = transform.Find("IceChunk").transform;
        // 130 degrees per second, signed by dir.x so the spin reverses with the launch direction.
        RotSpeed = 130 * dir.x;

        base.Launch(dir, pos, soundPlayer);
    }

    // Lobs the meteor: x along the facing direction, y upwards; gravity brings it down.
    public void SetMeteorSpeed(Vector2 speed)
    {
        // speed.x is multiplied by DirFacing, so a positive x travels the way the meteor faces.
        Velocity = new Vector2(DirFacing * speed.x, speed.y);
    }

    #endregion

    #region Regular Update

    void Update()
    {
        IceChunk.transform.Rotate(Vector3.forward * RotSpeed * Time.deltaTime);
    }

    #endregion

    #region Destroy

    protected override void SpawnImpact()
    {
        base.SpawnImpact();

        Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.11f, 0.5f);
    }

    #endregion
}
