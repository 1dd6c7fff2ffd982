/*
 * A state that switches off every behaviour it overrides: directional input, turning, standard
 * animations, drag, and detecting walls, surfaces and moving platforms. While in it, the character
 * neither steers nor slows by drag, and it detects none of these.
 */
using UnityEngine;

public class BeholderCS : CharacterState {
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
    public override bool IsUsingDrag {
        get {
            return false;
        }
    }
    public override bool CanDetectWalls {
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
