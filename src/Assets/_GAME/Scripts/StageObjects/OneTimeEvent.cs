/*
 * Base for self-removing events; subclasses can destroy their object immediately or trigger a
 * save.
 */
using UnityEngine;

public class OneTimeEvent : MonoBehaviour {

	protected virtual void Awake ()
	{

	}

	protected void Remove()
	{
		// DestroyImmediate removes the object at once rather than at the end of the frame.
		DestroyImmediate(gameObject);
	}

	protected void SaveGame()
	{
		GameObject.FindWithTag("GameController").GetComponent<Stage>().GameSaver.SaveGame();
	}
}
