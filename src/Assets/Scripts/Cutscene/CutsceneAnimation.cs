/*
 * Plays cutscene sounds through the Stage's SoundPlayer, found in Awake. AE_GraspSword also plays
 * two sounds at once and creates a white fader under the UI system, calling Fade(1f, 0f, 0.2f).
 */
using UnityEngine;

public class CutsceneAnimation : MonoBehaviour
{
	private SoundPlayer SoundPlayer
	{
		get;
		set;
	}

	private Stage Stage
	{
		get;
		set;
	}

	private void Awake()
	{
		Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
		SoundPlayer = Stage.SoundPlayer;
	}

	public void AE_ElectrifyHand()
	{
		SoundPlayer.PlaySound(SoundIdentifier.E_Ghost_Charge);
	}

	public void AE_GraspSword()
	{
		SoundPlayer.PlaySound(SoundIdentifier.CS_GraspSword);
		SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_7);
		Fader fader = Stage.UISystem.CreateFader(Stage.UISystem.transform);
		fader.SetFaderColour(FaderColourType.WHITE);
		fader.Fade(1f, 0f, 0.2f);
	}
}
