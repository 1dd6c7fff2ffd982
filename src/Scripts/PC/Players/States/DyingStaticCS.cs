/*
 * Dying state that switches off nearly everything. It accepts no input of any kind, allows no
 * movement on either axis, and permits no facing changes, weapon changes or standard animations.
 * It also disables walls, surfaces, bounce pads and moving-platform connection. Drag and stuns
 * keep the base default of on, and blocking stays off. Because IsAcceptingInputs is false,
 * PlayerControl forwards nothing while this state is active.
 */
using UnityEngine;

public class DyingStaticCS : CharacterState {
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
            return false;
        }
    }
    public override bool IsAcceptingJumpInput {
        get {
            return false;
        }
    }
    public override bool CanMoveX {
        get {
            return false;
        }
    }
    public override bool CanMoveY {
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
    public override bool CanConnectToMovingPlatform {
        get {
            return false;
        }
    }
}
