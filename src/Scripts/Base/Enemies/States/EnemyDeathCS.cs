/*
 * A dying enemy's state: no directional input, turning, standard animations, horizontal movement,
 * stun or wall detection. Vertical movement and surface detection keep CharacterState's values,
 * unlike SoulVrollCS and BeholderCS.
 */
using UnityEngine;

public class EnemyDeathCS : CharacterState {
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
    public override bool CanMoveX {
        get {
            return false;
        }
    }
    public override bool CanBeStunned {
        get {
            return false;
        }
    }
    public override bool CanDetectWalls {
        get {
            return false;
        }
    }
}
