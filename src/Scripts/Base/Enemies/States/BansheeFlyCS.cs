/*
 * A state that only locks the facing direction; everything else comes from CharacterState.
 */
using UnityEngine;

public class BansheeFlyCS : CharacterState {
    public override bool CanChangeFacingDirection {
        get {
            return false;
        }
    }
}
