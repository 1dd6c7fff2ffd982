using UnityEngine;

/// <summary>
/// Has no IsDead check and no Initiate override; it uses only Parent.
/// </summary>
public class VrollSitAL : ActionLogic {
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="VrollSitAL"/> class.
	/// </summary>
	public VrollSitAL() {
		
	}
	#endregion
	
	#region Methods

	/// <summary>
	/// Runs the action.
	/// </summary>
	public override void RunAction() {
		base.RunAction ();
		Parent.SetState(new VrollSitCS());
		Parent.PlayAnim("Sit");
	}
	#endregion
	
}
