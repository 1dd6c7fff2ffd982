// The game's scenes, one builder for each index of Constants.Scenes, holding just what the scripts look
// up there (SCENES.md): the GameController with its Stage, and for a level the player, the camera,
// ground, checkpoints and the objects that the stage's scripts find by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Op = EventScriptItem.EventScriptInstruction;

public static class Scenes
{
    public const int Count = 19;

    /// <summary>BattleTest's enemy prefab fields and the classes they hold (the names have no class of their own).</summary>
    static readonly string[,] TrainingEnemies =
    {
        { "BeholderObj", "Beholder" },
        { "LakeHorrorObj", "LakeHorror" },
        { "SkeletonWarriorObj", "DarkKnight" },
        { "SkeletonWizardObj", "Hound" },
        { "WitchObj", "Witch" },
        { "WolfGardObj", "WolfGard" },
        { "RedSkellyObj", "RedSkellyess" },
        { "SpiritObj", "AncientSpirit" },
        { "FireHoundObj", "FireHound" },
        { "TyrantObj", "LakeHorrorTyrant" },
        { "BloodHoundObj", "BloodHound" },
        { "EllyObj", "Elly" },
        { "SwampSkellyObj", "Crawler" },
        { "PlagueSkellyObj", "PlagueSkelly" },
        { "FlameGuardObj", "FlameGuard" },
        { "WitchCasterObj", "WitchCaster" },
        { "ThornBeastObj", "ThornBeast" },
        { "IceBeastObj", "IceBeast" },
        { "WerebeastObj", "Werebeast" },
        { "VrollObj", "LordVroll" },
    };

    public static void Register()
    {
        for (int i = 0; i < Count; i++)
        {
            int index = i;
            SceneManager.SetBuilder(index, () => BuildScene(index));
        }
    }

    public static StageType StageOf(int index)
    {
        switch (index)
        {
            case Constants.Scenes.TheSkullPub: return StageType.SKULL_PUB;
            case Constants.Scenes.Intro: return StageType.INTRO;
            case Constants.Scenes.BloodGrounds: return StageType.BLOOD_GROUNDS;
            case Constants.Scenes.BloodTower: return StageType.BLOOD_TOWER;
            case Constants.Scenes.Highlands: return StageType.HIGHLANDS;
            case Constants.Scenes.HighTower: return StageType.HIGH_TOWER;
            case Constants.Scenes.WolfWoods: return StageType.WOLF_WOODS;
            case Constants.Scenes.WolfTower: return StageType.WOLF_TOWER;
            case Constants.Scenes.PetraWaste: return StageType.PETRA_WASTE;
            case Constants.Scenes.Sewers: return StageType.SEWERS;
            case Constants.Scenes.OldTown: return StageType.OLD_TOWN;
            case Constants.Scenes.TheGreatHall: return StageType.THE_GREAT_HALL;
            case Constants.Scenes.CastleBridge: return StageType.CASTLE_BRIDGE;
            case Constants.Scenes.VrollsCastle: return StageType.VROLLS_CASTLE;
            case Constants.Scenes.BattleTest: return StageType.BATTLE_TEST;
        }
        return StageType.NOT_ON_STAGE;
    }

    /// <summary>The checkpoints of each level (the level select's arrows less the start).</summary>
    static int CheckpointsOf(StageType stage)
    {
        switch (stage)
        {
            case StageType.BLOOD_GROUNDS: return 7;
            case StageType.BLOOD_TOWER: return 5;
            case StageType.HIGHLANDS: return 6;
            case StageType.HIGH_TOWER: return 3;
            case StageType.WOLF_WOODS: return 6;
            case StageType.WOLF_TOWER: return 6;
            case StageType.SEWERS: return 8;
            case StageType.OLD_TOWN: return 7;
            case StageType.THE_GREAT_HALL: return 5;
            case StageType.CASTLE_BRIDGE: return 5;
        }
        return 0;
    }

