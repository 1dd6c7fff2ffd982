/*
 * Drives a two-phase boss whose behavior runs through a list of action components indexed by
 * ThornBeastActionOrder. The spawn action plays first, and the end of the spawn animation calls
 * SpawnFinished, which fills a shuffle bag of AI choices and starts the first one. Each frame
 * UpdatePhase switches to phase 1 at half HP, and UpdateActions forces a fresh choice after 3.8
 * seconds of searching. Animation events return control to search and destroy after attacks and
 * summons. Stagger and roll-up events route into the shared stagger action, and then
 * ChooseNewAction picks again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

//Controls the basic orange bull boss that spawn from MapFos and is also a part of 'The Final Stand'.

public class ThornBeast : Boss
{
    #region EXTERN

    [SerializeField]
    public GameObject ProjectileObj;
    [SerializeField]
    protected GameObject RootAttackObj;

    public override int HPMax
    {
        get { return 680; }
    }

    public override float GspMax
    {
        get { return 0.75f; }
    }

    public override float Acc
    {
        get { return 5f; }
    }

    public override float Dec
    {
        get { return 10f; }
    }

    public override float Air
    {
        get { return 10f; }
    }

    public override float Frc
    {
        get { return 4.5f; }
    }

    public override float CollisionWidth
    {
        get { return 0.19f; }
    }

    public override float CollisionUpper
    {
        get { return 0.835f; }
    }

    public override float CollisionLower
    {
        get { return 0f; }
    }

    public override float AttackRange
    {
        get { return 0.6f; }
    }

    public override float RangedAttackCooldown
    {
        get { return 1.4f; }
    }

    public override float AttackCooldown
    {
        get { return 1.3f; }
    }

    public override float PlayerTrackingRange
    {
        get { return 20f; }
    }

    public override float ActivationRange
    {
        get { return 20f; }
    }

    public virtual bool IsIceBeast
    {
        get { return false; }
    }

    public override float RangeMin
    {
        get { return 1.5f; }
    }

    public override float RangeMax
    {
        get { return 3.85f; }
    }

    public override float KnockbackMultiplier
    {
        get { return 0.9f; }
    }

    public override SoundIdentifier AttackSound
    {
        get { return SoundIdentifier.None; }
    }

    public override SoundIdentifier DeathSound
    {
        get { return SoundIdentifier.E_Tyrant_Death; }
    }

    public override float MeleeDamageMultiplier
    {
        get { return 1f; }
    }

    public override float FireDamageMultiplier
    {
        get { return 2f; }
    }

    public override float IceDamageMultiplier
    {
        get { return 0.75f; }
    }

    public override float MagicDamageMultiplier
    {
        get { return 0.7f; }
    }
    #endregion

    #region INTERN

    /// <summary>
    /// Kept apart from Actions so ChooseNewAction can set its IsRangedOverride flag, which Attack
    /// later reads to pick melee or summon.
    /// </summary>
    private EnemySearchAndDestroyAL SearchAndDestroy { get; set; }
    /// <summary>
    /// Held directly so Stagger and AE_UnRolled can set knockback, loop entry and duration before
    /// running it.
    /// </summary>
    private EnemyStaggerAL StaggerAL { get; set; }
    /// <summary>
    /// Filled by SetupRollUpAL before SetupActions adds it at the ROLL_UP index; a subclass may
    /// supply a different component.
    /// </summary>
    protected ActionLogic RollUpAL { get; set; }

    /// <summary>
    /// Shuffle bag of choices for the current phase: ChooseNewAction removes each pick and refills
    /// the bag when it empties, so in phase 0 attack and summon each run once per pair.
    /// </summary>
    private List<ThornBeastActions> AIActions { get; set; }
    /// <summary>
    /// Seconds spent in search and destroy since the last ChooseNewAction; only UpdateActions
    /// advances it.
    /// </summary>
    private float ActionCounter { get; set; }

    //What phase the Thorn Beast is currently in (0 then 1)
    protected int Phase { get; set; }

    //At which decimal (0.0-1.0) 2nd phase should start.
    protected virtual float HPDecimalToActivate2ndPhase
    {
        // With HPMax 680, the switch happens once HP drops to 340 or below.
        get { return 0.5f; }
    }

    #endregion

    #region ENEMY METHODS

    public override void Initiate()
    {
        base.Initiate();

        // Non-ice beasts start hidden and are shown by the AE_Appear animation event.
        if (!IsIceBeast)
        {
            CharacterAnimation.SpriteFX.IsVisible = false;
        }

        Actions[(int)ThornBeastActionOrder.SPAWN].RunAction();
        CreateSpawnPTFX();
    }

    protected override void SetupActions()
    {
        // Must run first, otherwise RollUpAL would still be null when it is added at the ROLL_UP
        // index.
        SetupRollUpAL();

        // The add order must match ThornBeastActionOrder, since every lookup indexes Actions by
        // that enum.
        Actions = new List<ActionLogic>();
        Actions.Add(gameObject.AddComponent<ThornBeastSpawnAL>());
        Actions.Add(gameObject.AddComponent<EnemyAttackAL>());
        SearchAndDestroy = gameObject.AddComponent<EnemySearchAndDestroyAL>();
        Actions.Add(SearchAndDestroy);
        Actions.Add(gameObject.AddComponent<ThornBeastSummonAL>());
        Actions.Add(RollUpAL);
        StaggerAL = gameObject.AddComponent<EnemyStaggerAL>();
        Actions.Add(StaggerAL);
        Actions.Add(gameObject.AddComponent<ThornBeastDeathAL>());
        InitiateActions();
    }

    //Sets up the roll up AL.  Used to be able to add different ones to ice/lava spirits in the Werebeast battle.
    protected virtual void SetupRollUpAL()
    {
        RollUpAL = gameObject.AddComponent<ThornBeastRollUpAL>();
    }


    #endregion

    #region ANIMATION EVENTS

    public override void AE_PlayAttackSound()
    {
        SoundPlayer.PlaySound(SoundIdentifier.E_BigSwing_1);
    }

    public override void AE_BurrowUpFinished()
    {
        ResetAIActions();
    }

    public override void AE_Appear()
    {
        CharacterAnimation.SpriteFX.IsVisible = true;
    }

    public override void AE_Fall()
    {
        SoundPlayer.PlaySound(SoundIdentifier.B_Thornton_Fall);
    }

    public override void AE_ReadyForFinalBlow()
    {
        // Re-enables the box collider so the finishing hit can land; FinalBlow turns colliders off
        // again.
        GetComponent<BoxCollider2D>().enabled = true;
        ReadyForFinalBlow = true;
        Staggered = true;
    }

    public override void AE_UnRolled()
    {
        // After a roll-up the stagger starts in place, straight into its loop, for 2.6 seconds,
        // unlike Stagger, which pushes back with the default duration.
        StaggerAL.ForceBack = false;
        StaggerAL.GoStraightIntoStaggerLoop = true;
        StaggerAL.SetStaggerDuration(2.6f);
        StaggerAL.RunAction();
    }

    //So that the attack animation interruption blend can look better.
    public override void AE_AttackFinished()
    {
        ActionLogic Action = Actions[(int)ThornBeastActionOrder.ATTACK];
        // ActionCounter is not reset here, so search time keeps building toward the 3.8 second
        // limit across attacks.
        Action.CancelAction();

        Actions[(int)ThornBeastActionOrder.SEARCH_AND_DESTROY].RunAction();
    }

    //So that the summon animation interruption blend can look better.
    public override void AE_SummonFinished()
    {
        ThornBeastSummonAL Action = Actions[(int)ThornBeastActionOrder.SUMMON].GetComponent<ThornBeastSummonAL>();
        Action.CancelAction();

        Actions[(int)ThornBeastActionOrder.SEARCH_AND_DESTROY].RunAction();
    }

    #endregion

    #region ENEMY METHODS

    public override void UpdateNonFixed()
    {
        base.UpdateNonFixed();

        UpdatePhase();
        UpdateActions();
    }

    #endregion

    #region BOSS METHODS

    //Final Blow for this boss.
    protected override void FinalBlow()
    {
        PlayAnimForced("Decapitate");

        SoundPlayer.PlaySound(SoundIdentifier.I_Impact_Squishy);

        Staggered = false;
        DeactivateColliders();
    }

    #endregion

    #region INTERN METHODS

    //--------SPAWNING--------
    //This is called at the end of the spawn animation.
    public void SpawnFinished()
    {
        // The bag must be filled before ChooseNewAction draws from it.
        ResetAIActions();
        ChooseNewAction();
        InitiateHPBar();
    }

    #endregion

    #region ANIMATION EVENTS
    public void ShootProjectile()
    {
    }
    #endregion

    #region INTERN


    //-------ACTIONS-------
    private void ResetAIActions()
    {
        // Rebuilt from scratch, so any unused choices from the previous phase are dropped.
        AIActions = new List<ThornBeastActions>();

        if (Phase == 0)
        {
            AIActions.Add(ThornBeastActions.ATTACK);
            AIActions.Add(ThornBeastActions.SUMMON);
        }
        else
        {
            AIActions.Add(ThornBeastActions.ROLL_UP);
        }
    }

    //Goes down the list of possible actions and runs a random one.  When one is chosen, it is taken off the list.  When the list is empty, re-add the actions to the list.
    public void ChooseNewAction()
    {
        CancelAllActions();

        // The int overload excludes the upper bound, giving an index from 0 to Count-1.
        int RandomIndex = UnityEngine.Random.Range(0, AIActions.Count);

        ActionCounter = 0f;

        // Attack and summon both start search and destroy, and the override flag tells Attack
        // which action to run when it is called; roll-up runs directly.
        switch (AIActions[RandomIndex])
        {
            case ThornBeastActions.ATTACK:
                SearchAndDestroy.IsRangedOverride = false;
                SearchAndDestroy.RunAction();
                break;
            case ThornBeastActions.SUMMON:
                SearchAndDestroy.IsRangedOverride = true;
                SearchAndDestroy.RunAction();
                break;
            case ThornBeastActions.ROLL_UP:
                Actions[(int)ThornBeastActionOrder.ROLL_UP].RunAction();
                break;
        }

        // Example in phase 0: picking SUMMON leaves [ATTACK], so the next pick must be ATTACK,
        // after which the bag empties and is refilled with both.
        AIActions.RemoveAt(RandomIndex);
        if (AIActions.Count == 0)
        {
            ResetAIActions();
        }
    }

    #endregion

    #region BOSS METHODS

    //When stunned, stop where the Boss is at
    public override void Stagger()
    {
        StaggerAL.ForceBack = true;
        StaggerAL.GoStraightIntoStaggerLoop = false;
        StaggerAL.SetStaggerDurationToDefault();
        Actions[(int)ThornBeastActionOrder.STAGGER].RunAction();
    }

    //Bosses don't do a stagger reaction
    protected override void ReactionToCriticalHit()
    {

    }

    //Called whenever Stagger Action is done being triggered.
    public override void StaggerFinished()
    {
        // Both phases end by choosing a new action; phase 1 first turns toward the player.
        if (Phase == 0)
        {
            ChooseNewAction();
        }
        else
        {
            FacePlayer();

            ChooseNewAction();
        }
    }

    public override void Attack()
    {
        // Reads the flag set in ChooseNewAction: false runs the melee action, true runs the summon
        // action.
        if (!SearchAndDestroy.IsRangedOverride)
        {
            Actions[(int)ThornBeastActionOrder.ATTACK].RunAction();
        }
        else
        {
            Actions[(int)ThornBeastActionOrder.SUMMON].RunAction();
        }
    }

    //Update what phase this Boss is on.
    private void UpdatePhase()
    {
        if (Phase == 0)
        {
            // Example: HP 340 of 680 gives 0.5, which meets the threshold and enters phase 1; the
            // check stops once Phase is 1.
            float HPDecimal = (float)HP / HPMax;

            if (HPDecimal <= HPDecimalToActivate2ndPhase)
            {
                Phase = 1;
                // The refilled bag holds only ROLL_UP. If the boss is searching it switches at
                // once; otherwise the next ChooseNewAction draws it.
                ResetAIActions();

                if (Actions[(int)ThornBeastActionOrder.SEARCH_AND_DESTROY].IsActive)
                {
                    ChooseNewAction();
                }
            }
        }
    }

    //Update any actions (cooldowns or timers.)
    private void UpdateActions()
    {
        if (Actions[(int)ThornBeastActionOrder.SEARCH_AND_DESTROY].IsActive)
        {
            ActionCounter += Time.deltaTime;

            // Example: after 3.8 seconds of searching with no other choice, ChooseNewAction resets
            // the counter and draws again.
            if (ActionCounter >= 3.8f)
            {
                ChooseNewAction();
            }
        }
    }
    public override void AE_SpawnProjectile()
    {
        GameObject Obj = Instantiate(RootAttackObj);
        // Places the root attack at the player's x and 1.415 units above the boss's own y.
        Obj.transform.position = new Vector3(Player.Position.x, Position.y + 1.415f, 0f);
    }
    #endregion

    //--------DEATH--------
    protected override void RunDeathAction()
    {
        FacePlayer();

        // Only non-ice beasts play this death sound; the death action and collider shutdown run
        // for both.
        if (!IsIceBeast)
        {
            SoundPlayer.PlaySound(SoundIdentifier.B_Thornton_Death);
        }

        Actions[(int)ThornBeastActionOrder.DEATH].RunAction();

        DeactivateColliders();
        base.RunDeathAction();
    }

    //Determines in what order the actions are organized into the Actions List.
    protected enum ThornBeastActionOrder
    {
        /// <summary>
        /// Values are positions in Actions and must match the add order in SetupActions.
        /// </summary>
        SPAWN = 0,
        ATTACK = 1,
        SEARCH_AND_DESTROY = 2,
        SUMMON = 3,
        ROLL_UP = 4,
        STAGGER = 5,
        DEATH = 6
    }

    private enum ThornBeastActions
    {
        /// <summary>
        /// Choices held in the AI bag, separate from the action indices above.
        /// </summary>
        ATTACK,
        SUMMON,
        ROLL_UP
    }
}
