/*
 * Runs a spinning attack for the ThornBeast component on the same character. RunAction plays the
 * roll animation and starts two coroutines: one fades in the spin loop sound, and one is a timed
 * state machine. That state machine sprays projectiles, pauses, chases the player horizontally,
 * burrows, and then asks the beast to choose its next action. The ShootDir object, created in
 * Initiate, holds the aim angle used by the fire routine. CancelAction stops all three coroutines,
 * zeroes horizontal input and fades the loop out, so it can interrupt the attack at any stage.
 */
using UnityEngine;
using System.Collections;

public class IceBeastWhirlWindAL : ActionLogic {

    #region Constants
    private const string ROUTINE_ROLL = "RoutineRoll";
    private const string ROUTINE_FIRE = "RoutineFire";
    private const string ROUTINE_BEGIN_SPIN_SOUND = "RoutineBeginSpinSound";
    #endregion

    #region Properties
    private ThornBeast IceBeast { get; set; }
    private GameObject ShootDir { get; set; }
    #endregion

    #region Constructor
    public IceBeastWhirlWindAL() {

    }
    #endregion

    #region Methods
    /// <summary>
    /// Initiate this instance.
    /// </summary>
	public override void Initiate(Character parent) {
        base.Initiate(parent);

        // ShootDir is only rotated and read for its up vector. Its rotation is kept between runs,
        // so each attack resumes the spray angle where the last one stopped.
        ShootDir = new GameObject("Thorn Beast Shoot Dir");

        IceBeast = parent.GetComponent<ThornBeast>();
    }


    /// <summary>
    /// Cancels the action
    /// </summary>
    public override void CancelAction() {
        if (IsActive) {
            // Input is zeroed first so the beast does not keep rolling once the chase state is
            // abandoned partway.
            IceBeast.ReceiveXInput(0);

            // Stopping by name works because these coroutines were started with the same string
            // names.
            StopCoroutine (ROUTINE_ROLL);
            StopCoroutine (ROUTINE_FIRE);
            StopCoroutine (ROUTINE_BEGIN_SPIN_SOUND);

            Parent.SoundPlayer.FadeOutSound(SoundIdentifier.B_Thornton_Spin_Loop, 0.25f);

            base.CancelAction ();
        }
    }

    /// <summary>
    /// Runs the action.
    /// </summary>
    public override void RunAction() {
        if (!Parent.IsDead) {
            base.RunAction ();
            Parent.SetState (new AttackAerialCS ());

            Parent.PlayAnimForced ("Start Roll");
            Parent.SoundPlayer.PlaySound (SoundIdentifier.B_Thornton_RollUp);

            float startFlashTime = 0.45f;

            Parent.CharacterAnimation.SpriteFX.StartFlashing (3, FlashColourType.WHITE);
            // The 0.45 value is overwritten here, so the spin loop waits zero seconds before
            // fading in.
            startFlashTime = 0;

            StartCoroutine (ROUTINE_ROLL);
            StartCoroutine (ROUTINE_BEGIN_SPIN_SOUND, startFlashTime);
        }
    }

    /// <summary>
    /// Starts the roll sound.
    /// </summary>
    IEnumerator RoutineBeginSpinSound(float time) {
        yield return new WaitForSeconds (time);

        Parent.SoundPlayer.FadeInSound(SoundIdentifier.B_Thornton_Spin_Loop, 0.2f);
    }

    /// <summary>
    /// Routine for rolling.
    /// </summary>
    IEnumerator RoutineRoll() {
        // rolling is never set false, so after state 5 the loop keeps yielding every frame until
        // CancelAction stops it.
        bool rolling = true;
        int rollState = 0;

        float rollCounter = 0;

        // With these values the sequence runs about 0.35 s idle, 3.5 s firing, 1.0 s pause, 3.5 s
        // chase and 0.55 s burrow, roughly 8.9 s before ChooseNewAction.
        float timeToStartFiring = 0.35f;
        float timeToStopFiring = 3.5f;
        float delayBeforeGivingChase = 1.0f;
        float chaseTime = 3.5f;
        float delayBeforeStartingNextAction = 0.55f;


        while (rolling) {
            rollCounter += Time.deltaTime;

            if (rollState == 0) {
                
                // Wait for a bit before firing.
                if (rollCounter >= timeToStartFiring) {
                    rollState = 1;
                    rollCounter = 0f;

                    StartCoroutine(ROUTINE_FIRE);
                }
            }
            else if (rollState == 1) {

                // Stop firing after a period of time.
                if (rollCounter >= timeToStopFiring) {
                    rollState = 2;
                    rollCounter = 0f;

                    StopCoroutine(ROUTINE_FIRE);
                }
            }
            else if (rollState == 2) {
                
                // Wait for a bit before rolling.
                if (rollCounter >= delayBeforeGivingChase) {
                    rollState = 3;

                    rollCounter = 0f;
                }
            }
            else if (rollState == 3) {
                // Input is re-sent every frame during the chase, so the beast turns as soon as the
                // player crosses its x position.
                UpdateRollAtPlayer ();
                
                // Stop chasing after a period of time.
                if (rollCounter >= chaseTime) {
                    rollState = 4;
                    rollCounter = 0f;

                    // Burrow back in.
                    Parent.PlayAnimForced("End Roll");
                    Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Thornton_Burrow);

                    IceBeast.ReceiveXInput (0.0f);
                }
            }
            else if (rollState == 4) {

                // Wait for a bit before choosing the next action.
                if (rollCounter >= delayBeforeStartingNextAction) {
                    // State 5 has no branch, so ChooseNewAction is called only once.
                    rollState = 5;

                    IceBeast.ChooseNewAction ();
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Routine for firing.
    /// </summary>
    IEnumerator RoutineFire() {
        while (true) {

            // At one shot per 0.03 s, the 3.5 s firing window gives at most about 116 shots, and
            // fewer at low frame rates because each wait ends on a frame boundary.
            yield return new WaitForSeconds(0.03f);

            // Create and fire a projectile.
            GameObject projectileInst = GameObject.Instantiate (IceBeast.ProjectileObj);
            Projectile projectile = projectileInst.GetComponent<Projectile>();
            // Each shot spawns 0.2 units out from the turret along the aim, then the aim steps 35
            // degrees about z. After 72 shots that is 2520 degrees, seven full turns, and the
            // pattern repeats.
            projectile.Launch(ShootDir.transform.up, IceBeast.Turret.transform.position + ShootDir.transform.up * 0.2f, Parent.SoundPlayer);

            // Rotate up.
            ShootDir.transform.Rotate(Vector3.forward * 35.0f);
        }
    }


    /// <summary>
    /// Updates the roll AI.
    /// </summary>
    void UpdateRollAtPlayer() {

        // Face left or right depending on players position.
        if (IceBeast.Position.x < IceBeast.Player.Position.x) {
            // Equal x positions fall to the else branch, so the beast rolls left.
            IceBeast.ReceiveXInput(1);
        }
        else {
            IceBeast.ReceiveXInput(-1);
        }

        IceBeast.FacePlayer ();
    }
    #endregion

}
