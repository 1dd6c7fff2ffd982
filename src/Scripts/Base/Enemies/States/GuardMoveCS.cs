/*
 * A state that only locks the facing direction; everything else follows CharacterState.
 */
using UnityEngine;

public class GuardMoveCS : CharacterState {
    public override bool CanChangeFacingDirection {
        get {
            return false;
        }
    }
}
