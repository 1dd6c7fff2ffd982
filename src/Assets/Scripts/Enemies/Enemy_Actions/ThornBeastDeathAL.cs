using UnityEngine;

/// <summary>
/// Has no IsDead check, because this is the action that runs on death.
/// </summary>
public class ThornBeastDeathAL : ActionLogic {
	
	#region Properties
	private ThornBeast ThornBeast { get; set; }
	#endregion
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="ThornBeastDeathAL"/> class.
	/// </summary>
	public ThornBeastDeathAL() {
		
	}
	#endregion
	
	#region Methods
	/// <summary>
	/// Initiate this instance.
	/// </summary>
	public override void Initiate(Character parent) {
		base.Initiate(parent);

		ThornBeast = parent.GetComponent<ThornBeast>();
	}

	/// <summary>
	/// Runs the action.
	/// </summary>
	public override void RunAction() {
		base.RunAction ();
        // The state is set before the animation starts.
        Parent.SetState (new DyingCS ());
		Parent.PlayAnimForced("Death");
	}
	#endregion
	
}
