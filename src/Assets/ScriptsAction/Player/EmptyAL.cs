using UnityEngine;

// Fills a place in a character's action list that has no action: running it does nothing.
public class EmptyAL : ActionLogic 
{
	public override void RunAction()
	{
	}
}
