// The start: plays the Unity player's part. It loads a scene and runs its frames, feeding the keys typed
// (or read from a script) to the engine stand-in, and prints what the game shows.
//   dotnet run --project host -- [scene index] [--cheats] [--script FILE]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Entry point: reads the arguments, boots the scene, then feeds commands to Host from a file or
/// from standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// A numeric argument sets the scene, and a later one overrides an earlier one. "--script" as
    /// the last argument has no file after it, so it falls through to the number test and fails
    /// with the usage message.
    /// </summary>
    public static int Main(string[] args)
    {
        int scene = 0;
        string script = null;
        bool cheats = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--script" && i + 1 < args.Length)
            {
                // The file name is consumed here, so it is never read as a scene index.
                script = args[++i];
            }
            else if (args[i] == "--cheats")
            {
                cheats = true;
            }
            else if (!int.TryParse(args[i], out scene))
            {
                // Anything that is neither a flag nor an integer stops the program before booting.
                Console.Error.WriteLine("usage: Host [scene index] [--cheats] [--script FILE]");
                // Exit code 2 marks bad arguments; every other path returns 0, even after the game
                // quits.
                return 2;
            }
        }
        // Boot runs before the script is opened, so a missing script file throws only after the
        // scene has loaded.
        Host.Boot(scene, cheats);
        if (script != null)
        {
            using (TextReader reader = File.OpenText(script))
            {
                Host.Run(reader);
            }
        }
        else
        {
            // The prompt is printed only when input comes from a terminal, keeping piped output to
            // answers alone.
            if (!Console.IsInputRedirected)
            {
                Console.WriteLine("scene " + scene + " loaded; " + Host.Help);
            }
            Host.Run(Console.In);
        }
        return 0;
    }
}

/// <summary>
/// Holds the run's command state. Boot resets the game and the counters; Execute applies one
/// command; Show reports the current view plus anything new since the previous Show.
/// </summary>
public static class Host
{
    /// <summary>
    /// Sent back for "help" and inside the reply to an unknown command.
    /// </summary>
    public const string Help = "commands: hold KEY..., release KEY...|all, tap KEY..., pad NAME|none, axis NAME VALUE, frames N, click NAME, spawn CLASS X Y [FIELD=VALUE...], send NAME MESSAGE, show, quit";

    /// <summary>Where the commands' answers go (tests may set it).</summary>
    public static TextWriter Out = Console.Out;

    /// <summary>
    /// How many entries of SceneManager.Loaded were already reported, so Show prints only newer
    /// ones.
    /// </summary>
    static int s_ScenesShown;
    /// <summary>
    /// Count of unlocked achievements already reported. Boot sets it to the current count so
    /// earlier unlocks are never listed.
    /// </summary>
    static int s_AchievementsShown;
    /// <summary>
    /// Count of Engine.Exceptions already reported.
    /// </summary>
    static int s_ExceptionsShown;
    /// <summary>
    /// Save file names and write times as last seen. Show compares against it to find files written
    /// since.
    /// </summary>
    static Dictionary<string, DateTime> s_Saves = new Dictionary<string, DateTime>();

    // The game's own static state as a fresh run starts with it (restored by each Boot).
    static Dictionary<System.Reflection.FieldInfo, object> s_FreshStatics;
    /// <summary>
    /// Every static field of these classes that is neither a constant nor readonly is captured and
    /// restored.
    /// </summary>
    static readonly Type[] StaticHolders = { typeof(CurrentGameData), typeof(OverallGameData), typeof(Stage) };

    // Kept as the run starts, before anything has changed them.
    static Host()
    {
        // The first call only captures the values, because the dictionary is still null. Type
        // initialization runs before Boot's own call, so that call restores what was captured
        // here.
        RestoreStatics();
    }

    /// <summary>Starts the game afresh at a scene (0, the first screen, by default), as a new run would;
    /// cheats on as the game's developers ran it.</summary>
    public static void Boot(int scene, bool cheats = false)
    {
        // Restoring first lets the cheat flag set just below survive the reset.
        RestoreStatics();
        Stage.CheatingOn = cheats;
        // The engine is reset, the input released and the prefabs and scenes registered, all
        // before LoadScene needs them.
        Engine.Reset();
        Input.ReleaseAll();
        Prefabs.Register();
        Scenes.Register();
        s_ScenesShown = 0;
        s_AchievementsShown = SteamStatsAndAchievements.Unlocked.Count;
        s_ExceptionsShown = 0;
        // A baseline taken now keeps save files that already exist from being reported as written.
        s_Saves = Saves();
        SceneManager.LoadScene(scene);
    }

