/*
 * Sets up the final arena for the current Vroll form and provides fade, sound and trigger helpers.
 * Awake reads CurrentGameData.VrollFormCurrent. A value of 1 swaps the standard trigger and
 * LordVrollObj for the dragon pair, and 2 swaps them for the soul pair. Any other positive value
 * only disables the standard pair, and 0 or less leaves the scene as placed. The remaining methods
 * create faders, play sounds, enable one trigger each, or run the tower-collapse sound timeline as
 * a coroutine.
 */
using System.Collections;
using UnityEngine;

public class Ending : MonoBehaviour
{
	public const float ArenaFarLeft = 2.35f;

	public const float ArenaFarRight = 9.115f;

	/// <summary>
	/// Midpoint of the two edges: (2.35 + 9.115) / 2 = 5.7325.
	/// </summary>
	public const float ArenaMiddle = 5.7325f;

	public int StartingForm;

	[SerializeField]
	private GameObject StandardEventTrigger;

	[SerializeField]
	private GameObject DragonEventTrigger;

	[SerializeField]
	private GameObject SoulEventTrigger;

	public GameObject LordVrollObj;

	[SerializeField]
	private GameObject DragonVrollObj;

	public GameObject SoulVrollObj;

	public GameObject DragonDefeatedTrigger;

	public GameObject EndingCutsceneTrigger;

	[SerializeField]
	private GameObject EndingCutsceneTrigger2;

	[SerializeField]
	private GameObject DragonStartTalismanTrigger;

	[SerializeField]
	private GameObject DragonStartNoTalismanTrigger;

	public GameObject DragonNodeLeft;

	public GameObject DragonNodeRight;

	private Stage Stage
	{
		get;
		set;
	}

	private SoundPlayer SoundPlayer
	{
		get;
		set;
	}

	public float SoulVrollStartingX
	{
		get;
		set;
	}

	public float SoulVrollPlayerStartingX
	{
		get;
		set;
	}

	private GameObject Player
	{
		get;
		set;
	}

	private Fader Fader
	{
		get;
		set;
	}

	private void Awake()
	{
		Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
		Player = GameObject.FindWithTag("Player").gameObject;
		SoundPlayer = Stage.SoundPlayer;
		// The soul form and the player start 0.4 either side of ArenaMiddle: 5.7325 + 0.4 = 6.1325
		// and 5.7325 - 0.4 = 5.3325.
		SoulVrollStartingX = 6.1325f;
		SoulVrollPlayerStartingX = 5.3325f;
		if (CurrentGameData.VrollFormCurrent > 0)
		{
			StandardEventTrigger.SetActive(false);
			LordVrollObj.SetActive(false);
			if (CurrentGameData.VrollFormCurrent == 1)
			{
				DragonEventTrigger.SetActive(true);
				DragonVrollObj.SetActive(true);
			}
			else if (CurrentGameData.VrollFormCurrent == 2)
			{
				SoulEventTrigger.SetActive(true);
				SoulVrollObj.SetActive(true);
			}
		}
	}

	public void PlayTowerCollapseSound()
	{
		StartCoroutine(RoutineTowerCollapse());
	}

	public void VrollGetUp()
	{
		Fader fader = Stage.UISystem.CreateFader(Stage.UISystem.transform);
		fader.SetFaderColour(FaderColourType.WHITE);
		fader.Fade(1f, 0f, 0.3f);
		SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_2);
	}

	public void HalfWayFadeOut()
	{
		// Kept in the field so that HalfWayFadeFinished, run through CallFunction, fades this same
		// fader back in. That method therefore needs this one to have run first.
		Fader = Stage.UISystem.CreateFader(Stage.UISystem.transform);
		Fader.Fade(0f, 1f, 1.5f);
		Fader.CallFunction = HalfWayFadeFinished;
	}

	public void HalfWayFadeFinished()
	{
		Fader.Fade(1f, 0f, 1.5f);
		EndingCutsceneTrigger2.SetActive(true);
	}

	public void ActivateTalismanTrigger()
	{
		// Exactly one of the two dragon start triggers is enabled, chosen by
		// Stage.TalismanComplete.
		if (Stage.TalismanComplete)
		{
			DragonStartTalismanTrigger.SetActive(true);
		}
		else
		{
			DragonStartNoTalismanTrigger.SetActive(true);
		}
	}

	private IEnumerator RoutineTowerCollapse()
	{
		SoundPlayer.PlaySound(SoundIdentifier.ENV_Tower_Collapse);
		// counter restarts at each state change. The loop fades in 0.5 s after the one-shot sound,
		// then starts a 10 s fade-out 11 s after that, and the coroutine ends on that same frame.
		float counter = 0f;
		int towerCollapseState = 0;
		bool towerCollapsing = true;
		while (towerCollapsing)
		{
			counter += Time.deltaTime;
			if (towerCollapseState == 0)
			{
				if (counter >= 0.5f)
				{
					SoundPlayer.FadeInSound(SoundIdentifier.ENV_Tower_Collapse_Loop, 1f);
					towerCollapseState++;
					counter = 0f;
				}
			}
			else if (towerCollapseState == 1 && counter >= 11f)
			{
				SoundPlayer.FadeOutSound(SoundIdentifier.ENV_Tower_Collapse_Loop, 10f);
				towerCollapseState++;
				counter = 0f;
				towerCollapsing = false;
			}
			yield return null;
		}
	}
}
