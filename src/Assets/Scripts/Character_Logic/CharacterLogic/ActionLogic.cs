using UnityEngine;

// The base of every action a Character performs. Each action is a component on the character,
// kept in Character.Actions; only one of them is active at a time.
public class ActionLogic : MonoBehaviour {

    #region Properties

    public Character Parent { get; private set; }
    public bool IsActive { get; private set; }
    // True once the running action lets the next pressed action wait for it (Character.BufferAction).
    public bool IsAcceptingInputBuffer { get; set; }
    public WeaponType WeaponType { get; set; }
    public int Dir { protected get; set; }
    protected int AttackCurrent { get; set; }

    // Offensive actions are ended by a cancel and hand the character back to its normal state.
    // A non offensive one (dying) runs on: nothing cancels it.
    protected virtual bool IsOffensive {
        get { return true; }
    }

    #endregion

    public virtual void Initiate(Character parent) {
        Parent = parent;
    }

    // Input asks for the action: it runs now if the character is doing nothing,
    // or waits in the buffer if the running action accepts one.
    public virtual void ActionPressed() {
        Parent.BufferAction(this);
    }

    // Starting an action ends whatever other action the character was doing.
    public virtual void RunAction() {
        foreach (ActionLogic al in Parent.Actions) {
            if (al != this && al.IsActive) {
                al.CancelAction();
            }
        }
        IsActive = true;
        IsAcceptingInputBuffer = false;
    }

    public virtual void CancelAction() {
        if (IsActive && IsOffensive) {
            IsActive = false;
            IsAcceptingInputBuffer = false;
            Parent.SetState(new NormalCS());
        }
    }

    public virtual void GroundFound() {

    }

    public void EnableInputBuffer() {
        IsAcceptingInputBuffer = true;
    }

    // The action came to its end: the character returns to normal and runs the action that was waiting, if any.
    public void FinishAction() {
        if (IsActive) {
            CancelAction();
            Parent.UseBufferedAction();
        }
    }

    // The sword's damage coin strikes with the element of the weapon.
    protected void SetMeleeDamageType(WeaponType weapon) {
        switch (weapon) {
            case WeaponType.SWORD:
                Parent.MeleeDamageCoin.DamageTypeEnum = DamageType.Melee;
                break;
            case WeaponType.FIRE_SWORD:
                Parent.MeleeDamageCoin.DamageTypeEnum = DamageType.Fire;
                break;
            case WeaponType.ICE_AXE:
                Parent.MeleeDamageCoin.DamageTypeEnum = DamageType.Ice;
                break;
        }
    }

    // The attack combo starts again from its first attack.
    public void ResetAttacks() {
        AttackCurrent = 0;
    }
}
