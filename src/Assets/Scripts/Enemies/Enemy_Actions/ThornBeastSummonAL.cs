using UnityEngine;

/// <summary>
/// Summoning attack, which keeps Parent.IsAttacking set until the action is cancelled.
/// </summary>
public class ThornBeastSummonAL : ActionLogic {
	
	#region Properties
	private ThornBeast ThornBeast { get; set; }
	#endregion
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="ThornBeastSummonAL"/> class.
	/// </summary>
	public ThornBeastSummonAL() {
		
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
        if (!Parent.IsDead) {
            base.RunAction ();
            Parent.SetState (new EnemyAttackCS ());
            // Only CancelAction clears this, so the flag stays set until the action is cancelled.
            Parent.IsAttacking = true;
            // Input buffering is turned off while this attack runs.
            IsAcceptingInputBuffer = false;
            Parent.PlayAnimForced("Shoot");
            Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Thornton_SummonRedux);

            ThornBeast.FacePlayer();
        }
	}

    /// <summary>
    /// Cancels the action
    /// </summary>
    public override void CancelAction() {
        if (IsActive) {
            base.CancelAction ();

            Parent.IsAttacking = false;
        }
    }
	#endregion
	
}
