/*
 * Turns trigger overlaps into damage. Each enter or stay contact first refreshes a shared
 * DamageCoinData from the inspector fields, then routes it by ownership. Player-owned coins hit
 * enemy-tagged colliders through their Character, DestructibleObject or GargoyleController, and on
 * success they raise impact sound flags and effects. Enemy-owned coins react only to Player-tagged
 * colliders and stagger their Parent on a parry, while trap coins hit any Character once.
 * ColliderList remembers colliders already handled so a stay contact does not repeat a hit each
 * physics step; ActivateColliderList, SetupPlayerMelee or NewAttack must create it before a
 * collision consults it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageCoin : MonoBehaviour {

    public bool IsOwnedByPlayer;
    public bool IsUblockable;
    public DamageType DamageTypeEnum;
    public float DamageAmount;
    public int ManaDamageAmount;
    /// <summary>
    /// Single payload passed to every ApplyDamage call. It is mutated in place on each collision,
    /// so a value such as the mana ball bonus persists until the next refresh overwrites it.
    /// </summary>
    public DamageCoinData damageCoinData;
    public float StunTime;
    public Vector2 ForceDirection;
    public float ForceMagnitude;
    public float XDirection;
    public AttackPowerLevel AttackPowerLevel;
    public AttackHeight AttackHeight;
    [HideInInspector]
    public float KnockbackMultiplier = 1.0f;

    /// <summary>
    /// When true, OnDrawGizmos draws the collider outline even while the object is not selected.
    /// </summary>
    public bool _bIsSelected = true;

    public bool IsTrap { get; set; }
    bool IsPlayerMelee { get; set; }
    bool UsesColliderList { get; set; }
    /// <summary>
    /// Colliders already handled in the current attack. It stays null until ActivateColliderList,
    /// SetupPlayerMelee or NewAttack creates it, and the trap path reads it without checking
    /// UsesColliderList.
    /// </summary>
    public List<Collider2D> ColliderList { get; set; }
    SoundPlayer SoundPlayer { get; set; }
    public Character Parent { get; set; }

    /// <summary>
    /// Circle radius captured in Awake so NewAttack can restore it.
    /// </summary>
    float DefaultRadius { get; set; }
    CircleCollider2D Collider { get; set; }

    /// <summary>
    /// Set in Awake when the direct parent carries a Projectile. When present, it marks the payload
    /// as a projectile hit and overrides the facing direction.
    /// </summary>
    Projectile Projectile { get; set; }


    #region Public Functions

    /// <summary>
    /// Enter and stay both route to Collision, so without ColliderList an overlapping target would
    /// be processed on every physics step.
    /// </summary>
    void OnTriggerEnter2D(Collider2D thisCollider)
    {
        Collision(thisCollider);
    }

    void OnTriggerStay2D(Collider2D thisCollider)
    {
        Collision(thisCollider);
    }
    
    void Collision(Collider2D thisCollider)
    {
        // A disabled MonoBehaviour still receives trigger callbacks, so the enabled flag is
        // checked by hand.
        if (!enabled)
        {
            return;
        }


        // Update DamageCoinData
        if (DamageAmount >= 0.0f || StunTime > 0.0f)
        {
            // The refresh runs only when there is damage or stun to deal. A coin with negative
            // damage and no stun keeps whatever the payload already holds, apart from the position
            // written below.
            damageCoinData.bIsOwnedByPlayer = IsOwnedByPlayer;
            damageCoinData.damageType = DamageTypeEnum;
            damageCoinData.IsUnblockable = IsUblockable;

            // Damage is stored on a tenfold integer scale: 1.26 becomes 12.6 and rounds to 13.
            float realDamage = DamageAmount * 10;
            damageCoinData.iDamageAmount = Mathf.RoundToInt(realDamage);
            damageCoinData.ManaDamageAmount = ManaDamageAmount;
            damageCoinData.KnockbackMultiplier = KnockbackMultiplier;
            damageCoinData.fStunTime = StunTime;
            damageCoinData.vForceDir = ForceDirection;
            damageCoinData.fForceMag = ForceMagnitude;
            damageCoinData.AttackPowerLevel = AttackPowerLevel;
            damageCoinData.AttackHeight = AttackHeight;
            damageCoinData.IsTrap = IsTrap;

            if (Parent)
            {
                // The Parent's facing gives the default hit direction; a projectile below
                // overrides it.
                damageCoinData.xDirection = Parent.CharacterAnimation.FacingDir;
            }

            if (Projectile != null)
            {
                damageCoinData.IsProjectile = true;

                if (Projectile.IsReflected)
                {
                    // A reflected projectile reports the REFLECTED power level instead of the
                    // inspector value.
                    damageCoinData.AttackPowerLevel = AttackPowerLevel.REFLECTED;
                }

                // Direction follows the sign of the velocity, so a projectile with zero x velocity
                // counts as moving left.
                if (Projectile.Velocity.x > 0)
                {
                    damageCoinData.xDirection = 1;
                }
                else
                {
                    damageCoinData.xDirection = -1;
                }
            }
           
        }

        // Position is written on every collision, even when the refresh above was skipped.
        damageCoinData.vPosition = new Vector2(transform.position.x, transform.position.y);

        if (damageCoinData.IsTrap)
        {
            // Traps hit each collider once for the life of the list. Colliders without a Character
            // are also recorded, so they are not looked up again.
            if (!ColliderList.Contains(thisCollider))
            {
                if (thisCollider.gameObject.GetComponent<Character>())
                {
                    Character thisCharacter = thisCollider.gameObject.GetComponent<Character>();
                    thisCharacter.ApplyDamage(damageCoinData);
                }
                
                ColliderList.Add(thisCollider);
            }
        }
        else
        {
            if (damageCoinData.bIsOwnedByPlayer)
            {
                bool bSuccessfulAtack = false;
                // Without a list every contact is processed; with one, colliders already recorded
                // are skipped.
                if (!UsesColliderList || !ColliderList.Contains(thisCollider))
                {
                    string thisTag = thisCollider.gameObject.tag;
                    // DamageCoinPhysics objects get no Character lookup, so they can only take
                    // damage through the DestructibleObject or GargoyleController checks below.
                    if (thisTag == "Enemy" || thisTag == "EnemyChild" || thisTag == "DamageCoinPhysics")
                    {
                        Character DamageCoinCharacter = null;

                        if (thisTag == "Enemy")
                        {
                            DamageCoinCharacter = thisCollider.gameObject.GetComponent<Character>();
                        }
                        else if (thisTag == "EnemyChild")
                        {
                            // EnemyChild colliders sit two levels below the enemy, so the
                            // Character is read from the grandparent.
                            DamageCoinCharacter = thisCollider.transform.parent.parent.GetComponent<Character>();
                        }
                        DestructibleObject thisDO = thisCollider.gameObject.GetComponent<DestructibleObject>();
                        GargoyleController thisGargoyle = thisCollider.gameObject.GetComponent<GargoyleController>();
                        Vector3 DamagePosition = Vector3.zero;

                        // Deal damage
                        if (DamageCoinCharacter)
                        {
                            if (Projectile != null && Projectile.GetComponent<ManaBall>())
                            {
                                ManaBall thisManaBall = Projectile.GetComponent<ManaBall>();
                                // The mana ball bonus is the target's HPMax, capped at
                                // MaximumEffectiveHP, times ExtraDamageMultiplier, rounded and
                                // added to the payload. With HPMax 300, a cap of 200 and a
                                // multiplier of 0.1, it adds 20.
                                int manaBallMaximumEffectiveHP = Mathf.Clamp(DamageCoinCharacter.HPMax, 0, thisManaBall.MaximumEffectiveHP);
                                float damagePercentage = Mathf.Round(manaBallMaximumEffectiveHP * thisManaBall.ExtraDamageMultiplier);
                                damageCoinData.iDamageAmount += (int)damagePercentage;
                            }
                            DamageCollisionType enemyReaction = DamageCoinCharacter.ApplyDamage(damageCoinData);
                            switch (enemyReaction)
                            {

                                case DamageCollisionType.SUCCESS:
                                    bSuccessfulAtack = true;
                                    PlayImpactSound(DamageCoinCharacter.ImpactType);

                                    DamagePosition = DamageCoinCharacter.GoreSpawnPoint.transform.position;
                                    if (Projectile != null)
                                    {
                                        Projectile.HitEnemy(DamageCoinCharacter.GetComponent<Enemy>());
                                    }
                                    break;

                                case DamageCollisionType.BLOCKED:
                                    // Blocked and failed hits are recorded so the same attack does
                                    // not retry them on each stay callback; successes are recorded
                                    // after the success block.
                                    if (UsesColliderList)
                                    {
                                        ColliderList.Add(thisCollider);
                                    }
                                    break;

                                case DamageCollisionType.FAIL:
                                    if (UsesColliderList)
                                    {
                                        ColliderList.Add(thisCollider);
                                    }
                                    break;
                            }
                        }

                        if (thisDO)
                        {
                            // The destructible and gargoyle results replace any earlier success
                            // flag, so the last component checked decides the effects below.
                            bSuccessfulAtack = thisDO.ApplyDamage(damageCoinData);
                            if (bSuccessfulAtack)
                            {
                                PlayImpactSound(thisDO.ImpactType);

                                DamagePosition = thisDO.transform.position;
                                if (Projectile != null)
                                {
                                    Projectile.HitOther();
                                }
                            }
                        }

                        if (thisGargoyle)
                        {
                            bSuccessfulAtack = thisGargoyle.ApplyDamage(damageCoinData);

                            if (bSuccessfulAtack)
                            {
                                SoundPlayer.PlayStoneImpactSoundThisFrame = true;
                            }
                            else
                            {
                                // A rejected gargoyle hit plays the fail and generic impact sounds
                                // and is recorded so it is not retried.
                                SoundPlayer.PlayFailImpactSoundThisFrame = true;
                                SoundPlayer.PlayImpactSoundThisFrame = true;
                                if (UsesColliderList)
                                {
                                    ColliderList.Add(thisCollider);
                                }
                            }

                            if (Projectile != null)
                            {
                                Projectile.HitGargoyle();
                            }
                            DamagePosition = thisGargoyle.transform.position;
                        }

                        if (bSuccessfulAtack)
                        {
                            // Only player melee coins spawn impact particles and the critical or
                            // brutal effects. The Player component is read from Parent, which
                            // SetupPlayerMelee assigns.
                            if (IsPlayerMelee)
                            {
                                Vector2 vDP = (Vector2)transform.position - (Vector2)thisCollider.transform.position + (Vector2)thisCollider.transform.position;
                                Parent.Stage.CreateImpactPTFX(damageCoinData.damageType, vDP);
                                switch (AttackPowerLevel)
                                {
                                    case AttackPowerLevel.CRITICAL:
                                        {
                                            Parent.GetComponent<Player>().CreateCriticalEffect(DamagePosition);
                                        }
                                        break;
                                    case AttackPowerLevel.BRUTAL:
                                        {
                                            Parent.GetComponent<Player>().CreateBrutalEffect(DamagePosition);
                                            SoundPlayer.PlayBrutalImpactSoundThisFrame = true;
                                        }
                                        break;
                                    case AttackPowerLevel.NORMAL:
                                        break;
                                }
                            }
                            // The generic impact flag is raised for every successful hit, melee or
                            // not.
                            SoundPlayer.PlayImpactSoundThisFrame = true;
                            



                        }
                    }

                    
                }
                // Only successful hits are recorded here. A miss on an untracked tag is not
                // recorded, so it is tried again on later stay callbacks.
                if (bSuccessfulAtack && UsesColliderList)
                {
                    ColliderList.Add(thisCollider);
                }
            }
            else
            {
                // When the payload is not player-owned, only Player-tagged colliders react.
                if (thisCollider.gameObject.tag == "Player")
                {
                    if (!UsesColliderList || !ColliderList.Contains(thisCollider))
                    {
                        Character thisCharacter = thisCollider.GetComponent<Character>();

                        DamageCollisionType enemyReaction = thisCharacter.ApplyDamage(damageCoinData);

                        if (Parent != null)
                        {
                            // A parried hit staggers the attacking character; coins without a
                            // Parent skip this.
                            if (enemyReaction == DamageCollisionType.PARRIED)
                            {
                                Parent.Stagger();
                            }
                        }

                        // The collider is recorded whatever the reaction, so one attack reaches
                        // the player once.
                        if (UsesColliderList)
                        {
                            ColliderList.Add(thisCollider);
                        }
                    }

                    // HitOther runs on every Player contact, including contacts already recorded
                    // in the list.
                    if (Projectile != null)
                    {
                        Projectile.HitOther();
                    }
                }

            }

        }
    }

    /// <summary>
    /// The SoundPlayer comes from the Stage on the GameController-tagged object, so that object
    /// must exist when this coin awakes.
    /// </summary>
    void Awake()
    {
        //Find Sound Player
        SoundPlayer = GameObject.FindWithTag("GameController").GetComponent<Stage>().SoundPlayer;

        //Set Up Variables
        if (transform.parent && transform.parent.GetComponent<Projectile>())
        {
            // Only the direct parent is checked, so a Projectile further up the hierarchy is not
            // found.
            Projectile = transform.parent.GetComponent<Projectile>();
        }

        if (GetComponent<CircleCollider2D>())
        {
            Collider = GetComponent<CircleCollider2D>();
            DefaultRadius = Collider.radius;
        }



        if (DamageAmount >= 0.0f || StunTime > 0.0f)
        {
            damageCoinData.IsUnblockable = IsUblockable;
            damageCoinData.bIsOwnedByPlayer = IsOwnedByPlayer;
            damageCoinData.damageType = DamageTypeEnum;
            // The initial payload uses the ceiling of the untransformed damage. Collision replaces
            // it with the tenfold rounded value before a hit is applied whenever the same
            // condition holds there.
            damageCoinData.iDamageAmount = Mathf.CeilToInt(DamageAmount);
            damageCoinData.KnockbackMultiplier = KnockbackMultiplier;
            damageCoinData.fStunTime = StunTime;
            damageCoinData.vForceDir = ForceDirection;
            damageCoinData.fForceMag = ForceMagnitude;
            damageCoinData.AttackHeight = AttackHeight;
            damageCoinData.IsTrap = IsTrap;
            // The hit direction is XDirection times the sign of the root's x scale: XDirection 1
            // under a root scaled -2 gives -2 / 2 = -1.
            damageCoinData.xDirection = XDirection * Mathf.Clamp((int)(transform.root.localScale.x / Mathf.Abs(transform.root.localScale.x)), -1, 1);
        }
    }

    /// <summary>
    /// Player melee coins live two levels below their Character. The payload is marked as melee and
    /// carries that Parent for the receiver.
    /// </summary>
    public void SetupPlayerMelee()
    {
        IsPlayerMelee = true;
        ActivateColliderList();
        Parent = transform.parent.parent.GetComponent<Character>();
        damageCoinData.Parent = Parent;
        damageCoinData.IsMelee = true;
    }

    /// <summary>
    /// Replaces any existing list, forgetting every collider hit so far.
    /// </summary>
    public void ActivateColliderList()
    {
        UsesColliderList = true;
        ColliderList = new List<Collider2D>();
    }

    /// <summary>
    /// Starts a fresh attack. It clears the hit memory so earlier targets can be hit again, and it
    /// restores the circle radius captured in Awake, undoing any change made during the previous
    /// attack.
    /// </summary>
    public void NewAttack()
    {
        UsesColliderList = true;
        ColliderList = new List<Collider2D>();
        damageCoinData.IsMelee = true;

        if (Collider != null)
        {
            Collider.radius = DefaultRadius;
        }
    }

    void OnDrawGizmos()
    {
        if (_bIsSelected)
        {
            OnDrawGizmosSelected();
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;

        CircleCollider2D circle = GetComponent<CircleCollider2D>();

        if (circle)
        {
            // The circle radius is drawn unscaled, while the box below is scaled by the local
            // scale; a wire sphere is used to draw the 2D circle.
            Gizmos.DrawWireSphere(transform.position + new Vector3(circle.offset.x, circle.offset.y), circle.radius);
        }
        

        BoxCollider2D box = GetComponent<BoxCollider2D>();
        if (box)
        {
            Gizmos.DrawWireCube(transform.position + new Vector3(box.offset.x, box.offset.y), new Vector3(box.size.x * transform.localScale.x, box.size.y * transform.localScale.y));
        }
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Only raises a per-material flag on the shared SoundPlayer; no sound is played directly here.
    /// </summary>
    void PlayImpactSound(ImpactType type)
    {
        switch (type)
        {
            case ImpactType.FLESH:
                SoundPlayer.PlayFleshImpactSoundThisFrame = true;
                break;

            case ImpactType.BONE:
                SoundPlayer.PlayBoneImpactSoundThisFrame = true;
                break;

            case ImpactType.SPIRIT:
                SoundPlayer.PlaySpiritImpactSoundThisFrame = true;
                break;

            case ImpactType.STONE:
                SoundPlayer.PlayStoneImpactSoundThisFrame = true;
                break;

            case ImpactType.FAIL:
                SoundPlayer.PlayFailImpactSoundThisFrame = true;
                break;

        }
    }
    #endregion
}
