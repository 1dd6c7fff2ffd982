/*
 * Starts an enemy's shoot animation in the attack state with IsAttacking set and input buffering
 * off; cancelling clears IsAttacking.
 */
using UnityEngine;

public class EnemyFireProjectileAL : ActionLogic
{
    public EnemyFireProjectileAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
    }

    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();
            Parent.SetState(new EnemyAttackCS());
            Parent.IsAttacking = true;
            IsAcceptingInputBuffer = false;
            Parent.PlayAnimForced("Shoot");
        }
    }

    public override void CancelAction()
    {
        // There is no IsActive check, so IsAttacking is cleared whenever this is called.
        base.CancelAction();
        Parent.IsAttacking = false;
    }
}
