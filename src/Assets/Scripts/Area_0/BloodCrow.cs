/*
 * A DarkSoul variant that destroys its own object on death, turns no aura on or off, and plays one
 * of three caws at random when swooping down.
 */
using UnityEngine;

public class BloodCrow : DarkSoul
{
	
	// properties
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_BloodCrow_Death; } }
	
	// utility
	protected override void RunDarkSoulDeath ()
	{
		Destroy (gameObject);
	}
	
	protected override void SetAura (bool setOn)
	{
	}
	
	protected override void SwoopDown ()
	{
		SoundIdentifier[] sounds = new SoundIdentifier[] { SoundIdentifier.E_BloodCrow_Caw_1, SoundIdentifier.E_BloodCrow_Caw_2, SoundIdentifier.E_BloodCrow_Caw_3 };
		// The integer overload of Random.Range excludes its maximum, so rand is 0, 1 or 2 and
		// always indexes a valid sound.
		int rand = UnityEngine.Random.Range (0,sounds.Length);
		SoundPlayer.PlaySoundDistance (sounds [rand], Position);
	}
}
