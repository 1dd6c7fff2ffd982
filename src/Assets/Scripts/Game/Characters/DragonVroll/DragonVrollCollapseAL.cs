/*
 * Plays Dragon Vroll's collapse. The dragon falls with a roar, then a named coroutine waits 4.45
 * seconds before fading out the heavy breath loop and playing "Rise". CancelAction stops that wait
 * and fades the breath loop out faster before the base cancel runs.
 */
using System.Collections;
using UnityEngine;

public class DragonVrollCollapseAL : ActionLogic
{
    private const string ROUTINE_COLLAPSE_WAIT = "RoutineCollapseWait";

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
            Parent.PlayAnim("Fall");

            Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Dragon_Roar);
            // Started by name so StopCoroutine(ROUTINE_COLLAPSE_WAIT) in CancelAction can stop it.
            StartCoroutine(ROUTINE_COLLAPSE_WAIT);
        }
    }




    private IEnumerator RoutineCollapseWait()
    {
        yield return new WaitForSeconds(4.45f);
        Parent.SoundPlayer.FadeOutSound(SoundIdentifier.B_Vroll_Dragon_Heavy_Breath_Loop, 0.5f);
        Parent.PlayAnim("Rise");
    }




    public override void CancelAction()
    {
        if (IsActive)
        {
            // The wait is stopped first, so a cancelled collapse cannot later play "Rise" on its
            // own.
            StopCoroutine(ROUTINE_COLLAPSE_WAIT);
            Parent.SoundPlayer.FadeOutSound(SoundIdentifier.B_Vroll_Dragon_Heavy_Breath_Loop, 0.3f);
            base.CancelAction();
        }
    }
}
