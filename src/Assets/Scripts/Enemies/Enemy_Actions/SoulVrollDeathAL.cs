/*
 * Plays the final defeat sequence of the SoulVroll boss as a chain of timed steps. RunAction
 * freezes input, slows time to 0.2 and starts a white fade whose completion calls FadeFinished.
 * FadeFinished restores time, places the player and boss at fixed positions, clears the HUD and
 * mana orbs, and starts a camera shake that runs until cancelled. WhiteOut starts a second chain
 * in which each coroutine starts the next after its delay: eruption, vaporising the player, fading
 * the player out, then a black fader whose callback leads to the ending trigger, achievements and
 * destruction of this GameObject.
 */
using UnityEngine;
using System.Collections;

public class SoulVrollDeathAL : ActionLogic {
	
	#region Constants
	private const string ROUTINE_SHAKE = "RoutineShake";
	#endregion

	#region Properties
	private SoulVroll SoulVroll { get; set; }

    /// <summary>
    /// One fader serves both directions: RunAction fades it in and FadeFinished fades it back out.
    /// </summary>
    private Fader WhiteOverlay { get; set; }

    /// <summary>
    /// Read in RoutineFadedOutWait, which is only reached through this fader's own callback, so it
    /// is always set by then.
    /// </summary>
    private Fader FadeOut { get; set; }

    private Stage Stage { get; set; }

    /// <summary>
    /// Kept as a field so RoutineVaporiseWait can fade out the glow that WhiteOut created.
    /// </summary>
    private GlowControl SoulVrollGlow { get; set; }
	#endregion
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="SoulVrollDeathAL"/> class.
	/// </summary>
	public SoulVrollDeathAL() {
		
	}
	#endregion
	
	#region Methods
	/// <summary>
	/// Initiate this instance.
	/// </summary>
	public override void Initiate(Character parent) {
		base.Initiate(parent);

		SoulVroll = Parent.GetComponent<SoulVroll>();
        Stage = SoulVroll.Stage;
	}

	/// <summary>
	/// Runs the action.
	/// </summary>
	public override void RunAction() {
		base.RunAction ();

        // Freeze inputs.
        Stage.InputsActive = false;

        Stage.SoundPlayer.PlaySound(SoundIdentifier.I_Dramatic);

		SoulVroll.PlayAnim ("Death");
		
        // A time scale of 0.2 runs the world at a fifth of normal speed until FadeFinished sets it
        // back to 1.
        Stage.SetTimeScale(0.2f);

        WhiteOverlay = Stage.UISystem.CreateFader(SoulVroll.Stage.UISystem.transform);
        WhiteOverlay.SetFaderColour(FaderColourType.WHITE);
        // The callback is assigned before Fade starts, so the end of the 0-to-1 fade reaches
        // FadeFinished.
        WhiteOverlay.CallFunction = FadeFinished;
        WhiteOverlay.Fade(0.0f, 1.0f, 2.0f);

        Stage.SoundPlayer.MusicController.FadeOut(8.5f);
        Stage.Cam.ShakeCameraFreezeFrame(0.16f, 1.7f);
	}

	public void FadeFinished() {

        Stage.BossDefeatedEvent.SetActive(true);

        // Destroy the soul pillars.
        SoulVroll.RemoveSoulPillars();


        // WaitForSeconds counts scaled time, so any delay started while the scale is 0.2 would
        // take five times as long in real time.
        Stage.SetTimeScale(1.0f);

        WhiteOverlay.Fade(1.0f, 0.0f, 0.6f);


        Stage.SoundPlayer.FadeInSound(SoundIdentifier.B_Vroll_SoulExplode_Loop, 0.35f);

        // Make player stand nearby and face the right.
        PlayerControl playerControl = SoulVroll.Player.GetComponent<PlayerControl>();
        // The player stands 1.6 units left of the boss (x 4.9325 against 6.5325) and is forced to
        // face right, toward it.
        SoulVroll.Player.SetToPosition(new Vector2(4.9325f, 1.0f));
        SoulVroll.Player.FindGround();
        SoulVroll.Player.ForceDir(1);
        SoulVroll.Player.CharacterAnimation.SpriteFX.SetLayer("fx");

        // Move boss elsewhere. Make it face right.
        SoulVroll.SetToPosition(new Vector2(6.5325f, 0.868f));
        SoulVroll.ShowDyingFX();
        SoulVroll.CharacterAnimation.SpriteFX.SetLayer("fx");

        // Remove Player's HUD controls.
        Stage.RemovePlayerHUD();

        // Destroy any mana orbs in play.
        GameObject[] manaOrbs = GameObject.FindGameObjectsWithTag("Mana Orb");
        if (manaOrbs.Length > 0) {
            foreach (GameObject manaOrb in manaOrbs) {
                Destroy (manaOrb.gameObject);
            }
        }

        // Shake the camera.
        StartCoroutine(ROUTINE_SHAKE);
    }

