/*
 * Starts an enemy melee attack. It sets the attack state, marks the character as attacking, stops
 * input buffering, force-plays the attack animation and plays the attack sound by distance;
 * cancelling clears the attacking flag.
 */
using UnityEngine;

public class EnemyAttackAL : ActionLogic
{
    public string AttackAnimationStr { get; set; }

    public EnemyAttackAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        // Set after base.Initiate, so a different animation name must be assigned after Initiate
        // or it is overwritten.
        AttackAnimationStr = "Attack";
    }

    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();
            Parent.SetState(new EnemyAttackCS());

            // NewAttack is called both here and on cancel, so every start and every cancel resets
            // MeleeDamageCoin.
            Parent.MeleeDamageCoin.NewAttack();
            Parent.IsAttacking = true;
            IsAcceptingInputBuffer = false;
            Parent.PlayAnimForced(AttackAnimationStr);
            Parent.Stage.SoundPlayer.PlaySoundDistance(Parent.AttackSound, Parent.Position);
        }
    }

    public override void CancelAction()
    {
        if (IsActive)
        {
            base.CancelAction();
            Parent.MeleeDamageCoin.NewAttack();
            Parent.IsAttacking = false;
        }
    }
}
