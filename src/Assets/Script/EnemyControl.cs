/*
 * Drives a Character each frame. It wires the Character to the scene's Stage, then runs its
 * per-frame and fixed-step updates only while the game is unpaused and the Character is active.
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour
{
	
	private Character Character { get; set; }
	
	private void Awake()
	{
		// Uses the object tagged GameController.
		Stage Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
		Character = GetComponent<Character>();
		Character.Stage = Stage;
		Character.Initiate();
	}
	
	private void Update()
	{
		if (Stage.IsPaused == false && Character.IsActive == true)
		{
			Character.UpdateNonFixed();
		}
	}
	
	
	private void FixedUpdate()
	{
		if (Stage.IsPaused == false && Character.IsActive == true)
		{
			Character.UpdateFixed();
		}
	}
}
