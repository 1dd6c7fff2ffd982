using UnityEngine;
using System.Collections;

/// <summary>
/// Shooting action: the Shoot animation starts 0.4s after RunAction, and the fly action follows
/// 0.85s after LastShotFinished is called.
/// </summary>
public class SoulVrollFireAL : ActionLogic {
	
	#region Constants
	private const string ROUTINE_INITIAL_DELAY = "RoutineInitialDelay";
	private const string ROUTINE_FINISH_DELAY = "RoutineFinishDelay";
	#endregion
	
	#region Properties
	private SoulVroll SoulVroll { get; set; }
	#endregion
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="SoulVrollFireAL"/> class.
	/// </summary>
	public SoulVrollFireAL() {
		
	}
	#endregion
	
	#region Methods
	/// <summary>
	/// Initiate this instance.
	/// </summary>
	public override void Initiate(Character parent) {
		base.Initiate(parent);

		SoulVroll = Parent.GetComponent<SoulVroll>();
	}

	/// <summary>
	/// Runs the action.
	/// </summary>
	public override void RunAction() {
        if (!Parent.IsDead) {
            base.RunAction ();

		    // Coroutines are started by name so that CancelAction can stop them with
		    // StopCoroutine(string).
		    StartCoroutine(ROUTINE_INITIAL_DELAY);
        }
	}

	/// <summary>
	/// Routine that initially delays shooting.
	/// </summary>
	private IEnumerator RoutineInitialDelay() {
		yield return new WaitForSeconds(0.4f);
		SoulVroll.PlayAnim("Shoot");
	}

	/// <summary>
	/// Routine that finishes the action off after a wait delay.
	/// </summary>
	private IEnumerator RoutineFinishDelay() {
		yield return new WaitForSeconds(0.85f);
		SoulVroll.RunFlyAction ();
	}

	/// <summary>
	/// Raises the last shot finished event.
	/// </summary>
	public void LastShotFinished() {
		// If this is never called, the action never hands over to the fly action.
		StartCoroutine (ROUTINE_FINISH_DELAY);
	}

	/// <summary>
	/// Cancels the action
	/// </summary>
	public override void CancelAction() {
		if (IsActive) {
			base.CancelAction ();

			StopCoroutine (ROUTINE_INITIAL_DELAY);
			StopCoroutine (ROUTINE_FINISH_DELAY);
		}
	}
	#endregion
	
}
