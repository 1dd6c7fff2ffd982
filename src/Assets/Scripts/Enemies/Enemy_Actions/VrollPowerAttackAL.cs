using UnityEngine;

/// <summary>
/// Switches to the attack state and plays the Power Attack animation, but only while the parent is
/// alive.
/// </summary>
public class VrollPowerAttackAL : ActionLogic {
	
	#region Properties
	private LordVroll LordVroll { get; set; }
	#endregion
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="VrollPowerAttackAL"/> class.
	/// </summary>
	public VrollPowerAttackAL() {
		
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
            Parent.SetState (new EnemyAttackCS ());

		    Parent.PlayAnim("Power Attack");
        }
	}
	#endregion
}
