/*
 * Receives animation event callbacks (the AE_ methods plus PlaySoundFootstep) and forwards each
 * one to the PlayableCharacter found on the parent that Initiate was given. Most methods pass
 * their argument through unchanged. AE_MoveForwardSlow is the exception: it supplies a fixed speed
 * instead of taking one. Initiate must run before any event fires, because every forwarder
 * dereferences Player, which stays null until then.
 */
using UnityEngine;

public class PlayerAnimation : CharacterAnimation {
    public void AE_BlockFinished() {
        Player.AE_BlockFinished();
    }

    public void AE_ManaballFinished() {
        Player.AE_ManaballFinished();
    }

    public void AE_PlaySound(int soundValue) {
        Player.AE_PlaySound(soundValue);
    }

    public void AE_DodgeFinished() {
        Player.AE_DodgeFinished();
    }

    public void AE_DecapFinished() {
        Player.AE_DecapFinished();
    }

    // Input buffers for animations that require them (attacks, spells)
    public void AE_EnableAttackInputBuffer() {
        Player.AE_EnableAttackInputBuffer();
    }

    public void AE_EnableBlockInputBuffer() {
        Player.AE_EnableBlockInputBuffer();
    }

    public void AE_EnableDodgeInputBuffer() {
        Player.AE_EnableDodgeInputBuffer();
    }

    public void AE_EnableManaballInputBuffer() {
        Player.AE_EnableManaballInputBuffer();
    }
    public void AE_EnableDecapInputBuffer() {
        Player.AE_EnableDecapInputBuffer();
    }

    public void AE_AttackFinished() {
        Player.AE_AttackFinished();
    }

    public void AE_DodgeMove() {
        Player.AE_DodgeMove();
    }

    public void AE_SetGsp(float newGSP) {
        Player.AE_SetGsp(newGSP);
    }

    public void AE_MoveForward(float speed) {
        Player.AE_MoveForward(speed);
    }
    /// <summary>
    /// Parameterless variant, so an animation event can request slow forward movement without
    /// passing an argument. It sends 0.4 into the same AE_MoveForward path that the float overload
    /// uses.
    /// </summary>
    public void AE_MoveForwardSlow() {
        Player.AE_MoveForward(0.4f);
    }

    public void AE_StopMoveForward() {
        Player.AE_StopMoveForward();
    }

    public void AE_CastManaball() {
        Player.AE_CastManaball();
    }

    public void PlaySoundFootstep() {
        Player.PlaySoundFootstep();
    }

    public void AE_BrutalAttackFinished() {
        Player.AE_BrutalAttackFinished();
    }

    public void AE_BrutalAttackFailed() {
        Player.AE_BrutalAttackFailed();
    }

    public void AE_BrutalAttackOpenWindow() {
        Player.AE_BrutalAttackOpenWindow();
    }

    public void AE_BrutalAttackLaunch() {
        Player.AE_BrutalAttackLaunch();
    }

    public void AE_EnableBrutalAttackInputBuffer() {
        Player.AE_EnableBrutalAttackInputBuffer();
    }

    public void AE_BrutalAttackPointOfNoReturn() {
        Player.AE_BrutalAttackPointOfNoReturn();
    }

    public void AE_BrutalAttackFailFinish() {
        Player.AE_BrutalAttackFailFinish();
    }

    public void AE_CreateFootStepDust() {
        Player.AE_CreateFootStepDust();
    }

    public void AE_AirAttackNearlyFinished() {
        Player.AE_AirAttackNearlyFinished();
    }

    /// <summary>
    /// Set once in Initiate and null before that, so an event that arrives earlier throws a
    /// NullReferenceException.
    /// </summary>
    PlayableCharacter Player { get; set; }

    public override void Initiate(Character parent) {
        base.Initiate(parent);
        // GetComponent returns null if the parent has no PlayableCharacter, and then every
        // forwarder in this class fails when called.
        Player = parent.GetComponent<PlayableCharacter>();
    }
}
