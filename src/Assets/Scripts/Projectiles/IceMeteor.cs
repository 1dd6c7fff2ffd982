/*
 * A fast projectile whose IceChunk child spins at a rate taken from the launch direction, and
 * which shakes the main camera on impact.
 */
using UnityEngine;

public class IceMeteor : Projectile
{
    protected override float Speed { get { return 3.5f; } }

    Transform IceChunk { get; set; }
    float RotSpeed { get; set; }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Glass_Break; } }

    #region Launch

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        IceChunk = transform.Find("IceChunk").transform;
        // Set before base.Launch. Direction (1,0) spins at 130 degrees per second, (-1,0) at -130,
        // and straight down, (0,-1), does not spin at all.
        RotSpeed = 130 * dir.x;

        base.Launch(dir, pos, soundPlayer);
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

        // Requires an OldCameraFollow component on the main camera.
        Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.11f, 0.5f);
    }

    #endregion
}