    /// <summary>The boss at the end of each level that leads back to the hub (Stage.GoToNextScene).</summary>
    static string BossOf(StageType stage)
    {
        switch (stage)
        {
            case StageType.BLOOD_TOWER: return "ThornBeast";
            case StageType.HIGH_TOWER: return "BansheeQueen";
            case StageType.WOLF_TOWER: return "Werebeast";
            case StageType.SEWERS: return "MotherBeholder";
        }
        return null;
    }

    static void BuildScene(int index)
    {
        switch (index)
        {
            case Constants.Scenes.GameIntro:
                MakeStage(SceneType.FIRST_SCREEN, StageType.NOT_ON_STAGE);
                MakeCamera(new Vector2(0f, 0f), false);
                Build.Make("First Screen", null, typeof(FirstScreen));
                break;
            case Constants.Scenes.Title:
                MakeStage(SceneType.TITLE, StageType.NOT_ON_STAGE);
                MakeCamera(new Vector2(0f, 0f), false);
                break;
            case Constants.Scenes.Credits:
                MakeStage(SceneType.CREDITS, StageType.NOT_ON_STAGE);
                MakeCamera(new Vector2(0f, 0f), false);
                break;
            case Constants.Scenes.LevelIntro:
                MakeStage(SceneType.STAGE_INTRO, StageType.NOT_ON_STAGE);
                MakeCamera(new Vector2(0f, 0f), false);
                GameObject intro = Build.Make("Intro Scene", null, typeof(IntroScene));
                Build.Child(intro, "BG Sprite", typeof(SpriteRenderer));
                break;
            default:
                BuildLevel(index, StageOf(index));
                break;
        }
    }

    //---------------------------------
    // Levels
    //---------------------------------

    /// <summary>The height of the level's floor: the Sewers' lies a jump below the Mother Beholder's lowest sweep
    /// (her scripted path starts 9.98 up and sinks 1.275), the others' at 0.</summary>
    static float s_Floor;

