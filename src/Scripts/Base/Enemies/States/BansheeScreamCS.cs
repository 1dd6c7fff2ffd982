/*
 * A state that locks the facing direction and turns off standard animations; the rest follows
 * CharacterState.
 */
using UnityEngine;

public class BansheeScreamCS : CharacterState {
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
