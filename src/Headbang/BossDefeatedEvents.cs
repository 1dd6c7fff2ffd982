/*
 * Runs the sequence after a boss dies. The player gets a short window to headbang. If they do, a
 * song plays with camera zoom and particle effects, and per-boss progress is recorded. Initiate
 * must run first because every other method reads the cached stage and player.
 * StartBossDefeatedEvents shows a prompt and opens the window after 0.1 s. Either the 3 s timeout
 * or a HeadbangInitiated call then leads to Finish, which activates the stage's BossDefeatedEvent
 * object.
 */
using System.Collections;
using UnityEngine;

public class BossDefeatedEvents : MonoBehaviour 
{
    /// <summary>
    /// Holds the coroutine's method name, because starting it by string is what lets
    /// StopCoroutine(string) cancel it.
    /// </summary>
    private const string ROUTINE_HEADBANG_TIME_OUT = "RoutineHeadbangTimeOut";

    /// <summary>
    /// Seconds the effects last after the song starts, before the camera and particles are
    /// reverted.
    /// </summary>
    private const float MusicDuration = 5.9f;

    private Stage Stage { get; set; }

    private Player Player { get; set; }

    private PlayerControl PlayerControl { get; set; }

    private GUIElement Text { get; set; }

    private GameObject HeadbangAmbienceObj { get; set; }

    private GameObject HeadbangBackgroundObj { get; set; }

    private ParticleSystem HeadbangAmbience { get; set; }

    private ParticleSystem[] HeadbangBackground { get; set; }


    /// <summary>
    /// Caches the references that all other methods use; call it before StartBossDefeatedEvents.
    /// </summary>
    public void Initiate (Stage stage) 
    {
        this.Stage = stage;

        this.Player = this.Stage.Player;

        this.PlayerControl = this.Player.GetComponent<PlayerControl>();
    }

    public void StartBossDefeatedEvents() 
    {
        if (this.Stage.StageType == StageType.WOLF_TOWER) 
        {
            this.Stage.AmbientController.ChangeBackToDefaultAmbientColour(0.75f);
        }

        // When the player is dead, the wolf tower ambient reset has already been applied, but no
        // prompt is shown and Finish is not called from here.
        if (this.Player.IsDead) 
        {
            return;
        }

        // Both prefabs are only loaded here; HeadbangInitiated instantiates them, so it depends on
        // this having run.
        this.HeadbangBackgroundObj = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("Headbang Background"));