    static void BuildLevel(int index, StageType stageType)
    {
        s_Floor = stageType == StageType.SEWERS ? 8f : 0f;
        MoodControl[] moods = MakeMoods(stageType);
        Stage stage = MakeStage(SceneType.STAGE, stageType);
        stage.Moods = moods;
        if (stageType != StageType.BATTLE_TEST && stageType != StageType.PETRA_WASTE)
        {
            // The level's ambience, one clip for each of its sound zones (AmbientSounds).
            stage.AmbientSFX = new[] { new AudioClip { name = stageType + " Ambience 0" }, new AudioClip { name = stageType + " Ambience 1" } };
        }
        float startX = StartX(stageType);

        GameObject ground = Build.Make("Ground", null, typeof(BoxCollider2D));
        ground.layer = Prefabs.LayerGround;
        ground.tag = "Ground";
        // The level's end, past its last checkpoint: the way on, or a boss's arena closed by a wall.
        float end = startX + 8f * CheckpointsOf(stageType) + 4f;
        // The Mother Beholder's scripted path starts at 162.175 and sweeps 4.5 either way: her arena.
        float arena = stageType == StageType.SEWERS ? 157.675f : end;
        string boss = BossOf(stageType);
        float right = stageType == StageType.BATTLE_TEST ? 9.5f : boss != null ? arena + 9.5f : startX + 300f;
        float left = startX - 2.5f;
        Build.Box(ground, new Vector2(right - left, 2f), Vector2.zero, false);
        ground.transform.position = new Vector3((left + right) * 0.5f, s_Floor - 1f, 0f);
        Wall("Wall Left", left - 0.5f);
        Wall("Wall Right", right + 0.5f);

        var checkpoints = new List<OldCheckpoint>();
        for (int i = 0; i < CheckpointsOf(stageType); i++)
        {
            checkpoints.Add(MakeCheckpoint(i + 1, new Vector2(startX + 8f * (i + 1), s_Floor)));
        }
        stage.CheckPoints = checkpoints;

        GameObject player = UnityEngine.Object.Instantiate(Prefabs.Get("Player"));
        player.name = "Player";
        player.transform.position = new Vector3(startX, s_Floor + 0.5f, 0f);

        MakeCamera(new Vector2(startX, s_Floor + 0.8f), true);

        // Found by name by the bosses' and cutscenes' scripts; the Werebeast's nodes flank its arena.
        float nodes = stageType == StageType.WOLF_TOWER ? end : startX;
        Build.Make("Werebeast Node Left", null).transform.position = new Vector3(nodes + 0.5f, 0f, 0f);
        Build.Make("Werebeast Node Right", null).transform.position = new Vector3(nodes + 6.5f, 0f, 0f);
        Build.Make("Werebeast Shadows", null, typeof(ParticleSystem));
        GameObject wolf = Build.Make("GREAT WOLF", null);
        for (int i = 0; i < 12; i++)
        {
            Build.Child(wolf, "Run 0 Node " + i, new Vector2(startX + i, 0.2f));
        }
        for (int i = 0; i < 16; i++)
        {
            Build.Child(wolf, "Run 1 Node " + i, new Vector2(startX + i, 0.2f));
        }

        if (boss != null)
        {
            // The Blood Tower's hound and pit achievements, checked as the climb ends at the boss's arena.
            EventScriptItem[] checks = stageType != StageType.BLOOD_TOWER ? new EventScriptItem[0] : new[]
            {
                Item(Op.SendMessage, stage.gameObject, "CheckForBloodTowerNoHoundDamage", 0f),
                Item(Op.SendMessage, stage.gameObject, "CheckForBloodTowerNoEelDeath", 0f),
            };
            MakeBossFight(stage, boss, arena, checks);
        }
        else if (checkpoints.Count > 0)
        {
            // The level's achievement check as it ends (Stage), then the way on.
            string check = stageType == StageType.BLOOD_GROUNDS ? "CheckForBloodgroundsNoDeath" : stageType == StageType.HIGHLANDS ? "ReachedEndOfHighlands" : null;
            EventScriptItem next = Item(Op.GoToNextScene, null, null, 0f);
            Trigger("Stage End", end, check == null ? new[] { next } : new[] { Item(Op.SendMessage, stage.gameObject, check, 0f), next });
        }

        switch (stageType)
        {
            case StageType.BLOOD_GROUNDS:
                // Spikes between the first two checkpoints, avoided once past their reach; the hive between the third and fourth.
                SceneCopy("TrapBase", true).transform.position = new Vector3(startX + 12f, s_Floor, 0f);
                Trigger("Spikes Avoided", startX + 13.5f, Item(Op.SendMessage, stage.gameObject, "AvoidedSpikes_Achievement", 0f));
                Trigger("Hive Start", startX + 25f, Item(Op.SendMessage, stage.gameObject, "StartTrackingManaUse", 0f));
                Trigger("Hive End", startX + 31f, Item(Op.SendMessage, stage.gameObject, "CheckForHiveClearNoManaUse", 0f));
                break;
            case StageType.BLOOD_TOWER:
                // The hounds' hits count from the climb's start.
                Trigger("Climb Start", startX + 1f, Item(Op.SendMessage, stage.gameObject, "SwitchOnDamageTracking", 0f));
                break;
            case StageType.HIGHLANDS:
                MakeSecretPassage(stage, startX);
                break;
            case StageType.SKULL_PUB:
                StageType[] entries = { StageType.BLOOD_GROUNDS, StageType.HIGHLANDS, StageType.WOLF_WOODS, StageType.SEWERS, StageType.OLD_TOWN };
                for (int i = 0; i < entries.Length; i++)
                {
                    MakeStartPoint(entries[i], new Vector2(startX + 2f + 2f * i, 0f));
                }
                MakeSkullPubEvents(startX + 1f);
                break;
            case StageType.WOLF_WOODS:
                // The wolf run: the beast from just before checkpoint 5 (where a reload starts it) to past it.
                float run = checkpoints[4].transform.position.x;
                GameObject beast = Trigger("Wolf Run Start", run - 1f);
                Events(beast, false, Item(Op.TransformIntoWolf, beast, null, 0f));
                GameObject human = Trigger("Wolf Run End", run + 4f);
                Events(human, false, Item(Op.TransformIntoHuman, human, null, 0f), Item(Op.Pause, null, null, 1f), Item(Op.UnfreezePlayer, null, null, 0f));
                break;
            case StageType.INTRO:
                MakeIntroCutscene();
                break;
            case StageType.VROLLS_CASTLE:
                MakeEnding(stage, player);
                break;
            case StageType.BATTLE_TEST:
                MakeEnding(stage, null);
                MakeTrainingRoom();
                break;
        }
    }

