using UnityEngine;
using System.Collections;

/// <summary>
/// Spawn action. Ice beasts fade in; other beasts burrow up and play a greeting sound 1s later.
/// </summary>
public class ThornBeastSpawnAL : ActionLogic {
	
	#region Properties
	private ThornBeast ThornBeast { get; set; }
	#endregion
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="ThornBeastSpawnAL"/> class.
	/// </summary>
	public ThornBeastSpawnAL() {
		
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
            Parent.SetState (new EnemySpawnCS ());

            Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Thornton_Burrow);

            if (!ThornBeast.IsIceBeast) {
		        Parent.PlayAnimForced("Burrow Up");
                StartCoroutine(RoutineHelloSound());
            }
            else {
                Parent.CharacterAnimation.SpriteFX.FadeIn(0.65f);
            }

            ThornBeast.FacePlayer();


            // Only the battle test stage finishes the spawn from here. On other stages this action
            // never calls SpawnFinished itself.
            if (Parent.Stage.StageType == StageType.BATTLE_TEST) {
			    StartCoroutine(RoutineSpawn());
            }
        }
	}

	/// <summary>
	/// Plays the hello sound.
	/// </summary>
	IEnumerator RoutineHelloSound() {
		yield return new WaitForSeconds (1.0f);

		Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Thornton_Hello);
	}

	/// <summary>
	/// Finishes the spawn after a delay.
	/// </summary>
	IEnumerator RoutineSpawn() {
		yield return new WaitForSeconds (1);

		// Interrupt the current action (this one) and go back to idle.
		CancelAction ();

		// Need to notify that the spawn has finished.
		ThornBeast.SpawnFinished();
	}
	#endregion
}
