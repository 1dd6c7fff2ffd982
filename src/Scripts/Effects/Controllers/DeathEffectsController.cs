/*
 * Runs the death sequence: TriggerDeathEffects stores the stage, sound and dying-player
 * references, records the death for achievements and the first-death save, then starts two timers.
 * After 0.275 seconds Update lets Attack, Jump or Enter skip, and after 2 seconds RoutineLifespan
 * ends it; either path calls FadeOut, which fades the post-death screen and heartbeat and sets
 * EffectState to ResetScene. Update reads InputManager only once CanSkip is true, so it never runs
 * before TriggerDeathEffects.
 */
using UnityEngine;
using System.Collections;

public class DeathEffectsController : MonoBehaviour {
    private enum DeathEffectState {
        StartEffects,
        ShowSplash,
        HoldSplash,
        FadeScreen,
        ShowSlainText,
        HoldLastFrame,
        ResetScene,
    }

    //Constants
    private const string ROUTINE_LIFESPAN = "RoutineLifespan";

    //Fields 
    private float FadeSpeed;
    private DeathEffectState EffectState;
    private DamageType DamageType;
    private bool HasDeathEffectStarted;
    private Color ScreenColor;
    private float LastFrameTimerStart;
    private float LastFrameTime;
    private string DeathText;
    private float ScaleFactor;

    //Properties
    private PlayerDyingAL PlayerDying { get; set; }
    private SoundPlayer SoundPlayer { get; set; }
    private Stage Stage { get; set; }
    private InputManager InputManager { get; set; }
    private bool CanSkip { get; set; }

    private void Awake() {
        ScaleFactor = Screen.width;
    }

    public void TriggerDeathEffects(PlayerDyingAL playerDying, Stage stage, SoundPlayer soundPlayer, DamageType thisDamageType) {
        //Set GameObject Position
        Vector3 position = transform.Find("Camera").transform.position;
        position.z++;
        transform.position = position;

        SoundPlayer = soundPlayer;
        PlayerDying = playerDying;
        Stage = stage;
        InputManager = stage.InputManager;
        Stage.AchievementManager.Died();
        DamageType = thisDamageType;
        HasDeathEffectStarted = true;
        EffectState = DeathEffectState.StartEffects;
        Stage.AmbientSounds.FadeOutAmbientSounds(0.4f);
        SoundPlayer.PlaySound(SoundIdentifier.UI_HeartBeat);
        SoundPlayer.AllowingSoundsToBePlayed = false;
        StartCoroutine(RoutineEnableSkip());

        //Achievement Tracking
        switch (Stage.StageType) {
            case StageType.BLOOD_GROUNDS:
                CurrentGameData.TrackingBloodgroundsDeath = false;
                break;
            case StageType.BLOOD_TOWER:
                if (DamageType == DamageType.Eel) {
                    CurrentGameData.TrackingBloodTowerNoPitDeath = false;
                }
                break;
        }

        //Save Game Upon First Death
        if (!CurrentGameData.HasDied) {
            CurrentGameData.HasDied = true;
            Stage.GameSaver.SaveGame();
        }

        // Started by name so FadeOut can stop it with the same string; a skip before 2 seconds
        // thus stops the timer from calling FadeOut a second time.
        StartCoroutine(ROUTINE_LIFESPAN);
    }

    private IEnumerator RoutineEnableSkip() {
        yield return new WaitForSeconds(0.275f);
        CanSkip = true;
    }

    private IEnumerator RoutineLifespan() {
        yield return new WaitForSeconds(2f);
        FadeOut();
    }

    private void FadeOut() {
        StopCoroutine(ROUTINE_LIFESPAN);
        PlayerDying.FadeOutPostDeathScreen();
        SoundPlayer.FadeOutSound(SoundIdentifier.UI_HeartBeat, 0.3f);
        EffectState = DeathEffectState.ResetScene;
        // Clearing CanSkip keeps Update from calling FadeOut again on later button presses.
        CanSkip = false;
    }

    private void Update() {
        if (CanSkip) {
            if (InputManager.OnButtonDown(InputType.P_ATTACK) || InputManager.OnButtonDown(InputType.P_JUMP) || InputManager.OnButtonDown(InputType.UI_ENTER)) {
                FadeOut();
            }
        }
    }
}