    static float StartX(StageType stage)
    {
        switch (stage)
        {
            case StageType.INTRO: return 0.182f;
            case StageType.WOLF_WOODS: return 3f;
            case StageType.VROLLS_CASTLE: return 3f;
            case StageType.BATTLE_TEST: return 1f;
            // The towers climb to their bosses' arenas, where their cameras' bounds lie (the Banshee Queen flies
            // between 0.8 and 6.7): five and three checkpoints before the arena's entry at -1.5 and 0.
            case StageType.BLOOD_TOWER: return -45.5f;
            case StageType.HIGH_TOWER: return -28f;
        }
        return 1f;
    }

    static Stage MakeStage(SceneType sceneType, StageType stageType)
    {
        GameObject go = Build.Make("GameController", null);
        go.tag = "GameController";
        Stage stage = go.AddComponent<Stage>();
        stage.SceneType = sceneType;
        stage.StageType = stageType;
        stage.CheckPoints = new List<OldCheckpoint>();
        GameObject defeated = Build.Child(go, "Boss Defeated Event");
        defeated.SetActive(false);
        stage.BossDefeatedEvent = defeated;
        return stage;
    }

    /// <summary>The camera; a level's follows the player (OldCameraFollow), the menus' stands still.</summary>
    static void MakeCamera(Vector2 position, bool follows)
    {
        GameObject go = Build.Make("Main Camera", null, typeof(Camera));
        go.tag = "MainCamera";
        go.transform.position = new Vector3(position.x, position.y, -10f);
        Camera camera = go.GetComponent<Camera>();
        camera.orthographicSize = 1.2f;
        if (follows)
        {
            OldCameraFollow follow = go.AddComponent<OldCameraFollow>();
            Build.Set(follow, "AllCameras", new[] { camera });
        }
        go.AddComponent<CameraEffectsManager>();
    }

    static void Wall(string name, float x)
    {
        GameObject wall = Build.Make(name, null, typeof(BoxCollider2D));
        wall.layer = Prefabs.LayerGround;
        wall.tag = "Ground";
        Build.Box(wall, new Vector2(1f, 40f), Vector2.zero, false);
        wall.transform.position = new Vector3(x, s_Floor + 19f, 0f);
    }

    static OldCheckpoint MakeCheckpoint(int id, Vector2 position)
    {
        GameObject go = Build.Make("Checkpoint " + id, null, typeof(OldCheckpoint));
        Build.Box(go, new Vector2(0.3f, 0.6f), new Vector2(0f, 0.3f), true);
        go.transform.position = position;
        OldCheckpoint checkpoint = go.GetComponent<OldCheckpoint>();
        Parts(checkpoint);
        return checkpoint;
    }

    static void MakeStartPoint(StageType entry, Vector2 position)
    {
        GameObject go = Build.Make("Start Point " + entry, null, typeof(LevelStartPoint));
        go.tag = "StartPoint";
        Build.Box(go, new Vector2(0.5f, 0.6f), new Vector2(0f, 0.3f), true);
        go.transform.position = position;
        Build.Set(go.GetComponent<LevelStartPoint>(), "StageEntry", entry);
    }

