/*
 * Runs the Banshee Queen's scream as a timed sequence on string-named coroutines. RunAction plays
 * the charge-up sound and "Scream Start". RoutineScream waits ScreamDuration, then starts
 * RoutineScreamFinish, which plays "Scream End" and waits PostScreamDelay before cancelling and
 * flying. With the constants at 3 and 1, the whole scream lasts about 4 seconds. StartMovement
 * slows the queen and steers her, and CancelAction undoes those changes.
 */
using System.Collections;
using UnityEngine;

public class BansheeScreamAL : ActionLogic
{
    private const float ScreamDuration = 3;
    private const float PostScreamDelay = 1;

    private const string ROUTINE_SCREAM = "RoutineScream";
    private const string ROUTINE_SCREAM_FINISH = "RoutineScreamFinish";

    private BansheeQueen BansheeQueen { get; set; }



    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        BansheeQueen = parent.GetComponent<BansheeQueen>();
    }




    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();
            Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Banshee_Charge_Up);
            Parent.SetState(new BansheeScreamCS());
		
            Parent.PlayAnim("Scream Start");
            // The coroutine is started by name so that the string-based StopCoroutine calls in
            // CancelAction can stop it.
            StartCoroutine(ROUTINE_SCREAM);
        }
    }




    public override void CancelAction()
    {
        if (IsActive)
        {
            base.CancelAction();

            StopCoroutine(ROUTINE_SCREAM);
            StopCoroutine(ROUTINE_SCREAM_FINISH);

            // Resets the speed multiplier to 1 and the horizontal input to 0, undoing what
            // StartMovement set.
            Parent.GspMultiplier = 1;
            Parent.ReceiveXInput(0);
        }
    }




    public void StartMovement()
    {
        // Moves at 60% speed and picks a direction relative to the player. If the player is more
        // than distLimiter ahead in the facing direction, she moves toward them, otherwise away.
        // Example: facing right at x = 10, a player at 13 (> 12.55) gives input 1, and a player at
        // 12 gives -1.
        Parent.GspMultiplier = 0.6f;

        float distLimiter = 2.55f;
        if (Parent.CharacterAnimation.FacingDir == 1)
        {
            if(BansheeQueen.Player.Position.x > (Parent.Position.x + distLimiter))
            {
                Parent.ReceiveXInput(1);
            }
            else
            {
                Parent.ReceiveXInput(-1);
            }
        }
        else
        {
            if (BansheeQueen.Player.Position.x < (Parent.Position.x - distLimiter))
            {
                Parent.ReceiveXInput(-1);
            }
            else
            {
                Parent.ReceiveXInput(1); 
            }
        }
    }




    private IEnumerator RoutineScream()
    {
        yield return new WaitForSeconds(ScreamDuration);
        StartCoroutine(ROUTINE_SCREAM_FINISH);   
    }




    private IEnumerator RoutineScreamFinish()
    {
        Parent.PlayAnim("Scream End");
        yield return new WaitForSeconds(PostScreamDelay);
        CancelAction();
        BansheeQueen.RunFlyAction();
    }
}
