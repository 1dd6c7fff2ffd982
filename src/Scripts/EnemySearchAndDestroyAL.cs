/*
 * Drives an enemy's patrol-and-attack behaviour through three tracking levels (INACTIVE,
 * WANDERING, ACTIVE), run from one coroutine that ticks every unpaused frame. Each tick,
 * UpdateDetection first moves the level up or down, using the X and Y distances to the player and
 * a line-of-sight raycast. The attack cooldown then counts down, and the enemy either wanders its
 * patrol area or chases, backs off and attacks. SetTrackingLevel resets input and backing-off and
 * restarts a two-stage hesitation coroutine chain that periodically sets Hesitating to freeze
 * movement. Initiate must run before RunAction, because it caches Enemy and the sight layer mask
 * that every tick reads.
 */
using UnityEngine;
using System.Collections;

public class EnemySearchAndDestroyAL : ActionLogic
{
    /// <summary>
    /// Coroutines are started and stopped by these strings, so each must match its method name
    /// exactly or StopCoroutine will not find it.
    /// </summary>
    private const string ROUTINE_SEARCH_AND_DESTROY = "RoutineSearchAndDestroy";
    private const string ROUTINE_HESITATION_DELAY = "RoutineHesitationDelay";
    private const string ROUTINE_HESITATION_GO = "RoutineHesitationGo";
    /// <summary>
    /// Vertical distance limit for activation and for staying in WANDERING or ACTIVE; attacks use
    /// the tighter AttackRangeY below.
    /// </summary>
    private const float ActivationRangeY = 3;
    private const float AttackRangeY = 0.5f;
    
    /// <summary>
    /// Set true when the enemy reaches ACTIVE and false when it drops back to WANDERING; nothing in
    /// this class reads it.
    /// </summary>
    public bool CanSeePlayer;

    #region Properties ---------------------------
    
    private Enemy Enemy { get; set; }
    
    public TrackingLevelType TrackingLevel { get; set; }
    
    private bool HasBeenActivated { get; set; }
    
    private float DistanceToPlayerX { get; set; }
    
    private float DistanceToPlayerY { get; set; }
    
    /// <summary>
    /// Seconds left before the next attack; attacks fire only when it is exactly 0.
    /// </summary>
    private float AttackCooldownCounter { get; set; }
    
    private bool Hesitating { get; set; }
    
    private int PlayerAndGroundLayerMask { get; set; }
    
    /// <summary>
    /// While above 0, the player counts as seen even without a raycast hit; CheckForPlayerInSight
    /// refreshes it to 2 seconds.
    /// </summary>
    private float InSightCooldown { get; set; }
    
    /// <summary>
    /// Copied from Enemy.IsRanged in Initiate but public, so it can be switched later; it selects
    /// the ranged ranges, the ranged cooldown and the ranged-weapon check.
    /// </summary>
    public bool IsRangedOverride { get; set; }
    
    #endregion
    
    
    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        // Collision Masks
        int groundLayerMask = 1 << Constants.Layers.Ground;
        int collisionLayerMask = 1 << Constants.Layers.Collision;
        int playerOnlyCollisionLayerMask = 1 << Constants.Layers.PlayerOnlyCollision;
        int playerLayerMask = 1 << Constants.Layers.Player;
        int monsterBlockersLayerMask = 1 << Constants.Layers.MonsterBlockers;

        // The sight ray stops at the first collider on any of these layers, so the player is seen
        // only when nothing from the other four layers lies in between.
        this.PlayerAndGroundLayerMask = groundLayerMask | collisionLayerMask | playerOnlyCollisionLayerMask | playerLayerMask | monsterBlockersLayerMask;

