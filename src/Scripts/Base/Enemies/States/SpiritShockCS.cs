/*
 * Like EnemyAttackCS (no directional input, a fixed facing direction, no standard animations),
 * except that the character also cannot be stunned during it.
 */
using UnityEngine;

public class SpiritShockCS : CharacterState {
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
    public override bool CanBeStunned {
        get {
            return false;
        }
    }
}
