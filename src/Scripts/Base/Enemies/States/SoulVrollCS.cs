/*
 * A state that blocks movement on both axes, directional input, turning, stun and attaching to
 * moving platforms. Unlike most of the enemy states here, it leaves standard animations to
 * CharacterState.
 */
using UnityEngine;

public class SoulVrollCS : CharacterState {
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
    public override bool CanBeStunned {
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
