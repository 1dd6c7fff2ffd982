/*
 * Runs a roll-and-bounce attack for a ThornBeast. After the roll-up animation, the beast
 * accelerates in its facing direction until a ray finds a steep wall. It then shakes the camera,
 * reverses at reduced speed, fires a burst of 15 projectiles, and burrows once speed has dropped
 * low. Speed is written into Parent.Gsp, so the character's own movement performs the motion.
 * RoutineRoll, UpdateWallDetection and RoutineFire connect through that speed, the facing
 * direction and the coroutine started on impact. CancelAction stops all three routines and the
 * spin loop sound.
 */
using UnityEngine;
using System.Collections;

public class ThornBeastRollUpAL : ActionLogic {

    #region Constants
    private const string ROUTINE_ROLL = "RoutineRoll";
    private const string ROUTINE_FIRE = "RoutineFire";
    private const string ROUTINE_BEGIN_SPIN_SOUND = "RoutineBeginSpinSound";
    #endregion

    #region Properties
    private ThornBeast ThornBeast { get; set; }
    private GameObject ShootDir { get; set; }
    #endregion

    #region Constructor
    public ThornBeastRollUpAL() {

    }
    #endregion

    #region Methods
    /// <summary>
    /// Initiate this instance.
    /// </summary>
	public override void Initiate(Character parent) {
        base.Initiate(parent);

        ShootDir = new GameObject("Thorn Beast Shoot Dir");
        ShootDir.transform.SetParent(parent.transform);

        ThornBeast = parent.GetComponent<ThornBeast>();
    }


    /// <summary>
    /// Cancels the action
    /// </summary>
    public override void CancelAction() {
        if (IsActive) {
            // Zeroing x input before stopping the routines leaves the beast with no leftover
            // horizontal drive.
            ThornBeast.ReceiveXInput(0.0f);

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

            StartCoroutine (ROUTINE_ROLL);
            // The spin loop fades in 0.45 s after the roll begins.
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
        // rolling is never cleared, so after burrowing in state 3 the loop idles until
        // CancelAction stops it.
        bool rolling = true;
        int rollState = 0;

        float counter = 0;

        float rollSpeedMax = 4f;
        // At 6 units per second squared from rest, gsp reaches the 4-unit cap after about 0.67 s.
        float rollAcc = 6f;

        float gsp = 0f;


        while (rolling) {
            counter += Time.deltaTime;

            if (rollState == 0) {
                
                // Wait for a bit before rolling.
                if (counter >= 0.6f) {
                    rollState++;
                    counter = 0f;
                }
            }
            else if (rollState == 1) {

                // Roll forwards until hitting a wall.
                gsp = Mathf.MoveTowards(gsp, rollSpeedMax * Parent.CharacterAnimation.FacingDir, Time.deltaTime * rollAcc);
                // MoveTowards never overshoots, so gsp approaches 4 times the facing sign and then
                // holds there.
                Parent.Gsp = gsp;

                bool foundWall = UpdateWallDetection (Parent.CharacterAnimation.FacingDir);
                if (foundWall) {
                    Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.225f, 0.45f);

                    Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_AxeSmash);

                    StartCoroutine (ROUTINE_FIRE);
                    // The bounce keeps 65% of the speed in the opposite direction; for example, 4
                    // becomes -2.6.
                    Parent.Gsp = gsp * -0.65f;

                    rollState++;
                    counter = 0f;
                }
            }
            else if (rollState == 2) {

                // Now slow down the rolling.
                if (Mathf.Abs(Parent.Gsp) < 1f) {
                    // This state no longer writes Gsp, so it waits until the magnitude read back
                    // from the character falls under 1.
                    rollState++;

                    // Burrow back in.
                    Parent.PlayAnimForced("End Roll");
                    Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Thornton_Burrow);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Update the wall detections.
    /// </summary>
    private bool UpdateWallDetection(int dir) {
        float detectionRange = 0.095f;

        // The ray reaches 0.095 beyond the collision width, so a wall is found just before
        // contact.
        float colRange = Parent.CollisionWidth + detectionRange;

        bool hitGround = false;

        // The ray starts 0.03 above the character's lower collision offset.
        Vector2 castOrigin = Parent.Position + Vector2.up * (Parent.CollisionLower + 0.03f);


        RaycastHit2D hitData = Physics2D.Raycast(castOrigin, Vector2.right * dir, colRange, Parent.LayerMaskGround);
        if (hitData.collider) {

            // Colliders carrying IsPlatform never count as walls.
            if (!(hitData.collider.GetComponent<IsPlatform>())) {
                // An absolute normal x above 0.7 keeps only surfaces steeper than about 45 degrees
                // (cos 45° is about 0.707), so floors and gentle slopes are ignored.
                if ((hitData.normal.x < -0.7f) || (hitData.normal.x > 0.7f)) {
                    hitGround = true;
                }
            }
        }


        return hitGround;
    }

    /// <summary>
    /// Routine for firing.
    /// </summary>
    IEnumerator RoutineFire() {
        int shotCount = 0;
        // Fifteen shots 0.03 s apart last about 0.45 s, longer at low frame rates.
        int shotLimit = 15;

        while (shotCount < shotLimit) {

            yield return new WaitForSeconds(0.03f);

            // Create and fire a projectile.
            GameObject projectileInst = GameObject.Instantiate (ThornBeast.ProjectileObj);
            Projectile projectile = projectileInst.GetComponent<Projectile>();
            // Each shot flies horizontally from the turret, opposite to the current FacingDir.
            projectile.Launch(new Vector2(-Parent.CharacterAnimation.FacingDir, 0.0f), ThornBeast.Turret.transform.position, Parent.SoundPlayer);

            shotCount++;
        }
    }
    #endregion
}
