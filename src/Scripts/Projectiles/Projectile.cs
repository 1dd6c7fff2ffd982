/*
 * Moves a launched projectile each physics step and, when it hits something, explodes it and
 * spawns an impact effect or a reflected replacement. Launch sets the state that FixedUpdate,
 * Collision and Explode rely on, so it must run first. A hit on a player-owned damage coin records
 * the player's facing and explodes the projectile, and Explode then launches a
 * ReflectedProjectileObj copy pointed that way. Explode hides and stops every visual part at once
 * and destroys the object after DestroyDelay. Subclasses change behaviour by overriding the
 * attribute getters.
 */
using System.Collections;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField] protected GameObject ImpactObj;
    [SerializeField] Vector2 ImpactSpawnOffset;
    /// <summary>
    /// Prefab launched in place of this projectile after a damage-coin reflection; if it is null,
    /// the reflected projectile just disappears without an impact.
    /// </summary>
    [SerializeField] protected GameObject ReflectedProjectileObj;

    [SerializeField] SpriteRenderer[] SpriteRenderers;
    [SerializeField] protected ParticleSystem[] ParticleSystems;
    [SerializeField] Light[] Lights;
    /// <summary>
    /// Launch adds a GlowControl to each of these, and Explode fades them out.
    /// </summary>
    [SerializeField] Transform[] Glow;

    private Character _Player;

    #region Attributes

    /// <summary>
    /// With these defaults, Speed and Lifespan are 0, so a plain Projectile does not move and lives
    /// until it collides.
    /// </summary>
    protected virtual bool CanHitPlayer { get { return true; } }
    protected virtual bool CanHitEnemies { get { return false; } }
    protected virtual bool CanHitObjects { get { return true; } }
    protected virtual bool CanHitMonsterBlockers { get { return true; } }

    protected virtual bool DestroyOnImpact { get { return true; } }
    public bool IsReflected { get; set; }
    protected virtual bool CausesStagger { get { return false; } }
    protected virtual bool DestroyOnLeavingFrame { get { return false; } }

    protected virtual float ParticleLife { get { return 0; } }
    protected virtual float Lifespan { get { return 0; } }

    protected virtual SoundIdentifier ImpactSound { get { return SoundIdentifier.None; } }

    protected virtual float Speed { get { return 0; } }
    protected virtual bool UsesGravity { get { return false; } }
    protected virtual float Grav { get { return 10; } }
    /// <summary>
    /// Negative because it caps downward speed; gravity pulls Velocity.y toward this value without
    /// passing it.
    /// </summary>
    protected virtual float TerminalVelocity { get { return -3.75f; } }
    #endregion

    #region Properties

    protected Rigidbody2D RB { get; set; }
    private float ScaleXDefault { get; set; }
    protected int DirFacing { get; set; }
    public Vector2 Velocity { get; set; }
    protected SoundPlayer SoundPlayer { get; set; }
    /// <summary>
    /// The delay gives stopped particles and fading glows time to finish before the object is
    /// removed.
    /// </summary>
    protected virtual float DestroyDelay { get { return 2.5f; } }
    public bool IsActive { get; set; }
    /// <summary>
    /// Marks this projectile as struck by a player damage coin; IsReflected instead marks the
    /// replacement projectile spawned from it.
    /// </summary>
    private bool WasReflected { get; set; }
    private int ReflectedDir { get; set; }
    private GlowControl[] GlowControls { get; set; }
    protected DamageCoin DamageCoin { get; set; }
    /// <summary>
    /// Looks up the tagged player once and caches it for later reads.
    /// </summary>
    protected Character Player
    {
        get
        {
            if (_Player != null)
                return _Player;
            _Player = GameObject.FindWithTag("Player").GetComponent<Character>();
            return _Player;
        }
    }

    #endregion

    /// <summary>
    /// Until this runs, RB is null and IsActive is false, so FixedUpdate does nothing. dir is not
    /// normalized here, so its length scales the speed.
    /// </summary>
    public virtual void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        DamageCoin = transform.Find("DamageCoin").GetComponent<DamageCoin>();

        if (Glow != null)
        {
            GlowControls = new GlowControl[Glow.Length];
            for (int i = 0; i < Glow.Length; i++)
            {
                GlowControls[i] = Glow[i].gameObject.AddComponent<GlowControl>();
                GlowControls[i].Initiate();
            }
        }

        SoundPlayer = soundPlayer;
        RB = GetComponent<Rigidbody2D>();
        IsActive = true;
        // Captured before SetDir because SetDir multiplies this value by the facing sign to mirror
        // the sprite.
        ScaleXDefault = transform.localScale.x;

        // A zero x component counts as facing right.
        if (dir.x >= 0)
        {
            SetDir(1);
        }
        else
        {
            SetDir(-1);
        }
        
        // Both are set so the physics body and the transform agree before the first MovePosition.
        RB.position = pos;
        transform.position = pos;

        Velocity = Speed * dir;

        if (Lifespan > 0)
            StartCoroutine(RoutineLifespan());
    }
    void SetDir(int newDir)
    {
        DirFacing = newDir;
        transform.localScale = new Vector3(ScaleXDefault * DirFacing, transform.localScale.y, transform.localScale.z);
    }

    protected virtual void FixedUpdate()
    {
        if (IsActive)
        {
            // Add gravity if applicable
            if (UsesGravity)
            {
                var newYVel = Velocity.y;
                // Example: with Grav 10 and a 0.02 s step, y speed changes by 0.2 per step, so
                // from 0 it reaches -3.75 after about 19 steps.
                newYVel = Mathf.MoveTowards(newYVel, TerminalVelocity, Time.deltaTime * Grav);
                Velocity = new Vector2(Velocity.x, newYVel);
            }

            // Main movement
            if (RB != null)
                RB.MovePosition(RB.position + Velocity * Time.deltaTime);
        }
    }
    void LateUpdate()
    {
        if (DestroyOnLeavingFrame)
            UpdateFrameLocation();
    }
    void UpdateFrameLocation()
    {
        // This is the camera-to-projectile depth, which ViewportToWorldPoint needs to find world x
        // at that depth.
        var distance = (transform.position - Camera.main.transform.position).z;

        // Viewport 1.2 and -0.2 leave a margin of 20% of the view width beyond each edge.
        var xMax = Camera.main.ViewportToWorldPoint(new Vector3(1.2f, 0, distance)).x;
        var xMin = Camera.main.ViewportToWorldPoint(new Vector3(-.2f, 0, distance)).x;

        // Only triggers when moving further out, so a projectile entering from off-screen is not
        // removed.
        if ((Velocity.x > 0 && transform.position.x > xMax) || (Velocity.x < 0 && transform.position.x < xMin))
        {
            // Leaving the frame removes the projectile silently, with no sound or impact.
            Explode(false, false);
        }
    }
    public void SetRotation(float newRot)
    {
        transform.localEulerAngles = new Vector3(0, 0, newRot);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        Collision(col.gameObject);
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        Collision(col.gameObject);
    }
    /// <summary>
    /// The two checks are independent, so one collider can trigger both, but Explode only acts on
    /// the first call.
    /// </summary>
    void Collision(GameObject col)
    {
        if (CanHitPlayer && col.tag == "Damage Coin")
        {
            if (col.GetComponent<DamageCoin>().IsOwnedByPlayer)
            {
                DamageCoin damageCoin = col.GetComponent<DamageCoin>();
                // Stores the player's facing so the reflected copy can be sent that way.
                ReflectedDir = damageCoin.Parent.CharacterAnimation.FacingDir;

                WasReflected = true;
                Explode(false, false);
            }
        }
        if (CanHitObjects)
        {
            if (col.tag == "Object" || col.layer == Constants.Layers.Collision || col.layer == Constants.Layers.Ground)
            {
                Explode(true, true);
            }
        }
    }

    // Different types of collisions
    public virtual void HitEnemy(Enemy enemy)
    {
        // Only projectiles marked as reflected stagger enemies, and only when CausesStagger is
        // overridden.
        if (IsReflected && CausesStagger)
            enemy.AddStagger();
        Explode(true, true);
    }
    public virtual void HitOther()
    {
        Explode(true, true);
    }
    public virtual void HitGargoyle()
    {
        Explode(true, true);
    }

    public virtual void Explode(bool playSound, bool spawnsImpact)
    {
        // Once IsActive is cleared, any further call does nothing, so multiple hits explode the
        // projectile only once.
        if (IsActive)
        {
            if (WasReflected)
            {
                if (ReflectedProjectileObj != null)
                {
                    ReflectProjectile();
                    // A reflection replaces the impact effect and its sound.
                    spawnsImpact = false;
                }
            }

            if (spawnsImpact)
            {
                SpawnImpact();
                if (playSound)
                    SoundPlayer.PlaySoundDistance(ImpactSound, transform.position);
            }

            IsActive = false;
            // Turning off the damage coin stops the dying projectile from dealing damage during
            // DestroyDelay.
            DamageCoin.gameObject.SetActive(false);
            if (GlowControls != null)
            {
                foreach (GlowControl glowControl in GlowControls)
                    glowControl.FadeOut(.55f);
            }
            if (Lights != null)
            {
                foreach (Light lite in Lights)
                    lite.enabled = false;
            }
            if (SpriteRenderers != null)
            {
                foreach (SpriteRenderer sr in SpriteRenderers)
                    sr.enabled = false;
            }
            if (ParticleSystems != null)
            {
                foreach (ParticleSystem ptfx in ParticleSystems)
                    ptfx.Stop();
            }
            Destroy(gameObject, DestroyDelay);
        }
    }

    void ReflectProjectile()
    {
        GameObject reflectProjectileObject = Instantiate<GameObject>(ReflectedProjectileObj);
        Projectile reflectedProjectile = reflectProjectileObject.GetComponent<Projectile>();
        LaunchReflectedProjectile(reflectedProjectile);
        // Set after Launch, so IsReflected is still false while the new projectile's Launch runs.
        reflectedProjectile.IsReflected = true;

        GameObject hitSparkObject = GameObjectFactory.CreateObject(PathFinder.ForGorePrefab("Reflection Sparks"), null);
        hitSparkObject.transform.position = transform.position;
    }
    protected virtual void LaunchReflectedProjectile(Projectile reflectedProjectile)
    {
        // Get initial vector for launch
        Vector2 startingVector = -Velocity.normalized;

        if (ReflectedDir == 1)
        {
            if (startingVector.x < 0)
            {
                startingVector.x = -startingVector.x;
            }
        }
        else
        {
            if (startingVector.x > 0)
            {
                startingVector.x = -startingVector.x;
            }
        }
        
        reflectedProjectile.Launch(startingVector, transform.position, SoundPlayer);
    }
    protected virtual void SpawnImpact()
    {
        if (ImpactObj != null)
        {
            var impactObj = Instantiate<GameObject>(ImpactObj);
            // The offset is added in world space and is not mirrored by the facing direction.
            impactObj.transform.position = new Vector2(transform.position.x, transform.position.y) + ImpactSpawnOffset;
            // With a ParticleLife of 0, the impact object is not scheduled for destruction here.
            if (ParticleLife > 0)
                Destroy(impactObj, ParticleLife);
        }
    }

    IEnumerator RoutineLifespan()
    {
        yield return new WaitForSeconds(Lifespan);
        ReachedEndOfLife();
    }
    protected virtual void ReachedEndOfLife()
    {
        // Expiry spawns the impact effect but plays no sound.
        Explode(false, true);
    }
}
