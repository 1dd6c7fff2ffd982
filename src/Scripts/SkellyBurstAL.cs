/*
 * Runs a timed bone burst for a red skeleton. Initiate caches the build-up particles, blast
 * particles, damage coin and glow under "Character/Burst", hiding the glow and switching the coin
 * off. RunAction plays "Idle" and starts RoutineBlast, a frame-timed state machine with a 2 s
 * build-up, then 0.5 s of blast with the damage coin active and the glow fading in, then the coin
 * off and the glow fading out. After 0.25 s more it cancels itself and calls
 * RedSkellyess.BurstFinished, 2.75 s after the start.
 */
using UnityEngine;
using System.Collections;

public class SkellyBurstAL : ActionLogic
{
    private const string ROUTINE_BLAST = "RoutineBlast";
    
    #region Properties ---------------------------
    
    private RedSkellyess RedSkellyess { get; set; }
    
    private ParticleSystem BuildUp { get; set; }
    
    private GameObject BlastCoin { get; set; }
    
    private ParticleSystem BoneBlast { get; set; }
    
    private GlowControl BlastGlow { get; set; }
    
    #endregion
    
    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        
        this.RedSkellyess = this.Parent.GetComponent<RedSkellyess>();
        
        // The four child objects must exist under "Character/Burst" by these exact names, or
        // Initiate cannot complete.
        Transform childrenTrans = this.transform.Find("Character/Burst");
        this.BuildUp = childrenTrans.transform.Find("Build Up").GetComponent<ParticleSystem>();
        this.BoneBlast = childrenTrans.transform.Find("Bone Blast").GetComponent<ParticleSystem>();
        this.BlastCoin = childrenTrans.transform.Find("Blast Coin").gameObject;
        this.BlastGlow = childrenTrans.transform.Find("Blast Glow").GetComponent<GlowControl>();
        this.BlastGlow.Initiate();
        
        this.BlastGlow.Hide();
        this.BlastCoin.SetActive(false);
    }
    
    public override void RunAction()
    {
        if(!this.Parent.IsDead)
        {
            base.RunAction();
            
            // Set state of character - used for anim/sfx system
            this.Parent.SetState(new SkellyBurstCS());
            
            this.Parent.PlayAnimForced("Idle");
            
            this.StartCoroutine(ROUTINE_BLAST);
        }
    }
    
    public override void CancelAction()
    {
        if(this.IsActive)
        {
            this.StopCoroutine(ROUTINE_BLAST);
            
            // Cancelling mid-blast always switches damage off, and fades the glow only if it is
            // visible.
            this.BlastCoin.SetActive(false);
            
            if(this.BlastGlow.Alpha > 0)
            {
                this.BlastGlow.FadeOut(0.4f);
            }
        }
        
        // base.CancelAction runs whether or not the action is active; only the cleanup above is
        // guarded.
        base.CancelAction();
    }
    
    private IEnumerator RoutineBlast()
    {
        float counter = 0;
        int state = 0;
        
        this.BuildUp.Play();

        this.Parent.SoundPlayer.PlaySound(SoundIdentifier.E_RedSkeleton_Charge);
        
        while(this.IsActive)
        {
            // The counter resets at each state change, so each threshold measures time spent in
            // that state alone.
            counter += Time.deltaTime;
            
            if(state == 0)
            {
                if(counter >= 2)
                {
                    this.BoneBlast.Play();
                    this.BlastCoin.SetActive(true);
                    // The coin is switched on first, then its collider list is activated for this
                    // blast.
                    this.BlastCoin.GetComponent<DamageCoin>().ActivateColliderList();
                    this.BlastGlow.FadeIn(0.1f);

                    this.Parent.SoundPlayer.PlaySound(SoundIdentifier.E_RedSkeleton_Explode);
                    
                    counter = 0;
                    state = 1;
                }
            }
            else if(state == 1)
            {
                if(counter >= 0.5f)
                {
                    this.BlastCoin.SetActive(false);
                    this.BlastGlow.FadeOut(1);
                    
                    counter = 0;
                    state = 2;
                }
            }
            else if(state == 2)
            {
                if(counter >= 0.25f)
                {
                    state = 3;
                    
                    // Cancelling before BurstFinished leaves the action inactive when the owner is
                    // told; state 3 has no branch, so nothing else runs.
                    this.CancelAction();
                    
                    this.RedSkellyess.BurstFinished();
                }
            }
            
            yield return null;
        }
    }
}
