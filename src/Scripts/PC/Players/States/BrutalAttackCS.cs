/*
 * Brutal attack state: directional input, standard animations and weapon switching are blocked,
 * while facing changes, jump input and attack charge-up stay allowed. Every other flag keeps the
 * CharacterState default.
 */
using UnityEngine;

public class BrutalAttackCS : CharacterState {
    public override bool IsAcceptingDirectionalInput {
        get {
            return false;
        }
    }
    public override bool CanChangeFacingDirection {
        get {
            return true;
        }
    }
    public override bool CanPlayStandardAnimations {
        get {
            return false;
        }
    }
    public override bool IsAcceptingJumpInput {
        get {
            return true;
        }
    }
    public override bool CanChangeWeapon {
        get {
            return false;
        }
    }
    public override bool CanChargeUpAttack {
        get {
            return true;
        }
    }
}
