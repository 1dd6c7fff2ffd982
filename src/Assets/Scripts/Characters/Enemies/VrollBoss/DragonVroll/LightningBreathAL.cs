/*
 * Starts the dragon Vroll's lightning breath unless it is dead. It roars, enters the enemy attack
 * state, plays "Lightning Breath" and starts the charge-up particles.
 */
using UnityEngine;

public class DragonVrollLightningBreathAL : ActionLogic
{
    private DragonVroll DragonVroll { get; set; }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        DragonVroll = parent.GetComponent<DragonVroll>();
    }

    public override void RunAction()
    {
        if(Parent.IsDead == false)
        {
            base.RunAction();

            Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Dragon_Roar);

            Parent.SetState(new EnemyAttackCS());

            Parent.PlayAnim("Lightning Breath");

            DragonVroll.LightningBreathChargeUpPTFX.Play();
        }
    }
}
