/*
 * A defeated figure that opts out of the action system by giving setup, AI and animation hooks
 * empty bodies. Initiate caches two particle systems before the base Initiate runs, then fades the
 * figure in facing the player with a song. Vanish fades the sprite and glow, stops the particles,
 * spawns the death effect and explosion sound, fades the song, shakes the camera and destroys the
 * object after ten seconds.
 */
using UnityEngine;

public class BansheeQueenDefeated : Enemy
{	
	private ParticleSystem[] PTFX { get; set; }
	
	public override void Initiate()
	{
		// Both particle children must exist under the Character child for this lookup to succeed.
		Transform Character = transform.Find("Character");
		PTFX = new ParticleSystem[]
		{
			Character.transform.Find("Child Spirits").GetComponent<ParticleSystem>(),
			Character.transform.Find("Banshee Defeated Beams").GetComponent<ParticleSystem>()
		};

		base.Initiate();
		
		Appear();
		FacePlayer();
	}
	
	protected override void SetupActions() { }
	
    protected override void InitiateActions() { }
    protected override void InitiateAI(){ }
	
	
	public override void UpdateStandardAnimations() { }
	
	private void Appear()
	{
		CharacterAnimation.SpriteFX.IsVisible = true;
		CharacterAnimation.SpriteFX.FadeIn(0.45F);
		
		SoundPlayer.FadeInSound(SoundIdentifier.B_Banshee_Song, 1.5F);
	}
	
	public void Vanish()
	{
		CharacterAnimation.SpriteFX.FadeOut(1.00F);
		GlowControl.FadeOut(1.00F);
		SwitchOffPTFX();
		
		GameObject DeathObj = Instantiate(DeathPTFX);
		DeathObj.transform.position = Position + Vector2.up * 0.975F;
		
		SoundPlayer.PlaySound(SoundIdentifier.B_Banshee_Explode);
		SoundPlayer.FadeOutSound(SoundIdentifier.B_Banshee_Song, 3.00F);
		
		
		Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.140F, 0.65F);
		
		Destroy(gameObject, 10.00F);
	}
	
	private void SwitchOffPTFX()
	{
		for (int i = 0; i < PTFX.Length; i++) 
		{
			PTFX[i].Stop();
		}
	}
}
