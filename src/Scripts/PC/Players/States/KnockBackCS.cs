/*
 * Knockback state: directional and jump input, facing changes, standard animations, weapon changes
 * and bounce pads are disabled, and drag is turned off. IsAcceptingInputs keeps the base value
 * true, so PlayerControl still reads input and passes it to the character.
 */
using UnityEngine;

public class KnockBackCS : CharacterState {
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
    public override bool IsUsingDrag {
        get {
            return false;
        }
    }
    public override bool CanChangeWeapon {
        get {
            return false;
        }
    }
    public override bool CanUseBouncePad {
        get {
            return false;
        }
    }
}
