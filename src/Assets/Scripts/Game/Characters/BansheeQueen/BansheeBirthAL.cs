/*
 * Plays the Banshee Queen's "Birth" animation twice in a row, then hands control to her fly
 * action. RunAction sets the count and starts the first birth. Each later birth is driven by
 * external calls to BirthFinished.
 */
using UnityEngine;

public class BansheeBirthAL : ActionLogic
{
    private BansheeQueen BansheeQueen { get; set; }

    /// <summary>
    /// Number of "Birth" plays still due in the current action. It is set to 2 on each run.
    /// </summary>
    private int BirthsRemaining { get; set; }
		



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
            Parent.SetState(new BansheeBirthCS());

            BirthsRemaining = 2;
            StartBirth();
        }
    }




    public override void CancelAction()
    {
        if (IsActive)
        {
            base.CancelAction();
        }
    }




    private void StartBirth()
    {
        BansheeQueen.FacePlayer();
        Parent.PlayAnimForced("Birth");
    }
    
    

	public void BirthFinished()
	{
        // The IsActive guard ignores completion calls that arrive after the action was cancelled.
        // Trace: the count goes 2 to 1, which replays the birth, then 1 to 0, which ends the
        // action and starts the fly.
        if (IsActive)
        {
            BirthsRemaining--;

            if(BirthsRemaining > 0)
            {
                StartBirth();
            }
            else
            {
                // The action is cancelled before RunFlyAction starts the next action.
                CancelAction();
                BansheeQueen.RunFlyAction();
            }



        }
	}
}
