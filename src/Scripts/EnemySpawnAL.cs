using UnityEngine;

public class EnemySpawnAL : ActionLogic
{
    public override void RunAction()
    {
        base.RunAction();
        
        // Set state of character - used for anim/sfx system
        this.Parent.SetState(new EnemySpawnCS());
        
        // Nothing in this class ends the spawn action; it has no timer or cancel logic.
        this.Parent.PlayAnimForced("Spawn");
    }
}
