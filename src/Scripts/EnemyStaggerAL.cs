/*
 * Staggers an enemy for a set time. It plays a start or loop animation, flashes white for 2, sets
 * Staggered and, optionally, pushes the enemy backwards. After StaggerDuration it calls
 * Enemy.StaggerFinished, then cancels itself. Callers set GoStraightIntoStaggerLoop, ForceBack,
 * StaggerAnimStr or the duration before RunAction. Initiate supplies the defaults (ForceBack true,
 * "Stagger Start", 1.7 s), and nothing here resets them after a use.
 */
using UnityEngine;
using System.Collections;

public class EnemyStaggerAL : ActionLogic
{
    private const string ROUTINE_STAGGER = "RoutineStagger";
    private const float StaggerDurationDefault = 1.7f;

    #region Properties ---------------------------
    
    private Enemy Enemy { get; set; }
    
    public bool GoStraightIntoStaggerLoop { get; set; }
    
    public bool ForceBack { get; set; }
    
    private float StaggerDuration { get; set; }
    
    public string StaggerAnimStr { get; set; }
    
    #endregion
    
    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        
        this.ForceBack = true;
        this.StaggerAnimStr = "Stagger Start";
        this.SetStaggerDurationToDefault();
        
        this.Enemy = parent.GetComponent<Enemy>();
    }
        
    public override void RunAction()
    {
        if(!this.Parent.IsDead)
        {
            base.RunAction();
            
            // Set state of character - used for anim/sfx system
            this.Parent.SetState(new EnemyStunCS());
            
            if(!this.GoStraightIntoStaggerLoop)
            {
                this.Parent.PlayAnimForced(this.StaggerAnimStr);
            }
            else
            {
                this.Parent.PlayAnimForced("Stagger Loop");
            }
            
            this.Parent.CharacterAnimation.SpriteFX.StartFlashing(2, FlashColourType.WHITE);
            
            this.Parent.Staggered = true;
            
            if(this.ForceBack)
            {
                // The push is opposite to facing and half the knockback multiplier. Example:
                // facing 1 with multiplier 2 sets Gsp to -1.
                float kbForceX = this.Parent.CharacterAnimation.FacingDir * this.Enemy.KnockbackMultiplier * -0.5f;
                
                this.Parent.Gsp = kbForceX;
            }
            
            this.StartCoroutine(ROUTINE_STAGGER);
        }
    }
    
    private IEnumerator RoutineStagger()
    {
        yield return new WaitForSeconds(this.StaggerDuration);
        
        // The enemy is notified before CancelAction clears Staggered and stops the side shake.
        this.Enemy.StaggerFinished();
        
        this.CancelAction();
    }
    
    public override void CancelAction()
    {
        if(this.IsActive)
        {
            base.CancelAction();
            
            // Cleanup runs only when active, so a second cancel does nothing.
            this.Parent.CharacterAnimation.SpriteFX.Shaker.StopSideShake();
            
            this.StopCoroutine(ROUTINE_STAGGER);
            
            this.Parent.Staggered = false;
        }
    }
    
    public void SetStaggerDurationToDefault()
    {
        this.StaggerDuration = StaggerDurationDefault;
    }
    
    public void SetStaggerDuration(float duration)
    {
        this.StaggerDuration = duration;
    }
}
