/// <summary>
/// Starts the Blood Hound's breath attack. If the hound is alive, it plays the charge-up and the
/// "Shoot" animation and enters the enemy attack state. Cancelling only does anything while the
/// action is active.
/// </summary>
public class BloodHoundBreathAL : ActionLogic
{
    private BloodHound BloodHound { get; set; }




    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        BloodHound = parent.GetComponent<BloodHound>();
    }


    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();

            BloodHound.PlayBreathChargeUp();
            BloodHound.PlayAnim("Shoot");
            Parent.SetState(new EnemyAttackCS());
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
