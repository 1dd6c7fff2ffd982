using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the fall animation. A non-final defeat teleports away and back; the final defeat only
/// turns off the colliders.
/// </summary>
public class VrollDefeatAL : ActionLogic {
	
	#region Properties
	private LordVroll LordVroll { get; set; }

	/// <summary>
	/// Must be set before RunAction; it picks the branch taken there.
	/// </summary>
	public bool FinalDefeat { get; set; }
	#endregion
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="VrollDefeatAL"/> class.
	/// </summary>
	public VrollDefeatAL() {
		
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
		// Has no IsDead check, so it also runs on a dead parent.
		base.RunAction ();
        Parent.SetState (new EnemyAttackCS ());

		Parent.PlayAnim("Fall");

        if (!FinalDefeat) {
		    // Started without a name, so it is not stopped by a StopCoroutine(string) call.
		    StartCoroutine(RoutineTeleportWait());
        } else {
            LordVroll.DeactivateColliders();
        }
	}

	/// <summary>
	/// Teleports away after a while.
	/// </summary>
	private IEnumerator RoutineTeleportWait() {
		// After 1.5s the boss teleports away, and it reappears 0.45s later.
		yield return new WaitForSeconds(1.5f);

		LordVroll.TeleportAway ();

        StartCoroutine(RoutineTeleportAppear());
	}

    /// <summary>
	/// Teleports back after a while.
	/// </summary>
	private IEnumerator RoutineTeleportAppear() {
		yield return new WaitForSeconds(0.45f);

		LordVroll.TeleportReappear (LordVroll.StartingBattlePosition);
	}
	#endregion
	
}
