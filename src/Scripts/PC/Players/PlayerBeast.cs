/*
 * Defines a playable character with fixed stats (400 HP, 100 MP and its own movement and collision
 * constants), an attack cooldown and a footstep-dust particle effect. Initiate refreshes the
 * health and mana bars, starts the breath sound, adds a sprite trail and spawns the dust object.
 * UpdateNonFixed ticks the cooldown down and moves the dust to the character's position every
 * frame. The action list holds a jump, an attack combo, a grounded knockback and a dying action,
 * with EmptyAL entries filling the other slots. Damage, knockback and death stop the trail or
 * sounds, and death also runs the dying action.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBeast : PlayableCharacter {
    public override int HPMax {
        get { return 400; }
    }
    public override int MPMax {
        get { return 100; }
    }
    public override float GspMax {
        get { return 3.25f; }
    }
    public override float JumpForce {
        get { return 3.7f; }
    }
    public override float TerminalVelocity {
        get { return -3.7f; }
    }
    public override float Acc {
        get { return 9.0f; }
    }
    public override float Dec {
        get {return 17.0f; }
    }
    public override float Grav {
        get { return 10.0f; }
    }
    public override float Air {
        get { return 15.0f; }
    }
    public override float Frc {
        get { return 9.0f; }
    }
    public override float CollisionWidth {
        get { return 0.20f; }
    }
    public override float CollisionUpper {
        get { return 0.37f; }
    }
    public override float CollisionLower {
        get { return 0.0f; }
    }
    public override float CamXSpeedMultiplier {
        get { return 0.22f; }
    }

    /// <summary>
    /// Prefab assigned in the inspector. Initiate instantiates it without a null check, so leaving
    /// it unset makes Initiate fail.
    /// </summary>
    [SerializeField] GameObject FootStepDustObj = null;
    ParticleSystem FootStepDust { get; set; }

    /// <summary>
    /// Seconds left before a grounded attack is accepted. UpdateNonFixed counts it down and
    /// AttackPressed checks it.
    /// </summary>
    public float AttackCD { get; set; }

    public override void Initiate() {
        base.Initiate();
        MaximumAttacksPerJump = 2;
        UpdateHealthBar();
        UpdateManaBar();
        SoundPlayer.PlaySound(SoundIdentifier.PW_Breath);
        CharacterAnimation.SpriteFX.AddSpriteTrail();
        // The dust is a separate instance with no parent, so it does not follow the character by
        // itself; UpdateNonFixed copies Position onto it every frame.
        GameObject dust = Instantiate(FootStepDustObj);
        FootStepDust = dust.GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Slot order matters because entries are looked up by casting PlayerActionOrder values to an
    /// index (ATTACK, DYING). The EmptyAL fillers keep each real action at its expected index.
    /// InitiateActions runs only once the list is complete.
    /// </summary>
    protected override void SetupActions() {
        Actions = new List<ActionLogic>();
        Actions.Add(gameObject.AddComponent<JumpAL>());
        Actions.Add(gameObject.AddComponent<PlayerBeastAttackComboAL>());
        Actions.Add(gameObject.AddComponent<EmptyAL>());
        Actions.Add(gameObject.AddComponent<EmptyAL>());
        Actions.Add(gameObject.AddComponent<EmptyAL>());
        Actions.Add(gameObject.AddComponent<EmptyAL>());
        Actions.Add(gameObject.AddComponent<KnockBackGroundedAL>());
        Actions.Add(gameObject.AddComponent<EmptyAL>());
        Actions.Add(gameObject.AddComponent<PlayerBeastDyingAL>());
        InitiateActions();
    }

    public override void UpdateNonFixed() {
        if (AttackCD > 0) {
            // MoveTowards subtracts the elapsed time and clamps at exactly 0. For example, 0.05
            // with a 0.1 s frame becomes 0, not -0.05. This matters because AttackPressed tests
            // AttackCD == 0.
            AttackCD = Mathf.MoveTowards(AttackCD, 0, Time.deltaTime);
        }
        base.UpdateNonFixed();
        FootStepDust.transform.position = Position;
    }

    public override void AE_SetGsp(float newGSP) {
        // The animation supplies an unsigned speed, and multiplying by FacingDir gives it a
        // direction. For example, 2.0 with FacingDir -1 sets Gsp to -2.0.
        Gsp = CharacterAnimation.FacingDir * newGSP;
    }

    public override void PerformJump() {
        base.PerformJump();
        SoundPlayer.StopSound(SoundIdentifier.PW_Footsteps);
        SoundIdentifier[] leapSound = { SoundIdentifier.PW_Leap_0, SoundIdentifier.PW_Leap_1, SoundIdentifier.PW_Leap_2 };
        // With int arguments, Random.Range excludes the upper bound, so the index is 0, 1 or 2 and
        // always valid for the three-entry array.
        SoundPlayer.PlaySound(leapSound[Random.Range(0,leapSound.Length)]);
        FootStepDust.Stop();
    }

    public override void PlaySoundFootstep() {
        SoundPlayer.PlaySound(SoundIdentifier.PW_Footsteps);
    }

    public override void AttackPressed() {
        // Airborne attacks ignore the cooldown, while grounded attacks need AttackCD to be exactly
        // 0. The condition reduces to !Grounded || AttackCD == 0.
        if (!Grounded || (Grounded && AttackCD == 0)) {
            Actions[(int)PlayerActionOrder.ATTACK].ActionPressed();
        }
    }

    public void StartTrail() {
        Color trailColor = new Color(0.70f, 0.0f, 0.15f, 0.55f);
        Color trailOutlineColor = new Color(0.50f, 0.0f, 0.00f, 0.55f);
        CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1f, 0.2f, trailColor, trailOutlineColor, Vector2.zero);
    }

    public void StopTrail() {
        CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
    }

    public override void AE_CreateFootStepDust() {
        FootStepDust.Play();
    }

    protected override void UpdateAnimatorValues() {
        // Absolute ground speed is used, so the animator receives the same Speed value whichever
        // way the character moves.
        CharacterAnimation.SetAnimatorFloat("Speed", Mathf.Abs(Gsp));
        CharacterAnimation.SetAnimatorFloat("vSpeed", Velocity.y);
    }

    public override void UpdateStandardAnimations() {
        if (Grounded) {
            // The Idle/Run choice follows InputDir, not Gsp, so a grounded character that is still
            // sliding with no input already plays Idle.
            if (InputDir == 0) {
                PlayAnim("Idle");
            } else {
                PlayAnim("Run");
            }
        } else {
            PlayAnim("Jump Blend Tree");
        }
    }

    protected override void TakeDamage() {
        base.TakeDamage();
        // Any damage clears the tracking flag; the check only skips rewriting a flag that is
        // already false.
        if (CurrentGameData.TrackingWolfRunNoDamage) {
            CurrentGameData.TrackingWolfRunNoDamage = false;
        }
        StopTrail();
    }

    protected override void KnockBack(int dir, int damage) {
        base.KnockBack(dir, damage);
        SoundPlayer.PlaySound(SoundIdentifier.PW_Hurt);
        Stage.SoundPlayer.StopSound(SoundIdentifier.PW_Footsteps);
    }

    protected override void Die() {
        SoundPlayer.StopSound(SoundIdentifier.PW_Breath);
        SoundPlayer.StopSound(SoundIdentifier.PW_Footsteps);
        // The breath and footstep sounds are stopped before base.Die runs, and the dying action is
        // started after it.
        base.Die();
        Actions[(int)PlayerActionOrder.DYING].RunAction();
    }
}
