/*
 * Runs a two-phase boss built from action components indexed by WerebeastActionOrder. InitiateAI
 * plays the spawn action, and Go starts the fight with the HP bar, a roar and search and destroy.
 * While the boss searches, UpdateActions counts time, and a leap starts once a random limit has
 * passed and the player is within 1 unit on x. The switch to phase 1 at 60 percent HP is checked
 * only at these transition points, where ChangePhase runs the phase-change action in place of the
 * next action. Phase 1 raises the speed multiplier and shortens the leap timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//The boss battle against the wolf in Sion's Villa in Dark Chapter

public class Werebeast : Boss
{
    #region EXTERN

    [SerializeField]
    private GameObject ProjectileObj;
    [SerializeField]
    private GameObject ProjectilePTFXObj;


    //The cloud that spawns the werebeast
    public GameObject SpawnCloudObj;

    public override int HPMax
    {
        get { return 860; }
    }

    public override float GspMax
    {
        get { return 1.35f; }
    }

    public override float JumpForce
    {
        get { return 3.7f; }
    }

    public override float TerminalVelocity
    {
        get { return -3.7f; }
    }

    public override float Acc
    {
        get { return 6.5f; }
    }

    public override float Dec
    {
        get { return 12f; }
    }

    public override float Grav
    {
        get { return 10f; }
    }

    public override float Air
    {
        get { return 10f; }
    }

    public override float Frc
    {
        get { return 10f; }
    }

    public override float AttackRange
    {
        get { return 0.61f; }
    }

    public override float AttackCooldown
    {
        get { return 0.75f; }
    }

    public override float PlayerTrackingRange
    {
        get { return 20f; }
    }

    public override float ActivationRange
    {
        get { return 20f; }
    }

    public override float KnockbackMultiplier
    {
        get { return 1.35f; }
    }

    public override float RangeMin
    {
        get { return 1.5f; }
    }

    public override float RangeMax
    {
        get { return 3.85f; }
    }

    public override float CollisionWidth
    {
        get { return 0.215f; }
    }
    public override float CollisionUpper
    {
        get { return 0.55f; }
    }
    public override float CollisionLower
    {
        get { return -0.01f; }
    }

    #endregion

    #region INTERN

    /// <summary>
    /// Two scene objects found by name in Initiate; GetFurthestNodeX reads their x positions.
    /// </summary>
    private GameObject[] WerebeastNodes { get; set; }

    /// <summary>
    /// Seconds spent searching since RunSearchAndDestroy last reset it; compared against
    /// ActionTimeLimit.
    /// </summary>
    private float ActionCounter { get; set; }
    /// <summary>
    /// Drawn anew for each search: 2.8 to 3.65 seconds in phase 0, 2.2 to 3.1 in phase 1.
    /// </summary>
    private float ActionTimeLimit { get; set; }

    /// <summary>
    /// Stays 0 until CheckForPhaseChange reports the HP threshold, then ChangePhase sets it to 1,
    /// and nothing here sets it back.
    /// </summary>
    public int Phase { get; set; }

    #endregion

    #region BASICS

    public override void Initiate()
    {
        base.Initiate();
        WerebeastNodes = new GameObject[] {
            GameObject.Find("Werebeast Node Left"),
            GameObject.Find("Werebeast Node Right")
        };

        CharacterAnimation.SpriteFX.AddSpriteTrail();
    }

    protected override void SetupActions()
    {
        // The add order must match WerebeastActionOrder, which every index lookup uses.
        Actions = new List<ActionLogic>();
        Actions.Add(gameObject.AddComponent<WerebeastSpawnAL>());
        Actions.Add(gameObject.AddComponent<EnemyAttackAL>());
        Actions.Add(gameObject.AddComponent<EnemySearchAndDestroyAL>());
        Actions.Add(gameObject.AddComponent<WerebeastLeapAL>());
        Actions.Add(gameObject.AddComponent<WerebeastShootAL>());
        Actions.Add(gameObject.AddComponent<EnemyStaggerAL>());
        Actions.Add(gameObject.AddComponent<WerebeastChangePhaseAL>());
        Actions.Add(gameObject.AddComponent<WerebeastDeathAL>());
        InitiateActions();
    }

    /// <summary>
    /// Only the spawn action starts here; the fight proper waits for Go.
    /// </summary>
    protected override void InitiateAI()
    {
        Actions[(int)WerebeastActionOrder.SPAWN].RunAction();
    }

    //Starts the battle proper.
    public void Go()
    {
        InitiateHPBar();
        SoundPlayer.PlaySound(SoundIdentifier.B_Werebeast_Roar);

        RunSearchAndDestroy();
    }
    #endregion

    #region ANIM

    public override void UpdateStandardAnimations()
    {
        // Airborne always shows Leap. On the ground, no input shows Idle, otherwise Walk or Back
        // Off depending on IsBackingOff.
        if (Grounded)
        {
            if (InputDir == 0)
            {
                PlayAnim("Idle");
            }
            else if (!IsBackingOff)
            {
                PlayAnim("Walk");
            }
            else
            {
                PlayAnim("Back Off");
            }
        }
        else
        {
            PlayAnim("Leap");
        }
    }
    #endregion

    #region ANIMATION EVENTS
    public override void AE_AttackFinished()
    {
        ActionLogic Action = Actions[(int)WerebeastActionOrder.ATTACK];
        Action.CancelAction();

        // The end of an attack is one of the points where the phase threshold is checked; crossing
        // it skips search and starts the phase change.
        bool ChangingPhase = CheckForPhaseChange();

        if (!ChangingPhase)
        {
            Actions[(int)WerebeastActionOrder.SEARCH_AND_DESTROY].RunAction();
        }
        else
        {
            ChangePhase();
        }
    }

    public override void AE_PlayAttackSound()
    {
        SoundPlayer.PlaySound(SoundIdentifier.E_RedSkeleton_AttackSwish);
    }
    #endregion

    #region ENEMY METHODS

    //--------ON HIT--------
    public override void Stagger()
    {
        Actions[(int)WerebeastActionOrder.STAGGER].RunAction();
    }
    #endregion

    #region ANIMATION EVENTS

    public override void AE_SpawnProjectile()
    {
        // Animation events forward to the shoot component, which drives the firing sequence.
        Actions[(int)WerebeastActionOrder.SHOOT].GetComponent<WerebeastShootAL>().StartShooting();
    }

    public override void AE_SummonFinished()
    {
        Actions[(int)WerebeastActionOrder.SHOOT].GetComponent<WerebeastShootAL>().ShootFinished();
    }

    public override void AE_ChangePhase()
    {
        Actions[(int)WerebeastActionOrder.PHASE_CHANGE].GetComponent<WerebeastChangePhaseAL>().ChangePhase();
    }
    #endregion

    #region ENEMY METHODS

    //--------UPDATE--------
    public override void UpdateNonFixed()
    {
        base.UpdateNonFixed();

        // Leap timing stops after death.
        if (!IsDead)
        {
            UpdateActions();
        }
    }

    #endregion

    #region BASICS

    //--------NODES--------
    //Getter

    //Returns which node is the furthest away.
    public float GetFurthestNodeX()
    {
        // Starting at negative infinity means the first node is always taken, and ties keep the
        // earlier (left) node. Example: a boss at x 2 with nodes at -3 and 4 gives distances 5 and
        // 2, returning -3.
        float FurthestDistance = float.NegativeInfinity;
        float FurthestNodeX = 0f;

        for (int i = 0; i < WerebeastNodes.Length; i++)
        {
            float Distance = Mathf.Abs(Position.x - WerebeastNodes[i].transform.position.x);

            if (Distance > FurthestDistance)
            {
                FurthestDistance = Distance;
                FurthestNodeX = WerebeastNodes[i].transform.position.x;
            }
        }

        return FurthestNodeX;
    }
    #endregion

    #region ASSET METHODS

    //--------PROJECTILES-------
    public void Shoot()
    {
        SoundPlayer.PlaySound(SoundIdentifier.B_Werebeast_Shot);

        // The projectile and its particle effect both start at the Turret position.
        LaunchProjectile(ProjectileObj, Turret.transform.position);

        GameObject PTFX = Instantiate(ProjectilePTFXObj);
        PTFX.transform.position = Turret.transform.position;
    }

    //Misc
    public void LandOnGround()
    {
        Stage.CreateLandDust(Position);
    }

    //--------ACTIONS--------

    //Search for the player. Sometime during the search, run the Leap ability.

    public void RunSearchAndDestroy()
    {
        bool ChangingPhase = CheckForPhaseChange();

        if (!ChangingPhase)
        {
            ActionCounter = 0f;

            // Phase 1 draws a shorter limit, so leaps come sooner.
            if (Phase == 0)
            {
                ActionTimeLimit = UnityEngine.Random.Range(2.8f, 3.65f);
            }
            else
            {
                ActionTimeLimit = UnityEngine.Random.Range(2.2f, 3.1f);
            }

            Actions[(int)WerebeastActionOrder.SEARCH_AND_DESTROY].RunAction();
        }
        else
        {
            ChangePhase();
        }
    }

    public void RunShoot()
    {
        bool ChangingPhase = CheckForPhaseChange();

        if (!ChangingPhase)
        {
            Actions[(int)WerebeastActionOrder.SHOOT].RunAction();
        }
        else
        {
            ChangePhase();
        }
    }

    private void UpdateActions()
    {
        // Distance is measured on x only. If the player stays 1 unit or more away, the counter
        // keeps growing and the leap fires as soon as they come closer.
        float DistToPlayer = GetXDistanceToPlayer();

        if (Actions[(int)WerebeastActionOrder.SEARCH_AND_DESTROY].IsActive)
        {

            ActionCounter += Time.deltaTime;

            //Run the Leap action randomly during search and destroy.
            if (ActionCounter >= ActionTimeLimit && DistToPlayer < 1f)
            {
                // The phase check runs again here, so a boss that lost enough HP during the search
                // changes phase instead of leaping.
                bool ChangingPhase = CheckForPhaseChange();

                if (!ChangingPhase)
                {
                    RunLeapAction();
                }
                else
                {
                    ChangePhase();
                }
            }
        }
    }
    public void RunLeapAction()
    {
        Actions[(int)WerebeastActionOrder.LEAP].RunAction();
    }

    //--------PHASES--------
    private bool CheckForPhaseChange()
    {
        // Only phase 0 can report a change, so it fires once. Example: 860 times 0.6 gives 516, so
        // HP 516 or lower returns true.
        if (Phase == 0)
        {
            float HPDecimal = (float)HP / HPMax;
            if (HPDecimal <= 0.6f)
            {
                return true;
            }
        }

        return false;
    }
    private void ChangePhase()
    {
        Phase = 1;
        // Sets GspMultiplier to 1.5 for the rest of the fight, before the phase-change action
        // runs.
        GspMultiplier = 1.5f;

        Actions[(int)WerebeastActionOrder.PHASE_CHANGE].RunAction();
    }
    #endregion

    #region DEATH

    protected override void RunDeathAction()
    {
        FacePlayer();
        Actions[(int)WerebeastActionOrder.DEATH].RunAction();
        DeactivateColliders();

        base.RunDeathAction();
    }
    #endregion

    //Determines in what order the actions are organized into the Actions List.
    protected enum WerebeastActionOrder
    {
        /// <summary>
        /// Values are positions in Actions and must match the add order in SetupActions.
        /// </summary>
        SPAWN = 0,
        ATTACK = 1,
        SEARCH_AND_DESTROY = 2,
        LEAP = 3,
        SHOOT = 4,
        STAGGER = 5,
        PHASE_CHANGE = 6,
        DEATH = 7
    }
}