    /// <summary>
    /// Routines the shake.
    /// </summary>
    /// <returns>The shake.</returns>
    IEnumerator RoutineShake() {
        // Calling ShakeCamera every frame keeps renewing the shake; only StopCoroutine in
        // FadeOutFinished ends it.
        while (true) {

            // Keep shaking the camera until manually cancelled.
            Stage.Cam.ShakeCamera(0.1f, 1.0f);

            yield return null;
        }
    }

    public void WhiteOut() {

        SoulVroll.WhiteOut.gameObject.SetActive(true);
        SoulVroll.WhiteOut.Initiate();
        SoulVroll.WhiteOut.FadeIn(1.5f);

        // New glow components are added to both sprites, and each turns to opaque black over 1.5
        // s.
        GlowControl playerGlow = SoulVroll.Player.CharacterAnimation.SpriteFX.gameObject.AddComponent<GlowControl>();
        playerGlow.Alpha = 1.0f;
        playerGlow.Initiate();
        playerGlow.ChangeColour(new Color(0, 0, 0, 1.0f), 1.5f);

        SoulVrollGlow = SoulVroll.CharacterAnimation.SpriteFX.gameObject.AddComponent<GlowControl>();
        SoulVrollGlow.Alpha = 1.0f;
        SoulVrollGlow.Initiate();
        SoulVrollGlow.ChangeColour(new Color(0, 0, 0, 1.0f), 1.5f);

        // From here to the black fader starting takes 0.85 + 1.0 + 1.5 + 1.0 = 4.35 s of scaled
        // time.
        StartCoroutine(RoutineExplodeWait());
    }

    private IEnumerator RoutineExplodeWait() {
        yield return new WaitForSeconds(0.85f);
        SoulVroll.Erupt();

        StartCoroutine(RoutineVaporiseWait());
    }

    private IEnumerator RoutineVaporiseWait() {
        yield return new WaitForSeconds(1.0f);

        SoulVrollGlow.ChangeColour(new Color(0, 0, 0, 0.0f), 1.5f);

        SoulVroll.Player.GetComponent<Player>().VrollVaporise();

        StartCoroutine(RoutineFadeOutPlayerWait());
    }

    private IEnumerator RoutineFadeOutPlayerWait() {
        yield return new WaitForSeconds(1.5f);

        SoulVroll.Player.CharacterAnimation.SpriteFX.FadeOut(1f);

        StartCoroutine(RoutineBlackOutDelay());
    }

    private IEnumerator RoutineBlackOutDelay() {
        yield return new WaitForSeconds(1.0f);

        FadeOut = Stage.UISystem.CreateFader(Stage.UISystem.transform);
        FadeOut.Fade(0.0f, 1.0f, 2.0f);
        FadeOut.CallFunction = FadeOutFinished;
    }

    public void FadeOutFinished() {
        // The name matches the string used to start RoutineShake, which is what lets StopCoroutine
        // find it.
        StopCoroutine (ROUTINE_SHAKE);

        // Destroy sprite effect object.
        Destroy(SoulVroll.WhiteOut.gameObject);

        // Wait for a few seconds before ending the cutscene.
        StartCoroutine(RoutineFadedOutWait());
    }

    private IEnumerator RoutineFadedOutWait() {
        yield return new WaitForSeconds(0.4f);
        SoulVroll.Ending.EndingCutsceneTrigger.SetActive(true);
        FadeOut.Fade(1.0f, 0.0f, 2.0f);

        // Achievements.
        if (!CurrentGameData.HasUsedMana) {
            Stage.AchievementManager.UnlockAchievement(AchievementType.FINISHED_GAME_NO_MANA_USE);
        }

        if (!CurrentGameData.HasDied) {
            Stage.AchievementManager.UnlockAchievement(AchievementType.FINISHED_GAME_NO_DEATHS);
        }

        // Destroys the GameObject this component is on, which also ends any coroutine still
        // running on it.
        Destroy(gameObject);
    }
	#endregion
	
}
