/*
 * Blocks directional and jump input, facing changes and standard animations. Weapon changes and
 * general input acceptance stay on, so PlayerControl still forwards button presses.
 */
using UnityEngine;

public class HeadbangCS : CharacterState {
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
    public override bool CanChangeWeapon {
        get {
            return true;
        }
    }
}