        this.Enemy = this.Parent.GetComponent<Enemy>();
        this.IsRangedOverride = this.Enemy.IsRanged;
    }
    
    public override void RunAction()
    {
        // A dead parent skips the whole start, including base.RunAction, so the action never
        // becomes active.
        if(!this.Parent.IsDead)
        {
            base.RunAction();
            
            // Set state of character - used for anim/sfx system
            this.Parent.SetState(new NormalCS());

            // Set normal state
            this.SetTrackingLevel(TrackingLevelType.INACTIVE);

            // Commence 
            this.StartCoroutine(ROUTINE_SEARCH_AND_DESTROY);
        }
    }
    
    public override void CancelAction()
    {
        if(this.IsActive)
        {
            // Stops the main loop and both hesitation stages and clears movement and backing-off,
            // so the next action starts from a standing enemy.
            this.StopCoroutine(ROUTINE_SEARCH_AND_DESTROY);
            this.CancelHesitation();
            this.Parent.ReceiveXInput(0);
            this.Parent.IsBackingOff = false;
            
            base.CancelAction();
        }
    }
    
    private IEnumerator RoutineSearchAndDestroy()
    {
        // The loop ends once base.CancelAction clears IsActive; while the stage is paused it still
        // yields every frame but skips all updates, so the timers do not tick.
        while(this.IsActive)
        {
            if(!Stage.IsPaused)
            {
                this.UpdateDetection();
                this.UpdateAttackCooldown();
                
                if(this.TrackingLevel == TrackingLevelType.WANDERING)
                {
                    this.UpdateWander();   
                }
                
                else if(this.TrackingLevel == TrackingLevelType.ACTIVE)
                {
                    this.UpdateActive();   
                }
            }
            
            yield return null;
        }
    }

    #region Update -------------------------------
    
    /// <summary>
    /// Before ticking, the counter is clamped to the current mode's cooldown. Example: ranged
    /// cooldown 3 leaves the counter at 3; if IsRangedOverride then turns off with melee cooldown
    /// 1, the counter drops to 1 and continues from there.
    /// </summary>
    private void UpdateAttackCooldown()
    {
        if(this.AttackCooldownCounter > 0)
        {
            if(!IsRangedOverride)
            {
                if(this.AttackCooldownCounter > this.Enemy.AttackCooldown)
                {
                    this.AttackCooldownCounter = this.Enemy.AttackCooldown;
                }
            }
            else
            {
                if (this.AttackCooldownCounter > this.Enemy.RangedAttackCooldown)
                {
                    this.AttackCooldownCounter = this.Enemy.RangedAttackCooldown;
                }
            }
            
            // MoveTowards stops at exactly 0, which the equality test in UpdateActive depends on.
            this.AttackCooldownCounter = Mathf.MoveTowards(this.AttackCooldownCounter, 0, Time.deltaTime);
        }
    }
    
    private void CancelHesitation()
    {
        // Clearing the flag alone is not enough; both stages are stopped so that no pending delay
        // starts a new hesitation.
        this.Hesitating = false;
        this.StopCoroutine(ROUTINE_HESITATION_DELAY);
        this.StopCoroutine(ROUTINE_HESITATION_GO);
    }
    
    private void UpdateDetection()
    {
        this.DistanceToPlayerX = this.Enemy.GetXDistanceToPlayer();
        this.DistanceToPlayerY = this.Enemy.GetYDistanceToPlayer();

        // Cooldown for being able to see player after losing her LOS briefly
        if (this.InSightCooldown > 0)
        {
            this.InSightCooldown = Mathf.MoveTowards(this.InSightCooldown, 0, Time.deltaTime);
        }
        
        // An inactive enemy uses distance only, with no sight check: it starts wandering once X is
        // under ActivationRange and Y is under 3.
        if(this.TrackingLevel == TrackingLevelType.INACTIVE)
        {
            // If the player is close enough, but not too close
            if(this.DistanceToPlayerX < this.Enemy.ActivationRange
                && this.DistanceToPlayerY < ActivationRangeY)
            {
                this.SetTrackingLevel(TrackingLevelType.WANDERING);
            }
        }
        else
        {
            // Initial check to see if enemy is reckless and on a higher platform than the player
            bool playerInSight = false;
            // A reckless enemy standing more than 0.1 above the player counts as seeing it without
            // a raycast, so InSightCooldown is not refreshed on this path.
            if (this.Enemy.IsReckless)
            {
                // If enemy is on higher ground, just assume it sees you (because usually player will be in the way of enemy's projectile)
                if (this.Parent.Position.y > this.Enemy.Player.Position.y + 0.1f) 
                {
                    playerInSight = true;
                }
                else
                {
                    // Check if enemy can see player
                    playerInSight = this.CheckForPlayerInSight();
                }
            }
            else
            {
                // Check if enemy can see player
                playerInSight = this.CheckForPlayerInSight();
            }

            if (this.InSightCooldown > 0)
            {
                playerInSight = true;
            }
            
            // Wandering turns ACTIVE only when the player is in tracking range, seen and the enemy
            // is grounded. Leaving range drops the enemy to INACTIVE, while staying in range but
            // unseen keeps it wandering.
            if(this.TrackingLevel == TrackingLevelType.WANDERING)
            {
                if(this.DistanceToPlayerX < this.Enemy.PlayerTrackingRange
                    && this.DistanceToPlayerY < ActivationRangeY)
                {
                    if(playerInSight
                        && this.Parent.Grounded)
                    {
                        this.SetTrackingLevel(TrackingLevelType.ACTIVE);
                        this.CanSeePlayer = true;
                    }
                }
                else
                {
                    this.SetTrackingLevel(TrackingLevelType.INACTIVE);
                }
            }
            else if(this.TrackingLevel == TrackingLevelType.ACTIVE)
            {
                // Leaving ACTIVE uses 1.5 times the tracking range, giving a margin. With
                // PlayerTrackingRange 4 the enemy engages under 4 but only gives up beyond 6, or
                // when Y exceeds 3 or sight is lost after the cooldown.
                if(this.DistanceToPlayerX > this.Enemy.PlayerTrackingRange * 1.5f
                    || this.DistanceToPlayerY > ActivationRangeY
                    || !playerInSight)
                {
                    this.SetTrackingLevel(TrackingLevelType.WANDERING);
                    this.CanSeePlayer = false;
                }
            }
        }
    }
    
    private bool CheckForPlayerInSight()
    {
        bool playerInSight = false;
        
        // Rays start at the enemy's vision height above its position and reach
        // PlayerTrackingRange.
        Vector2 origin = this.Parent.Position + (Vector2.up * this.Enemy.HeightOfVision);
        // Multiplying facing by -1 and 1 casts one ray behind the enemy and one ahead, so the
        // player is noticed from either side.
        int[] casters = {-1, 1};
        
        for(int i = 0; i < 2; i++)
        {
            // Raycast is stronger, but also more precise (check reckless rockblock near Doors in Hauntylogue to see)
            RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right * this.Parent.CharacterAnimation.FacingDir * casters[i],
                this.Enemy.PlayerTrackingRange, this.PlayerAndGroundLayerMask);
            // Only the first collider along each ray counts, so a wall or blocker in front of the
            // player hides it.
            if(hit.collider && hit.collider.tag == "Player")
            {
                playerInSight = true;
                this.InSightCooldown = 2;
            }
        }
        
        return playerInSight;
    }
    
    /// <summary>
    /// Runs its resets on every call, even when the level does not change: backing-off off, X input
    /// zeroed and hesitation cancelled. A new hesitation cycle starts only for WANDERING or ACTIVE
    /// and only if HesitationDurationMax is above 0.
    /// </summary>
    private void SetTrackingLevel(TrackingLevelType newTrackingLevel)
    {
        this.Parent.IsBackingOff = false;
        this.TrackingLevel = newTrackingLevel;
        this.Enemy.ReceiveXInput(0);
        this.CancelHesitation();
        
        if(this.TrackingLevel == TrackingLevelType.INACTIVE)
        {
            this.Parent.IsActive = false;
        }
        else
        {
            this.Parent.IsActive = true;
            if (this.Enemy.HesitationDurationMax > 0) this.NewHesitation();
        }
    }
    
    private void UpdateWander()
    {
            // While hesitating, the enemy stands still, but the turn-around checks below still
            // run.
            if(!this.Hesitating)
            {
                // Walk in player facing direction
                this.Enemy.ReceiveXInput(this.Enemy.CharacterAnimation.FacingDir);
            }
            else
            {
                this.Enemy.ReceiveXInput(0);
            }
            
            // Turn around at ends of patrol area
            if(this.Enemy.PatrolNodeA != null)
            {
                // The enemy turns only when it is at or past a node and still facing outward, so
                // it is not flipped back and forth every frame while beyond the node.
                if(this.Enemy.Position.x <= this.Enemy.PatrolNodeA.transform.position.x && this.Enemy.CharacterAnimation.FacingDir == -1)
                {
                    this.Enemy.ForceDir(1);
                }
                else if(this.Enemy.Position.x >= this.Enemy.PatrolNodeB.transform.position.x && this.Enemy.CharacterAnimation.FacingDir == 1)
                {
                    this.Enemy.ForceDir(-1);
                }
            }

            // Each check reads the facing left by the one before it, so a ledge flip followed by a
            // wall in the new direction flips the enemy back within the same frame.
            bool goodGround = this.UpdateSurfaceDetection(this.Enemy.CharacterAnimation.FacingDir);
            if(!goodGround)
            {
                this.Enemy.ForceDir(-this.Enemy.CharacterAnimation.FacingDir);
            }
            
            bool badWall = this.UpdateWallDetection(this.Enemy.CharacterAnimation.FacingDir);
            if(badWall)
            {
                this.Enemy.ForceDir(-this.Enemy.CharacterAnimation.FacingDir);
            }
    }

    /// <summary>
    /// Probes 0.6 down from a point 0.1 up and CollisionWidth + 0.2 ahead of the enemy; no hit
    /// means a ledge. An airborne enemy always reports good ground.
    /// </summary>
    private bool UpdateSurfaceDetection(int dir)
    {
        bool goodGround = true;

        if(this.Parent.Grounded)
        {
            Vector2 origin = this.Enemy.Position + (Vector2.up * 0.1f) + (Vector2.right * dir * (this.Enemy.CollisionWidth + 0.2f));
            
            RaycastHit2D hit = Physics2D.Raycast(origin, -Vector2.up, 0.6f, this.Enemy.LayerMaskGround);
            
            if(!hit.collider)
            {
                goodGround = false;
            }
        }
        
        return goodGround;
    }
    
    // Wall check first... above surface check for "falling off" would trigger false if directly
    // attached to terrain such as a wall
    private bool UpdateWallDetection(int dir)
    {
        // Casts sideways from just above the collider's lower edge, reaching CollisionWidth +
        // 0.095. A hit counts as a wall only if it is not an IsPlatform and its normal's |x|
        // exceeds 0.7, a surface steeper than about 45 degrees, so gentler slopes pass.
        float buffer = 0.095f;
        float dist = this.Parent.CollisionWidth + buffer;

        bool badWall = false;
        Vector2 origin = this.Parent.Position + (Vector2.up * (this.Parent.CollisionLower + 0.03f));
        RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right * dir, dist, this.Parent.LayerMaskGround);

        if(hit.collider && !hit.collider.GetComponent<IsPlatform>())
        {
            if(hit.normal.x < -0.7f || hit.normal.x > 0.7f)
            {
                badWall = true;
            }
        }
        
        return badWall;
    }
    
    private void UpdateActive()
    {
        // Some minor detail work on my part
        float attackRange = this.Enemy.AttackRange - 0.125f; 
        float chaseRange = this.Enemy.AttackRange;

        // If the Enemy has a separate ranged/non-ranged attack range
        if(this.IsRangedOverride)
        {
            // In ranged mode it closes in beyond RangeMax and retreats inside RangeMin.
            attackRange = this.Enemy.RangeMin;
            chaseRange = this.Enemy.RangeMax;
        }
        
        int dir = 0;

        // Reposition
        if(this.DistanceToPlayerX >= chaseRange && !this.Hesitating)
        {
            this.Parent.IsBackingOff = false;
            if(this.Enemy.Player.Position.x <= this.Enemy.Position.x)
            {
                dir = -1;
            }
            else if(this.Enemy.Player.Position.x > this.Enemy.Position.x)
            {
                dir = 1;
            }
        }
        else if(this.DistanceToPlayerX <= attackRange && !this.Hesitating)
        {
            this.Parent.IsBackingOff = true;
            if(this.Enemy.Player.Position.x <= this.Enemy.Position.x)
            {
                dir = 1;
            }
            else if(this.Enemy.Player.Position.x > this.Enemy.Position.x)
            {
                dir = -1;
            }
        }

        if(dir != 0)
        {
            bool goodGround = this.UpdateSurfaceDetection(dir);
            bool badWall = this.UpdateWallDetection(dir);

            // Reckless enemies always run to the ledge for conviction
            if((goodGround && !badWall)
                || (this.Enemy.IsReckless && !badWall && !this.Parent.IsBackingOff)
                || (this.Enemy.IsReckless && !badWall && goodGround && this.Parent.IsBackingOff))
            {
                this.Enemy.ReceiveXInput(dir);
            }
            else
            {
                // AlwaysMoving enemies keep their previous input instead of stopping when blocked
                // or in range.
                if (!this.Enemy.AlwaysMoving)
                {
                    this.Enemy.ReceiveXInput(0);
                }
            }
        }

        // By default, will stand still and attack if in right range
        else
        {
            this.Enemy.FacePlayer();
            if (!this.Enemy.AlwaysMoving)
            {
                this.Enemy.ReceiveXInput(0);
            }
        }

        bool hasWeaponForThisRange = true;
        // In ranged mode, an enemy without a ranged attack never attacks, but it still keeps its
        // ranged spacing.
        if (this.IsRangedOverride && !this.Enemy.HasRangedAttack)
        {
            hasWeaponForThisRange = false;
        }
        
        // An attack needs the enemy grounded, the cooldown at exactly 0, X inside chaseRange and Y
        // under 0.5.
        if(this.Enemy.Grounded
            && this.AttackCooldownCounter == 0
            && hasWeaponForThisRange
            && this.DistanceToPlayerX < chaseRange
            && this.DistanceToPlayerY < AttackRangeY)
        {
            if (!this.Enemy.Player.IsDead)
            {
                this.Enemy.FacePlayer();
                this.Enemy.Attack();
            }

            // The cooldown restarts even if the player is dead and no attack was made, so this
            // block runs at most once per cooldown.
            if(!this.IsRangedOverride)
            {
                this.AttackCooldownCounter = this.Enemy.AttackCooldown;
            }
            else
            {
                this.AttackCooldownCounter = this.Enemy.RangedAttackCooldown;
            }
        }
    }

    #endregion
    #region Hesitation ---------------------------

    private void NewHesitation()
    {
        // Starts a cycle that repeats until CancelHesitation stops it: wait, hesitate, wait again.
        this.StartCoroutine(ROUTINE_HESITATION_DELAY);
    }

    private IEnumerator RoutineHesitationDelay()
    {
        // The wait before each hesitation is a random float between the frequency bounds, in
        // seconds.
        float duration = Random.Range(this.Enemy.HesitationFrequencyMin, this.Enemy.HesitationFrequencyMax);
        
        yield return new WaitForSeconds(duration);
       
        this.StartCoroutine(ROUTINE_HESITATION_GO);
    }

    private IEnumerator RoutineHesitationGo()
    {
        this.Hesitating = true;
        
        // The enemy freezes for a random duration in seconds, then the delay stage restarts,
        // continuing the loop.
        float duration = Random.Range(this.Enemy.HesitationDurationMin, this.Enemy.HesitationDurationMax);
        
        yield return new WaitForSeconds(duration);
        
        this.Hesitating = false;
        
        this.NewHesitation();
    }
    #endregion
}
