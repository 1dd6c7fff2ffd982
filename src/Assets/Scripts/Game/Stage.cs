/*
 * Runs one loaded scene of the game. Awake builds the shared services (achievements, UI, input,
 * sound, saving) and then sets the scene up according to SceneType; stage scenes also get
 * checkpoints, the player, the camera, ambience and moods. During play it handles pause, portal
 * warps, wolf transformations and hit-stop freezes. Each of these stops Time.timeScale and later
 * hands control back through a fader callback or a coroutine. Most scene changes go through
 * FadeOutToScene. Progress, checkpoints, talisman pieces and achievement tracking flags live in
 * the static CurrentGameData, which outlives the scene and is saved through GameSaver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Stage : MonoBehaviour
{
    /// <summary>
    /// Fade length in seconds used by the pause-menu options, new game, opening a save slot and
    /// stage progression.
    /// </summary>
    public const float DefaultFadeDuration =  0.425f;
    public SceneType SceneType;
    public StageType StageType;

    public static bool CheatingOn;
    public static bool UseHackPoints = true;
    public static bool Invincible;
    /// <summary>
    /// Static, so it is shared by every script that reads it. It is set true by Pause and
    /// FadeOutToScene and false by Awake and UnPauseGo.
    /// </summary>
    public static bool IsPaused;
    /// <summary>
    /// Static gate on player input. It is cleared during the intro stage and during the talisman
    /// cutscene, and PausePressed ignores the pause button while it is false.
    /// </summary>
    public static bool InputsActive;

    public static float FrameCounter = 0.01667f; // 1/60 - one frame at 60fps

    public GameSaver GameSaver
    {
        // Lazily adds a GameSaver to this object on first access and initialises it with this
        // stage, so every later call reuses the same component.
        get
        {
            // Return if previously instantiated...
            if (_GameSaver != null) return _GameSaver;
            // Otherwise instantiate and add to this...
            _GameSaver = gameObject.AddComponent<GameSaver>();
            _GameSaver.Initiate(this);
            return _GameSaver;
        }
    }

    /// <summary>
    /// Backing field for GameSaver; null until the property is first read.
    /// </summary>
    private GameSaver _GameSaver;
    public List<OldCheckpoint> CheckPoints;
    public AudioClip[] AmbientSFX;
    public MoodControl[] Moods;
    
    /// <summary>
    /// Holds the pending asynchronous load so FinaliseLoading can later allow the scene to
    /// activate.
    /// </summary>
    AsyncOperation Async { get; set; }
    /// <summary>
    /// The last value passed to SetTimeScale. UnPauseGo restores this value instead of assuming 1.
    /// </summary>
    float RecordedTimeScale { get; set; }
    
    public SoundPlayer SoundPlayer
    {
        // Prefers an object named "SoundPlayer" already in the scene and uses it without calling
        // Initiate. Only a freshly created prefab instance is initiated.
        get
        {
            // Return if previously instantiated...
            if (_SoundPlayer != null) return _SoundPlayer;
            // Otherwise instantiate and add to this...
            var obj = GameObject.Find("SoundPlayer");
            if (obj != null)
            {
                _SoundPlayer = obj.GetComponent<SoundPlayer>();
                return _SoundPlayer;
            }
            obj = GameObjectFactory.CreateObject(PathFinder.ForUIPrefab("Sound Player"));
            _SoundPlayer = obj.GetComponent<SoundPlayer>();
            _SoundPlayer.Initiate();
            return _SoundPlayer;
        }
    }
    
    private SoundPlayer _SoundPlayer;

    public SteamStatsAndAchievements SteamAchievements
    {
        // Same find-or-create pattern as SoundPlayer, except a newly created instance is not given
        // an Initiate call here.
        get
        {
            // Return if previously instantiated...
            if (_SteamAchievements != null) return _SteamAchievements;
            // Otherwise instantiate and add to this...
            var obj = GameObject.Find("Steam Manager");
            if (obj != null)
                _SteamAchievements = obj.GetComponent<SteamStatsAndAchievements>();
            else
            {
                obj = GameObjectFactory.CreateObject(PathFinder.ForUIPrefab("Steam Manager"));
                _SteamAchievements = obj.GetComponent<SteamStatsAndAchievements>();
            }
            return _SteamAchievements;
        }
    }

    private SteamStatsAndAchievements _SteamAchievements;

    private Material _MaterialSpriteDefault;

    public Material MaterialSpriteDefault
    {
        get
        {
            // Resources.Load with "as Material" yields null if the asset is missing. In that case
            // the cache stays null and the load is retried on every access.
            if (_MaterialSpriteDefault != null) return _MaterialSpriteDefault;
            _MaterialSpriteDefault = Resources.Load(PathFinder.ForMaterial("Sprite Default"), typeof(Material)) as Material;
            return _MaterialSpriteDefault;
        }
    }

    private Material _MaterialSpriteFlash;

    public Material MaterialSpriteFlash
    {
        get
        {
            if (_MaterialSpriteFlash != null) return _MaterialSpriteFlash;
            _MaterialSpriteFlash = Resources.Load(PathFinder.ForMaterial("Sprite Flash"), typeof(Material)) as Material;
            return _MaterialSpriteFlash;
        }
    }

    private Material _MaterialSpriteLit;

    public Material MaterialSpriteLit
    {
        get
        {
            if (_MaterialSpriteLit != null) return _MaterialSpriteLit;
            _MaterialSpriteLit = Resources.Load(PathFinder.ForMaterial("Sprite Lit"), typeof(Material)) as Material;
            return _MaterialSpriteLit;
        }
    }
    
    public Player Player { get; set; }
    public OldCameraFollow Cam { get; set; }
    public UISystem UISystem { get; set; }
    public InputManager InputManager { get; set; }
    /// <summary>
    /// The portal whose warp is in progress; it is set in WarpToNewLocation and cleared once the
    /// fade-out completes.
    /// </summary>
    PortalWarp PortalWarp { get; set; }
    Fader WarpFader { get; set; }
    Fader SceneFader { get; set; }
    /// <summary>
    /// Scene index read by LoadScene when a synchronous load is triggered by a fader callback.
    /// </summary>
    int SceneToLoad { get; set; }
    /// <summary>
    /// Non-null only while the wolf form is active. Update follows it in preference to Player.
    /// </summary>
    GameObject PlayerBeastObject { get; set; }
    /// <summary>
    /// Position where the new form appears once the white transformation fade has finished.
    /// </summary>
    Vector3 TransformDestination { get; set; }
    
    GameObject FireHitPTFX { get; set; }
    GameObject IceHitPTFX { get; set; }
    GameObject ManaOrbObj { get; set; }
    public GameObject HitWeaknessMelee { get; set; }
    public GameObject HitWeaknessIce { get; set; }
    public GameObject HitWeaknessFire { get; set; }
    public GameObject TeleportPTFX { get; set; }
    public GameObject BrutalAttackImpact { get; set; }
    public GameObject BrutalAttackImpactFire { get; set; }
    public GameObject BrutalAttackImpactIce { get; set; }
    GameObject HeadHitSpray { get; set; }
    public GameObject ManaLoss { get; set; }

    GameObject HeartItemObj { get; set; }
    GameObject LandDust { get; set; }
    public AmbientController AmbientController { get; set; }
    public BossDefeatedEvents BossDefeatedEvents { get; set; }
    public AmbientSounds AmbientSounds { get; set; }
    public MoodManager MoodManager { get; set; }
    /// <summary>
    /// Set when the stage has mood data and MoodManager was created.
    /// </summary>
    bool HasMoods { get; set; }
    public bool TalismanPieceCollected { get; set; }
    public AchievementManager AchievementManager { get; set; }
    public BossType BossTypeForStage { get; set; }
    public GameObject BossDefeatedEvent;

    /// <summary>
    /// Mouse position from the previous LateUpdate; UpdateCursor compares against it to detect
    /// movement.
    /// </summary>
    Vector3 CursorRecordedPosition { get; set; }
    float CursorActivityCounter { get; set; }

    /// <summary>
    /// Order matters: the AchievementManager is created before anything else that might unlock
    /// achievements. UISystem and InputManager must exist before the SceneType switch, because
    /// every branch uses them.
    /// </summary>
    void Awake()
    {
        // Create the Achievement Manager first so it can handle any achievements
        AchievementManager = gameObject.AddComponent<AchievementManager>();
        AchievementManager.Initiate(this);

        Application.targetFrameRate = 60;

        // Through SetTimeScale so RecordedTimeScale also starts at 1; a pause that ended before
        // any freeze would otherwise restore 0.
        SetTimeScale(1f);
        IsPaused = false;
        InputsActive = true;

        CursorRecordedPosition = Input.mousePosition;
        
        var obj = GameObjectFactory.CreateObject(PathFinder.ForUIPrefab("UI System"));
        UISystem = obj.GetComponent<UISystem>();
        
        InputManager = gameObject.AddComponent<InputManager>();
        InputManager.Initiate(this);
        
        AmbientController = gameObject.AddComponent<AmbientController>();
        
        // Start Scene Sounds
        SoundPlayer.NewScene();
        
        // Instantiate prefabs for effects...
        IceHitPTFX = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("ice_HIT_part_pixel"));
        FireHitPTFX = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("fire_HIT_part_pixel"));
        ManaOrbObj = GameObjectFactory.GetObject(PathFinder.ForEffectPrefab("Mana Orb"));
        TeleportPTFX = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("Teleport"));
        BrutalAttackImpact = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("Brutal Attack Impact"));
        BrutalAttackImpactFire = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("Brutal Attack Impact Fire"));
        BrutalAttackImpactIce = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("Brutal Attack Impact Ice"));
        HeadHitSpray = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("Head Hit Spray"));
        ManaLoss = GameObjectFactory.GetObject(PathFinder.ForEffectPrefab("Mana Loss"));
        HitWeaknessMelee = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("hit weakness melee"));
        HitWeaknessIce = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("hit weakness ice"));
        HitWeaknessFire = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("hit weakness fire"));
        HeartItemObj = GameObjectFactory.GetObject(PathFinder.ForItemPrefab("Item Heart"));
        LandDust = GameObjectFactory.GetObject(PathFinder.ForGorePrefab("Land Dust"));
        
        switch (SceneType)
        {
            case SceneType.STAGE:
            
                UISystem.InitiateStage(this);
                PlayStageMusic();
                
                // The intro stage skips checkpoints and saving entirely.
                if (StageType != StageType.INTRO)
                {
                    SetupCheckPoints();
                    CurrentGameData.StageCurrent = StageType;
                    // Arriving from OpenSaveSlot: the flag is consumed so the next stage entered
                    // does save. Any other arrival saves at once, except the battle test, which
                    // grants both extra weapons instead of saving.
                    if (CurrentGameData.IsLoadingIntoScene)
                        CurrentGameData.IsLoadingIntoScene = false;
                    else if (StageType != StageType.BATTLE_TEST)
                        GameSaver.SaveGame();
                    else
                    {
                        CurrentGameData.HasIceAxe = true;
                        CurrentGameData.HasFireSword = true;
                    }
                }
                
                Physics2D.IgnoreLayerCollision(Constants.Layers.Player, Constants.Layers.EnemyPhysics, true);
                Physics2D.IgnoreLayerCollision(Constants.Layers.Player, Constants.Layers.EnemyPhysics, true);
                Physics2D.IgnoreLayerCollision(Constants.Layers.Player, Constants.Layers.MonsterBlockers, true);
                Physics2D.IgnoreLayerCollision(Constants.Layers.EnemyPhysics, Constants.Layers.EnemyPhysics, true);

                // Needs exactly one object tagged "Player" in a stage scene; the camera is then
                // given that player.
                var playerObject = GameObject.FindWithTag("Player");
                Player = playerObject.GetComponent<Player>();
                playerObject.GetComponent<PlayerControl>().Initiate(this);

                Cam = GameObject.FindWithTag("MainCamera").GetComponent<OldCameraFollow>();
                Cam.Inititate(Player, StageType);

                // Runs after Player and Cam are assigned because several stage cases turn the
                // player or move the camera boundary.
                SpecialCheckPointAction();

                AmbientSounds = gameObject.AddComponent<AmbientSounds>();
                AmbientSounds.Initiate(this, Cam);

                // In the intro the player has no control and the HUD is hidden until
                // ActivatePlayer runs or the skip listener fires.
                if (StageType == StageType.INTRO)
                {
                    InputsActive = false;
                    UISystem.PlayerHUD.gameObject.SetActive(false);
                    StartCoroutine(IntroSkipListenerRoutine());
                }
                
                BossDefeatedEvents = gameObject.AddComponent<BossDefeatedEvents>();
                BossDefeatedEvents.Initiate(this);

                if (Moods != null && Moods.Length > 0)
                {
                    HasMoods = true;
                    MoodManager = gameObject.AddComponent<MoodManager>();
                    MoodManager.AddMoods(Moods);
                    // Moods start from the saved checkpoint so a respawn resumes the matching
                    // mood.
                    MoodManager.StartStage(StageType, CurrentGameData.CheckPointCurrent);
                }

                break;

            case SceneType.STAGE_INTRO:

                UISystem.InitiateStageIntro(this);
                
                var introScene = GameObject.Find("Intro Scene").GetComponent<IntroScene>();
                introScene.Initiate(this);

                break;

            case SceneType.TITLE:

                UISystem.InitiateTitle(this);
                // Delayed so the title menu appears after the scene fade-in.
                StartCoroutine(CreateTitleOptionsDelay());
                // Title resets weapon and wolf form so the next save slot opened starts from the
                // sword and human form.
                CurrentGameData.EquippedWeapon = WeaponType.SWORD;
                CurrentGameData.VrollFormCurrent = 0;
                
                // Set this here so they don't get recorded incorrectly if the player doesn't go through a valid checkpoint
                CurrentGameData.TrackingBloodgroundsDeath = false;
                CurrentGameData.TrackingBloodTowerNoPitDeath = false;
                CurrentGameData.TrackingFlameKills = false;
                CurrentGameData.TrackingUseOfMana = false;
                CurrentGameData.TrackingVrollNoDamage = false;
                CurrentGameData.TrackingWolfRunNoDamage = false;

                // Reads the data shared by all slots, as opposed to LoadGame, which loads a single
                // slot.
                GameSaver.LoadGameOverall();

                break;

            case SceneType.CREDITS:

                UISystem.InitiateCredits(this);
                break;

            case SceneType.FIRST_SCREEN:

                UISystem.InitiateCredits(this);
                // The first screen loads the title straight away, synchronously, with no fade.
                SceneToLoad = Constants.Scenes.Title;
                LoadScene();

                break;
        }
    }

    void Start()
    {
        // Runs in Start, after every Awake, so the volume is applied once the SoundPlayer has been
        // found or created.
        SoundPlayer.UpdateSFXVolume();
    }

    void Update()
    {
        // Remember to UnPause...
        if (SceneType == SceneType.STAGE && InputManager.OnButtonDown(InputType.UI_PAUSE))
            PausePressed();

        // Just makes it all the easier...
        if (PlayerBeastObject != null)
            transform.position = PlayerBeastObject.transform.position;
        else if (Player != null)
            transform.position = Player.transform.position;
    }

    void LateUpdate()
    {
        UpdateCursor();
    }

    void UpdateCursor()
    {
        if (Screen.fullScreen)
        {
            // In fullscreen, moving the mouse shows the cursor for 1.5 seconds. Time.deltaTime is
            // scaled, so while timeScale is 0 (pause, warps) the countdown halts and the cursor
            // stays visible. Outside fullscreen the cursor is always shown.
            if(Input.mousePosition != CursorRecordedPosition)
            {
                CursorActivityCounter = 1.5f;
                if(!Cursor.visible) Cursor.visible = true;
            }
            if (CursorActivityCounter > 0f)
                CursorActivityCounter = Mathf.MoveTowards(CursorActivityCounter, 0, Time.deltaTime);
            else if (Cursor.visible)
                Cursor.visible = false;
        }
        else if(!Cursor.visible) Cursor.visible = true;
        // Recorded every frame, including windowed, so switching to fullscreen doesn't count as
        // movement.
        CursorRecordedPosition = Input.mousePosition;
    }

    public void PausePressed()
    {
        if(!UISystem.MenuBusy && InputsActive) // Can't use InputManager here because the mouse click already changed its active status
        {
            if (!IsPaused)
            {
                // Pausing is only allowed at normal speed. During a freeze frame, warp,
                // transformation or scene fade (timeScale 0), the button does nothing.
                if(Time.timeScale == 1f)
                    Pause();
            }
            else
                UnPause();
        }
    }

    void Pause()
    {
        // Sets Time.timeScale directly rather than through SetTimeScale, so RecordedTimeScale
        // keeps the pre-pause value for UnPauseGo.
        Time.timeScale = 0f;
        IsPaused = true;
        // Lowers the music to 40% while paused; UnPauseGo puts it back to 1.
        SoundPlayer.PauseVolume = 0.4f;
        SoundPlayer.MusicController.UpdateVolume();
        SoundPlayer.PlaySound(SoundIdentifier.UI_Pause);
        
        UISystem.CreatePauseMenu();
        UISystem.CreatePauseBackground();
        SetHubStartPoints(true);
    }

    void UnPause()
    {
        // UISystem decides whether the current menu state lets the game resume; if it returns
        // false, the pause simply stays.
        var canUnpause = UISystem.CanUnpause();
        if(canUnpause) UnPauseGo();
    }

    public void UnPauseGo()
    {
        Time.timeScale = RecordedTimeScale;
        IsPaused = false;
        SoundPlayer.PauseVolume = 1f;
        SoundPlayer.MusicController.UpdateVolume();    
        UISystem.ClearAllMenus();
        UISystem.RemovePauseBackground();
        SetHubStartPoints(false);
    }

    /// <summary>
    /// Only the hub (SKULL_PUB) has level start points, and each one tagged "StartPoint" must carry
    /// a LevelStartPoint component.
    /// </summary>
    void SetHubStartPoints(bool paused)
    {
        if(StageType == StageType.SKULL_PUB)
        {
            var points = GameObject.FindGameObjectsWithTag("StartPoint");
            foreach (var obj in points)
            {
                obj.GetComponent<LevelStartPoint>().Pause(paused);
            }
        }
    }

    /// <summary>
    /// Reloads the current level without touching CheckPointCurrent, so the player respawns at the
    /// last checkpoint reached. The load is synchronous, fired by the fader callback.
    /// </summary>
    public void Option_LastCheckpoint()
    {
        UISystem.ClearAllMenus();
        FadeOutToScene(Constants.Scenes.GetLevelScene(StageType), false, DefaultFadeDuration, true);
    }

    public void Option_RestartLevel()
    {
        // Checkpoint 0 means the level start, so the reload begins from the beginning.
        SetCheckPointCurrent(0);
        UISystem.ClearAllMenus();
        CurrentGameData.VrollFormCurrent = 0;
        FadeOutToScene(Constants.Scenes.GetLevelScene(StageType), false, DefaultFadeDuration, true);
    }
    
    public void Option_ReturnToHUB()
    {
        UISystem.ClearAllMenus();
        CurrentGameData.VrollFormCurrent = 0;
        FadeOutToScene(Constants.Scenes.TheSkullPub, false, DefaultFadeDuration, true);
    }

    public void Option_Quit()
    {
        UISystem.ClearAllMenus();
        CurrentGameData.VrollFormCurrent = 0;
        FadeOutToScene(Constants.Scenes.Title, false, DefaultFadeDuration, true);
    }

    /// <summary>
    /// Uses CurrentGameData.UpcomingStage, which GoToNextScene set before sending the player to the
    /// level intro scene.
    /// </summary>
    public void Option_ContinueFromLevelIntroToLevel()
    {
        UISystem.ClearAllMenus();
        FadeOutToScene(Constants.Scenes.GetLevelScene(CurrentGameData.UpcomingStage), true, DefaultFadeDuration, true);
    }

    public void ArrowOption_SFXVolume(int vol)
    {
        SoundPlayer.SetSFXVolume(vol);
    }
    
    public void ArrowOption_MusicVolume(int vol)
    {
        SoundPlayer.SetMusicVolume(vol);
    }
    
    /// <summary>
    /// The current menu is refreshed so it shows the newly chosen layout.
    /// </summary>
    public void ArrowOption_KeyboardLayout(int i)
    {
        InputManager.SetLayoutPreferenceForKeyboard(i);
        UISystem.MenuCurrent.UpdateMenu();
    }
    
    public void ArrowOption_GamepadLayout(int i)
    {
        InputManager.SetLayoutPreferenceForGamepad(InputManager.Gamepad, i);
        UISystem.MenuCurrent.UpdateMenu();
    }

    /// <summary>
    /// Checkpoint ids are 1-based: list index 0 gets id 1. Every checkpoint at or below the saved
    /// one is disabled so it can't trigger again. For example, with CheckPointCurrent 2, ids 1 and
    /// 2 are disabled and 3 onward stay live.
    /// </summary>
    void SetupCheckPoints()
    {
        if (CheckPoints != null && CheckPoints.Count > 0)
        {
            for (int i = 0; i < CheckPoints.Count; i++)
                CheckPoints[i].Initiate(this, i + 1);
            
            foreach (var checkPoint in CheckPoints)
            {
                if (checkPoint.CheckpointId <= CurrentGameData.CheckPointCurrent)
                    checkPoint.Disable();
            }
        }
    }

    public void SetCheckPointCurrent(int newCheckpoint)
    {
        CurrentGameData.CheckPointCurrent = newCheckpoint;
    }

    int GetCheckPointCurrent()
    {
        return CurrentGameData.CheckPointCurrent;
    }

    /// <summary>
    /// Maps the stage to its cleared flag in CurrentGameData. Stages not listed, such as the hub,
    /// intro or battle test, report false.
    /// </summary>
    public bool LevelHasBeenCleared()
    {
        switch (StageType)
        {
            case StageType.BLOOD_GROUNDS:
                return CurrentGameData.BloodGroundsCleared;
            case StageType.BLOOD_TOWER:
                return CurrentGameData.BloodTowerCleared;
            case StageType.HIGHLANDS:
                return CurrentGameData.HighlandsCleared;
            case StageType.HIGH_TOWER:
                return CurrentGameData.HighTowerCleared;
            case StageType.WOLF_WOODS:
                return CurrentGameData.WolfWoodsCleared;
            case StageType.WOLF_TOWER:
                return CurrentGameData.WolfTowerCleared;
            case StageType.PETRA_WASTE:
                return CurrentGameData.PetraWasteCleared;
            case StageType.PETRA_TOWER:
                return CurrentGameData.PetraTowerCleared;
            case StageType.SEWERS:
                return CurrentGameData.SewersCleared;
            case StageType.OLD_TOWN:
                return CurrentGameData.OldTownCleared;
            case StageType.THE_GREAT_HALL:
                return CurrentGameData.TheGreatHallCleared;
            case StageType.CASTLE_BRIDGE:
                return CurrentGameData.CastlebridgeCleared;
            case StageType.VROLLS_CASTLE:
                return CurrentGameData.VrollsCastleCleared;
        }

        return false;
    }

    /// <summary>
    /// Returns whether the player should start at a saved checkpoint rather than the level start.
    /// Only a checkpoint above 0 counts.
    /// </summary>
    public bool WarpToCheckPoint()
    {
        if (StageType == StageType.BATTLE_TEST)
            return false;
        
        // Reset checkpoint counter for game completion so player always restarts from the beginning
        if (StageType == StageType.SKULL_PUB)
        {
            if (CurrentGameData.CheckPointCurrent > 0)
            {
                SetCheckPointCurrent(0);
                GameSaver.SaveGame();
            }
            return false;
        }
        
        int checkPoint = GetCheckPointCurrent();
        var isCheckPoint = false;
        
        if (checkPoint > 0)
            isCheckPoint = true;
        
        return isCheckPoint;
    }

    public Vector3 GetCheckPointPosition()
    {
        int checkPoint = GetCheckPointCurrent();
        // Because ids are 1-based, checkpoint 3 reads CheckPoints[2]. A current value of 0 has no
        // entry here; WarpToCheckPoint reports that case as false.
        return CheckPoints[checkPoint - 1].transform.position;
    }

    /// <summary>
    /// Per-stage setup that depends on where the player spawned. The no-death and no-kill
    /// achievement flags start only on a run from checkpoint 0. Some later checkpoints turn the
    /// player to face left.
    /// </summary>
    void SpecialCheckPointAction()
    {
        switch (StageType)
        {
            case StageType.BLOOD_GROUNDS:

                if (CurrentGameData.CheckPointCurrent == 0)
                    CurrentGameData.TrackingBloodgroundsDeath = true;
                
                break;

            case StageType.BLOOD_TOWER:

                if (CurrentGameData.CheckPointCurrent == 0)
                    CurrentGameData.TrackingBloodTowerNoPitDeath = true;
                
                break;
            
            case StageType.HIGHLANDS:

                if (CurrentGameData.CheckPointCurrent == 0)
                    CurrentGameData.TrackingFlameKills = true;

                if (CurrentGameData.CheckPointCurrent == 3)
                    Player.ForceDir(-1);
                
                break;

            case StageType.WOLF_WOODS:

                // Respawning at checkpoint 5 puts the player straight into wolf form.
                // TransformIntoWolf sets the no-damage flag true in this stage, so clearing it
                // afterwards means a respawn here can't earn that achievement.
                if (CurrentGameData.CheckPointCurrent == 5)
                {
                    TransformIntoWolf(Player.Position);
                    CurrentGameData.TrackingWolfRunNoDamage = false;
                }

                break;

            case StageType.WOLF_TOWER:

                if (CurrentGameData.CheckPointCurrent == 2)
                    Player.ForceDir(-1);

                break;

            case StageType.OLD_TOWN:
                
                // The meteor count restarts on every load of this stage, whatever the checkpoint.
                CurrentGameData.ReturnedIceMeteors = 0;
                
                break;
            
            case StageType.THE_GREAT_HALL:

                if (CurrentGameData.CheckPointCurrent > 1)
                {
                    // Past checkpoint 1 the entrance is behind the player, so the camera gets the
                    // post-entrance boundary.
                    Cam.SetNewBoundary_GreatHall_AfterEntrance();
                    if (CurrentGameData.CheckPointCurrent == 2 || CurrentGameData.CheckPointCurrent == 3)
                        Player.ForceDir(-1);
                }
                
                break;
        }
    }

    /// <summary>
    /// Stops time and marks the menu busy so pausing is blocked. It then fades to opaque over 0.25
    /// seconds with a sound chosen by portal type; only the warp type switches the fader to white.
    /// WarpFadeOutFinished is set as the fader's callback to finish the move.
    /// </summary>
    public void WarpToNewLocation(PortalWarp portalWarp, PortalType portalType)
    {
        Time.timeScale = 0f;
        UISystem.MenuBusy = true;
        PortalWarp = portalWarp;
        WarpFader = UISystem.CreateFader(UISystem.transform);
        WarpFader.CallFunction = WarpFadeOutFinished;

        switch (portalType)
        {
            case PortalType.WARP:
                WarpFader.SetFaderColour(FaderColourType.WHITE);
                SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_10);
                break;
            case PortalType.DOOR:
                SoundPlayer.PlaySound(SoundIdentifier.ENV_Door_Creak);
                break;
            case PortalType.TUNNEL:
                SoundPlayer.PlaySound(SoundIdentifier.ENV_Tunnel);
                break;
        }
        
        WarpFader.Fade(0f, 1f, 0.25f);
    }

    public void WarpFadeOutFinished()
    {
        // Finishes the move while the screen is covered, then resumes time, fades back in and
        // snaps the camera to the player's new position so no pan is visible.
        PortalWarp.CompleteWarp();
        PortalWarp = null;

        Time.timeScale = 1f;
        UISystem.MenuBusy = false;
        WarpFader.Fade(1f, 0f, 0.25f);
        Cam.ForceToTarget();
    }

    /// <summary>
    /// Decides the destination from the stage just finished, marks that stage cleared and resets
    /// the checkpoint to 0 for the next level. Field stages go to the level intro scene with a
    /// synchronous load and set UpcomingStage. Tower stages return to the hub and set SkullPubEvent
    /// to 1, 2 or 3. Other scene types fall through to the title with an async load and no sound.
    /// </summary>
    public void GoToNextScene()
    {
        // Go to next scene if handling level progression, otherwise just fade out
        int sceneToLoad = Constants.Scenes.Title;
        var useASyncLoading = true;
        var fadeDuration = DefaultFadeDuration;
        var soundIdentifier = SoundIdentifier.None;
        switch (SceneType)
        {
                case SceneType.STAGE:
                
                CurrentGameData.CheckPointCurrent = 0;
                switch (StageType)
                {
                    // The intro leads to the first level via the level intro scene.
                    case StageType.INTRO:
                        sceneToLoad = Constants.Scenes.LevelIntro;
                        useASyncLoading = false;
                        CurrentGameData.UpcomingStage = StageType.BLOOD_GROUNDS;
                        soundIdentifier = SoundIdentifier.NPC_Warp_10;
                        break;

                    case StageType.BLOOD_GROUNDS:
                        sceneToLoad = Constants.Scenes.LevelIntro;
                        useASyncLoading = false;
                        CurrentGameData.UpcomingStage = StageType.BLOOD_TOWER;
                        CurrentGameData.BloodGroundsCleared = true;
                        soundIdentifier = SoundIdentifier.ENV_Tunnel;
                        break;
                    
                    case StageType.BLOOD_TOWER:
                        sceneToLoad = Constants.Scenes.TheSkullPub;
                        CurrentGameData.SkullPubEvent = 1;
                        CurrentGameData.BloodTowerCleared = true;
                        soundIdentifier = SoundIdentifier.NPC_Warp_10;
                        break;
                    
                    case StageType.HIGHLANDS:
                        sceneToLoad = Constants.Scenes.LevelIntro;
                        useASyncLoading = false;
                        CurrentGameData.UpcomingStage = StageType.HIGH_TOWER;
                        CurrentGameData.HighlandsCleared = true;
                        soundIdentifier = SoundIdentifier.ENV_Tunnel;
                        break;
                    
                    case StageType.HIGH_TOWER:
                        sceneToLoad = Constants.Scenes.TheSkullPub;
                        CurrentGameData.SkullPubEvent = 2;
                        CurrentGameData.HighTowerCleared = true;
                        soundIdentifier = SoundIdentifier.NPC_Warp_10;
                        break;
                    
                    case StageType.WOLF_WOODS:
                        sceneToLoad = Constants.Scenes.LevelIntro;
                        useASyncLoading = false;
                        CurrentGameData.UpcomingStage = StageType.WOLF_TOWER;
                        CurrentGameData.WolfWoodsCleared = true;
                        soundIdentifier = SoundIdentifier.ENV_Tunnel;
                        break;
                    
                    case StageType.WOLF_TOWER:
                        sceneToLoad = Constants.Scenes.TheSkullPub;
                        CurrentGameData.SkullPubEvent = 3;
                        CurrentGameData.WolfTowerCleared = true;
                        soundIdentifier = SoundIdentifier.NPC_Warp_10;
                        break;

                    case StageType.SEWERS:
                        sceneToLoad = Constants.Scenes.TheSkullPub;
                        CurrentGameData.SewersCleared = true;
                        soundIdentifier = SoundIdentifier.NPC_Warp_10;
                        break;
                    
                    case StageType.OLD_TOWN:
                        sceneToLoad = Constants.Scenes.LevelIntro;
                        useASyncLoading = false;
                        CurrentGameData.UpcomingStage = StageType.THE_GREAT_HALL;
                        CurrentGameData.OldTownCleared = true;
                        soundIdentifier = SoundIdentifier.ENV_Tunnel;
                        break;
                    
                    case StageType.THE_GREAT_HALL:
                        sceneToLoad = Constants.Scenes.LevelIntro;
                        useASyncLoading = false;
                        CurrentGameData.UpcomingStage = StageType.CASTLE_BRIDGE;
                        CurrentGameData.TheGreatHallCleared = true;
                        soundIdentifier = SoundIdentifier.NPC_Warp_10;
                        break;
                    
                    case StageType.CASTLE_BRIDGE:
                        sceneToLoad = Constants.Scenes.LevelIntro;
                        useASyncLoading = false;
                        CurrentGameData.UpcomingStage = StageType.VROLLS_CASTLE;
                        CurrentGameData.CastlebridgeCleared = true;
                        soundIdentifier = SoundIdentifier.NPC_Warp_10;
                        break;
                    
                    case StageType.VROLLS_CASTLE:
                        sceneToLoad = Constants.Scenes.Credits;
                        useASyncLoading = false;
                        CurrentGameData.VrollsCastleCleared = true;
                        // After the final stage the slot is saved with the hub as its current
                        // stage, so reopening it resumes in the hub; the sound stays None.
                        CurrentGameData.StageCurrent = StageType.SKULL_PUB;
                        GameSaver.SaveGame();
                        break;
                }
                break;
        }
        
        // Play transition sound if set
        SoundPlayer.PlaySound(soundIdentifier);
        
        FadeOutToScene(sceneToLoad, useASyncLoading, fadeDuration, true);
    }

    /// <summary>
    /// Stops time when requested, blocks menus, sets IsPaused and fades to opaque. Ambient sounds
    /// end slightly early: with 0.425 seconds they fade over 0.375. With async loading the scene
    /// preloads in parallel and the fader shows a load icon. Otherwise LoadScene becomes the
    /// fader's callback and uses SceneToLoad.
    /// </summary>
    public void FadeOutToScene(int sceneToLoad, bool useASyncLoading, float fadeDuration, bool stopTime)
    {
        SceneToLoad = sceneToLoad;
        if (stopTime) Time.timeScale = 0f;

        UISystem.MenuBusy = true;
        IsPaused = true;
        SceneFader = UISystem.CreateFader(UISystem.transform);
        SceneFader.Fade(0f, 1f, fadeDuration);
        
        if(AmbientSounds != null)
            AmbientSounds.FadeOutAmbientSounds(fadeDuration - 0.05f);

        if (useASyncLoading)
        {
            StartCoroutine(LoadLevelAsync(sceneToLoad));
            SceneFader.DisplayLoadIconAfterFadingIn = true;
        }
        else
            SceneFader.CallFunction = LoadScene;
    }

    /// <summary>
    /// With allowSceneActivation false, Unity stops reporting progress at 0.9, so 0.9 means loaded
    /// but not yet activated. Only then does it wait for the fader.
    /// </summary>
    IEnumerator LoadLevelAsync(int levelId)
    {
        Async = SceneManager.LoadSceneAsync(levelId);
        Async.allowSceneActivation = false;
        while (Async.progress < 0.9f)
            yield return null;
        StartCoroutine(WaitForFader());
    }

    /// <summary>
    /// Polls each frame until the fader reports it may change scene, then fades out the load icon.
    /// The scene itself activates only when FinaliseLoading is called.
    /// </summary>
    IEnumerator WaitForFader()
    {
        while (!SceneFader.ReadyToChangeScene)
            yield return null;
        
        SceneFader.FadeOutLoadingIcon();
    }

    public void FinaliseLoading()
    {
        Async.allowSceneActivation = true;
    }

    public void LoadScene()
    {
        SceneManager.LoadScene(SceneToLoad);
    }

    /// <summary>
    /// Both shortcuts use a slower 1-second fade with async loading.
    /// </summary>
    public void GoToCredits()
    {
        FadeOutToScene(Constants.Scenes.Credits, true, 1f, true);
    }
    
    public void GoToTrainingRoom()
    {
        FadeOutToScene(Constants.Scenes.BattleTest, true, 1f, true);
    }

    /// <summary>
    /// The application quits from the fader callback after a 0.2-second fade, so the screen is
    /// black first.
    /// </summary>
    public void Quit()
    {
        Time.timeScale = 0;
        UISystem.MenuBusy = true;
        SceneFader = UISystem.CreateFader(UISystem.transform);
        SceneFader.Fade(0f, 1f, 0.2f);
        SceneFader.CallFunction = QuitFadeOutFinished;
    }

    void QuitFadeOutFinished()
    {
        Application.Quit();
    }

    /// <summary>
    /// Chains a 1.5-second fade into GoToNextScene, which then sets the destination and starts its
    /// own scene fade.
    /// </summary>
    public void FadeOutToCredits()
    {
        SceneFader = UISystem.CreateFader(UISystem.transform);
        SceneFader.Fade(0f, 1f, 1.5f);
        SceneFader.CallFunction = GoToNextScene;
    }

    IEnumerator CreateTitleOptionsDelay()
    {
        // Make sure fade in is finished
        yield return new WaitForSeconds(0.4f);
        UISystem.CreateTitleMenu();
    }

    public void NewGameRequest(int slot)
    {
        StartNewGame(slot);
    }

    /// <summary>
    /// Resets all progress before assigning the slot, so nothing from a previously loaded slot
    /// carries over. New games begin in the intro scene.
    /// </summary>
    public void StartNewGame(int slot)
    {
        CurrentGameData.ResetValues();
        CurrentGameData.SaveSlot = slot;
        CurrentGameData.EquippedWeapon = WeaponType.SWORD;
        FadeOutToScene(Constants.Scenes.Intro, true, DefaultFadeDuration, true);
    }

    /// <summary>
    /// LoadGame must run before StageCurrent is read, because that value comes from the loaded
    /// slot. IsLoadingIntoScene stops the destination stage's Awake from saving over the slot
    /// straight away.
    /// </summary>
    public void OpenSaveSlot(int slot)
    {
        GameSaver.LoadGame(slot);
        CurrentGameData.SaveSlot = slot;
        CurrentGameData.EquippedWeapon = WeaponType.SWORD;
        CurrentGameData.IsLoadingIntoScene = true;
        FadeOutToScene(Constants.Scenes.GetLevelScene(CurrentGameData.StageCurrent), true, DefaultFadeDuration, true);
    }

    /// <summary>
    /// Undoes the intro setup from Awake: shows the player and HUD and re-enables input, which also
    /// ends IntroSkipListenerRoutine.
    /// </summary>
    public void ActivatePlayer()
    {
        Player.gameObject.SetActive(true);
        UISystem.PlayerHUD.gameObject.SetActive(true);
        InputsActive = true;
    }

    /// <summary>
    /// Runs each frame while input is off in the intro. Pressing pause skips ahead through
    /// GoToNextScene; the loop also ends once ActivatePlayer turns input back on.
    /// </summary>
    IEnumerator IntroSkipListenerRoutine()
    {
        while (!InputsActive)
        {
            if (InputManager.OnButtonDown(InputType.UI_PAUSE))
            {
                InputsActive = true;
                GoToNextScene();
            }

            yield return null;
        }
    }

    /// <summary>
    /// Fades to white over 0.35 seconds with time stopped and menus blocked, storing pos for the
    /// swap in TransformIntoWolfFadeFinished. In Wolf Woods it starts no-damage tracking for the
    /// wolf run.
    /// </summary>
    public void TransformIntoWolf(Vector3 pos)
    {
        WarpFader = UISystem.CreateFader(UISystem.transform);
        WarpFader.CallFunction = TransformIntoWolfFadeFinished;
        WarpFader.SetFaderColour(FaderColourType.WHITE);
        WarpFader.Fade(0f, 1f, 0.35f);

        Time.timeScale = 0f;
        UISystem.MenuBusy = true;
        TransformDestination = pos;
        SoundPlayer.PlaySound(SoundIdentifier.PW_Transform);
        if(StageType == StageType.WOLF_WOODS) CurrentGameData.TrackingWolfRunNoDamage = true;
    }
    
    /// <summary>
    /// The swap happens while the screen is white. Time resumes, the fade back takes half as long
    /// (0.175 seconds), and the human player is deactivated, not destroyed, so TransformIntoHuman
    /// can restore it. The beast is placed and grounded, the camera follows it, and enemies re-find
    /// their target.
    /// </summary>
    void TransformIntoWolfFadeFinished()
    {
        UISystem.MenuBusy = false;
        Time.timeScale = 1f;
        WarpFader.Fade(1f, 0f, 0.175f);

        Player.gameObject.SetActive(false);
        PlayerBeastObject = GameObjectFactory.CreateObject(PathFinder.ForPlayerPrefab("Player Beast New"));
        var playerControl = PlayerBeastObject.GetComponent<PlayerControl>();
        playerControl.Initiate(this);
        var character = PlayerBeastObject.GetComponent<Character>();
        character.SetToPosition(TransformDestination);
        character.FindGround();

        Cam.SetCameraTarget(PlayerBeastObject);
        
        ForceEnemiesToRenewPlayer();
    }

    /// <summary>
    /// Enemies keep a reference to the player object, so each one is told to look up the active
    /// player again after a swap.
    /// </summary>
    void ForceEnemiesToRenewPlayer()
    {
        var enemies = FindObjectsOfType<Enemy>();
        foreach (var enemy in enemies)
            enemy.FindNewPlayer();
    }
    
    /// <summary>
    /// Mirrors TransformIntoWolf; the breathing sound of the wolf form is stopped before the
    /// untransform sound plays.
    /// </summary>
    public void TransformIntoHuman(Vector3 pos)
    {
        WarpFader = UISystem.CreateFader(UISystem.transform);
        WarpFader.CallFunction = TransformIntoHumanFadeFinished;
        WarpFader.SetFaderColour(FaderColourType.WHITE);
        WarpFader.Fade(0f, 1f, 0.35f);

        Time.timeScale = 0f;
        UISystem.MenuBusy = true;
        TransformDestination = pos;

        SoundPlayer.StopSound(SoundIdentifier.PW_Breath);
        SoundPlayer.PlaySound(SoundIdentifier.PW_UnTransform);
    }
    
    void TransformIntoHumanFadeFinished()
    {
        UISystem.MenuBusy = false;
        Time.timeScale = 1f;
        WarpFader.Fade(1f, 0f, 0.175f);

        // Assumes a beast object exists, i.e. TransformIntoWolf ran first in this scene.
        Destroy(PlayerBeastObject.gameObject);
        Player.gameObject.SetActive(true);
        Player.SetToPosition(TransformDestination);
        Player.FindGround();
        Player.PlayAnim("Idle");

        Cam.SetCameraTarget(Player.gameObject);

        if (StageType == StageType.WOLF_WOODS)
        {
            // The no-damage flag set when the wolf run began is still true only if it was never
            // cleared in between.
            if (CurrentGameData.TrackingWolfRunNoDamage)
                AchievementManager.UnlockAchievement(AchievementType.WOLF_RUN_NO_DAMAGE);
            
            Player.GetComponent<PlayerControl>().Freeze();
            Player.ForceDir(-1); // -1 is left and Wolf Woods final checkpoint only has option to go left while transformed
        }
    }

    /// <summary>
    /// Only ice and fire damage have hit particles; any other damage type spawns nothing.
    /// </summary>
    public void CreateImpactPTFX(DamageType damageType, Vector2 pos)
    {
        GameObject source = null;
        switch (damageType)
        {
            case DamageType.Ice:
                source = IceHitPTFX;
                break;
            case DamageType.Fire:
                source = FireHitPTFX;
                break;
        }

        if (source != null)
        {
            var obj = Instantiate(source);
            obj.transform.position = pos;
        }
    }

    public void CreateHeadSpray(Vector2 pos, int dir)
    {
        var headSpray = Instantiate(HeadHitSpray);
        headSpray.transform.position = pos;
        // A dir of 1 uses a Y angle of 270 and any other value uses 90, so the spray points
        // opposite ways for the two facings.
        if(dir == 1) headSpray.transform.localEulerAngles = new Vector3(-33, 270, 270);
        else headSpray.transform.localEulerAngles = new Vector3(-33, 90, 270);
    }

    public void RemovePlayerHUD()
    {
        Destroy(UISystem.PlayerHUD.gameObject);
    }
    
    /// <summary>
    /// Every change that UnPauseGo should later restore goes through here; Pause deliberately
    /// bypasses it.
    /// </summary>
    public void SetTimeScale(float newTimeScale)
    {
        RecordedTimeScale = newTimeScale;
        Time.timeScale = newTimeScale;
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so the delay stretches if time is stopped while it
    /// waits.
    /// </summary>
    public void FreezeFrameDelayed(int numberOfFrames, float delayTime)
    {
        StartCoroutine(RoutineFreezeFrameDelay(numberOfFrames, delayTime));
    }

    IEnumerator RoutineFreezeFrameDelay(int numberOfFrames, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        FreezeFrame(numberOfFrames);
    }

    const string ROUTINE_FREEZE_FRAME = "RoutineFreezeFrame";
    
    /// <summary>
    /// The coroutine is started by name because StopCoroutine with a string only stops coroutines
    /// started with that same string. A new freeze therefore replaces a running one rather than
    /// stacking.
    /// </summary>
    public void FreezeFrame(int numberOfFrames)
    {
        SetTimeScale(0f);
        StopCoroutine(ROUTINE_FREEZE_FRAME);
        StartCoroutine(ROUTINE_FREEZE_FRAME, numberOfFrames);
    }

    /// <summary>
    /// Counts rendered frames, not seconds: with 3, time stays at 0 for three frames and then
    /// returns to 1. If the game is already paused when it starts, the time scale is not restored
    /// here.
    /// </summary>
    IEnumerator RoutineFreezeFrame(int numberOfFrames)
    {
        if (!IsPaused)
        {
            int frameCount = 0;
            while (frameCount < numberOfFrames)
            {
                frameCount++;
                yield return null;
            }

            SetTimeScale(1f);
        }
    }

    /// <summary>
    /// Splits mana into orbs. Amounts above ManaOrb.ManaOrbLargeValue become large orbs, and the
    /// rest is split into 4s plus a final remainder, e.g. a remainder of 10 becomes 4, 4 and 2. An
    /// amount exactly equal to the large value is split into 4s because the test is strict. Zero or
    /// negative mana spawns no orbs.
    /// </summary>
    public void SpawnManaOrbs(int manaTotal, Vector3 spawnPoint)
    {
        List<int> orbManaRequired = new List<int>();
        while (manaTotal > ManaOrb.ManaOrbLargeValue)
        {
            orbManaRequired.Add(ManaOrb.ManaOrbLargeValue);
            manaTotal -= ManaOrb.ManaOrbLargeValue;
        }
        while (manaTotal > 0)
        {
            if (manaTotal > 4)
            {
                orbManaRequired.Add(4);
                manaTotal -= 4;
            }
            else
            {
                orbManaRequired.Add(manaTotal);
                manaTotal = 0;
            }
        }

        for (int i = 0; i < orbManaRequired.Count; i++)
        {
            var obj = Instantiate(ManaOrbObj);
            var orb = obj.GetComponent<ManaOrb>();
            // Each orb is given the player's PlayableCharacter component and the shared
            // SoundPlayer.
            orb.Initiate(orbManaRequired[i], spawnPoint, Player.GetComponent<PlayableCharacter>(), SoundPlayer);
        }
    }

    public void ForcePlayerDirectionToRight()
    {
        // Looks up the player by tag each call, so this turns whichever object currently carries
        // the "Player" tag.
        var playerObject = GameObject.FindWithTag("Player");
        playerObject.GetComponent<Character>().ForceDir(1);
    }
    
    public void ForcePlayerDirectionToLeft()
    {
        var playerObject = GameObject.FindWithTag("Player");
        playerObject.GetComponent<Character>().ForceDir(-1);
    }
    
    public void CreateLandDust(Vector2 pos)
    {
        GameObject landDust = Instantiate(LandDust);
        landDust.transform.position = pos;
    }

    public void PlayStageMusic()
    {
        SoundPlayer.MusicController.PlayMusic(GetStageMusic());
    }

    /// <summary>
    /// Picks the track name for the stage. Wolf Woods, Sewers and Old Town choose a different track
    /// at certain checkpoints (5, 5 and above, and 6). Any unlisted stage falls back to the first
    /// level's track.
    /// </summary>
    string GetStageMusic()
    {
        switch (StageType)
        {
            case StageType.BLOOD_GROUNDS:
                return "Therions Rise";
            case StageType.BLOOD_TOWER:
                return "Torn From Light";
            case StageType.HIGHLANDS:
                return "The Dream That Never Was";
            case StageType.HIGH_TOWER:
                return "Spooky";
            case StageType.WOLF_WOODS:
                if (CurrentGameData.CheckPointCurrent != 5)
                    return "Blood Of A Liar";
                else
                    return "Burning Omen";
            case StageType.WOLF_TOWER:
                return "Undertaker";
            case StageType.SEWERS:
                if (CurrentGameData.CheckPointCurrent < 5)
                    return "I Am I";
                else
                    return "Myself Alone";
            case StageType.OLD_TOWN:
                if (CurrentGameData.CheckPointCurrent != 6)
                    return "Duel Of Fates";
                else
                    return "Dungeon";
            case StageType.THE_GREAT_HALL:
                return "Cacoethes";
            case StageType.CASTLE_BRIDGE:
                return "Yearn Of Orcus";
            case StageType.VROLLS_CASTLE:
                return "Into The Further";
            case StageType.SKULL_PUB:
                return "Black Rose Bleeding";
            case StageType.INTRO:
                return "Ashes Of The Scarlet Pearl";
        }

        return "Therions Rise";
    }

    IEnumerator RoutineTestTalisman()
    {
        CurrentGameData.HasTalismanPiece1 = true;
        CurrentGameData.HasTalismanPiece2 = true;
        CurrentGameData.HasTalismanPiece3 = true;
        CurrentGameData.HasTalismanPiece4 = true;
        CurrentGameData.HasTalismanPiece5 = true;
        yield return new WaitForSeconds(1.5f);
        FoundTalismanPiece(1);
    }

    /// <summary>
    /// Piece numbers are 0-based: piece 0 sets HasTalismanPiece1 and piece 4 sets
    /// HasTalismanPiece5; other values set no flag but still save and show the talisman. The game
    /// is saved at once, and the completion achievement is checked after the flag is set.
    /// </summary>
    public void FoundTalismanPiece(int piece)
    {
        switch (piece)
        {
            case 0:
                CurrentGameData.HasTalismanPiece1 = true;
                break;
            case 1:
                CurrentGameData.HasTalismanPiece2 = true;
                break;
            case 2:
                CurrentGameData.HasTalismanPiece3 = true;
                break;
            case 3:
                CurrentGameData.HasTalismanPiece4 = true;
                break;
            case 4:
                CurrentGameData.HasTalismanPiece5 = true;
                break;
        }
        
        TalismanPieceCollected = true;
        GameSaver.SaveGame();
        
        if(TalismanComplete)
            AchievementManager.UnlockAchievement(AchievementType.TALISMAN_COMPLETE);
        
        StartCoroutine(RoutineFoundTalismanPieceWait(piece));
    }

    /// <summary>
    /// True only when all five pieces are held.
    /// </summary>
    public bool TalismanComplete => CurrentGameData.HasTalismanPiece1 && CurrentGameData.HasTalismanPiece2 && CurrentGameData.HasTalismanPiece3 && CurrentGameData.HasTalismanPiece4 && CurrentGameData.HasTalismanPiece5;

    /// <summary>
    /// After half a second, input is disabled and the player's horizontal input is zeroed so the
    /// character stops. The talisman UI then plays the gain; TalismanCutsceneFinished re-enables
    /// input.
    /// </summary>
    IEnumerator RoutineFoundTalismanPieceWait(int piece)
    {
        yield return new WaitForSeconds(0.5f);
        InputsActive = false;
        Player.ReceiveXInput(0f);
        var talisman = UISystem.CreateTalisman();
        talisman.GainPiece(piece);
    }

    public void TalismanCutsceneFinished()
    {
        InputsActive = true;
    }

    public void SpawnHeart(Vector3 pos, HeartPower heartPower)
    {
        var obj = Instantiate(HeartItemObj);
        var heart = obj.GetComponent<ItemHeart>();
        heart.HeartPower = heartPower;
        heart.SpawnFromChest(pos);
    }

    public void AvoidedSpikes_Achievement()
    {
        AchievementManager.UnlockAchievement(AchievementType.AVOIDED_SPIKES);
    }

    /// <summary>
    /// Unlocks only if the flag set by SpecialCheckPointAction at the start of the stage is still
    /// true when this is called.
    /// </summary>
    public void CheckForBloodgroundsNoDeath()
    {
        if(CurrentGameData.TrackingBloodgroundsDeath)
            AchievementManager.UnlockAchievement(AchievementType.BLOODGROUNDS_NO_DEATHS);
    }

    public void CheckForBloodTowerNoEelDeath()
    {
        if(CurrentGameData.TrackingBloodTowerNoPitDeath)
            AchievementManager.UnlockAchievement(AchievementType.BLOODTOWER_NO_PIT_DEATH);
    }

    public void CheckForBloodTowerNoHoundDamage()
    {
        if(CurrentGameData.TrackingHoundsNoDamage)
            AchievementManager.UnlockAchievement(AchievementType.BLOODTOWER_NO_HOUND_DAMAGE);
    }

    /// <summary>
    /// Hound no-damage tracking only begins in Blood Tower; calls from other stages do nothing.
    /// </summary>
    public void SwitchOnDamageTracking()
    {
        if (StageType == StageType.BLOOD_TOWER)
            CurrentGameData.TrackingHoundsNoDamage = true;
    }

    public void StartTrackingManaUse()
    {
        CurrentGameData.TrackingUseOfMana = true;
    }

    public void CheckForHiveClearNoManaUse()
    {
        if(CurrentGameData.TrackingUseOfMana)
            AchievementManager.UnlockAchievement(AchievementType.HIVE_CLEARED_NO_MANA_USE);
    }

    public void UsedHighlandsSecretCaveExit()
    {
        AchievementManager.UnlockAchievement(AchievementType.HIGHLANDS_SECRET_PASSAGE);
    }

    public void ReachedEndOfHighlands()
    {
        if(CurrentGameData.TrackingFlameKills)
            AchievementManager.UnlockAchievement(AchievementType.HIGHLANDS_NO_FLAME_KILLS);
    }

    /// <summary>
    /// Seconds accumulated across the Vroll phases while the counting coroutine runs.
    /// </summary>
    float VrollTimeCounter { get; set; }
    bool TrackingVrollBattle { get; set; }

    const string ROUTINE_VROLL_TIME_COUNT = "RoutineVrollTimeCount";

    /// <summary>
    /// Phase 0 starts tracking and the no-damage flag. Each phase call, including 0, restarts the
    /// name-started timer, so time accumulates across phases. A battle not begun at phase 0 in this
    /// scene is never tracked.
    /// </summary>
    public void StartVrollBattle(int phase)
    {
        if (phase == 0)
        {
            TrackingVrollBattle = true;
            CurrentGameData.TrackingVrollNoDamage = true;
        }
        
        if (TrackingVrollBattle)
            StartCoroutine(ROUTINE_VROLL_TIME_COUNT);
    }

    /// <summary>
    /// Adds scaled frame time, so paused time doesn't count toward the limit.
    /// </summary>
    IEnumerator RoutineVrollTimeCount()
    {
        while (true)
        {
            VrollTimeCounter += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Every tracked defeat stops the timer, but only the final phase (2) checks the time limit and
    /// the no-damage flag.
    /// </summary>
    public void VrollDefeated(int phase)
    {
        if (TrackingVrollBattle)
        {
            StopCoroutine(ROUTINE_VROLL_TIME_COUNT);

            if (phase == 2)
            {
                if (VrollTimeCounter <= AchievementManager.VrollTimeLimit) // 3 minutes
                    AchievementManager.UnlockAchievement(AchievementType.VROLL_QUICK_KILL);
            
                if (CurrentGameData.TrackingVrollNoDamage)
                    AchievementManager.UnlockAchievement(AchievementType.VROLL_NO_DAMAGE);
            }
        }
    }

    bool RecordingMultiKill { get; set; }
    int MultiKillCount { get; set; }
    
    const string ROUTINE_MULTI_KILL = "RoutineMultiKill";
    
    /// <summary>
    /// The first kill opens a window of DurationForMultiKill seconds, and each kill inside it
    /// increments the count. The exact-equality check means the achievement fires once per window,
    /// when the count reaches TotalMultiKillRequired.
    /// </summary>
    public void EnemyKilled()
    {
        if (!RecordingMultiKill)
        {
            MultiKillCount = 0;
            RecordingMultiKill = true;
            StartCoroutine(ROUTINE_MULTI_KILL);
        }

        MultiKillCount++;
        if(MultiKillCount == AchievementManager.TotalMultiKillRequired)
            AchievementManager.UnlockAchievement(AchievementType.MULTI_KILL);
    }

    /// <summary>
    /// Closes the window and resets the count; the next kill opens a new window.
    /// </summary>
    IEnumerator RoutineMultiKill()
    {
        yield return new WaitForSeconds(AchievementManager.DurationForMultiKill);
        RecordingMultiKill = false;
        MultiKillCount = 0;
    }

    public void StartBansheeSong()
    {
        SoundPlayer.FadeInSound(SoundIdentifier.B_Banshee_Song, 5f);
    }
    
    /// <summary>
    /// The song fades out over 1 second in Highlands and 3 seconds everywhere else.
    /// </summary>
    public void StopBansheeSong()
    {
        if (StageType == StageType.HIGHLANDS)
            SoundPlayer.FadeOutSound(SoundIdentifier.B_Banshee_Song, 1f);
        else
            SoundPlayer.FadeOutSound(SoundIdentifier.B_Banshee_Song, 3f);
    }
}