    static void RestoreStatics()
    {
        // Constants are excluded (IsLiteral) along with readonly fields (IsInitOnly).
        const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
        if (s_FreshStatics == null)
        {
            s_FreshStatics = new Dictionary<System.Reflection.FieldInfo, object>();
            foreach (Type type in StaticHolders)
            {
                foreach (System.Reflection.FieldInfo f in type.GetFields(flags).Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    s_FreshStatics[f] = f.GetValue(null);
                }
            }
            // Capturing and restoring are separate calls: a capture never writes anything back.
            return;
        }
        foreach (KeyValuePair<System.Reflection.FieldInfo, object> fresh in s_FreshStatics)
        {
            fresh.Key.SetValue(null, fresh.Value);
        }
    }

    /// <summary>Runs commands, one a line, until "quit", the end of the input or the game quitting.</summary>
    public static void Run(TextReader reader)
    {
        // The loop stops at end of input, at "quit"/"exit", or once the game reports quitting
        // after a command.
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            if (!Execute(line))
            {
                break;
            }
            if (Application.isQuitting)
            {
                Out.WriteLine("the game quit");
                break;
            }
        }
    }

    /// <summary>Runs one command; false once it is "quit".</summary>
    public static bool Execute(string line)
    {
        // Splits on spaces and tabs; blank lines and lines starting with "#" count as comments and
        // are skipped.
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        string[] args = words.Skip(1).ToArray();
        try
        {
            // Command words are matched without regard to case.
            switch (words[0].ToLowerInvariant())
            {
                case "hold":
                    // Keys yields lazily, so in "hold A Nope" A is already held when the unknown
                    // name throws.
                    foreach (KeyCode key in Keys(args))
                    {
                        Input.SetKey(key, true);
                    }
                    break;
                case "release":
                    if (args.Length == 1 && args[0].ToLowerInvariant() == "all")
                    {
                        Input.ReleaseAll();
                    }
                    else
                    {
                        foreach (KeyCode key in Keys(args))
                        {
                            Input.SetKey(key, false);
                        }
                    }
                    break;
                case "tap":
                    // ToArray checks every name first, so an unknown key aborts the tap before any
                    // key goes down.
                    KeyCode[] tapped = Keys(args).ToArray();
                    foreach (KeyCode key in tapped)
                    {
                        Input.SetKey(key, true);
                    }
                    // One frame with the keys down.
                    Frames(1);
                    foreach (KeyCode key in tapped)
                    {
                        Input.SetKey(key, false);
                    }
                    // The release is a frame of its own, so that taps in a row are presses of their own.
                    Frames(1);
                    break;
                case "pad":
                    // Plugs in a gamepad by the name it gives (none: pulls it out).
                    Input.SetJoystickNames(args.Length == 1 && args[0].ToLowerInvariant() == "none" ? new string[0] : new[] { string.Join(" ", args) });
                    break;
                case "axis":
                    // Every word but the last is the axis name, and the last is the value. With no
                    // arguments at all, args[-1] throws, and the error is printed.
                    Input.SetAxis(string.Join(" ", args.Take(args.Length - 1)), Float(args, args.Length - 1));
                    break;
                case "frames":
                    // Without a count, one frame is run.
                    Frames(args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 1);
                    break;
                case "click":
                    Out.WriteLine(Click(string.Join(" ", args)));
                    break;
                case "spawn":
                    // Missing coordinates are 0. Any words after them are FIELD=VALUE pairs.
                    Out.WriteLine(Spawn(args[0], Float(args, 1), Float(args, 2), args.Skip(3).ToArray()));
                    break;
                case "send":
                    // As a level's EventScript SendMessage item does to the object of that name.
                    string name = string.Join(" ", args.Take(args.Length - 1));
                    GameObject target = GameObject.Find(name);
                    if (target == null)
                    {
                        Out.WriteLine("no object " + name);
                        break;
                    }
                    // DontRequireReceiver means a message that no component handles is not an
                    // error.
                    target.SendMessage(args[args.Length - 1], null, SendMessageOptions.DontRequireReceiver);
                    Out.WriteLine("sent " + args[args.Length - 1] + " to " + target.name);
                    break;
                case "show":
                    Out.Write(Show());
                    break;
                case "quit":
                case "exit":
                    // Only here does Execute return false, which ends Run.
                    return false;
                case "help":
                    Out.WriteLine(Help);
                    break;
                default:
                    Out.WriteLine("unknown command: " + words[0] + " (" + Help + ")");
                    break;
            }
        }
        catch (Exception ex) when (!(ex is OutOfMemoryException))
        {
            Out.WriteLine("error: " + ex.Message);
        }
        return true;
    }

    /// <summary>Runs frames of 1/60 s; stops early if the game quits.</summary>
    public static void Frames(int count)
    {
        // The quit flag is checked before each step, so a quit in mid-count ends the loop at once.
        for (int i = 0; i < count && !Application.isQuitting; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// Names are matched without regard to case. Enum.TryParse also accepts numeric text, so "300"
    /// becomes key value 300.
    /// </summary>
    static IEnumerable<KeyCode> Keys(string[] names)
    {
        foreach (string name in names)
        {
            KeyCode key;
            if (!Enum.TryParse(name, true, out key))
            {
                throw new ArgumentException("no such key: " + name);
            }
            yield return key;
        }
    }

    /// <summary>
    /// A missing index gives 0; text is parsed in invariant culture, so "1.5" works on any machine
    /// locale.
    /// </summary>
    static float Float(string[] args, int index)
    {
        return args.Length > index ? float.Parse(args[index], CultureInfo.InvariantCulture) : 0f;
    }

    /// <summary>Presses a UI button by its object's name: does what its On Click holds.</summary>
    public static string Click(string name)
    {
        // Names are compared with only letters and digits, lower-cased, so "start game" matches a
        // button named "Start_Game".
        string wanted = Squash(name);
        // The first match in FindObjectsOfType's order wins.
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (Squash(button.name) != wanted)
            {
                continue;
            }
            ButtonAction action = button.GetComponent<ButtonAction>();
            if (action == null)
            {
                // A matching button without a ButtonAction is reported rather than skipped, so the
                // search stops there.
                return "button " + button.name + " does nothing";
            }
            action.Click();
            return "clicked " + button.name;
        }
        // On a miss the reply lists the scene's button names to help correct the name.
        string[] names = UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.name).ToArray();
        return "no button " + name + (names.Length > 0 ? " (buttons: " + string.Join(", ", names) + ")" : " in this scene");
    }

    static string Squash(string s)
    {
        return new string(s.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
    }

    /// <summary>Places a prefab of the class as a level would hold it, with the serialized values given ("PortalType=DOOR");
    /// characters are placed on the ground below.</summary>
    public static string Spawn(string className, float x, float y, string[] values)
    {
        // Null when no prefab is registered under the class name.
        GameObject prefab = Prefabs.ForClass(className);
        if (prefab == null)
        {
            return "no such class: " + className;
        }
        // A level's values are set before the object wakes; a level's Hogre fights round its arena's centre: here, where it is placed.
        Hogre hogre = prefab.GetComponent<Hogre>();
        // With the prefab inactive, the copy is made inactive too, so it wakes only after the
        // values and battle centre below are set.
        bool asleep = hogre != null || values.Length > 0;
        prefab.SetActive(!asleep);
        GameObject obj = UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
        obj.name = prefab.name;
        if (asleep)
        {
            // The asset is switched back on at once, so later spawns of the same class start from
            // an active prefab.
            prefab.SetActive(true);
            if (hogre != null)
            {
                // A new object at the spawn point serves as this Hogre's arena centre.
                GameObject centre = new GameObject("Battle Cam Centre");
                centre.transform.position = obj.transform.position;
                obj.GetComponent<Hogre>().BattleCamCentre = centre;
            }
            foreach (string value in values)
            {
                // "PortalType=DOOR" sets field PortalType from "DOOR". Only the text between the
                // first and second '=' is used. A pair without '=' throws.
                string[] pair = value.Split('=');
                // The component is looked up by the prefab's name, and Build.Set converts the text
                // to the field's type.
                Build.Set(obj.GetComponent(Build.GameType(prefab.name)), pair[0], pair[1]);
            }
            // Activation comes only after every value is set.
            obj.SetActive(true);
        }
        GameObject controller = GameObject.FindWithTag("GameController");
        Stage stage = controller != null ? controller.GetComponent<Stage>() : null;
        GameObject playerObject = GameObject.FindWithTag("Player");
        Vector3 at = new Vector3(x, y, 0f);
        Character character = obj.GetComponent<Character>();
        Projectile projectile = obj.GetComponent<Projectile>();
        ManaOrb orb = obj.GetComponent<ManaOrb>();
        // Characters that have a Stage are moved to the point. Those that are not playable are
        // then dropped onto the ground below.
        if (character != null && character.Stage != null)
        {
            character.SetToPosition(at);
            if (!(character is PlayableCharacter))
            {
                character.FindGround();
            }
        }
        else if (projectile != null && stage != null)
        {
            // As a shooter lets it go: towards the player.
            Vector2 aim = playerObject != null ? (Vector2)(playerObject.transform.position - at) : Vector2.left;
            projectile.Launch(aim.sqrMagnitude > 0f ? aim.normalized : Vector2.left, at, stage.SoundPlayer);
        }
        else if (orb != null && stage != null && playerObject != null)
        {
            orb.Initiate(10, at, playerObject.GetComponent<PlayableCharacter>(), stage.SoundPlayer);
        }
        return "spawned " + obj.name + " at " + Vec(obj.transform.position);
    }

    //---------------------------------
    // show
    //---------------------------------

    /// <summary>What the game shows now, and what happened since the last show.</summary>
    public static string Show()
    {
        // Each Show starts with the scene index, the stage types if a GameController is found, the
        // time since load and the pause flag.
        var sb = new StringBuilder();
        GameObject controller = GameObject.FindWithTag("GameController");
        Stage stage = controller != null ? controller.GetComponent<Stage>() : null;
        sb.Append("scene ").Append(SceneManager.CurrentIndex);
        if (stage != null)
        {
            sb.Append(" ").Append(stage.SceneType).Append(" ").Append(stage.StageType);
        }
        sb.Append(string.Format(CultureInfo.InvariantCulture, " time {0:0.00}s", Time.timeSinceLevelLoad));
        if (Stage.IsPaused)
        {
            sb.Append(" paused");
        }
        sb.AppendLine();
        Camera camera = Camera.main;
        if (camera != null)
        {
            sb.Append("camera: at ").Append(Vec(camera.transform.position)).Append(" size ").AppendLine(camera.orthographicSize.ToString("0.00", CultureInfo.InvariantCulture));
        }

        // Menu option texts are collected so that the general texts list does not repeat them.
        var optionTexts = new HashSet<Text>();
        UISystem ui = stage != null ? stage.UISystem : null;
        if (ui != null && ui.MenuCurrent != null && ui.MenuCurrent.MenuOptions != null)
        {
            List<MenuOption> options = ui.MenuCurrent.MenuOptions;
            var items = new List<string>();
            for (int i = 0; i < options.Count; i++)
            {
                MenuOption option = options[i];
                // Inactive options are skipped, but the index still counts them, so it lines up
                // with MenuItemCurrent.
                if (option == null || !option.gameObject.activeSelf)
                {
                    continue;
                }
                if (option.Text != null)
                {
                    optionTexts.Add(option.Text);
                }
                string text = Clean(option.Text != null ? option.Text.text : option.name);
                if (option.IsDisabled)
                {
                    text += " (disabled)";
                }
                // With options Play and Options and the current item 1, the line reads "Play |
                // [Options]".
                items.Add(i == ui.MenuItemCurrent ? "[" + text + "]" : text);
            }
            sb.Append("menu ").Append(ui.MenuCurrent.MenuType).Append(": ").AppendLine(string.Join(" | ", items));
        }

        var texts = new List<string>();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // Skips disabled texts, menu texts, empty texts and texts on objects that carry a
            // ButtonAction.
            if (!text.enabled || optionTexts.Contains(text) || string.IsNullOrEmpty(text.text) || text.GetComponent<ButtonAction>() != null)
            {
                continue;
            }
            texts.Add(Clean(text.text));
        }
        if (texts.Count > 0)
        {
            sb.AppendLine("texts: " + string.Join(" / ", texts));
        }

        Character[] characters = UnityEngine.Object.FindObjectsOfType<Character>();
        foreach (Character c in characters.Where(c => c is PlayableCharacter))
        {
            sb.Append("player: ").Append(c.GetType().Name).Append(" at ").Append(Vec(c.transform.position));
            sb.Append(" HP ").Append(c.HP).Append('/').Append(c.HPMax).Append(" MP ").Append(c.MP).Append('/').Append(c.MPMax);
            sb.Append(" state ").Append(StateOf(c));
            // A Player shows its equipped weapon; any other playable character is listed with
            // "claws".
            sb.Append(" weapon ").Append(c is Player p ? p.EquippedWeapon.ToString() : "claws");
            sb.Append(c.Grounded ? " grounded" : " airborne");
            if (c.IsDead)
            {
                sb.Append(" dead");
            }
            sb.AppendLine();
        }
        // Every character that is not playable goes into an indented list.
        List<Character> others = characters.Where(c => !(c is PlayableCharacter)).ToList();
        if (others.Count > 0)
        {
            sb.AppendLine("characters:");
            foreach (Character c in others)
            {
                sb.Append("  ").Append(c.GetType().Name).Append(" at ").Append(Vec(c.transform.position));
                sb.Append(" HP ").Append(c.HP).Append('/').Append(c.HPMax).Append(" state ").Append(StateOf(c));
                if (c.IsDead)
                {
                    sb.Append(" dead");
                }
                sb.AppendLine();
            }
        }

        // Since the last show.
        List<string> played = AudioSource.Played.ToList();
        // Clearing after the copy means each Show lists only the sounds since the previous one.
        AudioSource.Played.Clear();
        if (played.Count > 0)
        {
            // GroupBy keeps the order in which each name first appears; a name played three times
            // shows as "name x3".
            sb.AppendLine("sounds: " + string.Join(", ", played.GroupBy(s => s).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
        }
        GameObject music = GameObject.Find("SoundPlayer/music");
        AudioSource musicSource = music != null ? music.GetComponent<AudioSource>() : null;
        if (musicSource != null && musicSource.clip != null && musicSource.isPlaying)
        {
            sb.Append("music: ").AppendLine(musicSource.clip.name);
        }
        // Loaded only grows, so counting is enough to find the scenes not yet reported.
        if (SceneManager.Loaded.Count > s_ScenesShown)
        {
            sb.AppendLine("scenes loaded: " + string.Join(", ", SceneManager.Loaded.Skip(s_ScenesShown)));
            s_ScenesShown = SceneManager.Loaded.Count;
        }
        Dictionary<string, DateTime> saves = Saves();
        // A save counts as written if its name is new or its write time changed. Results are
        // sorted by name, and deleted files are not reported.
        List<string> written = saves.Where(s => !s_Saves.ContainsKey(s.Key) || s_Saves[s.Key] != s.Value).Select(s => s.Key).OrderBy(s => s).ToList();
        s_Saves = saves;
        if (written.Count > 0)
        {
            sb.AppendLine("saves written: " + string.Join(", ", written));
        }
        List<AchievementType> unlocked = SteamStatsAndAchievements.Unlocked;
        if (unlocked.Count > s_AchievementsShown)
        {
            // Only achievements past the stored count are listed.
            sb.AppendLine("achievements: " + string.Join(", ", unlocked.Skip(s_AchievementsShown)));
            s_AchievementsShown = unlocked.Count;
        }
        if (Engine.Exceptions.Count > s_ExceptionsShown)
        {
            // Repeats of the same type and message collapse into one entry with a count.
            var errors = Engine.Exceptions.Skip(s_ExceptionsShown).GroupBy(e => e.GetType().Name + ": " + e.Message)
                .Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
            sb.AppendLine("script errors: " + string.Join("; ", errors));
            s_ExceptionsShown = Engine.Exceptions.Count;
        }
        if (Application.isQuitting)
        {
            sb.AppendLine("quit");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Names the state object's class, or "none", and adds the current animation when there is one.
    /// </summary>
    static string StateOf(Character c)
    {
        string state = c.State != null ? c.State.GetType().Name : "none";
        string anim = c.CharacterAnimation != null ? c.CharacterAnimation.AnimCurrent : null;
        return anim != null ? state + " (" + anim + ")" : state;
    }

    /// <summary>
    /// Maps each file whose name starts with "SlainData" to its UTC write time. A missing folder
    /// gives an empty map.
    /// </summary>
    static Dictionary<string, DateTime> Saves()
    {
        var saves = new Dictionary<string, DateTime>();
        string dir = Application.persistentDataPath;
        if (Directory.Exists(dir))
        {
            foreach (string file in Directory.GetFiles(dir, "SlainData*"))
            {
                saves[Path.GetFileName(file)] = File.GetLastWriteTimeUtc(file);
            }
        }
        return saves;
    }

    /// <summary>
    /// Only x and y are shown, each to two decimals.
    /// </summary>
    static string Vec(Vector3 v)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", v.x, v.y);
    }

    /// <summary>
    /// Line breaks become spaces. Text over 90 characters is cut to 87 plus "...", so a
    /// 100-character line prints as exactly 90 characters.
    /// </summary>
    static string Clean(string s)
    {
        s = s.Replace("\r", " ").Replace("\n", " ");
        return s.Length > 90 ? s.Substring(0, 87) + "..." : s;
    }
}