    /// <summary>The intro's cutscene: the spirit fairy, and an event script that runs it to the next scene.</summary>
    static void MakeIntroCutscene()
    {
        GameObject intro = Build.Make("Intro", null, typeof(Intro));
        Build.Make("Spirit Fairy", null, typeof(SpriteRenderer));
        Build.Make("Spirit Fairy Trail", null, typeof(ParticleSystem));
        Build.Make("Spirit Fairy Body", null, typeof(ParticleSystem));
        Build.Make("Spirit Fairy Light", null, typeof(Light));

        GameObject events = Build.Make("Intro Events", null, typeof(EventScript));
        EventScript script = events.GetComponent<EventScript>();
        script.StartEventsOnWake = true;
        script.EventScriptList = new List<EventScriptItem>
        {
            Item(EventScriptItem.EventScriptInstruction.Pause, null, null, 2f),
            Item(EventScriptItem.EventScriptInstruction.SendMessage, intro, "GreatSpiritBreakIn", 0.5f),
            Item(EventScriptItem.EventScriptInstruction.SendMessage, intro, "RemoveSpiritFairy", 1f),
            Item(EventScriptItem.EventScriptInstruction.SendMessage, intro, "PlayAwakenedSound", 1.5f),
            Item(EventScriptItem.EventScriptInstruction.GoToNextScene, null, null, 0f),
        };
    }

    static EventScriptItem Item(EventScriptItem.EventScriptInstruction instruction, GameObject target, string message, float seconds)
    {
        return new EventScriptItem { Instruction = instruction, ObjectParam1 = target, StringParam = message, FloatParam = seconds };
    }

    /// <summary>An event script on the object, run when the player touches it or as soon as the object wakes.</summary>
    static GameObject Events(GameObject go, bool onWake, params EventScriptItem[] items)
    {
        EventScript script = Build.Add<EventScript>(go);
        script.StartEventsOnWake = onWake;
        script.EventScriptList.AddRange(items);
        return go;
    }

    /// <summary>A trigger across the way at x: the player walking into it runs its event script.</summary>
    static GameObject Trigger(string name, float x, params EventScriptItem[] items)
    {
        GameObject go = Events(Build.Make(name, null), false, items);
        Build.Box(go, new Vector2(0.5f, 4f), new Vector2(0f, 2f), true);
        go.transform.position = new Vector3(x, s_Floor, 0f);
        return go;
    }

    /// <summary>An event script waiting inactive, run as soon as the game switches it on.</summary>
    static GameObject Woken(string name, params EventScriptItem[] items)
    {
        GameObject go = Events(Build.Make(name, null), true, items);
        go.SetActive(false);
        return go;
    }

    /// <summary>A tower's boss, waiting in its arena past the last checkpoint until the player walks in, when (after the
    /// level's own checks) a barrier rises behind her. Its death starts the headbang (BossDefeatedEvents), whose end wakes
    /// the Boss Defeated Event: back to the hub.</summary>
    static void MakeBossFight(Stage stage, string className, float x, EventScriptItem[] checks)
    {
        GameObject boss = SceneCopy(className, false);
        boss.transform.position = new Vector3(x + 3.5f, s_Floor, 0f);
        GameObject barrier = SceneCopy("BossBarrier", true);
        barrier.transform.position = new Vector3(x - 1.5f, s_Floor, 0f);
        barrier.GetComponent<BoxCollider2D>().enabled = false;
        GameObject arena = Trigger("Boss Arena", x, checks.Concat(new[] { Item(Op.SendMessage, barrier, "Raise", 0f), Item(Op.ActivateObject, boss, null, 0f) }).ToArray());
        if (className == "ThornBeast" || className == "Werebeast")
        {
            // Outside the training room the level starts the fight once the boss has appeared (their spawn actions).
            bool thorn = className == "ThornBeast";
            Events(arena, false, Item(Op.Pause, null, null, thorn ? 1f : 2.4f), Item(Op.SendMessage, boss, thorn ? "SpawnFinished" : "Go", 0f));
        }
        Events(arena, false, Item(Op.WaitForEnemyToDie, boss, null, 0f), Item(Op.SendMessage, stage.gameObject, "StartBossDefeatedEvents", 0f));
        Events(stage.BossDefeatedEvent, true, Item(Op.GoToNextScene, null, null, 0f));
    }

