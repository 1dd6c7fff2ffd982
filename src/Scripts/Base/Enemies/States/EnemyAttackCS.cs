/*
 * A state for an attacking enemy: it ignores directional input, locks the facing direction and
 * turns off standard animations.
 */
using UnityEngine;

public class EnemyAttackCS : CharacterState {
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
}
