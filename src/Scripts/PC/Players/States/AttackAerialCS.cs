/*
 * Character state for an aerial attack: it keeps directional and jump input but locks facing,
 * standard animations and weapon changes, and is the only state here accepting directional input.
 */
using UnityEngine;

public class AttackAerialCS : CharacterState {
    public override bool IsAcceptingDirectionalInput {
        get {
            return true;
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
            return true;
        }
    }
    public override bool CanChangeWeapon {
        get {
            return false;
        }
    }
}