    /// <summary>The Highlands' secret passage: a tunnel behind the start, off the way on, that comes out on a ledge
    /// above the way between the second and third checkpoints; its exit unlocks the achievement.</summary>
    static void MakeSecretPassage(Stage stage, float startX)
    {
        GameObject ledge = Build.Make("Secret Ledge", null, typeof(BoxCollider2D));
        ledge.layer = Prefabs.LayerGround;
        ledge.tag = "Ground";
        Build.Box(ledge, new Vector2(1.5f, 0.2f), new Vector2(0f, -0.1f), false);
        ledge.transform.position = new Vector3(startX + 20f, s_Floor + 3f, 0f);
        GameObject tunnel = SceneCopy("PortalWarp", true);
        tunnel.transform.position = new Vector3(startX - 1.5f, s_Floor, 0f);
        Build.Set(tunnel.GetComponent<PortalWarp>(), "PortalType", PortalType.TUNNEL);
        tunnel.transform.Find("Destination").position = ledge.transform.position + new Vector3(0f, 0.3f, 0f);
        Trigger("Secret Cave Exit", startX + 20f, Item(Op.SendMessage, stage.gameObject, "UsedHighlandsSecretCaveExit", 0f))
            .transform.position = ledge.transform.position;
    }

    /// <summary>The hub's events: on arrival SkullPubEvents wakes the trigger that the last cleared tower asked for
    /// (CurrentGameData.SkullPubEvent), each the Hag appearing and vanishing.</summary>
    static void MakeSkullPubEvents(float x)
    {
        GameObject go = Build.Make("Skull Pub Events", null, typeof(SkullPubEvents));
        GameObject hag = SceneCopy("Hag", false);
        hag.transform.position = new Vector3(x, 0f, 0f);
        foreach (string trigger in new[] { "TriggerFirstArrival", "TriggerClearedHighlands", "TriggerClearedWolfWoods" })
        {
            Build.Set(go.GetComponent<SkullPubEvents>(), trigger, Woken(trigger, Item(Op.ActivateObject, hag, null, 0f),
                Item(Op.Pause, null, null, 3f), Item(Op.SendMessage, hag, "Vanish", 0f)));
        }
        Events(Build.Make("Skull Pub Start", null), true, Item(Op.SendMessage, go, "StartEvents", 0f));
    }

