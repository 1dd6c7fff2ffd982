/*
 * Plays the knockback animation for a stunned enemy and, only when StunDuration is above 0, calls
 * Enemy.AE_StunFinished after that many seconds. The routine does not cancel the action itself, so
 * ending the stun is left to that call or to another CancelAction; with a duration of 0 nothing
 * here ends it.
 */
using UnityEngine;
using System.Collections;

public class EnemyStunAL : ActionLogic
{
    private const string ROUTINE_STUN = "RoutineStun";
    
    public float StunDuration { get; set; }
    
    private Enemy Enemy { get; set; }
    
    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        this.Enemy = this.Parent.GetComponent<Enemy>();
    }
    
    public override void RunAction()
    {
        if(!this.Parent.IsDead)
        {
            base.RunAction();
            
            // Set state of character - used for anim/sfx system
            this.Parent.SetState(new EnemyStunCS());
            
            this.Parent.PlayAnimForced("Knockback");
            
            if(this.StunDuration > 0)
            {
                this.StartCoroutine(ROUTINE_STUN);
            }
        }
    }
    
    public override void CancelAction()
    {
        if(this.IsActive)
        {
            this.StopCoroutine(ROUTINE_STUN);
            
            base.CancelAction();
        }
    }
    
    private IEnumerator RoutineStun()
    {
        yield return new WaitForSeconds(this.StunDuration);
        
        this.Enemy.AE_StunFinished();
    }
}
