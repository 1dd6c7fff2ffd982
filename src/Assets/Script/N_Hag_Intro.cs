/*
 * A figure with no actions or AI. On Initiate it faces the player, spawns the SpawnPTFX warp
 * effect slightly above itself, plays a warp sound, fades in and switches to the NPCCS state.
 * Vanish spawns DeathPTFX, fades out over 0.4 seconds and destroys the object as the fade ends.
 */
using UnityEngine;

public class Hag : Enemy
{
	
	public override void Initiate()
	{
		base.Initiate();
		
		FacePlayer();
        GameObject Warp = Instantiate(SpawnPTFX);
        Warp.transform.position = Position + Vector2.up * 0.360F;
		SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_1);
        CharacterAnimation.SpriteFX.IsVisible = true;
        CharacterAnimation.SpriteFX.FadeIn(0.45F);
        SetState(new NPCCS());
	}
	
	protected override void SetupActions() { }
    protected override void InitiateActions() { }
    protected override void InitiateAI() { }
	
	public void Vanish()
	{
        GameObject Warp = Instantiate(DeathPTFX);
        Warp.transform.position = Position + Vector2.up * 0.475F;
        CharacterAnimation.SpriteFX.FadeOut(0.40F);
        SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_4);
		Destroy(gameObject, 0.40F);
	}
}
