/*
 * Defines a guard that starts hidden and intangible until Appear shows it, and that only moves
 * once StartBattle runs its movement action, because its standard AI setup is left empty. Phase
 * changes from outside pass straight to that movement action through SetPhase. Its ground-shake
 * animation event shakes the camera and launches QuakeObj from the turret position. Zero damage
 * multipliers for all four damage types, an infinite stun threshold and an empty Stagger keep hits
 * from hurting or interrupting it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Manages the altar puzzle guard in The Captured World that is similar to Aku in version 0.014/demo0.
//This boss doesn't die or anything, it is just there to move times out and hurt you.


public class VrollGuard : Enemy
{
    #region EXTERN

    [SerializeField]
    private GameObject QuakeObj;
    public GameObject BonesExplodeObj;

    public override int HPMax
    {
        get { return 99999; }
    }

    public override float GspMax
    {
        get { return 0.65f; }
    }

    public override float Acc
    {
        get { return 10f; }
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
        get { return 6f; }
    }

    public override float CollisionWidth
    {
        get { return 0.35f; }
    }

    public override float CollisionUpper
    {
        get { return 1f; }
    }

    public override float CollisionLower
    {
        get { return 0f; }
    }

    public override float AttackRange
    {
        get { return 0.9f; }
    }

    public override float AttackCooldown
    {
        get { return 2.25f; }
    }

    public override float PlayerTrackingRange
    {
        get { return 25f; }
    }

    public override float ActivationRange
    {
        get { return 25f; }
    }

    protected override bool Decapable
    {
        get { return false; }
    }

    protected override bool HasSpawnAnimation
    {
        get { return false; }
    }

    protected override float StunDuration
    {
        get { return 0f; }
    }

    public override float KnockbackMultiplier
    {
        get { return 0.4f; }
    }

    protected override float StunThreshold
    {
        get { return float.PositiveInfinity; }
    }


    public override bool IsRanged
    {
        get { return true; }
    }

    public override SoundIdentifier AttackSound
    {
        get { return SoundIdentifier.E_BigSwing_1; }
    }

    public override SoundIdentifier DeathSound
    {
        get { return SoundIdentifier.E_RedSkeleton_Death; }
    }

    public override float MeleeDamageMultiplier
    {
        get { return 0f; }
    }

    public override float FireDamageMultiplier
    {
        get { return 0f; }
    }

    public override float IceDamageMultiplier
    {
        get { return 0f; }
    }

    public override float MagicDamageMultiplier
    {
        get { return 0f; }
    }

    public override ImpactType ImpactType
    {
        get { return ImpactType.FAIL; }
    }

    #endregion

    #region INTERN

    private Light Light { get; set; }

    public bool BackingOff { get; set; }

    #endregion

    #region ENEMY METHODS
    //--------ON HIT--------
    public override void Stagger()
    {
        //Staggers do not effect him at all.
    }
    #endregion

    #region BASICS

    public override void Initiate()
    {
        base.Initiate();
        // The Light child is looked up by name under CharacterTrans, so Initiate must run before
        // Appear, which switches it on.
        Light = CharacterTrans.transform.Find("Light").GetComponent<Light>();

        CharacterAnimation.SpriteFX.IsVisible = false;
        Light.gameObject.SetActive(false);
        // Starting hidden, unlit and without colliders keeps the guard out of play until Appear
        // reverses all three.
        DeactivateColliders();
    }

    protected override void SetupActions()
    {
        // StartBattle, SetPhase and RunDeathAction reach actions by index, so this order puts
        // movement at 2 and death at 4; inserting or reordering entries here would send those
        // calls to the wrong action.
        Actions = new List<ActionLogic>();
        Actions.Add(gameObject.AddComponent<EnemySpawnAL>());
        Actions.Add(gameObject.AddComponent<EnemyAttackAL>());
        Actions.Add(gameObject.AddComponent<GuardMovementAL>());
        Actions.Add(gameObject.AddComponent<EnemyStunAL>());
        Actions.Add(gameObject.AddComponent<GuardDeathAL>());
        InitiateActions();
    }

    //AI runs differently for the Vroll guard
    protected override void InitiateAI()
    {
    }
    #endregion

    #region ANIM

    //--------ANIMATIONS--------

    public override void UpdateStandardAnimations()
    {
        // No input direction means standing still; otherwise BackingOff chooses between the
        // backing-off clip and the normal walk clip.
        if (InputDir == 0)
        {
            PlayAnim("Idle");
        }
        else if (!BackingOff)
        {
            PlayAnim("Walk");
        }
        else
        {
            PlayAnim("Back Off");
        }
    }

    #endregion

    #region ANIMATION EVENTS
    public override void AE_PlayFootstepSound()
    {
        SoundPlayer.PlaySoundDistance(SoundIdentifier.B_VrollGuard_Footstep, Position);
    }

    #endregion

    #region ASSET METHODS

    //Called by Stage, doesn't get called when it is spawned through KidFlashBattle, GetConditions.
    public void Appear()
    {
        CharacterAnimation.SpriteFX.IsVisible = true;
        // The sprite is made visible first, then faded in over 0.4 seconds.
        CharacterAnimation.SpriteFX.FadeIn(0.4f);

        Light.gameObject.SetActive(true);
        ActivateColliders();

        CreateSpawnPTFX();

        SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_1);

        // These are the same shake values as AE_ShakeCam, so the arrival and each ground shake
        // feel alike.
        Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.125f, 0.65f);
    }

    //Starts the guard's movement when the battle begins.
    public void StartBattle()
    {
        Actions[2].RunAction();
    }

    //Passes the battle phase on to the guard's movement.
    public void SetPhase(int phase)
    {
        // The list holds the base ActionLogic type, so GetComponent fetches the GuardMovementAL on
        // the same GameObject to reach SetPhase.
        Actions[2].GetComponent<GuardMovementAL>().SetPhase(phase);
    }

    #endregion

    #region ANIMATION EVENTS
    //Shakes the camera
    public override void AE_ShakeCam()
    {
        Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.125f, 0.65f);
        SoundPlayer.PlaySound(SoundIdentifier.I_Explosion);

        // The quake projectile spawns at the turret's position, not at the guard's own Position.
        LaunchProjectile(QuakeObj, Turret.transform.position);
    }
    #endregion

    #region DEATH

    protected override void Die()
    {
        base.Die();
        SoundPlayer.PlaySound(SoundIdentifier.E_HellHound_Burn);
    }

    protected override void RunDeathAction()
    {
        DeactivateColliders();
        // Colliders are switched off before GuardDeathAL (index 4) runs, so the guard stops taking
        // hits while its death plays out.
        Actions[4].RunAction();
    }

    #endregion
}
