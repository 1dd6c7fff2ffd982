using UnityEngine;
using System.Collections;

/// <summary>
/// Summoning action: 0.5s wait, then 1.4s before the Spawn animation, then 1.3s before flying, 3.2s
/// in all.
/// </summary>
public class SoulVrollSummonAL : ActionLogic {
	
	#region Constants
	private const string ROUTINE_SUMMON_WAIT = "RoutineSummonWait";
	private const string ROUTINE_SUMMON = "RoutineSummon";
	private const string ROUTINE_SUMMON_FINISH = "RoutineSummonFinish";
	#endregion
	
	#region Properties
	private SoulVroll SoulVroll { get; set; }
	#endregion
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="SoulVrollSummonAL"/> class.
	/// </summary>
	public SoulVrollSummonAL() {
		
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

		    SoulVroll.PlayAnim ("Summon");

		    // Each step is started by name, so CancelAction can stop whichever step is pending.
		    StartCoroutine(ROUTINE_SUMMON_WAIT);
        }
	}

	/// <summary>
	/// Extra wait before summoning.
	/// </summary>
	private IEnumerator RoutineSummonWait() {
		yield return new WaitForSeconds(0.5f);

		StartCoroutine(ROUTINE_SUMMON);
	}

	/// <summary>
	/// Plays the spawn animation after a delay.
	/// </summary>
	private IEnumerator RoutineSummon() {
		yield return new WaitForSeconds(1.4f);

		Parent.PlayAnim("Spawn");

		StartCoroutine(ROUTINE_SUMMON_FINISH);
	}

	/// <summary>
	/// Routine that finishes the action off after a wait delay.
	/// </summary>
	private IEnumerator RoutineSummonFinish() {
		yield return new WaitForSeconds(1.3f);
		SoulVroll.RunFlyAction ();
	}

	/// <summary>
	/// Cancels the action
	/// </summary>
	public override void CancelAction() {
		if (IsActive) {
            base.CancelAction ();

			// All three are stopped because any one of them may be the step still pending.
			StopCoroutine (ROUTINE_SUMMON_WAIT);
			StopCoroutine (ROUTINE_SUMMON);
			StopCoroutine (ROUTINE_SUMMON_FINISH);
		}
	}
	#endregion
	
}
