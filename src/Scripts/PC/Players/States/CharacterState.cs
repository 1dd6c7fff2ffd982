/*
 * Base set of flags describing what a character may do in its current state. Every property is
 * virtual, and subclasses override only the ones that differ. By default, movement, input,
 * jumping, facing and weapon changes, drag, wall and surface detection, bounce pads, stuns and
 * moving platforms are all allowed. Blocking, bouncing, attack charge-up and manaball charging
 * default to off. PlayerControl reads IsAcceptingInputs to decide whether any input reaches the
 * character.
 */
using UnityEngine;

public class CharacterState {
    public virtual bool IsAcceptingDirectionalInput {
        get {
            return true;
        }
    }
    public virtual bool CanChangeFacingDirection {
        get {
            return true;
        }
    }
    public virtual bool CanPlayStandardAnimations {
        get {
            return true;
        }
    }
    public virtual bool IsAcceptingJumpInput {
        get {
            return true;
        }
    }
    public virtual bool CanMoveX {
        get {
            return true;
        }
    }
    public virtual bool CanMoveY {
        get {
            return true;
        }
    }
    public virtual bool IsUsingDrag {
        get {
            return true;
        }
    }
    public virtual bool CanChangeWeapon {
        get {
            return true;
        }
    }
    public virtual bool IsAcceptingInputs {
        get {
            return true;
        }
    }
    public virtual bool CanUseBouncePad {
        get {
            return true;
        }
    }
    public virtual bool CanBeStunned {
        get {
            return true;
        }
    }
    /// <summary>
    /// Both multipliers default to 1.0, so a state that does not override them leaves the scaled
    /// values unchanged.
    /// </summary>
    public virtual float FrcMultiplier {
        get {
            return 1.0f;
        }
    }
    public virtual float KnockbackMultiplier {
        get { return 1.0f; }
    }
    public virtual bool Bounces {
        get {
            return false;
        }
    }
    public virtual bool CanDetectWalls {
        get {
            return true;
        }
    }
    public virtual bool CanDetectSurfaces {
        get {
            return true;
        }
    }
    public virtual bool CanBlock {
        get {
            return false;
        }
    }
    public virtual bool CanConnectToMovingPlatform {
        get {
            return true;
        }
    }
    public virtual bool CanChargeUpAttack {
        get {
            return false;
        }
    }
    public virtual bool CanChargeManaball {
        get {
            return false;
        }
    }
}
