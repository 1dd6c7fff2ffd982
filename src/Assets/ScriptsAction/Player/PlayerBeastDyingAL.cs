/*
 * Picks the death state from the damage type, then fixes the camera on an empty object above the
 * death spot, plays the death sound and starts the inherited two-second DeathWait.
 */
using UnityEngine;

public class PlayerBeastDyingAL : PlayerDyingAL 
{
	protected override void CreateDeathEffects()
	{
		if(Parent.DamageType != DamageType.Fall)
		{
			Parent.SetState(new DyingStaticCS());
			Parent.Explode();
		}
		else
		{
			Parent.SetState(new FallCS());
		} 
		
		GameObject decoyCam = new GameObject("Cam Decoy");
		// The camera follows this object instead of the character, so it stays 0.82 units above
		// where the beast died.
		decoyCam.transform.position = (Parent.Position)+Vector2.up * 0.82f;
		
		Parent.Stage.Cam.SetCameraTarget(decoyCam);
		Parent.SoundPlayer.PlaySound(SoundIdentifier.PW_Death);
		StartCoroutine(DeathWait (2.0f));
	}
}
