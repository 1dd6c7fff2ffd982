/*
 * A leap state: the character takes no directional input, keeps its facing, plays no standard
 * animations and cannot be stunned. It also neither detects surfaces nor attaches to moving
 * platforms, while walls and movement are left to CharacterState.
 */
using UnityEngine;

public class HogreLeapCS : CharacterState {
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
    public override bool CanDetectSurfaces {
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
