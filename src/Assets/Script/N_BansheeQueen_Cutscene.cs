/*
 * A cutscene-only enemy that warps in facing the player and can later warp out. Its action, setup
 * and AI hooks are empty, so it only does what its NPCCS state drives.
 */
using UnityEngine;

public class BansheeQueenCutscene : Enemy
{
	
    public override void Initiate()
	{
        base.Initiate();
        FacePlayer();
        SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_9);
        CharacterAnimation.SpriteFX.IsVisible = true;
        // The sprite is made visible before the 0.45-second fade-in so the fade can be seen.
        CharacterAnimation.SpriteFX.FadeIn(0.45F);
        SetState(new NPCCS());
	}
	
	protected override void SetupActions()
	{
	}
    protected override void InitiateActions()
    {
    }
    protected override void InitiateAI()
    {
    }
	
	public void Vanish()
	{
        CharacterAnimation.SpriteFX.FadeOut(0.4F);
        SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_4);
		// The 0.40-second delay matches the fade-out, so the object is removed as the fade ends.
		Destroy(gameObject, 0.40F);
	}
}
