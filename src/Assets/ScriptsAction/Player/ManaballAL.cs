using UnityEngine;

public class ManaballAL : ActionLogic 
{
	public override void RunAction()
	{
		if(!Parent.IsDead)
		{
			base.RunAction();
			IsAcceptingInputBuffer=false;

			Parent.UnCrouch();
			Parent.SetState(new ManaballCS());

			Parent.Stage.SoundPlayer.PlaySound(SoundIdentifier.P_FireballAttack);

			// The bolt itself is cast by the animation (AE_CastManaball), the action ends with AE_ManaballFinished.
			Parent.PlayAnimForced("fireball");
		}
	}
}