    /// <summary>The lighting moods of the levels that change them by checkpoint (MoodManager), each a light and a
    /// sprite; made before the stage so that they wake first.</summary>
    static MoodControl[] MakeMoods(StageType stageType)
    {
        int count = stageType == StageType.BLOOD_GROUNDS || stageType == StageType.HIGHLANDS ? 3
            : stageType == StageType.OLD_TOWN || stageType == StageType.THE_GREAT_HALL ? 2 : 0;
        var moods = new MoodControl[count];
        for (int i = 0; i < count; i++)
        {
            GameObject mood = Build.Make("Mood " + i, null, typeof(MoodControl));
            Build.Set(mood.GetComponent<MoodControl>(), "Lights", new[] { Build.Child(mood, "Light", typeof(Light)).GetComponent<Light>() });
            Build.Set(mood.GetComponent<MoodControl>(), "Sprites", new[] { Build.Child(mood, "Sprite", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>() });
            moods[i] = mood.GetComponent<MoodControl>();
        }
        return moods;
    }

    /// <summary>Vroll's ending: the objects it switches between forms are parts of the scene; in his castle,
    /// Vroll's three forms (the two to come waiting inactive), the angel he leaves behind and the event scripts.</summary>
    static void MakeEnding(Stage stage, GameObject player)
    {
        GameObject go = Build.Make("Ending", null, typeof(Ending));
        Ending ending = go.GetComponent<Ending>();
        if (player != null)
        {
            GameObject lord = SceneCopy("LordVroll", true);
            GameObject dragon = SceneCopy("DragonVroll", false);
            ending.LordVrollObj = lord;
            Build.Set(ending, "DragonVrollObj", dragon);
            ending.SoulVrollObj = SceneCopy("SoulVroll", false);
            lord.GetComponent<LordVroll>().DragonVroll = dragon;
            Build.Set(lord.GetComponent<LordVroll>(), "AngelItem", SceneCopy("ItemAngel", false));
            ending.DragonNodeLeft = Build.Child(go, "Dragon Node Left", new Vector2(Ending.ArenaFarLeft, 0f));
            ending.DragonNodeRight = Build.Child(go, "Dragon Node Right", new Vector2(Ending.ArenaFarRight, 0f));
            MakeVrollEvents(stage, player, ending, lord, dragon, ending.SoulVrollObj);
        }
        Parts(ending);
    }

    /// <summary>The castle's event scripts, held by Ending's triggers. Walking into the arena wakes Lord Vroll; his
    /// defeat brings the dragon (with the talisman's shield if the talisman is whole), the dragon's defeat Soul Vroll,
    /// and his death the ending and the credits. A reload at the dragon or the soul starts there (Ending.Awake).</summary>
    static void MakeVrollEvents(Stage stage, GameObject player, Ending ending, GameObject lord, GameObject dragon, GameObject soul)
    {
        GameObject go = ending.gameObject;
        EventScriptItem talisman = Item(Op.SendMessage, go, "ActivateTalismanTrigger", 0f);
        Build.Set(ending, "StandardEventTrigger", Trigger("Standard Event Trigger", Ending.ArenaMiddle,
            Item(Op.SendMessage, lord, "Arise", 1f), Item(Op.SendMessage, lord, "BeginBattle", 0f), Item(Op.WaitForEnemyToDie, lord, null, 0f),
            Item(Op.Pause, null, null, 2.5f), Item(Op.SendMessage, lord, "TransformIntoDragon", 1.5f), talisman));
        GameObject dragonTrigger = Trigger("Dragon Event Trigger", Ending.ArenaMiddle, Item(Op.SendMessage, dragon, "Appear", 2f), talisman);
        dragonTrigger.SetActive(false);
        Build.Set(ending, "DragonEventTrigger", dragonTrigger);
        Build.Set(ending, "DragonStartTalismanTrigger", Woken("Dragon Start Talisman Trigger",
            Item(Op.SendMessage, player, "ActivateTalisman", 0f), Item(Op.SendMessage, dragon, "BeginBattle", 0f)));
        Build.Set(ending, "DragonStartNoTalismanTrigger", Woken("Dragon Start No Talisman Trigger", Item(Op.SendMessage, dragon, "BeginBattle", 0f)));

        EventScriptItem[] soulAppears =
        {
            Item(Op.SendMessage, soul, "SetToInitialPosition", 0f), Item(Op.SendMessage, soul, "Appear", 1.3f),
            Item(Op.UnfreezePlayer, null, null, 0f), Item(Op.SendMessage, soul, "BeginBattle", 0f),
        };
        ending.DragonDefeatedTrigger = Events(Woken("Dragon Defeated Trigger", Item(Op.Pause, null, null, 1f),
            Item(Op.SendMessage, lord, "TransformIntoSoulForm", 3.2f), Item(Op.ActivateObject, soul, null, 0f)), true, soulAppears);
        GameObject soulTrigger = Trigger("Soul Event Trigger", Ending.ArenaMiddle, soulAppears);
        soulTrigger.SetActive(false);
        Build.Set(ending, "SoulEventTrigger", soulTrigger);

        // Soul Vroll's death switches on the Boss Defeated Event, which turns him white; then the ending.
        Events(stage.BossDefeatedEvent, true, Item(Op.Pause, null, null, 1f), Item(Op.SendMessage, soul, "WhiteOut", 0f));
        ending.EndingCutsceneTrigger = Woken("Ending Cutscene Trigger", Item(Op.Pause, null, null, 2f),
            Item(Op.SendMessage, go, "VrollGetUp", 1f), Item(Op.SendMessage, go, "PlayTowerCollapseSound", 5f), Item(Op.SendMessage, go, "HalfWayFadeOut", 0f));
        Build.Set(ending, "EndingCutsceneTrigger2", Woken("Ending Cutscene Trigger 2", Item(Op.Pause, null, null, 5f), Item(Op.GoToNextScene, null, null, 0f)));
    }

    static GameObject SceneCopy(string className, bool active)
    {
        GameObject copy = UnityEngine.Object.Instantiate(Prefabs.ForClass(className));
        copy.name = className;
        copy.SetActive(active);
        return copy;
    }

    /// <summary>The training room: BattleTest with its enemy prefabs, and one button per spawn method.</summary>
    static void MakeTrainingRoom()
    {
        GameObject platforms = Build.Make("Platforms", null);
        for (int i = 0; i < 2; i++)
        {
            GameObject platform = Build.Child(platforms, "Platform " + i, new Vector2(2f + 3.5f * i, 0.75f), typeof(BoxCollider2D), typeof(IsPlatform));
            platform.layer = Prefabs.LayerGround;
            Build.Box(platform, new Vector2(1.2f, 0.1f), Vector2.zero, false);
        }
        platforms.SetActive(false);

        GameObject go = Build.Make("BattleTest", null, typeof(BattleTest));
        BattleTest battleTest = go.GetComponent<BattleTest>();
        Build.Set(battleTest, "Platforms", platforms);
        for (int i = 0; i < TrainingEnemies.GetLength(0); i++)
        {
            GameObject prefab = Prefabs.ForClass(TrainingEnemies[i, 1]);
            if (prefab != null)
            {
                Build.Set(battleTest, TrainingEnemies[i, 0], prefab);
            }
        }

        GameObject canvas = Build.Make("Training Buttons", null, typeof(Canvas));
        foreach (MethodInfo method in typeof(BattleTest).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            if (method.Name.StartsWith("Spawn") && method.GetParameters().Length == 0)
            {
                MakeButton(canvas, method.Name, battleTest, method.Name, null);
            }
        }
        MakeButton(canvas, "PlatformsOn", battleTest, "SwitchPlatforms", true);
        MakeButton(canvas, "PlatformsOff", battleTest, "SwitchPlatforms", false);
    }

    static void MakeButton(GameObject canvas, string name, MonoBehaviour target, string method, object argument)
    {
        GameObject button = Build.Child(canvas, name, typeof(Button), typeof(Text), typeof(ButtonAction));
        button.GetComponent<Text>().text = name;
        ButtonAction action = button.GetComponent<ButtonAction>();
        action.Target = target;
        action.Method = method;
        action.Argument = argument == null ? "" : argument.ToString();
    }

    /// <summary>A scene object's empty inspector fields, filled with parts of its own: children that are
    /// switched on later, particle systems, glows and lights.</summary>
    static void Parts(Component c)
    {
        foreach (FieldInfo f in Build.SerializedFields(c.GetType()))
        {
            if (!Build.IsNull(f.GetValue(c)))
            {
                continue;
            }
            Type t = f.FieldType;
            GameObject owner = c.gameObject;
            if (t == typeof(GameObject))
            {
                GameObject child = Build.Child(owner, f.Name);
                child.SetActive(false);
                f.SetValue(c, child);
            }
            else if (t == typeof(ParticleSystem))
            {
                f.SetValue(c, Build.Child(owner, f.Name, typeof(ParticleSystem), typeof(SpriteRenderer)).GetComponent<ParticleSystem>());
            }
            else if (t == typeof(GlowControl))
            {
                f.SetValue(c, Build.Child(owner, f.Name, typeof(SpriteRenderer), typeof(GlowControl)).GetComponent<GlowControl>());
            }
            else if (t == typeof(Light))
            {
                f.SetValue(c, Build.Child(owner, f.Name, typeof(Light)).GetComponent<Light>());
            }
        }
    }
}

/// <summary>What a UI Button's On Click list holds in the editor: the object and method it calls.</summary>
public class ButtonAction : MonoBehaviour
{
    public MonoBehaviour Target;
    public string Method;
    public string Argument;

    public void Click()
    {
        if (Target == null)
        {
            return;
        }
        bool flag;
        if (bool.TryParse(Argument, out flag))
        {
            Target.SendMessage(Method, flag);
        }
        else
        {
            Target.SendMessage(Method);
        }
    }
}
