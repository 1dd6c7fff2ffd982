/*
 * Burrow attack for the lake horror tyrant. RunAction plays the burrow animation, dust and camera
 * shake, and switches off the colliders and glint. BurrowFinished hides the sprite and starts a
 * chain of coroutines: wait 1.7 to 2.5 seconds, choose where to emerge and show a pre-burst
 * effect, then launch upward. During the launch the colliders return and contact damage is 3 until
 * landing, then 1. After 0.45 seconds on the ground, control passes to RunSearchAndDestroy.
 * CancelAction stops all three coroutines and restores the damage and vulnerability.
 */
using UnityEngine;
using System.Collections;

public class TyrantBurrowAL : ActionLogic
{
    private LakeHorrorTyrant HorrorTyrant { get; set; }
    private DamageCoin CollisionCoin { get; set; }
    /// <summary>
    /// The coroutines are started and stopped by string, so each constant must match its method
    /// name exactly, or StopCoroutine in CancelAction will not stop that routine.
    /// </summary>
    private const string ROUTINE_BURROW_BURST = "RoutineBurrowBurst";
    private const string ROUTINE_BURROW_WAIT = "RoutineBurrowWait";
    private const string ROUTINE_READY_TO_EMERGE = "RoutineReadyToEmerge";

    public TyrantBurrowAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        HorrorTyrant = parent.GetComponent<LakeHorrorTyrant>();
    }

    public override void RunAction()
    {
        if (!this.Parent.IsDead)
        {
            base.RunAction();
            this.Parent.SetState(new EnemyAttackCS());

            // The damage component is looked up once and cached for the burst and the cancel path.
            if (CollisionCoin == null)
            {
                CollisionCoin = HorrorTyrant.EnemyCollider.gameObject.GetComponent<DamageCoin>();
            }

            Parent.SoundPlayer.PlaySound(SoundIdentifier.E_Tyrant_Burrow);
            this.Parent.PlayAnim("Burrow");

            GameObject ptfxInst = Object.Instantiate(HorrorTyrant.BurrowPTFX);
            ptfxInst.transform.position = this.Parent.Position;

            Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.06f, 0.6f);
            HorrorTyrant.DeactivateColliders();
            HorrorTyrant.DisableGlint();
        }
    }

    public void BurrowFinished()
    {
        this.Parent.CharacterAnimation.SpriteFX.IsVisible = false;
        this.Parent.CharacterAnimation.PlayAnim("Idle");
        StartCoroutine(ROUTINE_BURROW_WAIT);
    }

    private IEnumerator RoutineBurrowWait()
    {
        float burrowTime = Random.Range(1.7f, 2.5f);
        yield return new WaitForSeconds(burrowTime);
        StartCoroutine(ROUTINE_READY_TO_EMERGE);
    }

    private IEnumerator RoutineReadyToEmerge()
    {
        Vector2 emergePosition = GetEmergePosition();

        GameObject ptfxInst = Object.Instantiate(HorrorTyrant.PreBurstPTFX);
        ptfxInst.transform.position = emergePosition;

        this.Parent.CharacterAnimation.PlayAnim("Spin");
        this.Parent.SetState(new TyrantBurrowCS());
        // The tyrant waits 0.65 units below the emerge point; the burst effect is later placed
        // 0.65 units above it, which puts it back at the emerge point.
        this.Parent.SetToPosition(emergePosition - (Vector2.up * 0.65f));
        yield return new WaitForSeconds(0.65f);
        StartCoroutine(ROUTINE_BURROW_BURST);
    }

    private IEnumerator RoutineBurrowBurst()
    {
        this.Parent.SoundPlayer.PlaySound(SoundIdentifier.I_Explosion);
        this.Parent.SoundPlayer.PlaySound(SoundIdentifier.I_Smash_2);
        HorrorTyrant.EnableGlint();
        HorrorTyrant.FacePlayer();
        HorrorTyrant.ActivateColliders();
        CollisionCoin.DamageAmount = 3f;
        HorrorTyrant.CharacterAnimation.SpriteFX.FadeIn(0.15f);
        this.Parent.CharacterAnimation.SpriteFX.IsVisible = true;
        Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.14f, 0.5f);

        this.Parent.DisconnectFromGround();
        // Ground contact is dropped before the upward launch; state 1 below waits for Grounded to
        // become true again.
        this.Parent.Velocity = new Vector2(0, this.Parent.JumpForce);
        GameObject ptfxInst = Object.Instantiate(HorrorTyrant.BurstPFTX);
        ptfxInst.transform.position = this.Parent.Position + (Vector2.up * 0.65f);

        // 0 - Rising
        // 1 - Falling
        // 2 - On the ground
        // 3 - Resetting
        int state = 0;
        float counter = 0f;

        // Checked once per frame. State 0 ends when vertical velocity turns negative at the apex,
        // which restores the normal state and vulnerability. State 1 ends on landing, with dust
        // and damage set back to 1. State 2 counts 0.45 seconds, and state 3 leaves the loop.
        while (state < 3)
        {
            if (state == 0)
            {
                if (this.Parent.Velocity.y < 0)
                {
                    this.Parent.SetState(new NormalCS());
                    this.Parent.Invulnerable = false;
                    state = 1;
                }
            }
            else if (state == 1)
            {
                if (this.Parent.Grounded)
                {
                    state = 2;
                    this.Parent.Stage.CreateLandDust(this.Parent.Position);
                    CollisionCoin.DamageAmount = 1f;
                }
            }
            else if (state == 2)
            {
                // This counts frame time, so at 60 frames per second the 0.45 seconds take about
                // 27 frames.
                counter += Time.deltaTime;
                if (counter >= 0.45f)
                {
                    state = 3;
                }
            }

            yield return null;
        }

        HorrorTyrant.RunSearchAndDestroy();
    }

    private Vector2 GetEmergePosition()
    {
        // The tyrant aims at the player only if it is grounded itself and the player is alive and
        // not on a platform. The ray starts 0.1 above the player and reaches 1 unit down on the
        // ground layers. In every other case it emerges where it already is.
        if (Parent.Grounded && HorrorTyrant.Player.ConnectedPlatform == null && !HorrorTyrant.Player.IsDead)
        {
            Vector2 rayOrigin = HorrorTyrant.Player.Position + Vector2.up * 0.1f;
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, -Vector2.up, 1f, HorrorTyrant.LayerMaskGround);
            if (hit.collider)
            {
                return hit.point;
            }
        }

        return Parent.Position;
    }

    /// <summary>
    /// Damage and vulnerability are reset here because a cancel in the middle of the burst would
    /// otherwise leave damage at 3.
    /// </summary>
    public override void CancelAction()
    {
        if (IsActive)
        {
            Parent.Invulnerable = false;
            CollisionCoin.DamageAmount = 1f;
            StopCoroutine(ROUTINE_BURROW_BURST);
            StopCoroutine(ROUTINE_BURROW_WAIT);
            StopCoroutine(ROUTINE_READY_TO_EMERGE);
            base.CancelAction();
        }
    }
}
