/*
 * Throws a reflected ice meteor forward in an arc. After the base launch it replaces Velocity with
 * a fixed push in the facing direction, lets gravity 6 pull it down, spins its IceChunk child
 * every frame and shakes the camera. Hitting an IceBeast also reports an achievement.
 */
using UnityEngine;

public class IceMeteorReflected : Projectile {
    protected override bool CanHitPlayer { get { return false; } }
    protected override bool CanHitEnemies { get { return true; } }
    protected override bool UsesGravity { get { return true; } }
    protected override float Grav { get { return 6; } }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Glass_Break; } }

    Transform IceChunk { get; set; }
    float RotSpeed { get; set; }

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);
        SoundPlayer.PlaySound(SoundIdentifier.I_Smash_Lite);

        // Replaces any velocity set by base.Launch; if DirFacing is -1 the result is (-3, 1.6).
        Velocity = new Vector2(DirFacing * 3f, 1.6f);
        IceChunk = transform.Find("IceChunk").transform;
        // Degrees per second, signed by DirFacing so the spin matches the side it travels toward.
        RotSpeed = 500 * DirFacing;

        SoundPlayer.PlaySound(SoundIdentifier.I_Plasma_0);
        Camera.main.gameObject.GetComponent<OldCameraFollow>().ShakeCamera(.075f, .25f);
    }

    void Update()
    {
        // IceChunk is set only in Launch, so Launch must run before the first Update.
        IceChunk.transform.Rotate(Vector3.forward * RotSpeed * Time.deltaTime);
    }

    public override void HitEnemy(Enemy enemy)
    {
        base.HitEnemy(enemy);
        if (enemy.GetComponent<IceBeast>())
            enemy.Stage.AchievementManager.ReturnedIceMeteor();
    }
}
