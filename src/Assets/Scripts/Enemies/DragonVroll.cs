/*
 * Runs the dragon-form boss fight by choosing between action components and reacting to animation
 * events. BeginBattle starts a flight after a short delay. Animation events then return the boss
 * to IDLE, and UpdateActions picks the next attack each frame from a timer, the fireball count and
 * the player's distance. Fireball, stomp and face-hit counters are shared across calls and are
 * reset each time a flight starts. Big hits to the face can force a collapse, and crossing half HP
 * on a flight or collapse switches to a faster second phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragonVroll : VrollBoss {

    /// <summary>
    /// Names the lightning coroutine, so StopCoroutine can stop the run that StartCoroutine began
    /// under this same string.
    /// </summary>
    private const string ROUTINE_LIGHTNING_BREATH = "RoutineLightningBreath";
    
    /// <summary>
    /// Breaths allowed per grounded stretch, lightning breaths included; reaching it starts a
    /// flight.
    /// </summary>
    private const int FireballLimit = 5;
    private const int StompLimit = 3;
    /// <summary>
    /// X-distance under which an idle boss stomps instead of waiting out its timer.
    /// </summary>
    private const float StompRange = 1.85f;

    [SerializeField]
    private GameObject ProjectileObj;
    [SerializeField]
    private GameObject LightningBreathObj;
    [SerializeField]
    private GameObject LandDustObj;
    public GameObject FieryDeathObj;
    [SerializeField]
    private GameObject LaunchDustObj;
    [SerializeField]
    private GameObject TransformationObj;
    public ParticleSystem LightningBreathChargeUpPTFX;

    public enum DragonVrollActions {

        NONE,
        IDLE,
        STOMP,
        BREATHE_FIRE,
        LIGHTNING_BREATH,
        FLY,
        COLLAPSE,
        DEFEAT

    };

    /// <summary>
    /// Gives each action's index in the Actions list. SetupActions must add components in exactly
    /// this order, or the index lookups run the wrong action.
    /// </summary>
    protected enum DragonVrollActionOrder {

        BREATHE_FIRE,
        LIGHTNING_BREATH,
        STOMP,
        FLY,
        COLLAPSE,
        DEFEAT

    };

    /// <summary>
    /// Used in UpdatePhase: the second phase begins at or below half of this, 750 HP.
    /// </summary>
    public override int HPMax
    {
        get
        {
            return 1500;
        }
    }

    public override float GspMax
    {
        get
        {
            return 1F;
        }
    }

    public override float Acc
    {
        get
        {
            return 13F;
        }
    }

    public override float Dec
    {
        get
        {
            return 15F;
        }
    }

    public override float Air
    {
        get
        {
            return 10F;
        }
    }

    public override float Frc
    {
        get
        {
            return 7.5F;
        }
    }

    public override float CollisionWidth
    {
        get
        {
            return 0.1F;
        }
    }

    public override float CollisionUpper
    {
        get
        {
            return 1F;
        }
    }

    public override float CollisionLower
    {
        get
        {
            return 0F;
        }
    }

    public override float AttackRange
    {
        get
        {
            return 0.85F;
        }
    }

    public override float AttackCooldown
    {
        get
        {
            return 0.5F;
        }
    }

    public override float PlayerTrackingRange
    {
        get
        {
            return 100F;
        }
    }

    public override float ActivationRange
    {
        get
        {
            return 100F;
        }
    }

    public override bool IsRanged
    {
        get
        {
            return true;
        }
    }

    public override float RangeMin
    {
        get
        {
            return 1.5F;
        }
    }

    public override float RangeMax
    {
        get
        {
            return 3.85F;
        }
    }

    public override float KnockbackMultiplier
    {
        get
        {
            return 0F;
        }
    }

    public override SoundIdentifier AttackSound
    {
        get
        {
            return SoundIdentifier.None;
        }
    }

    public override SoundIdentifier DeathSound
    {
        get
        {
            return SoundIdentifier.E_Tyrant_Death;
        }
    }

    public override float MeleeDamageMultiplier
    {
        get
        {
            return 1;
        }
    }

    public override float FireDamageMultiplier
    {
        get
        {
            return 1;
        }
    }

    public override float IceDamageMultiplier
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Seconds spent idle so far; compared with ActionLimit in UpdateActions.
    /// </summary>
    private float ActionCounter
    {
        get;
        set;
    }

    private float ActionLimit
    {
        get;
        set;
    }

    private DragonVrollActions ActionCurrent
    {
        get;
        set;
    }

    private DragonVrollFlyAL FlyAL
    {
        get;
        set;
    }

    private DragonVrollDefeatAL DefeatAL
    {
        get;
        set;
    }

    private DragonVrollLightningBreathAL LightningBreath
    {
        get;
        set;
    }

    /// <summary>
    /// Which FireballCount value is swapped for a lightning breath; rerolled on each flight.
    /// </summary>
    private int LightningBreathInterlude
    {
        get;
        set;
    }

    public int Phase
    {
        get;
        set;
    }

    /// <summary>
    /// Counts breaths of either kind, since AE_SpawnProjectile increments it on both paths.
    /// </summary>
    private int FireballCount
    {
        get;
        set;
    }

    private int StompCount
    {
        get;
        set;
    }

    /// <summary>
    /// Heavy hits counted toward a forced collapse; reset when a flight starts and when a collapse
    /// triggers.
    /// </summary>
    private int NumberOfHitsToTheFace
    {
        get;
        set;
    }

    private int NumberOfHitsToTheFaceLimit
    {
        get;
        set;
    }

    private GameObject HeadCollider
    {
        get;
        set;
    }

    /// <summary>
    /// Puts the boss on the right dragon node, finds the head collider child that the collider
    /// overrides toggle, and keeps it invulnerable until BeginBattle.
    /// </summary>
    public override void Initiate ()
    {

        base.Initiate ();
        NumberOfHitsToTheFaceLimit = 2;
        SetToPosition(Ending.DragonNodeRight.transform.position);
        HeadCollider = CharacterTrans.transform.Find("HeadCollider").gameObject;

        Invulnerable = true;
        FacePlayer ();

    }

    protected override void SetupActions ()
    {

        //Fire Breath
        Actions = new List<ActionLogic> ();
        // Adding in DragonVrollActionOrder order keeps Actions[(int)...] lookups valid; lightning
        // breath, fly and defeat are also kept in properties for direct calls.
        Actions.Add (gameObject.AddComponent <DragonVrollBreatheFireAL> ());
        LightningBreath = gameObject.AddComponent<DragonVrollLightningBreathAL>();
        Actions.Add(LightningBreath);
        //Stomp
        Actions.Add (gameObject.AddComponent <DragonVrollStompAL> ());
        //Fly
        FlyAL = gameObject.AddComponent <DragonVrollFlyAL> ();
        Actions.Add (FlyAL);
        //Collapse
        Actions.Add (gameObject.AddComponent <DragonVrollCollapseAL> ());
        //Defeat
        DefeatAL = gameObject.AddComponent <DragonVrollDefeatAL> ();
        Actions.Add(DefeatAL);

        InitiateActions ();

    }

    /// <summary>
    /// Fades the sprite in with a camera shake and a sound, then spawns the transformation
    /// particles at the boss and stops their emission 2.1 seconds later.
    /// </summary>
    public void Appear()
    {
        CharacterAnimation.SpriteFX.FadeIn(0.8F);
        Stage.Cam.ShakeCamera(0.14f, 1.2F);
        SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Dragon_Transform);
        //Transform FX
        GameObject transFXObj = Instantiate(TransformationObj);
        transFXObj.transform.position = Position;
        ParticleSystem transFX = transFXObj.GetComponent<ParticleSystem>();
        StartCoroutine(RoutineTransformFXVanish(transFX));
    }

    private IEnumerator RoutineTransformFXVanish(ParticleSystem transformFX)
    {
        yield return new WaitForSeconds (2.1F);
        transformFX.Stop();
    }

    /// <summary>
    /// Makes the boss damageable and shows its HP bar. The first move, a flight, comes 0.6 seconds
    /// later.
    /// </summary>
    public void BeginBattle ()
    {

        Stage.StartVrollBattle (1);
        CurrentGameData.VrollFormCurrent = 1;
        SoundPlayer.MusicController.PlayMusic("Abode Of The Dead");
        Invulnerable = false;
        InitiateHPBar ();
        StartCoroutine (RoutineFirstAttackDelay());

    }

    private IEnumerator RoutineFirstAttackDelay ()
    {

        yield return new WaitForSeconds (0.6F);
        RunAction (DragonVrollActions.FLY);

    }

    public override void UpdateNonFixed ()
    {
        
        base.UpdateNonFixed();
        UpdateActions ();

    }

    public override void UpdateStandardAnimations ()
    {

        PlayAnim ("Idle");

    }

    /// <summary>
    /// ActionCurrent is assigned only after the switch, so the DEFEAT case still sees the previous
    /// action when it checks for a collapse.
    /// </summary>
    private void RunAction(DragonVrollActions actionType)
    {

        switch (actionType)
        {
            case DragonVrollActions.IDLE:
            // Entering IDLE restarts the idle timer with the current phase's wait.
            SetActionLimit ();
            break;

            case DragonVrollActions.BREATHE_FIRE: Actions[(int)DragonVrollActionOrder.BREATHE_FIRE].RunAction(); break;

            case DragonVrollActions.LIGHTNING_BREATH: LightningBreath.RunAction (); break;

            case DragonVrollActions.STOMP: Actions [(int)DragonVrollActionOrder.STOMP].RunAction (); break;

            case DragonVrollActions.FLY: 
            FlyAL.RunAction ();
            // A flight starts a fresh grounded stretch. The phase is checked first, and then all
            // three counters reset.
            UpdatePhase ();
            FireballCount = 0;
            StompCount = 0;
            NumberOfHitsToTheFace = 0;
            // Integer Random.Range excludes its maximum, so this is 1 to 4. The first breath after
            // a flight is always fire, and one of the next four is lightning.
            LightningBreathInterlude = Random.Range (1, 5);
            break;

            case DragonVrollActions.COLLAPSE: 
            Actions [(int)DragonVrollActionOrder.COLLAPSE].RunAction (); 
            UpdatePhase ();
            break;

            case DragonVrollActions.DEFEAT:
            // Guards against restarting defeat if death is handled twice. A boss that dies while
            // collapsed must stand up before the defeat plays.
            if (!DefeatAL.IsActive)
            {
                if (ActionCurrent == DragonVrollActions.COLLAPSE)
                {
                    DefeatAL.NeedsToRiseFirst = true;
                }
                DefeatAL.RunAction();
            }
            break;

        }

        ActionCurrent = actionType;
    }

    /// <summary>
    /// Called from the breath animation. Fire breath launches one fireball; any other breath starts
    /// the three-bolt lightning routine. Both count toward FireballLimit.
    /// </summary>
    public override void AE_SpawnProjectile ()
    {

        if (Actions [(int)DragonVrollActionOrder.BREATHE_FIRE].IsActive)
        {
            GameObject projObj = Instantiate (ProjectileObj);

            Vector2 launchPos = Turret.transform.position;
            projObj.transform.position = launchPos;

            float targetX = Player.Position.x;
            float minDistance = 2.1f;

            // Keeps the aim point at least 2.1 units ahead of the boss in the facing direction.
            // For example, facing right at x=5 with the player at x=6, the target becomes x=7.1,
            // so close players don't pull the shot backward.
            if (CharacterAnimation.FacingDir == 1)
            {
                targetX = Mathf.Clamp(targetX, Position.x + minDistance, Mathf.Infinity);
            }
            else
            {
                targetX = Mathf.Clamp(targetX, Mathf.NegativeInfinity, Position.x - minDistance);
            }

            // Aims at a point 0.21 above the boss's own height at the target x, not at the
            // player's height.
            Vector2 targetPos = new Vector2(targetX, Position.y) + Vector2.up * 0.21f;
            Vector2 travelDir = (targetPos - launchPos).normalized;

            Projectile proj = projObj.GetComponent<Projectile> ();
            proj.Launch (travelDir, launchPos, SoundPlayer);

            SoundPlayer.PlaySound (SoundIdentifier.B_Vroll_Dragon_Launch_Fireball);
        }
        else
        {
            StartCoroutine(ROUTINE_LIGHTNING_BREATH);
        }
        
        FireballCount ++;
    }

    /// <summary>
    /// Fires three bolts 0.215 seconds apart and fans their angles in the facing direction. Facing
    /// right (1) gives 200, 223 and 246 degrees; facing left (-1) gives 160, 137 and 114. The
    /// charge-up particles stop after the last bolt.
    /// </summary>
    private IEnumerator RoutineLightningBreath ()
    {
        int boltCurrent = 0;
        int boltTotal = 3;
        float startingAngle = 200f;

        if (CharacterAnimation.FacingDir == -1)
        {
            startingAngle = 160f;
        }

        float angleSpacing = 23f;

        while (boltCurrent < boltTotal)
        {
            GameObject lightningBreathInst = Instantiate(LightningBreathObj);
            lightningBreathInst.transform.position = Turret.transform.position;

            LightningBreath breath = lightningBreathInst.GetComponent<LightningBreath>();

            float angle = startingAngle + boltCurrent * angleSpacing * CharacterAnimation.FacingDir;

            breath.Blast(angle, Stage, Turret.gameObject);

            boltCurrent++;

            yield return new WaitForSeconds(0.215f);
        }

        LightningBreathChargeUpPTFX.Stop();
    }

    /// <summary>
    /// The breath animation's end event. It cancels whichever breath is current and returns to
    /// IDLE, which restarts the timer.
    /// </summary>
    public override void AE_BreathFinished ()
    {

        if (ActionCurrent == DragonVrollActions.BREATHE_FIRE)
        {
            Actions [(int)DragonVrollActionOrder.BREATHE_FIRE].CancelAction ();
            PlayAnim ("Idle");
            RunAction (DragonVrollActions.IDLE);
        }
        else if (ActionCurrent == DragonVrollActions.LIGHTNING_BREATH)
        {
            LightningBreath.CancelAction();
            PlayAnim ("Idle");
            RunAction (DragonVrollActions.IDLE);
        }

    }

    /// <summary>
    /// Called at the end of stomp, collapse, fly and rise animations; any other current action is
    /// ignored.
    /// </summary>
    public override void AE_AttackFinished ()
    {

        switch (ActionCurrent)
        {
            case DragonVrollActions.STOMP:
            Actions [(int)DragonVrollActionOrder.STOMP].CancelAction ();
            // The third stomp in a grounded stretch sends the boss into a flight instead of back
            // to idle.
            StompCount ++;

            if (StompCount < StompLimit)
            {
                PlayAnim ("Idle");
                RunAction (DragonVrollActions.IDLE);
            }
            else
            {
                RunAction (DragonVrollActions.FLY);
            }
            break;

            case DragonVrollActions.COLLAPSE: 
            Actions [(int)DragonVrollActionOrder.COLLAPSE].CancelAction (); 
            PlayAnim ("Idle");
            RunAction (DragonVrollActions.IDLE);
            break;

            case DragonVrollActions.FLY:
            FlyAL.CancelAction ();
            PlayAnim ("Idle");
            RunAction (DragonVrollActions.IDLE);
            break;

            case DragonVrollActions.DEFEAT:
            // During defeat this event marks the end of the rise from a collapse.
            DefeatAL.RiseFinished();
            break;
        }

    }

    /// <summary>
    /// Maps animation event values 0, 1 and 2 to landing, wing flap and launch sounds. Wing flaps
    /// are played with distance from the boss's position, and other values are ignored.
    /// </summary>
    public override void AE_PlaySound (int soundValue)
    {

        switch(soundValue)
        {
            case 0:
            SoundPlayer.PlaySound (SoundIdentifier.B_Vroll_Dragon_Land);
            break;

            case 1:
            SoundPlayer.PlaySoundDistance (SoundIdentifier.B_Vroll_Dragon_FlapWings, Position);
            break;

            case 2:
            SoundPlayer.PlaySound (SoundIdentifier.B_Vroll_Dragon_Launch);
            break;

        }

    }

    public override void AE_StaggerShake ()
    {

        CharacterAnimation.SpriteFX.Shaker.SideShake (0.025F, 15F);

    }

    public override void AE_Fall ()
    {

        SoundPlayer.PlaySound (SoundIdentifier.B_Vroll_Dragon_Heavy_Breath_Loop);
        SoundPlayer.PlaySound (SoundIdentifier.I_Smash_1);
        Stage.Cam.ShakeCamera (0.125f, 0.725F);
        CreateDust(0.8F);
    }

    /// <summary>
    /// One animation event serves both stomp impacts and flight landings. The active action decides
    /// which effects play and whether the fly action is told it has landed.
    /// </summary>
    public override void AE_Stomp ()
    {

        if (Actions[(int)DragonVrollActionOrder.STOMP].IsActive)
        {
            SoundPlayer.PlaySound (SoundIdentifier.I_Smash_1);
            Stage.Cam.ShakeCamera (0.125f, 0.725F);
            CreateDust (1.1F);
        }
        else if (FlyAL.IsActive)
        {
            Stage.Cam.ShakeCamera(0.125f, 0.725F);
            CreateDust(0.35F);
            FlyAL.Landed ();
        }

    }

    public override void AE_Launch ()
    {

        FlyAL.Launch ();
        GameObject dustObj = Instantiate(LaunchDustObj);
        dustObj.transform.position = Position;

        // Tilts the launch dust to match the facing direction. Only the first Euler angle differs
        // between the two sides.
        if (CharacterAnimation.FacingDir == 1)
        {
            dustObj.transform.localEulerAngles =
                new Vector3(285, 270, 90);
        }
        else
        {
            dustObj.transform.localEulerAngles =
                new Vector3(255, 270, 90);
        }
    }

    /// <summary>
    /// Places landing dust dustX units in front of the boss, mirrored by FacingDir.
    /// </summary>
    private void CreateDust (float dustX)
    {

        GameObject dustObj = Instantiate(LandDustObj);
        dustObj.transform.position = Position + Vector2.right * CharacterAnimation.FacingDir * dustX;

    }

    /// <summary>
    /// The second phase cuts the idle wait from 0.7 to 0.25 seconds, so attacks come almost three
    /// times as often.
    /// </summary>
    private void SetActionLimit ()
    {
        
        ActionCounter = 0F;

        if (Phase == 0)
        {
            ActionLimit = 0.7F;
        }
        else
        {
            ActionLimit = 0.25F;
        }

    }

    /// <summary>
    /// Only acts while IDLE. The timer is checked first; a stomp can start only on frames when the
    /// timer has not run out and the player is within StompRange. Example: with
    /// LightningBreathInterlude 3, breaths at counts 0, 1, 2 and 4 are fire, count 3 is lightning,
    /// and at count 5 the boss flies.
    /// </summary>
    private void UpdateActions ()
    {

        if (ActionCurrent == DragonVrollActions.IDLE)
        {
            float distance = GetXDistanceToPlayer();
            
            ActionCounter += Time.deltaTime;
            if (ActionCounter >= ActionLimit)
            {
                ActionCounter = 0F;
                if (FireballCount < FireballLimit)
                {
                    if (FireballCount != LightningBreathInterlude)
                    {
                        RunAction(DragonVrollActions.BREATHE_FIRE);
                    }
                    else
                    {
                        RunAction(DragonVrollActions.LIGHTNING_BREATH);
                    }
                }
                else
                {
                    RunAction (DragonVrollActions.FLY);
                }
            }
            else if (distance < StompRange)
            {
                ActionCounter = 0F;
                RunAction (DragonVrollActions.STOMP);
            }
        }

    }

    /// <summary>
    /// Checked only when a flight or collapse starts, so crossing half HP mid-attack takes effect
    /// at the next one. Phase never goes back to 0.
    /// </summary>
    private void UpdatePhase ()
    {

        if (Phase < 1)
        {
            // The cast to float avoids integer division, which would give 0 for any HP below
            // HPMax.
            float hpFraction = (float)HP / HPMax;

            if (hpFraction <= 0.5F)
            {
                Phase = 1;
                NumberOfHitsToTheFaceLimit = 3;
            }
        }

    }

    /// <summary>
    /// The head collider is toggled with the base colliders, so it turns off when the others do,
    /// for example on death.
    /// </summary>
    public override void ActivateColliders ()
    {

        base.ActivateColliders();
        HeadCollider.SetActive(true);

    }

    public override void DeactivateColliders ()
    {

        base.DeactivateColliders();
        HeadCollider.SetActive(false);

    }

    /// <summary>
    /// Stops a lightning breath that is running or charging so no bolts spawn after death, then
    /// plays the defeat action.
    /// </summary>
    protected override void RunDeathAction ()
    {

        base.RunDeathAction ();
        DeactivateColliders ();
        SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Dragon_Roar);
        Stage.Cam.ShakeCamera (0.115F, 0.5F);
        RunAction (DragonVrollActions.DEFEAT);
        LightningBreathChargeUpPTFX.Stop();
        StopCoroutine(ROUTINE_LIGHTNING_BREATH);
        Stage.VrollDefeated(1);

    }

    /// <summary>
    /// base.AddHP runs first, so HP here already includes the change. Damage arrives as a negative
    /// amount. A single hit of 40 or more counts as a face hit, or 60 or more for magic. Hits
    /// during a collapse, or a killing hit, do not count.
    /// </summary>
    public override void AddHP (int amount)
    {
        
        base.AddHP (amount);

        if (ActionCurrent != DragonVrollActions.COLLAPSE && HP > 0)
        {
            if (amount <= -40f && DamageType != DamageType.Magic || amount <= -60f && DamageType == DamageType.Magic)
            {
                HitInTheFace();
            }
        }

    }

    /// <summary>
    /// Collapse triggers when the count reaches the limit: 2 hits in the first phase, 3 in the
    /// second. Any lightning breath is cut off before the boss collapses.
    /// </summary>
    private void HitInTheFace ()
    {

        NumberOfHitsToTheFace++;

        if (NumberOfHitsToTheFace == NumberOfHitsToTheFaceLimit)
        {
            LightningBreathChargeUpPTFX.Stop();
            StopCoroutine(ROUTINE_LIGHTNING_BREATH);
            RunAction(DragonVrollActions.COLLAPSE);
            // Resets after RunAction, whose phase update may have just raised the limit to 3.
            NumberOfHitsToTheFace = 0;
        }

    }

}
