/*
 * Starts Dragon Vroll's fire breath when the dragon is alive. It puts the dragon in the enemy
 * attack state and plays "Breathe". No CancelAction override is present here.
 */
using UnityEngine;

public class DragonVrollBreatheFireAL : ActionLogic
{
    private DragonVroll DragonVroll { get; set; }




    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        DragonVroll = parent.GetComponent<DragonVroll>();
    }




    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();

            Parent.SetState(new EnemyAttackCS());
            Parent.PlayAnim("Breathe");
        }
    }

}
