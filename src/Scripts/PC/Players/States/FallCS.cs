/*
 * Falling state: all input, facing changes, weapon changes, bounce pads and wall and surface
 * detection are disabled. Standard animations still play, and movement on both axes keeps the base
 * default of allowed. Because IsAcceptingInputs is false, PlayerControl also clears JumpHeld every
 * frame.
 */
using UnityEngine;

public class FallCS : CharacterState {
    public override bool IsAcceptingDirectionalInput {
        get {
            return false;
        }
    }
    public override bool CanChangeFacingDirection {
        get {
            return false;
        }
    }
    public override bool CanPlayStandardAnimations {
        get {
            return true;
        }
    }
    public override bool IsAcceptingJumpInput {
        get {
            return false;
        }
    }
    public override bool CanChangeWeapon {
        get {
            return false;
        }
    }
    public override bool IsAcceptingInputs {
        get {
            return false;
        }
    }
    public override bool CanUseBouncePad {
        get {
            return false;
        }
    }
    public override bool CanDetectWalls {
        get {
            return false;
        }
    }
    public override bool CanDetectSurfaces {
        get {
            return false;
        }
    }
}
