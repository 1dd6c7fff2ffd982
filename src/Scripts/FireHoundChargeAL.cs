/*
 * Runs a two-step charge attack. RunAction plays the charge-up sound and "Charge" animation and
 * turns to the player. BeginCharge is then called separately and does the dash: it aims and starts
 * the trail, raises contact damage to 3, and pushes Gsp at 2.45 in the facing direction for 0.8 s
 * before restoring damage 1 and stopping the trail. BeginCharge must not run before RunAction's
 * first call, because the coin and trail are cached there. CancelAction restores the same damage
 * and trail state if the charge is cut short.
 */
using UnityEngine;
using System.Collections;

public class FireHoundChargeAL : ActionLogic
{
    private const string ROUTINE_CHARGE = "RoutineCharge";
    
    private const float ChargeSpeed = 2.45f;

    #region Properties ---------------------------
    
    private Enemy Enemy { get; set; }
    
    private DamageCoin CollisionCoin { get; set; }
    
    private ParticleSystem ChargeTrail { get; set; }

    #endregion
    
    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        
        this.Enemy = parent.GetComponent<Enemy>();
    }
    
    public override void RunAction()
    {
        if(!this.Parent.IsDead)
        {
            base.RunAction();
            
            this.Parent.SoundPlayer.PlaySoundDistance(SoundIdentifier.E_ChargeUp, this.Parent.Position);
            
            // The collider's DamageCoin and the "Charge Trail" particle system are looked up on
            // the first run only and reused afterwards.
            if(this.CollisionCoin == null)
            {
                // Cache compoonents once
                this.CollisionCoin = this.Enemy.EnemyCollider.gameObject.GetComponent<DamageCoin>();
                this.ChargeTrail = this.Parent.CharacterTrans.transform.Find("Charge Trail").GetComponent<ParticleSystem>();
            }
            
            // Set state of character - used for anim/sfx system
            this.Parent.SetState(new EnemyAttackCS());
            
            this.Parent.PlayAnim("Charge");
            
            this.Enemy.FacePlayer();
        }
    }
    
    public void BeginCharge()
    {
        // The trail's Y rotation is chosen by facing so that it lines up with the dash direction.
        if(this.Parent.CharacterAnimation.FacingDir == 1)
        {
            this.ChargeTrail.transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else
        {
            this.ChargeTrail.transform.localEulerAngles = new Vector3(0, 90, 0);
        }
        
        this.ChargeTrail.Play();
        
        this.StartCoroutine(ROUTINE_CHARGE);
        
        this.CollisionCoin.DamageAmount = 3;

        this.Parent.SoundPlayer.PlaySoundDistance(SoundIdentifier.B_Vroll_Dragon_Launch_Fireball, this.Parent.Position);
    }
    
    private IEnumerator RoutineCharge()
    {
        float counter = 0;
        
        // Gsp is reapplied every frame for 0.8 s of accumulated frame time, matching the animation
        // length.
        while(counter < 0.8f) // set to anim length
        {
            counter += Time.deltaTime;
            
            this.Parent.Gsp = this.Parent.CharacterAnimation.FacingDir * ChargeSpeed;
            
            yield return null;
        }
        
        // Contact damage returns to 1 once the dash ends, so only the dash itself deals 3.
        this.CollisionCoin.DamageAmount = 1;
        
        this.ChargeTrail.Stop();
    }
    
    public override void CancelAction()
    {
        if(this.IsActive)
        {
            this.ChargeTrail.Stop();
            this.CollisionCoin.DamageAmount = 1;
            this.StopCoroutine(ROUTINE_CHARGE);
            
            base.CancelAction();
        }
    }
}
