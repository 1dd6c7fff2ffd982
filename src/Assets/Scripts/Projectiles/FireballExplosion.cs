/*
 * On start, shakes the camera and plays an explosion sound. It then fires ProjectileTotal
 * projectiles in an evenly spaced ring with a random starting angle, skipping any direction that
 * is blocked nearby.
 */
using UnityEngine;

public class FireballExplosion : ParticleDamage
{
    #region Fields
    [SerializeField] GameObject ProjectileObj;
    #endregion

    #region Attributes

    /// <summary>
    /// Must be set before Start runs, which means right after Instantiate. Zero spawns nothing.
    /// </summary>
    public int ProjectileTotal { get; set; }
    
    #endregion

    #region Start

    void Start()
    {
        var stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();

        stage.Cam.ShakeCamera(0.13f, 0.55f);
        SoundPlayer = stage.SoundPlayer;

        SoundPlayer.PlaySoundDistance(SoundIdentifier.I_Explosion, transform.position);

        // Generate Bullets

        // Mask for projectiles
        int bulletMask =
            1 << Constants.Layers.Ground |
            1 << Constants.Layers.Collision |
            1 << Constants.Layers.PlayerOnlyCollision |
            1 << Constants.Layers.Player;

        var bulletCount = ProjectileTotal;
        // For example, 8 projectiles are spaced 45 degrees apart. With zero the division gives
        // infinity, but the loop then never runs.
        var angleSize = 360.0f / bulletCount;
        var angleOffset = Random.Range(0.0f, 360.0f);

        var bulletDist = 0.4f;

        for (int i = 0; i < bulletCount; i++)
        {
            Quaternion rotation = Quaternion.AngleAxis(i * angleSize + angleOffset, Vector3.forward);
            Vector2 dir = rotation * Vector2.right;

            // A hit within 0.4 units on ground, collision or player layers means something is too
            // close in this direction, so that projectile is not spawned.
            var ray = Physics2D.Raycast(transform.position, dir, bulletDist, bulletMask);

            if (!ray.collider)
            {
                var objBullet = Instantiate(ProjectileObj);

                var spawnPos = new Vector2(transform.position.x, transform.position.y) + dir * 0.2f;
                objBullet.transform.position = spawnPos;

                var projectileComponent = objBullet.GetComponent<Projectile>();
                projectileComponent.Launch(dir, spawnPos, SoundPlayer);
            }
        }
    }

    #endregion
}
