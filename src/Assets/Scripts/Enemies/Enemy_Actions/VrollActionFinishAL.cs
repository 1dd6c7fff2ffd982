using UnityEngine;
using System.Collections;

/// <summary>
/// Idles in the normal state for WaitTime seconds, then reports to LordVroll that the action has
/// finished.
/// </summary>
public class VrollActionFinishAL : ActionLogic {
	
	#region Constants
	private const string ROUTINE_ACTION_FINISH_WAIT = "RoutineActionFinishWait";
    #endregion

    #region Properties
    private LordVroll LordVroll { get; set; }

    /// <summary>
    /// Must be set before RunAction; if it is never set it stays at 0.
    /// </summary>
    public float WaitTime { get; set; }
	#endregion
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="VrollActionFinishAL"/> class.
	/// </summary>
	public VrollActionFinishAL() {
		
	}
	#endregion
	
	#region Methods
	/// <summary>
	/// Initiate this instance.
	/// </summary>
	public override void Initiate(Character parent) {
		base.Initiate(parent);

		LordVroll = parent.GetComponent<LordVroll>();
	}

	/// <summary>
	/// Runs the action.
	/// </summary>
	public override void RunAction() {
        if (!Parent.IsDead) {
            base.RunAction ();
            Parent.SetState (new NormalCS ());

		    // Started by name so that CancelAction can stop it.
		    StartCoroutine (ROUTINE_ACTION_FINISH_WAIT);
        }
	}

    /// <summary>
    /// Cancels the action
    /// </summary>
    public override void CancelAction() {
        if (IsActive) {
            base.CancelAction ();

            StopCoroutine(ROUTINE_ACTION_FINISH_WAIT);
        }
    }

    /// <summary>
	/// Wait some time before ending the action.
	/// </summary>
	private IEnumerator RoutineActionFinishWait() {
        yield return new WaitForSeconds(WaitTime);
        LordVroll.ActionFinished();
    }
    #endregion
}