        this.HeadbangAmbienceObj = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("Headbang Ambience"));

        TutorialData tutorialData = Script.Tutorial.GetTutorialText(100, this.Stage.InputManager);
        
        // Prompt text comes from tutorial entry 100, formatted for the stage's input manager, and
        // is placed 140 units above a centred anchor.
        this.Text = this.Stage.UISystem.CreateText(tutorialData.TextStr, this.Stage.UISystem.transform, new Vector2(0, 140f), 
            new Vector2(0.5f, 0.5f));
        
        this.Text.SetTextToBright();

        this.Text.Text.horizontalOverflow = HorizontalWrapMode.Wrap;
        
        this.Text.SetWidthAndHeight(new Vector2(450, 6.0f));

        this.Text.Text.fontSize = 20;

        // The short delay keeps the input that ended the fight from counting as a headbang.
        StartCoroutine(this.RoutineAllowInputDelay());
    }

    private IEnumerator RoutineAllowInputDelay() 
    {
        yield return new WaitForSeconds(0.1f);

        this.Player.HeadbangingOn = true;

        // StopCoroutine(string) only stops coroutines that were started by name, so this one is
        // started by name.
        StartCoroutine(ROUTINE_HEADBANG_TIME_OUT);
    }

    /// <summary>
    /// If no headbang happens within 3 s, the window closes, the prompt is removed and the sequence
    /// finishes without the song.
    /// </summary>
    private IEnumerator RoutineHeadbangTimeOut() 
    {
        yield return new WaitForSeconds(3f);

        this.Player.HeadbangingOn = false;

        Object.Destroy(this.Text.gameObject);

        this.Finish();
    }

    /// <summary>
    /// Expected while HeadbangingOn is true. It closes the window and stops the timeout so that
    /// only this path reaches Finish, and it blocks stage input until RoutineFinishOffHeadbang
    /// turns it back on.
    /// </summary>
    public void HeadbangInitiated() 
    {
        Stage.InputsActive = false;
        this.Player.HeadbangingOn = false;
        StopCoroutine(ROUTINE_HEADBANG_TIME_OUT);

        Object.Destroy(this.Text.gameObject);

        this.Stage.SoundPlayer.PlaySound(SoundIdentifier.CS_Headbang_Song);

        // add screen zoom for headbanging
        StartCoroutine(RoutineHeadbang());

        this.Stage.Cam.SetZoomTarget(1, 0.25f);
        this.Stage.Cam.SetLookTarget(this.Player.Position + Vector2.up * 0.51f, 0.25f);

        // Two background emitters are placed 0.855 units to the left and right of the player, and
        // one ambience emitter is placed on the player.
        this.HeadbangBackground = new ParticleSystem[2];

        float scaleX = 0.855f;
        float[] offsets = new float[] { -scaleX, scaleX };
        
        GameObject ambienceObj = Object.Instantiate(this.HeadbangAmbienceObj);

        ambienceObj.transform.position = this.Player.Position;
        
        this.HeadbangAmbience = ambienceObj.GetComponent<ParticleSystem>();

        for (int i = 0; i < this.HeadbangBackground.Length; i++) 
        {
            GameObject backObj = Object.Instantiate(this.HeadbangBackgroundObj);

            backObj.transform.position = this.Player.Position + (Vector2.right * offsets[i]);

            this.HeadbangBackground[i] = backObj.GetComponent<ParticleSystem>();
        }

        this.Stage.AmbientController.ChangeAmbientColour(Color.red, 0.4f);
    }

    /// <summary>
    /// Reverting the camera and stopping the emitters after MusicDuration also uses the arrays
    /// filled in HeadbangInitiated.
    /// </summary>
    private IEnumerator RoutineHeadbang() 
    {
        yield return new WaitForSeconds(MusicDuration);

        this.Stage.Cam.RevertToDefaultZoom(0.75f);

        this.Stage.Cam.RevertCameraTargetToPlayerWithDampening(this.Player.gameObject, 0.75f);

        this.HeadbangAmbience.Stop();

        int len = HeadbangBackground.Length;

        for (int i = 0; i < len; i++) 
        {
            this.HeadbangBackground[i].Stop();
        }

        StartCoroutine(this.RoutineFinishOffHeadbang());
    }

    private IEnumerator RoutineFinishOffHeadbang() 
    {
        yield return new WaitForSeconds(0.25f);

        // Ends the player's headbang action and gives input back before progress is recorded.
        this.Player.Actions[(int)PlayerActionOrder.HEADBANG].CancelAction();
        
        Stage.InputsActive = true;

        this.Stage.AmbientController.ChangeBackToDefaultAmbientColour(0.5f);

        bool needsToSave = false;

        // A boss flag is set only once. The game is saved only when a flag changes from false to
        // true, so repeat headbangs do not save.
        switch (this.Stage.BossTypeForStage) 
        {
            case BossType.THORN_BEAST : 
                if (!OverallGameData.ThornBeast_HeadBanged) 
                {
                    OverallGameData.ThornBeast_HeadBanged = true;
                    needsToSave = true;
                }
                break;

            case BossType.BANSHEE_QUEEN : 
                if (!OverallGameData.BansheeQueen_HeadBanged) 
                {
                    OverallGameData.BansheeQueen_HeadBanged = true;
                    needsToSave = true;
                }
                break;

            case BossType.WEREBEAST : 
                if (!OverallGameData.Werebeast_HeadBanged) 
                {
                    OverallGameData.Werebeast_HeadBanged = true;
                    needsToSave = true;
                }
                break;

            case BossType.MOTHER_BEHOLDER : 
                if (!OverallGameData.MotherBeholder_HeadBanged) 
                {
                    OverallGameData.MotherBeholder_HeadBanged = true;
                    needsToSave = true;
                }
                break;

            case BossType.ICE_BEAST : 
                if (!OverallGameData.IceBeast_HeadBanged) 
                {
                    OverallGameData.IceBeast_HeadBanged = true;
                    needsToSave = true;
                }
                break;

            case BossType.IMP : 
                if (!OverallGameData.Imp_HeadBanged) 
                {
                    OverallGameData.Imp_HeadBanged = true;
                    needsToSave = true;
                }
                break;

            case BossType.HOGRE : 
                if (!OverallGameData.Hogre_HeadBanged) 
                {
                    OverallGameData.Hogre_HeadBanged = true;
                    needsToSave = true;
                }
                break;
        }

        if (needsToSave) 
        {
            this.Stage.GameSaver.SaveGameOverall();
        }

        // This is checked after every headbang, even when the flags did not change, so the unlock
        // call can repeat once all seven flags are set.
        if (OverallGameData.ThornBeast_HeadBanged && 
            OverallGameData.BansheeQueen_HeadBanged &&
            OverallGameData.Werebeast_HeadBanged &&
            OverallGameData.MotherBeholder_HeadBanged &&
            OverallGameData.IceBeast_HeadBanged &&
            OverallGameData.Imp_HeadBanged &&
            OverallGameData.Hogre_HeadBanged) 
        {
            this.Stage.AchievementManager.UnlockAchievement(AchievementType.HEAD_BANGED_TO_ALL_BOSSES);
        }

        this.Finish();
    }

    /// <summary>
    /// Reached by the timeout path and by the headbang path.
    /// </summary>
    private void Finish()
    {
        this.Stage.BossDefeatedEvent.SetActive(true);
    }

}
