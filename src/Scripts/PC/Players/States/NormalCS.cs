/*
 * Default state that also enables blocking, attack charge-up and manaball charging, which the base
 * CharacterState leaves off.
 */
using UnityEngine;

public class NormalCS : CharacterState {
    public override bool CanBlock {
        get {
            return true;
        }
    }
    public override bool CanChargeUpAttack {
        get {
            return true;
        }
    }
    public override bool CanChargeManaball {
        get {
            return true;
        }
    }
}
