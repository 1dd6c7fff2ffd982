/*
 * A state that plays no standard animations and cannot be stunned; of its three overrides, only
 * Bounces is switched on.
 */
using UnityEngine;

public class EggCS : CharacterState {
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
    public override bool Bounces {
        get {
            return true;
        }
    }
}
