/*
 * Magic attack action for WolfGard: if the character is alive, it enters the enemy attack state
 * and forces the "Shoot" animation. CancelAction only calls the base version while the action is
 * active.
 */
using UnityEngine;

public class WolfGardMagicAL : ActionLogic
{
    private WolfGard WolfGard { get; set; }

	public WolfGardMagicAL() 
    {
	}

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        WolfGard = parent.GetComponent<WolfGard>();
    }

    public override void RunAction()
    {
        if (!this.Parent.IsDead)
        {
            base.RunAction();

            this.Parent.SetState(new EnemyAttackCS());
            this.Parent.PlayAnimForced("Shoot");
        }
    }

    public override void CancelAction()
    {
        if (IsActive)
        {
            base.CancelAction();
        }
    }
}
