/*
 * Runs a timed lightning shock for an ancient spirit. Initiate caches the build-up particles,
 * lightning particles and damage coin under "Character/Shock" and switches the coin off. RunAction
 * plays "Idle", starts RoutineShock and plays the charge sound. The routine is a frame-timed state
 * machine: after 1 s of build-up it fires lightning with the coin active for 0.6 s, then turns
 * both off. After 0.15 s more it cancels itself and calls AncientSpirit.ShockFinished, 1.75 s
 * after the start.
 */
using UnityEngine;
using System.Collections;

public class SpiritShockAL : ActionLogic
{
    private const string ROUTINE_SHOCK = "RoutineShock";
    
    #region Properties ---------------------------
    
    private AncientSpirit AncientSpirit { get; set; }
    
    private ParticleSystem BuildUp { get; set; }
    
    private ParticleSystem Lightning { get; set; }
    
    private GameObject DamageCoin { get; set; }
    
    #endregion
    
    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        
        this.AncientSpirit = this.Parent.GetComponent<AncientSpirit>();
        
        // The three child objects must exist under "Character/Shock" by these exact names.
        Transform childrenTrans = this.transform.Find("Character/Shock");
        this.BuildUp = childrenTrans.transform.Find("Build Up").GetComponent<ParticleSystem>();
        this.Lightning = childrenTrans.transform.Find("Lightning").GetComponent<ParticleSystem>();
        this.DamageCoin = childrenTrans.transform.Find("Damage Coin").gameObject;
        
        this.DamageCoin.SetActive(false);
    }
    
    public override void RunAction()
    {
        if(!this.Parent.IsDead)
        {
            base.RunAction();
            
            // Set state of character - used for anim/sfx system
            this.Parent.SetState(new SpiritShockCS());
            
            this.Parent.PlayAnimForced("Idle");
            
            this.StartCoroutine(ROUTINE_SHOCK);
            
            this.Parent.SoundPlayer.PlaySound(SoundIdentifier.E_Ghost_Charge);
        }
    }
    
    public override void CancelAction()
    {
        if(this.IsActive)
        {
            // Cancelling mid-shock stops the lightning and disables damage; base.CancelAction runs
            // only when active.
            this.Lightning.Stop();
            this.StopCoroutine(ROUTINE_SHOCK);
            
            this.DamageCoin.SetActive(false);
            
            base.CancelAction();
        }
    }
    
    private IEnumerator RoutineShock()
    {
        float counter = 0;
        int state = 0;
        
        this.BuildUp.Play();
        
        while(this.IsActive)
        {
            // The counter resets at each state change, so each threshold times only its own state.
            counter += Time.deltaTime;
            
            if(state == 0)
            {
                if(counter >= 1)
                {
                    this.Parent.SoundPlayer.PlaySound(SoundIdentifier.E_Ghost_Shock);
                    
                    this.Lightning.Play();
                    this.DamageCoin.SetActive(true);
                    // The coin is switched on first, then its collider list is activated for this
                    // shock.
                    this.DamageCoin.GetComponent<DamageCoin>().ActivateColliderList();
                    
                    counter = 0;
                    state = 1;
                }
            }
            else if(state == 1)
            {
                if(counter >= 0.6f)
                {
                    this.DamageCoin.SetActive(false);
                    this.Lightning.Stop();
                    
                    counter = 0;
                    state = 2;
                }
            }
            else if(state == 2)
            {
                if(counter >= 0.15f)
                {
                    state = 3;
                    
                    // The action is cancelled before ShockFinished, so the owner sees it inactive;
                    // state 3 has no branch and does nothing further.
                    this.CancelAction();
                    
                    this.AncientSpirit.ShockFinished();
                }
            }
            
            yield return null;
        }
    }
}
