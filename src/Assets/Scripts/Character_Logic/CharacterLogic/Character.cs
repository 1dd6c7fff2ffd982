/*
 * Provides the base behaviour for a 2D side-scrolling actor: kinematic movement, raycast collision
 * against a layer mask, directional input, action buffering, and the damage pipeline of block,
 * parry, multipliers, gore, knockback and death. Initiate must run first, after Stage is assigned,
 * because it builds the ground mask, State, Rigidbody2D and animation links that later calls read.
 * Each UpdateFixed call changes the ground speed Gsp and the vertical Velocity, then runs ceiling,
 * wall and ground raycasts that edit Position, Grounded and ConnectedPlatform. UpdateMovement then
 * integrates Position and hands it to the Rigidbody2D. ApplyDamage turns a DamageCoinData into HP
 * and MP loss, knockback or death, and subclasses fill in behaviour through the empty virtual
 * hooks and the current CharacterState's flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Character : CharacterStats {

    /// <summary>
    /// Surface rays start this far above the feet line (and ceiling rays this far below the head
    /// line), so a downward ray's length is this plus CollisionSurfaceRayLengthExtra: 0.075 + 0.025
    /// = 0.1, which reaches 0.025 below the feet.
    /// </summary>
    private const float CollisionLowerRayOffset = 0.075f;
    /// <summary>
    /// Extra reach beyond the collision line; the ceiling check adds a further 0.15 on top of this.
    /// </summary>
    private const float CollisionSurfaceRayLengthExtra = 0.025f;
    /// <summary>
    /// Passed to the string overloads of StartCoroutine and StopCoroutine, so it has to match the
    /// RoutineHold method name exactly or Hold neither starts nor stops the timer.
    /// </summary>
    private const string ROUTINE_HOLD = "RoutineHold";

    #region Properties

    /// <summary>
    /// Sound hooks all default to None; a subclass overrides the ones it needs.
    /// </summary>
    public virtual SoundIdentifier SpawnSound
    {get {return SoundIdentifier.None; }}
    public virtual SoundIdentifier AttackSound
    { get { return SoundIdentifier.None; } }
    public virtual SoundIdentifier ShootSound
    { get { return SoundIdentifier.None; } }
    public virtual SoundIdentifier DeathSound
    { get { return SoundIdentifier.None; } }
    public virtual SoundIdentifier DecapSound
    { get { return SoundIdentifier.None; } }

    /// <summary>
    /// Current CharacterState. Its flags gate input, which axes may move, surface and wall
    /// detection, drag, blocking and platform riding. Initiate sets it to NormalCS, and nearly
    /// every per-step method reads it, so using the character before Initiate throws.
    /// </summary>
    public CharacterState State { get; set; }
    public List<ActionLogic> Actions { get; set; }
    protected Rigidbody2D RB { get; set; }
    /// <summary>
    /// The working position, kept as a field. Collision methods edit it directly, UpdateMovement
    /// integrates velocity into it and then pushes it to the Rigidbody2D with MovePosition.
    /// </summary>
    public Vector2 Position;
    /// <summary>
    /// X is rewritten from Gsp in every UpdateMovement, so horizontal speed really lives in Gsp. Y
    /// is driven by gravity while airborne and zeroed on landing or on a ceiling hit.
    /// </summary>
    public Vector2 Velocity { get; set; }
    private bool _Grounded = false;
    public SoundPlayer SoundPlayer { get; set; }
    public bool IsDead { get; set; }
    public bool IsAttacking { get; set; }
    public bool IsWerebeast { get; set; }
    public Stage Stage { get; set; }
    public bool ReadyForFinalBlow { get; set; }
    /// <summary>
    /// Set only by DetermineWeakness to Crush, Melee, Fire or Ice. Crush stands for "no weakness"
    /// and makes CheckForWeaknessHit do nothing.
    /// </summary>
    private DamageType WeaknessType { get; set; }
    protected bool CanCrouch { get; set; }

    // Accessors
    protected ActionLogic BufferedAction { get; set; }
    /// <summary>
    /// Set true by GroundFound or FindGround, and false by DisconnectFromGround. It picks grounded
    /// or aerial movement and allows crouching and blocking.
    /// </summary>
    public bool Grounded {
        get { return _Grounded; }
        set { _Grounded = value; }
    }
    /// <summary>
    /// Type of the most recent damage taken. ApplyDamage sets it before looking up the multiplier,
    /// and the crush checks set it to Explode before calling Kill.
    /// </summary>
    public DamageType DamageType
    { get; set; }
    public bool IsCrouching { get; set; }
    public bool IsDodging { get; set; }
    public bool IsBackingOff { get; set; }
    /// <summary>
    /// Effective horizontal input of -1, 0 or 1. ReceiveXInput zeroes it when the state refuses
    /// directional input or the character is blocking.
    /// </summary>
    protected int InputDir { get; set; }
    /// <summary>
    /// Raw direction of the last X input, recorded even when the state ignores it.
    /// </summary>
    public int DesiredDir { get; set; }
    /// <summary>
    /// Optional; stays null when the "Character" child has no MeleeDamageCoin.
    /// </summary>
    public DamageCoin MeleeDamageCoin { get; set; }
    public Transform CharacterTrans { get; set; }
    protected AttackPowerLevel AttackLevelStruckBy { get; set; }
    public CharacterAnimation CharacterAnimation { get; set; }
    /// <summary>
    /// Bit mask built in Initiate. Every raycast in this class uses it, so only those layers count
    /// as ground, walls or ceilings.
    /// </summary>
    public int LayerMaskGround { get; set; }
    private string AnimCurrent { get; set; }
    /// <summary>
    /// While this or FlashInvulnerable is set, an unblocked hit is ignored. Any hit that does land
    /// clears both flags.
    /// </summary>
    public bool Invulnerable { get; set; }
    public bool FlashInvulnerable { get; set; }
    protected ActionLogic BlockAL { get; set; }
    protected ActionLogic KnockBackAL { get; set; }
    protected bool IsPushing { get; set; }
    protected bool IsImmuneToFire { get; set; }
    /// <summary>
    /// Added to Velocity only when the state frees both axes. Wall contact zeroes its X part when
    /// it points into the wall.
    /// </summary>
    public Vector2 ExtraVelocity { get; set; }
    public int JumpAttacksCount { get; set; }
    public int MaximumAttacksPerJump { get; set; }
    public GameObject WaterNode { get; set; }
    public GameObject GoreSpawnPoint { get; set; }
    /// <summary>
    /// Platform being ridden. Its movement since the last step is added to Position. While it is
    /// set, a ceiling plus ground hit in UpdateFixed does not kill, but UpdateCeilingCollision
    /// applies its own crush rules.
    /// </summary>
    public MovingPlatform ConnectedPlatform { get; set; }
    /// <summary>
    /// Platform position at the last sync. The difference from the current position is how far the
    /// platform moved.
    /// </summary>
    private Vector2 RecordedPlatformPosition { get; set; }


    // Blocking
    public bool IsBlocking { get; set; }


    #endregion

    /// <summary>
    /// Serializable so that fields of this type can be edited in the Unity Inspector.
    /// </summary>
    [System.Serializable]
    public struct GoreBit {
        public GameObject goreObject;
        public Vector2 direction;
        public float force;
    }

    [System.Serializable]
    public struct GorePTFXAnimEvent {
        public GameObject goreObject;
        public string animEventName;
        public GameObject goreSpawnPoint;
    }

    #region Unity Methods
    public bool IsActive { get; set; }
    public bool IsPlayer { get; set; }
    public bool Staggered { get; set; }
    /// <summary>
    /// Compared with the incoming AttackHeight in ApplyDamage: HIGH needs UPPER, LOW needs LOWER,
    /// and OMNI passes at any height.
    /// </summary>
    public BlockHeight BlockHeight { get; set; }
    /// <summary>
    /// Counts as blocking in ApplyDamage even while IsBlocking is false.
    /// </summary>
    protected bool ReadyToBlock { get; set; }
    /// <summary>
    /// Found only when the "Character" child has a "Head" child. In that case HasHead is true, and
    /// hits at or above head level get a 35% damage bonus.
    /// </summary>
    private Transform Head { get; set; }
    private bool HasHead { get; set; }

    [Header("Gore")]
    public GameObject GorePTFX;
    public GameObject ExplodeGorePTFX;
    public GameObject DeathPTFX;
    public bool DesiredCrouch { get; set; }
    protected GroundType GroundType { get; set; }
    protected bool ImmuneToNormalAttacks { get; set; }
    /// <summary>
    /// Cleared when a character dies on the ground, or when a dead one lands, so the body stops
    /// raycasting. Initiate turns it back on.
    /// </summary>
    private bool CollisionsOn { get; set; }

    /// <summary>
    /// Order matters here. SoundPlayer comes from Stage, CharacterAnimation.Initiate runs before
    /// ForceDir writes FacingDir, and State is set before any update can read it. SetupActions runs
    /// last so an override can use everything above. Children named "Character" and
    /// "GoreSpawnPoint" are required because their Find results are dereferenced directly.
    /// Overrides should call this base version.
    /// </summary>
    public virtual void Initiate() {
        IsActive = true;
        // Layers 11, 15 and 23 are combined into one mask: 2048 | 32768 | 8388608 = 8423424.
        int groundMask = 1 << 11;
        int interactableMask = 1 << 15;
        int platformMask = 1 << 23;
        LayerMaskGround = groundMask | interactableMask | platformMask;
        // The Override multipliers are the values actually used by DetermineWeakness and
        // GetDamageMultiplier. They start as copies of the base multipliers, so they can be
        // changed per instance.
        MeleeDamageMultiplierOverride = MeleeDamageMultiplier;
        FireDamageMultiplierOverride = FireDamageMultiplier;
        IceDamageMultiplierOverride = IceDamageMultiplier;
        MagicDamageMultiplierOverride = MagicDamageMultiplier;
        CollisionsOn = true;
        // Stats        
        HP = HPMax;
        MP = MPMax;
        SoundPlayer = Stage.SoundPlayer;
        CharacterTrans = transform.Find("Character").transform;
        CharacterAnimation = CharacterTrans.GetComponent<CharacterAnimation>();
        CharacterAnimation.Initiate(this);
        ForceDir(1);
        // MeleeDamageCoin is optional; WaterNode and Head below are optional in the same way.
        if (CharacterTrans.transform.Find("MeleeDamageCoin")) {
            MeleeDamageCoin = CharacterTrans.transform.Find("MeleeDamageCoin").GetComponent<DamageCoin>();
            MeleeDamageCoin.SetupPlayerMelee();
        }
        GoreSpawnPoint = CharacterTrans.transform.Find("GoreSpawnPoint").gameObject;
        if (CharacterTrans.transform.Find("WaterNode")) {
            WaterNode = CharacterTrans.transform.Find("WaterNode").gameObject;
        }
        if (CharacterTrans.transform.Find("Head")) {
            Head = CharacterTrans.transform.Find("Head");
            HasHead = true;
        }
        DetermineWeakness();
        SetState(new NormalCS());
        RB = GetComponent<Rigidbody2D>();
        Position = transform.position;
        SetupActions();
        
    }
    /// <summary>
    /// The first multiplier at or above 1.2 in the order Melee, Fire, Ice becomes the weakness. For
    /// example, Melee 1.0, Fire 1.5 and Ice 1.3 give Fire. Magic is never considered, and no match
    /// leaves Crush, meaning none.
    /// </summary>
    protected void DetermineWeakness() {
        WeaknessType = DamageType.Crush;
        if (MeleeDamageMultiplierOverride >= 1.2f) {
            WeaknessType = DamageType.Melee;
        }else if (FireDamageMultiplierOverride >= 1.2f) {
            WeaknessType = DamageType.Fire;
        }else if (IceDamageMultiplierOverride >= 1.2f) {
            WeaknessType = DamageType.Ice;
        }
    }

    /// <summary>
    /// Empty here, so Actions stays null unless an override fills it. BufferAction,
    /// CancelAllActions and KnockBack use Actions without a null check, so they need it set.
    /// </summary>
    protected virtual void SetupActions() {

    }

    /// <summary>
    /// Gives each action its owner. Does nothing when Actions is null.
    /// </summary>
    protected virtual void InitiateActions() {
        if (Actions != null) {
            foreach (ActionLogic al in Actions) { al.Initiate(this); }
        }
    }

    /// <summary>
    /// Per-frame visual update. Animator values always refresh, but standard animations play only
    /// when the state permits them.
    /// </summary>
    public virtual void UpdateNonFixed() {
        UpdateAnimatorValues();
        if (State.CanPlayStandardAnimations) {
            UpdateStandardAnimations();
        }
    }

    public virtual void UpdateStandardAnimations() {

    }
    /// <summary>
    /// Speed changes first, then collisions are resolved against Position in the order ceiling,
    /// walls, ground, then UpdateMovement integrates. Speed set here is therefore corrected by the
    /// walls and ceiling before it moves the character.
    /// </summary>
    public virtual void UpdateFixed() {
        if (UsesPhysicsMovement) {
                if (Grounded) {
                    UpdateGroundedMovement();
                } else {
                    UpdateAerialMovement();
                }
            if (UsesCollisions && CollisionsOn) {
                bool ceilingHit = false;
                bool groundHit = false;
                if (State.CanDetectSurfaces)
                {
                    ceilingHit = UpdateCeilingCollision();
                }

                if (State.CanDetectWalls) {
                    // Both sides are checked every step, whatever the movement direction, so
                    // standing against a wall is also resolved.
                    UpdateWallCollision(1);
                    UpdateWallCollision(-1);
                }

                if (State.CanDetectSurfaces) {
                    groundHit = UpdateSurfaceCollision();
                }

                // Hitting ceiling and ground in the same step without a platform counts as being
                // crushed and kills with Explode.
                if (ceilingHit && groundHit && ConnectedPlatform == null) {
                    DamageType = DamageType.Explode;
                    Kill();
                }
            }
        }

        // Runs even without physics movement, so Position is still sent to the Rigidbody2D and
        // platform riding still applies.
        UpdateMovement();
    }



    public virtual void ForceDir(int dir) {
        CharacterAnimation.FacingDir = dir;
    }
    /// <summary>
    /// Maps the sign of inputX to DesiredDir: for example 0.3 gives 1, -0.8 gives -1 and 0 gives 0.
    /// InputDir copies it only when the state accepts directional input.
    /// </summary>
    public void ReceiveXInput(float inputX) {
        // Get the direction this input is saying - even if set state only records input, not executes it on the character.
        if (inputX > 0) {
            DesiredDir = 1;
        } else if (inputX < 0) {
            DesiredDir = -1;
        } else if (inputX == 0) {
            DesiredDir = 0;
        }

        // Only uses all inputs in certain states. Character might need to be facing forward instead of an input direction.
        if (State.IsAcceptingDirectionalInput) {
            InputDir = DesiredDir;
        } else {
            InputDir = 0;
        }

        // If the player should be facing an input direction (its not just the State deciding a facing direction)...
        if (State.CanChangeFacingDirection && DesiredDir != 0) {            
            // ... So long as we're not backing off in the opposite direction to our current facing direction ...
            if (!IsBackingOff) {
                // When backing off, the character faces against the input. Input 1 then gives
                // FacingDir -1, so it retreats while facing its target.
                CharacterAnimation.FacingDir = DesiredDir;
            } else {
                CharacterAnimation.FacingDir = -DesiredDir;
            }
        }

        // Applied after the facing update, so a blocking character can still turn but cannot walk.
        if (IsBlocking) {
            InputDir = 0;
        }
    }

    

    /// <summary>
    /// DesiredCrouch records holding down while grounded, even when the state refuses input. Crouch
    /// or UnCrouch is applied only when the state accepts input and CanCrouch is set.
    /// </summary>
    public void RecieveYInput(float inputY) {
        if (inputY < 0 && Grounded) {
            DesiredCrouch = true;
        } else {
            DesiredCrouch = false;
        }
        if (State.IsAcceptingDirectionalInput && CanCrouch) {
            if (DesiredCrouch) {
                Crouch();
            } else {
                UnCrouch();
            }
        }
    }

    public virtual void Crouch() {
        if (!IsCrouching) {
            IsCrouching = true;
        }

    }
    public virtual void UnCrouch() {
        if (IsCrouching) {
            IsCrouching = false;
        }
    }

    /// <summary>
    /// Moves Gsp toward ±GspMax*GspMultiplier. The rate is Acc when starting or continuing in the
    /// same direction, and Dec when reversing. For example, Gsp -2, InputDir 1, a target of 4, Dec
    /// 20 and deltaTime 0.02 give a step of 0.4, so Gsp becomes -1.6. Crouching blocks walking and
    /// falls through to friction.
    /// </summary>
    private void UpdateGroundedMovement() {
        // Check for input to walk in a direction
        if (InputDir != 0 && !IsCrouching) {
            float reqGsp = GspMax * GspMultiplier;
            if (InputDir == 1) {
                // Walking in Positive X
                if (Gsp >= 0) {
                    // Not reversing direction, so need to accelerate
                    Gsp = Mathf.MoveTowards(Gsp, reqGsp, (Time.deltaTime * Acc));
                } else {
                    // Reversing Direction, so need to decelerate
                    Gsp = Mathf.MoveTowards(Gsp, reqGsp, (Time.deltaTime * Dec));
                }
            } else {
                // Walking in Negative X
                if (Gsp <= 0) {
                    // Not reversing direction, so need to accelerate
                    Gsp = Mathf.MoveTowards(Gsp, -reqGsp, (Time.deltaTime * Acc));
                } else {
                    // Reversing Direction, so need to decelerate
                    Gsp = Mathf.MoveTowards(Gsp, -reqGsp, (Time.deltaTime * Dec));
                }
            }

        } else if (State.IsUsingDrag) {
            // We need to decelerate to a hault, because there is no input.
            Gsp = Gsp - Mathf.Min(Mathf.Abs(Gsp), (Frc * State.FrcMultiplier) * Time.deltaTime) * Mathf.Sign(Gsp);
        }

    }
    /// <summary>
    /// Air control steers Gsp toward the target times InputDir at rate Air, so no input eases
    /// toward zero. It applies only while the state uses drag. Gravity then moves Velocity.y toward
    /// TerminalVelocity by Grav*deltaTime and never passes it.
    /// </summary>
    private void UpdateAerialMovement() {
        float reqGsp = GspMax * GspMultiplier;
        if (State.IsUsingDrag) {
            Gsp = Mathf.MoveTowards(Gsp, reqGsp * InputDir, (Time.deltaTime * Air));
        }

        float reqvSpd = Mathf.MoveTowards(Velocity.y, TerminalVelocity, (Time.deltaTime * Grav));
        Velocity = new Vector2(Velocity.x, reqvSpd);
    }
    /// <summary>
    /// Gsp becomes Velocity.x. The state decides which axes move: ExtraVelocity is added only when
    /// both are free, and with neither free Position stays put. The platform delta is added after
    /// MovePosition, so it reaches the Rigidbody2D on the next step.
    /// </summary>
    protected virtual void UpdateMovement() {
        Velocity = new Vector2(Gsp, Velocity.y);
        if (State.CanMoveX && State.CanMoveY) {
            Position += (Velocity + ExtraVelocity) * Time.deltaTime;
        } else if (!State.CanMoveX && State.CanMoveY) {
            Position += new Vector2(0, Velocity.y) * Time.deltaTime;
        } else if (State.CanMoveX && !State.CanMoveY) {
            Position += new Vector2(Velocity.x, 0) * Time.deltaTime;
        }

        RB.MovePosition(Position);

        UpdateConnectedPlatform();

    }

    public virtual void JumpPressed() {
    }

    /// <summary>
    /// Adds JumpForce to the current vertical speed instead of replacing it, then leaves the
    /// ground.
    /// </summary>
    public virtual void PerformJump() {
        Velocity = new Vector2(Velocity.x, Velocity.y + JumpForce);
        DisconnectFromGround();
    }
    /// <summary>
    /// Clears Grounded and crouch. With physics movement, the ridden platform's velocity is added
    /// to the character's, so leaving a moving platform carries its motion.
    /// </summary>
    public void DisconnectFromGround(){
        Grounded = false;
        UnCrouch();
        if (UsesPhysicsMovement && ConnectedPlatform != null) {
            Velocity += ConnectedPlatform.Velocity;
            ConnectedPlatform = null;
        }
    }

    public virtual void CancelMovement() {
        CancelAllActions();
        InputDir = 0;
    }

    // A function that places the character at the position and resets all its velocities
    public virtual void SetToPosition(Vector3 newPos) {
        // All three copies of the position are written, so the next MovePosition does not pull the
        // body back. Velocity and Gsp are left as they are.
        Position = newPos;
        RB.position = newPos;
        transform.position = newPos;
    }





    /// <summary>
    /// Adds the platform's movement since the last record to Position. For example, recorded (2, 1)
    /// and current (2.5, 1) shift Position by +0.5 on x, and the new position becomes the record.
    /// </summary>
    private void UpdateConnectedPlatform() {
        if (Grounded) {
            if (ConnectedPlatform && State.CanConnectToMovingPlatform) {
                Vector2 platformDiff = new Vector2(ConnectedPlatform.transform.position.x, ConnectedPlatform.transform.position.y) - RecordedPlatformPosition;
                Position += platformDiff;
                RecordedPlatformPosition = ConnectedPlatform.transform.position;
            }
        }

    }

    /// <summary>
    /// Casts one to three short rays down from just above the feet, only when the character is not
    /// rising. The highest hit point wins, and the feet snap to it. A fresh landing calls
    /// GroundFound, or Bounce when the state bounces. Platform links are made or dropped, and if
    /// nothing is hit while grounded, the character leaves the ground. The result feeds the crush
    /// check in UpdateFixed.
    /// </summary>
    private bool UpdateSurfaceCollision() {
        // If the character is going downwards.
        // Create the 3 points along the character with which we wish to detect collisions with
        float[] offsetXs = GetCollisionOffsetX();
        bool grounded = false;
        float requiredYPos = float.NegativeInfinity;
        // Ray start a little higher to account for potentially positive/rising terrain
        float collisionLowerRayOffset = CollisionLowerRayOffset;
        // Ray origin sits 0.075 above the feet, so col is 0.075 and the ray length is 0.1.
        float rayOriginOffset = CollisionLower + collisionLowerRayOffset;
        MovingPlatform groundMovingPlatform = null;
        GroundType foundGroundType = GroundType.STONE;
        // A rising character skips the ground check entirely and returns false, so it can pass up
        // through ground colliders.
        if (Velocity.y <= 0.0f) {
            float col = rayOriginOffset - CollisionLower;
            float colExtra = CollisionSurfaceRayLengthExtra;

            float rayLength = col + colExtra;
            for (int i = 0; i < offsetXs.Length; i++) {
                // Origin of the ray that performs checks for a surface beneath.
                Vector2 rayOrigin = Position + Vector2.up * rayOriginOffset + Vector2.right * offsetXs[i];
                // Cast the ray downwards to find if it collides with a surface
                RaycastHit2D groundRayHit = Physics2D.Raycast(rayOrigin, -Vector2.up, rayLength, LayerMaskGround);
                // When a collision occurs.
                if (groundRayHit.collider) {
                    // If the Y position this raycast detected ground at is higher than the last found ground position
                    if (groundRayHit.point.y >= requiredYPos) {
                        requiredYPos = groundRayHit.point.y;
                        if (groundRayHit.collider.GetComponent<MovingPlatform>()) {
                            groundMovingPlatform = groundRayHit.collider.GetComponent<MovingPlatform>();
                        }
                        if (groundRayHit.collider.GetComponent<GroundCollider>()) {
                            foundGroundType = groundRayHit.collider.GetComponent<GroundCollider>().GroundType;
                        }
                        // Only the player sets off falling platforms.
                        if (IsPlayer && groundRayHit.collider.GetComponent<FallingPlatform>()) {
                            groundRayHit.collider.GetComponent<FallingPlatform>().Trigger(SoundPlayer);
                        }
                    }
                    grounded = true;
                }
            }

            // The feet line sits CollisionLower above Position, so Position.y becomes the hit
            // height minus CollisionLower.
            if (grounded) {
                // Adjust the character's position according to the ground it found
                Position = new Vector2(Position.x, requiredYPos - CollisionLower);
                if (foundGroundType != GroundType) {
                    GroundType = foundGroundType;
                }
                if (!Grounded) {
                    if (!State.Bounces) {
                        GroundFound();
                    } else {
                        Bounce();
                    }
                }
                
                
                    // Check if the ground the player found was a moving platform
                if (groundMovingPlatform != null) {
                    // Connects only on a change, so RecordedPlatformPosition is not reset on every
                    // step of riding.
                    if (ConnectedPlatform == null || groundMovingPlatform != ConnectedPlatform) {
                        ConnectToPlatform(groundMovingPlatform);
                    }
                } else if (ConnectedPlatform != null) {
                    ConnectedPlatform = null;
                }
            } else {
                // They are not grounded
                if (Grounded) {
                    // Walking off an edge goes through DisconnectFromGround, which also passes on
                    // the platform's velocity.
                    DisconnectFromGround();
                }
            }
        }

        return grounded;
    }

    /// <summary>
    /// A positive CollisionWidth gives three ray offsets, for example 0.2 gives -0.2, 0 and 0.2.
    /// Otherwise new float[1] gives one ray at offset 0.
    /// </summary>
    private float[] GetCollisionOffsetX() {
        float[] offsetXs = new float[0];
        if (CollisionWidth > 0) {
            offsetXs = new[] { -CollisionWidth, 0.0f, CollisionWidth };
        } else {
            offsetXs = new float[1];
        }
        return offsetXs;
    }

    /// <summary>
    /// While falling faster than 0.05, Gsp is scaled by BounceXDegradation and the vertical speed
    /// is reflected and scaled. For example, -3 with a factor of 0.5 becomes 1.5 upward. Grounded
    /// stays false, so the next contact bounces again until the speed is small enough, when
    /// BounceFinished and GroundFound run.
    /// </summary>
    private void Bounce() {
        if (Velocity.y < -0.05f) {
            Gsp *= BounceXDegradation;
            Velocity = new Vector2(Velocity.x, Velocity.y * -BounceYDegradation);
        } else {
            BounceFinished();
            GroundFound();
        }
    }

    protected virtual void BounceFinished() {
        // This function is called when the bounceing has finished, ie: velocity is too small. 
    }

    /// <summary>
    /// Runs when rising, riding a platform or grounded. Rays start 0.075 below the head line with
    /// length 0.075 + 0.025 + 0.15 = 0.25, reaching 0.175 above it. Colliders with IsPlatform are
    /// ignored here and in the wall check.
    /// </summary>
    private bool UpdateCeilingCollision() {
        float[] offsetXs = new float[0];
        if (CollisionWidth > 0) {
            offsetXs = new[] { -CollisionWidth, 0.0f, CollisionWidth };
        } else {
            offsetXs = new float[1];
        }
        // Ray start a little lower to account for potentially falling/going-down terrain
        float collisionUpperRayOffset = CollisionLowerRayOffset;
        float rayOriginOffset = CollisionUpper - collisionUpperRayOffset;
        float requiredYPos = float.PositiveInfinity;
        bool ceilingHit = false;
        bool[] rayHit = new bool[offsetXs.Length];
        // If the character is going upwards.
        if (Velocity.y > 0.0f || ConnectedPlatform != null || Grounded) {

            float col = rayOriginOffset - CollisionUpper;
            float colExtra = CollisionSurfaceRayLengthExtra + 0.15f;

            float rayLength = col + colExtra;

            for (int i = 0; i < offsetXs.Length; i++) {
                // Origin of the Raycast that detects for collisions with a surface above
                Vector2 rayOrigin = Position + Vector2.up * rayOriginOffset + Vector2.right * offsetXs[i];
                // Cast the ray upwards to find if it collides with a surface above
                RaycastHit2D ceilingRayHit = Physics2D.Raycast(rayOrigin, Vector2.up, rayLength, LayerMaskGround);
                // When a collision occurs.
                if (ceilingRayHit.collider && !ceilingRayHit.collider.GetComponent<IsPlatform>()) {
                    float amountBeyond = ceilingRayHit.point.y - (ceilingRayHit.distance + rayOriginOffset);//absolute
                    if (amountBeyond < requiredYPos) {
                        requiredYPos = amountBeyond;
                        ceilingHit = true;
                    }
                    rayHit[i] = true;
                }
            }


            // Any hit zeroes vertical speed. On a platform, a hit on the middle ray kills with
            // Explode, and an edge-only hit shifts the character sideways by CollisionWidth away
            // from that edge. With a single ray, index Length/2 is 0, so any hit while riding
            // counts as the middle one.
            if (ceilingHit) {
                if (ConnectedPlatform == null) {
                    Position = new Vector2(Position.x, requiredYPos);
                } else {
                    if (rayHit[rayHit.Length / 2]) {
                        // Look like this would cause a crushing action on a platform, so its  snot allowed!
                        DamageType = DamageType.Explode;
                        Kill();
                    } else if (rayHit[0]) {
                        Position += new Vector2(CollisionWidth, 0);
                    } else if (rayHit[2]) {
                        Position -= new Vector2(CollisionWidth, 0);
                    }
                }
                Velocity = new Vector2(Velocity.x, 0.0f);
            }
        }
        return ceilingHit;
    }

    /// <summary>
    /// Casts two rays in direction dir, one just above the feet and one at the head, each of length
    /// CollisionWidth + CollisionWidthExtra. A hit counts as a wall only if |normal.x| &gt; 0.7,
    /// which is steeper than about 44 degrees, so slopes are left to the surface check.
    /// </summary>
    private void UpdateWallCollision(int dir) {
        float[] heights = new[] { CollisionLower + 0.03f, CollisionUpper };
        float extra = CollisionWidthExtra;
        float col = (CollisionWidth + extra);
        // Create the 2 points along the character (at top and bottom) for which we wish to detect collisions with
        for (int i = 0; i < heights.Length; i++) {
            // Origin of the ray that checks for walls at the current height (or at 'i')
            Vector2 rayOrigin = Position + Vector2.up * heights[i];
            // Cast the ray out in the direction given with the lenght calculated
            RaycastHit2D wallRayHit = Physics2D.Raycast(rayOrigin, Vector2.right * dir, col, LayerMaskGround);
            // When a collision occurs
            if (wallRayHit.collider && !wallRayHit.collider.GetComponent<IsPlatform>()) {
                // We needed to be careful and not count super steep terrain as being walls, so check for a 'steepness'.
                if (wallRayHit.normal.x < -0.7f || wallRayHit.normal.x > 0.7f) {
                    float posX = wallRayHit.point.x;
                    // A grounded player moving into a PushableBlock pushes it. The distance
                    // returned by Push is added to posX, so the character moves on with the block.
                    if (IsPlayer && wallRayHit.collider.GetComponent<PushableBlock>() && Grounded) {
                        if ((dir == 1 && Gsp > 0) || (dir == -1 && Gsp < 0)) {
                            IsPushing = true;
                            float pushAmount = wallRayHit.collider.GetComponent<PushableBlock>().Push(dir);
                            posX += pushAmount;
                        }

                    }
                    // Calculate the amount by which the character went over the detected wall and adjust the position back out
                    float requiredXPos = posX - wallRayHit.distance * dir;
                    // We want to zero out the extra velocity when it moves into a wall
                    if (ExtraVelocity != Vector2.zero) {
                        // Only motion into the wall is cancelled. Speed or ExtraVelocity pointing
                        // away from the wall is kept.
                        if (dir == 1 && ExtraVelocity.x > 0) {
                            ExtraVelocity = new Vector2(0, ExtraVelocity.y);
                        }
                        if (dir == -1 && ExtraVelocity.x < 0) {
                            ExtraVelocity = new Vector2(0, ExtraVelocity.y);
                        }
                    }
                    if (dir == 1 && Gsp > 0) {
                        Gsp = 0f;
                        Velocity = new Vector2(0, Velocity.y);
                    }else if(dir == -1 && Gsp < 0) {
                        Gsp = 0f;
                        Velocity = new Vector2(0, Velocity.y);
                    }
                    // If the ground velocity is heading towards the wall, stop moving!

                    Position = new Vector2(requiredXPos, Position.y);
                }
            }
        }
    }

    /// <summary>
    /// Marks landing, zeroes vertical speed and notifies every action. A character that died in the
    /// air stops colliding here once it lands.
    /// </summary>
    protected virtual void GroundFound() {
        Grounded = true;
        Velocity = new Vector2(Velocity.x, 0.0f);
        if (Actions != null) {
            foreach (ActionLogic al in Actions) { al.GroundFound(); }
        }
        if (IsDead) {
            CollisionsOn = false;
        }
    }
    /// <summary>
    /// Casts an unlimited ray down from 0.25 above the feet line and places Position at the hit
    /// point itself, without the CollisionLower offset used by UpdateSurfaceCollision. It writes
    /// transform directly instead of the Rigidbody2D, and on a miss nothing changes.
    /// </summary>
    public virtual void FindGround() {
        // Enemies usually need to find the ground manually after being spawned.
        Vector2 rayOrigin = Position + Vector2.up * (CollisionLower + 0.25f);
        RaycastHit2D groundRayHit = Physics2D.Raycast(rayOrigin, -Vector2.up, Mathf.Infinity, LayerMaskGround);
        // When a collision occurs.
        if (groundRayHit.collider || (groundRayHit.collider && groundRayHit.collider.GetComponent<MovingPlatform>())) {
            // We found the ground!
            Position = groundRayHit.point;
            transform.position = Position;
            Grounded = true;
            Velocity = new Vector2(Velocity.x, 0.0f);
            if (Actions != null) {
                foreach (ActionLogic al in Actions) { al.GroundFound(); }
            }
        }
    }
    protected virtual void OnTriggerEnter2D(Collider2D col){

    }
    protected virtual void OnTriggerStay2D(Collider2D col){

    }
    /// <summary>
    /// Checks again, with a taller origin of CollisionLower + 0.09375 and length 0.09375 + 0.025,
    /// that a MovingPlatform is underfoot. If one is, the character snaps onto it and records the
    /// platform's position so UpdateConnectedPlatform can follow its later movement. The connected
    /// platform is the one passed in. Nothing happens if the state forbids riding or the character
    /// is rising.
    /// </summary>
    private void ConnectToPlatform(MovingPlatform platform) {
        if (State.CanConnectToMovingPlatform) {
            // Create the 3 points along the character with which we wish to detect collisions with
            float[] offsetXs = GetCollisionOffsetX();
            bool grounded = false;
            float requiredYPos = float.NegativeInfinity;
            // Ray start a little higher to account for potentially positive/rising terrain
            float collisionLowerRayOffset = CollisionLower + 0.09375f;
            if (Velocity.y <= 0.0f) {
                float col = collisionLowerRayOffset - CollisionLower;
                float colExtra = CollisionSurfaceRayLengthExtra;
                float rayLength = col + colExtra;
                for (int i = 0; i < offsetXs.Length; i++) {
                    // Origin of the ray that performs checks for a surface beneath.
                    Vector2 rayOrigin = Position + Vector2.up * collisionLowerRayOffset + Vector2.right * offsetXs[i];
                    // Cast the ray downwards to find if it collides with a surface
                    RaycastHit2D groundRayHit = Physics2D.Raycast(rayOrigin, -Vector2.up, rayLength, LayerMaskGround);
                    // When a collision occurs.
                    if (groundRayHit.collider && groundRayHit.collider.GetComponent<MovingPlatform>()) {
                        // If the Y position this raycast detected ground at higher than the last found ground position
                        if (groundRayHit.point.y > requiredYPos) {
                            requiredYPos = groundRayHit.point.y;
                        }
                        grounded = true;
                    }
                }
                if (grounded) {
                    // Adjust the character's position according to the ground it found
                    Position = new Vector2(Position.x, requiredYPos - CollisionLower);
                    ConnectedPlatform = platform;
                    RecordedPlatformPosition = ConnectedPlatform.transform.position;

                    Velocity = new Vector2(Velocity.x, 0.0f);
                }
            }
        }
    }
    #endregion

    #region Event State Changes
    // Pipes
    public virtual void Warp(Vector3 warpDestination, PortalType portalType){
        // The base version moves the character to the destination and ignores the portal type.
        SetToPosition(warpDestination);
    }


    #endregion

    #region State Machine
    /// <summary>
    /// A newState for which Equals(State) reports true is ignored. A null newState throws, because
    /// Equals is called on it.
    /// </summary>
    public void SetState(CharacterState newState) {
        if (!newState.Equals(State)) {
            SetStatePrivate(newState);
        }
    }
    private void SetStatePrivate(CharacterState newState) {
        State = newState;
    }
    #endregion

    #region Animation
    protected virtual void UpdateAnimatorValues() {

    }
    public void PlayAnim(string animStr) {
        CharacterAnimation.PlayAnim(animStr);
    }
    public void PlayAnimForced(string animStr) {
        CharacterAnimation.PlayAnimForced(animStr);
    }
    #endregion

    #region Action Logic

    /// <summary>
    /// When no action is active, the new one runs at once. When some active action accepts
    /// buffering, it is stored, replacing any earlier buffered action. Otherwise it is dropped. For
    /// example, mid-attack with the input window closed, the press is lost.
    /// </summary>
    public void BufferAction(ActionLogic bufferedAction) {
        bool clear = true;
        bool acceptsInput = false;
        foreach (ActionLogic al in Actions) {
            if (al.IsActive) {
                clear = false;
                if (al.IsAcceptingInputBuffer) {
                    acceptsInput = true;
                }
            }
        }
        if (clear) {
            // If we aren't doing anything, just run the action
            bufferedAction.RunAction();
        } else if (acceptsInput) {
            BufferedAction = bufferedAction;
        }
    }
    /// <summary>
    /// Runs the buffered action once and then clears it.
    /// </summary>
    public void UseBufferedAction() {
        if (BufferedAction != null) {
            BufferedAction.RunAction();
            BufferedAction = null;
        }
    }
    public virtual void CancelAllActions() {
        foreach (ActionLogic a in Actions) {
            a.CancelAction();
        }
    }

    #endregion

    #region Damage and Death

    /// <summary>
    /// Negative amounts damage. The result is clamped to 0..HPMax, so HP 5 plus -8 gives 0, never a
    /// negative value.
    /// </summary>
    public virtual void AddHP(int amount) {
        HP += amount;
        HP = Mathf.Clamp(HP, 0, HPMax);
    }

    public virtual void AddMP(int amount) {
        MP += amount;
        MP = Mathf.Clamp(MP, 0, MPMax);
    }

    //Blocking
    public void UpdateBlockInput(bool blockOn) {
        // Blocking needs State.CanBlock and Grounded. Without both, an active block is forced off,
        // and SetBlockingOn is called only on a real change.
        bool readyToBlock = State.CanBlock;
        if (readyToBlock && Grounded) {
            if (blockOn != IsBlocking) {
                SetBlockingOn(blockOn);
            }
        } else {
            if (IsBlocking) {
                SetBlockingOn(false);
            }
        }
    }

    protected virtual void SetBlockingOn(bool blockOn) {
        IsBlocking = blockOn;
    }

    /// <summary>
    /// Returns FAIL, BLOCKED or SUCCESS, or a parry result from CheckForBlockOrParry. Steps: early
    /// rejections; lethal types; block by facing and height; hit direction; mana swap and element
    /// multiplier; block or parry; then, if damage lands, power-level bonus, head bonus, HP and MP
    /// loss, gore, knockback or death, weakness effect and TakeDamage. A final blow is checked last
    /// even when nothing else applied.
    /// </summary>
    public DamageCollisionType ApplyDamage(DamageCoinData thisDamageCoinData) {
        DamageType dType = thisDamageCoinData.damageType;
        DamageCollisionType result = DamageCollisionType.FAIL;
        // Multiplies only the HP loss. It becomes 0 under stage invincibility or fire immunity,
        // and the lethal types reset it to 1, which overrides stage invincibility.
        int damageMod = 1;
        // Not all enemies recieve damage from a melee attack when attacking themselves.
        if (IsAttacking && dType == DamageType.Collision) {
            // Body contact against a character that is attacking fails outright.
            return DamageCollisionType.FAIL;
        }
        bool receivesDamage = true;
        // Zero-damage, zero-mana contact skips the damage block but can still reach the final blow
        // check.
        if (dType == DamageType.Collision && thisDamageCoinData.iDamageAmount == 0 && thisDamageCoinData.ManaDamageAmount == 0) {
            receivesDamage = false;
        }
        // Returns before the final blow check, so normal attacks cannot land a final blow on an
        // immune character.
        if (ImmuneToNormalAttacks) {
            if (thisDamageCoinData.AttackPowerLevel == AttackPowerLevel.NORMAL) {
                HitByFailedAttack();
                return DamageCollisionType.FAIL;
            }
        }
        if (IsPlayer) {
            if (Stage.Invincible) { damageMod = 0; }
            if (IsImmuneToFire && dType == DamageType.Fire) {
                BlockedFire();
                receivesDamage = false;
                damageMod = 0;
            }
        }

        // A character already at 0 HP skips straight to the final blow check.
        if (HP > 0 && receivesDamage) {
            DamageType = dType;
            bool canBeBlocked = thisDamageCoinData.IsUnblockable ? false : true;
            // These types strip invulnerability, cannot be blocked, and set the damage to the
            // current HP. GetDamageMultiplier gives them 1, so HP 37 takes 37 and dies, unless the
            // mana swap below replaces dmg.
            if (DamageType == DamageType.Vaporize || DamageType == DamageType.Explode || DamageType == DamageType.Hydra || DamageType == DamageType.BansheeScream || DamageType == DamageType.Fall) {
                Invulnerable = false;
                FlashInvulnerable = false;
                canBeBlocked = false;
                damageMod = 1;
                thisDamageCoinData.iDamageAmount = HP;
            }
            bool isBlocked = false;
            if ((IsBlocking && canBeBlocked) || (ReadyToBlock && canBeBlocked)) {
                isBlocked = true;
            }
            // Checks if the player is facing the same direction as the hit
            if (isBlocked) {
                // The source must be above the feet line and in front of the character, or at
                // exactly the same x. For example, facing 1 with the coin at a greater x passes.
                isBlocked = false;
                if (thisDamageCoinData.vPosition.y > Position.y + CollisionLower) {
                    // If directly horizontal to the enemy's damage coin
                    if (thisDamageCoinData.vPosition.x == Position.x) {
                        // Make an exception
                        isBlocked = true;
                        // If facing right and being hit from the right...
                    } else if (CharacterAnimation.FacingDir == 1 && thisDamageCoinData.vPosition.x > Position.x) {
                        isBlocked = true;
                        // If facing left and being hit from the left...
                    } else if (CharacterAnimation.FacingDir == -1 && thisDamageCoinData.vPosition.x < Position.x) {
                        isBlocked = true;
                    }
                }
                if (isBlocked) {
                    // The block must also match height. See BlockHeight.
                    isBlocked = false;
                    AttackHeight hitHeight = thisDamageCoinData.AttackHeight;
                    if (hitHeight == AttackHeight.OMNI ||
                        (hitHeight == AttackHeight.HIGH && BlockHeight == BlockHeight.UPPER) ||
                        (hitHeight == AttackHeight.LOW && BlockHeight == BlockHeight.LOWER)
                    ) {
                        // Hit was in an acceptable height, Block the damage!
                        isBlocked = true;
                    }
                }
            }
            // Direction of the hit, used for knockback and effects. Melee pushes away from the
            // attacker, so a character left of its attacker gets -1. Projectiles use their
            // xDirection cast to int, which truncates, so 0.7 gives 0. Anything else pushes away
            // from the coin's position.
            int dir = 0;
            if (thisDamageCoinData.IsMelee) {
                if (Position.x < thisDamageCoinData.Parent.Position.x) {
                    dir = -1;
                } else {
                    dir = 1;
                }
            } else if (thisDamageCoinData.IsProjectile) {
                dir = (int)thisDamageCoinData.xDirection;
            } else {
                if (Position.x < thisDamageCoinData.vPosition.x) {
                    dir = -1;
                } else {
                    dir = 1;
                }
            }

            int dmg = thisDamageCoinData.iDamageAmount;
            // When the coin drains mana and MP is already empty, the mana amount is used as HP
            // damage instead. CalculateDamage then applies the element multiplier and floors: 10
            // with Fire 1.25 gives 12.
            if (thisDamageCoinData.ManaDamageAmount > 0 && MP == 0) {
                dmg = thisDamageCoinData.ManaDamageAmount;
            }
            // Calculate Total damage taken
            int RawDamage = CalculateDamage(dmg);

            // Was the attack in range and from the right direction?
            if (isBlocked) {
                // We are blocking, so either we block, or we parry
                if (thisDamageCoinData.IsMelee) {
                    // Only melee hits can be parried. The base CheckForBlockOrParry always reports
                    // BLOCKED.
                    result = CheckForBlockOrParry();
                } else {
                    result = DamageCollisionType.BLOCKED;//Cannot be parried
                }
                // BLOCKED goes to CanBlockAttack. The base version returns false, which counts as
                // a mistimed block, so the hit proceeds as unblocked. Otherwise BlockAttack
                // returns the damage that gets through. Any other result is a parry and zeroes
                // both damage values.
                if (result == DamageCollisionType.BLOCKED) {
                    // Did we block the attack?
                    if (CanBlockAttack()) {
                        // Block the attack!
                        bool invin = false;
                        if (Stage.Invincible || Invulnerable || FlashInvulnerable) {
                            invin = true;
                        }
                        RawDamage = BlockAttack(RawDamage, dir, invin);
                    } else {
                        // Mispimed block.
                        isBlocked = false;
                    }

                } else {
                    // We parried the attack!
                    ParryAttack();
                    // - No damage.
                    RawDamage = 0;
                    dmg = 0;
                }


            }
            // Damage lands if the hit is unblocked and the character is not invulnerable, or if it
            // is blocked and some damage got through. A parry leaves isBlocked true with 0 damage,
            // so it skips this and returns the parry result.
            if ((!isBlocked && !Invulnerable && !FlashInvulnerable) || (isBlocked && RawDamage > 0)) {
                AttackLevelStruckBy = thisDamageCoinData.AttackPowerLevel;
                if (IsPlayer && !Stage.Invincible) {
                    Stage.AchievementManager.DamageTaken();
                }
                // Mulitpliers
                FlashInvulnerable = false;
                // Any hit that lands clears both kinds of invulnerability.
                Invulnerable = false;
                // NORMAL and REFLECTED only flash. CRITICAL multiplies by 12 if Staggered and 6
                // otherwise, and BRUTAL by 12, applied to both dmg, which drives knockback, and
                // RawDamage. For example, RawDamage 3 from a critical on a non-staggered target
                // gives 18.
                switch (AttackLevelStruckBy) {
                    case AttackPowerLevel.NORMAL:
                    case AttackPowerLevel.REFLECTED:
                        // Regular attack bonus?
                        if (!isBlocked && ImpactType != ImpactType.FAIL && DamageType != DamageType.Fall) {
                            CharacterAnimation.SpriteFX.DamageFlash();
                        }
                        break;
                    case AttackPowerLevel.CRITICAL:
                        // Critical hit! Bonus!
                        int dMod = 12;
                        if (!Staggered) {
                            dMod = 6;
                        }
                        dmg *= dMod;
                        RawDamage *= dMod;
                        CharacterAnimation.SpriteFX.Shaker.StopSideShake();
                        CharacterAnimation.SpriteFX.Shaker.ShakeFreezeFrame(0.145f, 0.45f);
                        CharacterAnimation.SpriteFX.StartFlashing(5, FlashColourType.RED);
                        break;

                    case AttackPowerLevel.BRUTAL:
                        // Critical hit! Bonus!
                        dmg *= 12;
                        RawDamage *= 12;
                        CharacterAnimation.SpriteFX.Shaker.ShakeFreezeFrame(0.11f, 0.35f);
                        if (ImpactType != ImpactType.FAIL) {
                            CharacterAnimation.SpriteFX.StartFlashing(4, FlashColourType.RED);
                        }
                        break;
                }
                // A hit no lower than 0.04 below the head adds 35%, floored: 18 + floor(6.3) = 24.
                if (HasHead) {
                    if (thisDamageCoinData.vPosition.y > Head.transform.position.y - 0.04f) {
                        SoundPlayer.PlaySound(SoundIdentifier.I_HeadStrike);
                        RawDamage += Mathf.FloorToInt(RawDamage * 0.35f);
                        Stage.CreateHeadSpray(Head.transform.position, CharacterAnimation.FacingDir);
                    }
                }
                // damageMod 0 cancels the HP loss while the hit still counts as landed.
                AddHP(-RawDamage * damageMod);
                // Mana drain plays its sound and spawns the Stage.ManaLoss effect parented to
                // GoreSpawnPoint, so the effect follows the character.
                if (thisDamageCoinData.ManaDamageAmount > 0) {
                    AddMP(-thisDamageCoinData.ManaDamageAmount);
                    SoundPlayer.PlaySoundDistance(SoundIdentifier.I_ManaSteal, Position);
                    GameObject manaSpray = Instantiate(Stage.ManaLoss);
                    manaSpray.transform.position = GoreSpawnPoint.transform.position;
                    manaSpray.transform.SetParent(GoreSpawnPoint.transform);
                }
                // Only spawn gore if the weapon isn't just coliding with us
                if (GorePTFX != null && DamageType != DamageType.Fall) {
                    // Gore spawns at the hit height, capped at the head line. See
                    // SpawnGoreFromMeleeHit.
                    SpawnGoreFromMeleeHit(thisDamageCoinData.vPosition);
                }

                if (HP > 0) {
                    // Survivors get knocked back unless they blocked a NORMAL hit. Strength is
                    // round(dmg * KnockbackMultiplier), and dmg includes the power-level bonus but
                    // not the element multiplier or head bonus: 4 * 1.5 gives 6.
                    if (!isBlocked || AttackLevelStruckBy != AttackPowerLevel.NORMAL) {
                        // Knockback
                        float knockbackFloated = Mathf.Round(dmg * thisDamageCoinData.KnockbackMultiplier);
                        KnockBack(dir, (int)knockbackFloated);
                        switch (AttackLevelStruckBy) {
                            case AttackPowerLevel.CRITICAL:
                                // A critical hit ends the stagger before the reaction hook runs.
                                Staggered = false;
                                ReactionToCriticalHit();
                                break;

                            case AttackPowerLevel.BRUTAL:
                                ReactionToBrutalHit();
                                break;
                        }
                    }
                } else {
                    // The character just died!
                    // We are going to create the custom death particle FX that are needed, from the particle thats already been instantiated!
                    SpecialDamageCoinDeath(thisDamageCoinData);
                    // The special death hook runs before Die. A BansheeScream death turns the
                    // character toward the source.
                    Die();
                    if (DamageType == DamageType.BansheeScream) {
                        ForceDir(-dir);
                    }
                }
                // Marks success and spawns the weakness effect if it applies, then the TakeDamage
                // hook runs.
                result = DamageCollisionType.SUCCESS;
                CheckForWeaknessHit(thisDamageCoinData.damageType, dir, thisDamageCoinData.vPosition);
                // Take Damage
                TakeDamage();
            }
        }

        // One-shot. Whenever the flag is set, any call that passes the early returns triggers
        // FinalBlow and reports SUCCESS, whether or not damage landed.
        if (ReadyForFinalBlow) {
            AttackLevelStruckBy = thisDamageCoinData.AttackPowerLevel;
            FinalBlow();
            ReadyForFinalBlow = false;
            result = DamageCollisionType.SUCCESS;
        }
        return result;
    }

    protected virtual void SpecialDamageCoinDeath(DamageCoinData damageCoinData) {
        // If we want to add custom death FX, we will want to use the spawn coin data to perform this 
    }

    protected virtual void HitByFailedAttack() {

    }
    protected virtual void ReactionToCriticalHit() {

    }
    protected virtual void ReactionToBrutalHit() {

    }
    /// <summary>
    /// Base defaults for the blocking hooks: blocks are always mistimed, BlockAttack lets no damage
    /// through, and CheckForBlockOrParry never reports a parry.
    /// </summary>
    protected virtual bool CanBlockAttack() {
        return false;
    }
    protected virtual int BlockAttack(int damageAmount, int damageDir, bool invulnerable) {
        return 0;
    }
    protected virtual void ParryAttack() {

    }
    public virtual void Stagger() {

    }
    protected virtual DamageCollisionType CheckForBlockOrParry() {
        return DamageCollisionType.BLOCKED;
    }
    protected virtual void FinalBlow() {

    }
    protected virtual void TakeDamage() {

    }
    /// <summary>
    /// Scales by the multiplier for the current DamageType and floors, so 7 * 1.5 = 10.5 becomes
    /// 10.
    /// </summary>
    private int CalculateDamage(int incomingDamage) {
        // This function will change as multi-element system evolves
        float totalDmgFloat = incomingDamage * GetDamageMultiplier(DamageType);
        totalDmgFloat = Mathf.Floor(totalDmgFloat);
        int totalDamage = (int)totalDmgFloat;

        return totalDamage;
    }

    /// <summary>
    /// Types without a case here, such as Crush, Explode or Fall, use 1.
    /// </summary>
    private float GetDamageMultiplier(DamageType type) {
        switch (type) {
            case DamageType.Melee:
                return MeleeDamageMultiplierOverride;

            case DamageType.Fire:
                return FireDamageMultiplierOverride;

            case DamageType.Ice:
                return IceDamageMultiplierOverride;

            case DamageType.Magic:
                return MagicDamageMultiplierOverride;


        }
        return 1;
    }

    public virtual void KnockBackFinished() {
    }
    protected virtual void BlockedFire() {

    }
    protected virtual void Reached1HP() {

    }

    // Generic Death Process
    protected virtual void Die() {
        // A character that dies on the ground stops colliding at once. One that dies in the air
        // keeps colliding until GroundFound lands it. Overrides should call this base version.
        if (Grounded) {
            CollisionsOn = false;
        }
        IsDead = true;
        Staggered = false;
        BufferedAction = null;
        CharacterAnimation.SpriteFX.StopBlinking();
    }
    /// <summary>
    /// Does nothing when already dead. Sets HP to 0 directly instead of through AddHP, then runs
    /// Die.
    /// </summary>
    public void Kill() {
        if (!IsDead) {
            HP = 0;
            Die();
        }
    }

    public void ClearBufferedAction() {
        BufferedAction = null;
    }

    // Knockback
    protected virtual void KnockBack(int dir, int damage) {
        // Indexes Actions with PlayerActionOrder.KNOCKBACK for every character, so Actions must
        // hold the knockback action at that slot. Any buffered action is dropped first.
        if (UsesPhysicsMovement) {
            BufferedAction = null;
            Actions[(int)PlayerActionOrder.KNOCKBACK].Dir = dir;
            Actions[(int)PlayerActionOrder.KNOCKBACK].RunAction();
        }
    }

    /// <summary>
    /// Runs only when the damage type equals the weakness. DetermineWeakness sets only Melee, Fire,
    /// Ice or Crush, and Crush is excluded, so the switch always picks an effect. The effect's x is
    /// the gore point's, its y is the hit height capped at the head line, and it is rotated 90 or
    /// 270 degrees on Y by dir.
    /// </summary>
    private void CheckForWeaknessHit(DamageType damageType, int dir, Vector2 pos) {
        if (WeaknessType != DamageType.Crush) {
            if (WeaknessType == damageType) {
                float locX = Position.x;
                if (GoreSpawnPoint != null) {
                    locX = GoreSpawnPoint.transform.position.x;
                }
                float posY = pos.y;
                if (posY > Position.y + CollisionUpper) {
                    posY = Position.y + CollisionUpper;
                }
                GameObject weaknessPTFX = null;
                switch (WeaknessType) {
                    case DamageType.Melee:
                        weaknessPTFX = Stage.HitWeaknessMelee;
                        break;
                    case DamageType.Fire:
                        weaknessPTFX = Stage.HitWeaknessFire;
                        break;
                    case DamageType.Ice:
                        weaknessPTFX = Stage.HitWeaknessIce;
                        break;
                }

                GameObject obj = Instantiate(weaknessPTFX);
                obj.transform.position = new Vector2(locX, posY);
                if (dir == 1) {
                    obj.transform.localEulerAngles = new Vector3(0, 90, 0);
                } else {
                    obj.transform.localEulerAngles = new Vector3(0, 270, 0);
                }

                SoundPlayer.PlayHitPositiveThisFrame = true;
            }
        }
    }

    // Gore
    public void SpawnStandardGore() {
        // Falls back to Position when there is no gore spawn point.
        Vector3 goreSpawnPoint = Position;
        if (GoreSpawnPoint != null) {
            goreSpawnPoint = GoreSpawnPoint.transform.position;
        }
        SpawnGore(GorePTFX, goreSpawnPoint);
    }
    /// <summary>
    /// Same placement as the weakness effect: x at the gore point, y at the hit height capped at
    /// Position.y + CollisionUpper.
    /// </summary>
    private void SpawnGoreFromMeleeHit(Vector2 pos) {
        float locX = Position.x;
        if (GoreSpawnPoint != null) {
            locX = GoreSpawnPoint.transform.position.x;
        }
        float posY = pos.y;
        if (posY > Position.y + CollisionUpper) {
            posY = Position.y + CollisionUpper;
        }
        SpawnGore(GorePTFX, new Vector2(locX, posY));
    }
    public void SpawnGore(GameObject gorePTFX, Vector2 gorePos) {
        GameObject obj = Instantiate(gorePTFX);
        obj.transform.position = gorePos;
    }

    /// <summary>
    /// Uses GoreSpawnPoint without a fallback, so it needs that child whenever ExplodeGorePTFX is
    /// set.
    /// </summary>
    public virtual void Explode() {
        if (ExplodeGorePTFX) {
            GameObject deathFX = Instantiate(ExplodeGorePTFX);
            deathFX.transform.position = GoreSpawnPoint.transform.position;
        }
    }
    #endregion

    #region Hold

    /// <summary>
    /// Freezes the animator and restarts a 0.1 s timer, so repeated calls keep the freeze until 0.1
    /// s after the last one. StopCoroutine with a string stops only coroutines started by name,
    /// which is why both calls use ROUTINE_HOLD.
    /// </summary>
    public void Hold() {

        CharacterAnimation.Animator.speed = 0f;
        StopCoroutine(ROUTINE_HOLD);
        StartCoroutine(ROUTINE_HOLD);
    }

    IEnumerator RoutineHold() {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the animator stays frozen.
        yield return new WaitForSeconds(0.1f);
        CharacterAnimation.Animator.speed = 1f;
    }
    #endregion
}
