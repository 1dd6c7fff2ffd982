// The animation assets of the game's Animators, as the start gives them: each state's clip with its
// length, looping and AE_* events at times that fit the code waiting for them, and the spans in which
// an attack clip turns its damage coin on (what the clip's curves do in the editor).
//
// A clip is written "state|length|items", items separated by spaces:
//   loop                     the clip loops
//   Fn@t  Fn(arg)@t          an event at t seconds (arg: int or float by its form)
//   ?Fn@t                    only if the character's class overrides Fn (an optional hook of Enemy)
//   hit@a-b                  the melee damage coin is on from a to b seconds
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Turns the text tables below into clips and controllers. It caches one controller per character
/// class name and one list of hit windows per controller, which ClipCurves reads every frame to
/// switch the melee collider.
/// </summary>
public static class Clips
{
    static readonly string[] PlayerStates =
    {
        "Idle|1|loop",
        "stand2run|0.6|loop PlaySoundFootstep@0.15 PlaySoundFootstep@0.45",
        "Run|0.6|loop PlaySoundFootstep@0.15 PlaySoundFootstep@0.45",
        "push|1|loop",
        "Jump Blend Tree|1|loop",
        "crouch|1|loop",
        "block standing idle|1|loop",
        "block crouch idle|1|loop",
        "block standing recoil|0.3|AE_EnableBlockInputBuffer@0.15 AE_BlockFinished@0.3",
        "block crouch recoil|0.3|AE_EnableBlockInputBuffer@0.15 AE_BlockFinished@0.3",
        "attack1|0.42|AE_PlaySound(0)@0.02 AE_MoveForward(0.5)@0.04 hit@0.08-0.22 AE_StopMoveForward@0.16 AE_EnableAttackInputBuffer@0.14 AE_EnableBlockInputBuffer@0.2 AE_EnableDodgeInputBuffer@0.2 AE_EnableManaballInputBuffer@0.2 AE_AttackFinished@0.42",
        "attack2|0.42|AE_PlaySound(1)@0.02 AE_MoveForward(0.5)@0.04 hit@0.08-0.22 AE_StopMoveForward@0.16 AE_EnableAttackInputBuffer@0.14 AE_EnableBlockInputBuffer@0.2 AE_EnableDodgeInputBuffer@0.2 AE_EnableManaballInputBuffer@0.2 AE_AttackFinished@0.42",
        "attack3|0.5|AE_PlaySound(2)@0.02 AE_MoveForward(0.7)@0.04 hit@0.1-0.26 AE_StopMoveForward@0.2 AE_EnableAttackInputBuffer@0.2 AE_EnableBlockInputBuffer@0.26 AE_EnableDodgeInputBuffer@0.26 AE_EnableManaballInputBuffer@0.26 AE_AttackFinished@0.5",
        "fire_attack1|0.42|AE_PlaySound(3)@0.02 AE_MoveForward(0.5)@0.04 hit@0.08-0.22 AE_StopMoveForward@0.16 AE_EnableAttackInputBuffer@0.14 AE_EnableBlockInputBuffer@0.2 AE_EnableDodgeInputBuffer@0.2 AE_EnableManaballInputBuffer@0.2 AE_AttackFinished@0.42",
        "fire_attack2|0.42|AE_PlaySound(4)@0.02 AE_MoveForward(0.5)@0.04 hit@0.08-0.22 AE_StopMoveForward@0.16 AE_EnableAttackInputBuffer@0.14 AE_EnableBlockInputBuffer@0.2 AE_EnableDodgeInputBuffer@0.2 AE_EnableManaballInputBuffer@0.2 AE_AttackFinished@0.42",
        "fire_attack3|0.5|AE_PlaySound(5)@0.02 AE_MoveForward(0.7)@0.04 hit@0.1-0.26 AE_StopMoveForward@0.2 AE_EnableAttackInputBuffer@0.2 AE_EnableBlockInputBuffer@0.26 AE_EnableDodgeInputBuffer@0.26 AE_EnableManaballInputBuffer@0.26 AE_AttackFinished@0.5",
        "ice_attack1|0.46|AE_PlaySound(6)@0.02 AE_MoveForward(0.4)@0.04 hit@0.1-0.24 AE_StopMoveForward@0.18 AE_EnableAttackInputBuffer@0.16 AE_EnableBlockInputBuffer@0.22 AE_EnableDodgeInputBuffer@0.22 AE_EnableManaballInputBuffer@0.22 AE_AttackFinished@0.46",
        "ice_attack2|0.46|AE_PlaySound(7)@0.02 AE_MoveForward(0.4)@0.04 hit@0.1-0.24 AE_StopMoveForward@0.18 AE_EnableAttackInputBuffer@0.16 AE_EnableBlockInputBuffer@0.22 AE_EnableDodgeInputBuffer@0.22 AE_EnableManaballInputBuffer@0.22 AE_AttackFinished@0.46",
        "ice_attack3|0.55|AE_PlaySound(8)@0.02 AE_MoveForward(0.6)@0.04 hit@0.12-0.28 AE_StopMoveForward@0.22 AE_EnableAttackInputBuffer@0.22 AE_EnableBlockInputBuffer@0.28 AE_EnableDodgeInputBuffer@0.28 AE_EnableManaballInputBuffer@0.28 AE_AttackFinished@0.55",
        "crouch_attack|0.38|AE_PlaySound(0)@0.02 hit@0.06-0.2 AE_EnableAttackInputBuffer@0.14 AE_EnableBlockInputBuffer@0.2 AE_EnableDodgeInputBuffer@0.2 AE_AttackFinished@0.38",
        "air_atck|0.4|AE_PlaySound(0)@0.02 hit@0.06-0.24 AE_AirAttackNearlyFinished@0.3 AE_AttackFinished@0.4",
        "fireball|0.5|AE_CastManaball@0.2 AE_EnableManaballInputBuffer@0.3 AE_EnableAttackInputBuffer@0.3 AE_ManaballFinished@0.5",
        "dodge|0.4|AE_DodgeMove@0.02 AE_EnableDodgeInputBuffer@0.25 AE_EnableAttackInputBuffer@0.25 AE_DodgeFinished@0.4",
        "decap|0.6|AE_PlaySound(2)@0.05 AE_MoveForward(1)@0.05 hit@0.15-0.35 AE_StopMoveForward@0.35 AE_EnableDecapInputBuffer@0.4 AE_DecapFinished@0.6",
        "brutal attack wind up|1.3|AE_BrutalAttackPointOfNoReturn@0.2 AE_BrutalAttackOpenWindow@0.5 AE_BrutalAttackFailed@1.3",
        "brutal attack go|0.5|AE_BrutalAttackLaunch@0.04 AE_MoveForward(0.8)@0.04 hit@0.06-0.24 AE_StopMoveForward@0.24 AE_EnableBrutalAttackInputBuffer@0.3 AE_BrutalAttackFinished@0.5",
        "brutal attack fail|0.6|AE_BrutalAttackFailFinish@0.6",
        "hit|0.4|loop",
        "Headbang|0.5|loop",
        "death|1",
        "fire_death|1",
        "magic_death|1",
        "eel_death|1",
        "invisideath|1",
        "crush_death|1",
        "decap_death|1",
        "impale_death|1",
        "bisect_death|1",
        "banshee_scream_death|1.5",
        "explode_death|1",
        "goo_death|1",
    };

    /// <summary>
    /// Chosen only when the class's simple name is exactly PlayerBeast. ClassStates entries for its
    /// class chain still apply after it.
    /// </summary>
    static readonly string[] BeastStates =
    {
        "Idle|1|loop",
        "Run|0.45|loop PlaySoundFootstep@0.05 AE_CreateFootStepDust@0.05 PlaySoundFootstep@0.27",
        "Jump Blend Tree|1|loop",
        "attack2|0.45|AE_SetGsp(1.5)@0.04 hit@0.08-0.26 AE_EnableAttackInputBuffer@0.2 AE_AttackFinished@0.45",
        "attack1|0.4|hit@0.06-0.24 AE_AirAttackNearlyFinished@0.3 AE_EnableAttackInputBuffer@0.2 AE_AttackFinished@0.4",
        "hit|0.4|loop",
        "death|1",
    };

    // Every enemy's Animator has these; a class's own table below replaces or adds states.
    static readonly string[] EnemyStates =
    {
        "Idle|1|loop",
        "Walk|0.8|loop ?AE_PlayFootstepSound@0.2 ?AE_PlayFootstepSound@0.6",
        "Back Off|0.8|loop",
        "Run|0.5|loop ?AE_PlayFootstepSound@0.1",
        "Attack|0.8|?AE_PlayAttackSound@0.2 hit@0.3-0.55 ?AE_ShakeCam@0.45 AE_AttackFinished@0.8",
        "Attack 2|0.9|?AE_PlayAttackSound@0.25 hit@0.35-0.6 ?AE_ShakeCam@0.5 AE_AttackFinished@0.9",
        "Shoot|0.8|?AE_SpawnProjectile@0.4 AE_AttackFinished@0.8",
        "Spawn|0.6|AE_SpawnFinished@0.6",
        "Knockback|0.5|AE_StunFinished@0.5",
        "Stagger Start|0.3|AE_StaggerShake@0.02 AE_StartStaggerLoop@0.3",
        "Stagger Start 2|0.3|AE_StaggerShake@0.02 AE_StartStaggerLoop@0.3",
        "Stagger Loop|0.5|loop",
        "Block High|0.4|AE_BlockFinished@0.4",
        "Block Low|0.4|AE_BlockFinished@0.4",
        "Death|1|?AE_DeathFinished@1",
        "Decap|1|?AE_DeathFinished@1",
    };

    /// <summary>
    /// Keyed by Type.Name, so any two classes with the same simple name share an entry. Each spec
    /// replaces the base-table state of the same name or adds a new one. For example, WolfGard's
    /// Attack replaces the enemy Attack, and because its items carry no "?", their events are kept
    /// whatever the class overrides.
    /// </summary>
    static readonly Dictionary<string, string[]> ClassStates = new Dictionary<string, string[]>
    {
        { "BloodHound", new[] { "Shoot|1.4|AE_Launch@0.45 AE_AttackFinished@1.4" } },
        { "FireHound", new[] { "Charge|1.6|AE_Summon@0.1 AE_Launch@0.6 AE_AttackFinished@1.6" } },
        { "WolfGard", new[] { "Attack|0.8|AE_PlayAttackSound@0.2 AE_PlaySound(0)@0.25 hit@0.3-0.55 AE_AttackFinished@0.8", "Shoot|0.9|AE_SpawnProjectile@0.45 AE_AttackFinished@0.9" } },
        { "LakeHorrorTyrant", new[] { "Burrow|0.8|AE_BurrowUpFinished@0.8", "Spin|0.4|loop" } },
        { "ThornBeast", new[] { "Burrow Up|1.2|AE_Appear@0.1 AE_BurrowUpFinished@1.2", "Shoot|1|AE_SpawnProjectile@0.5 AE_SummonFinished@1", "Start Roll|0.4", "End Roll|0.5|AE_UnRolled@0.5", "Death|1.4|AE_Fall@0.7 AE_ReadyForFinalBlow@1.4", "Decapitate|1.2" } },
        { "Werebeast", new[] { "Shoot|0.5|AE_SpawnProjectile@0.45", "Shoot Loop|0.5|loop", "Shoot End|0.5|AE_SummonFinished@0.5", "Leap|0.6|loop", "Phase Change|1|loop", "Phase Change Finish|0.6|AE_ChangePhase@0.3" } },
        { "BansheeQueen", new[] { "Birth|1.2|AE_SpawnEnemy@0.6 AE_SpawnFinished@1.2", "Scream Start|1|AE_Stomp@0.1 AE_PlayScreamSound@0.9", "Scream End|0.5" } },
        { "LordVroll", new[] { "Attack|0.9|AE_SetAttack(1)@0 AE_PlayAttackSound@0.3 hit@0.35-0.6 AE_ShakeCam@0.45 AE_AttackFinished@0.9", "Power Attack|1.2|AE_SetAttack(2)@0 AE_PlayAttackSound@0.5 hit@0.55-0.8 AE_ShakeCam@0.7 AE_AttackFinished@1.2", "Summon|1|AE_Summon@0.5 AE_SummonFinished@1", "Sit|1|loop", "Stand Up|0.8", "Fall|1" } },
        { "DragonVroll", new[] { "Shoot|0.8|AE_SpawnProjectile@0.4 AE_AttackFinished@0.8", "Take Off|0.6|AE_PlaySound(1)@0.1 AE_PlaySound(2)@0.4 AE_Launch@0.4", "Land|0.6|AE_PlaySound(0)@0.1 AE_Stomp@0.1 AE_AttackFinished@0.6", "Stomp|0.9|AE_Stomp@0.45 hit@0.4-0.6 AE_AttackFinished@0.9", "Breathe|1.5|AE_SpawnProjectile@0.7 AE_BreathFinished@1.5", "Lightning Breath|1.5|AE_SpawnProjectile@0.6 AE_BreathFinished@1.5", "Fall|1|AE_Fall@0.5", "Rise|1|AE_AttackFinished@1" } },
        { "SoulVroll", new[] { "Shoot|0.85|AE_SpawnProjectile@0.4 AE_AttackFinished@0.85", "Spawn|1.3|AE_SpawnFinished@1.3", "Summon|1|AE_Summon@0.5" } },
        { "WitchCaster", new[] { "Attack|0.8|AE_SpawnProjectile@0.3 hit@0.3-0.55 AE_AttackFinished@0.8" } },
        { "VrollGuard", new[] { "Appear|1|AE_Appear@0.5" } },
        { "Hogre", new[] { "Summon|1.2|AE_Summon@0.6 AE_SummonFinished@1.2", "Leap|0.6|AE_Launch@0.3", "Land|0.5", "Fire Slam|0.8", "Fall|1|AE_ReadyForFinalBlow@1", "Death|1.2|AE_DeathFinished@1.2" } },
    };

    /// <summary>Where each controller's states turn the melee coin on (normalized time).</summary>
    public struct HitWindow
    {
        /// <summary>
        /// The clip's name, later matched against the Animator's current state with IsName.
        /// </summary>
        public string State;
        /// <summary>
        /// Start of the window, as a fraction of the clip's length in seconds.
        /// </summary>
        public float From;
        /// <summary>
        /// End of the window, also a fraction; ClipCurves treats both bounds as inclusive.
        /// </summary>
        public float To;
    }

    /// <summary>
    /// One controller per class name, built on first request. Later calls return the same object,
    /// and nothing here clears the cache.
    /// </summary>
    static readonly Dictionary<string, RuntimeAnimatorController> s_Controllers = new Dictionary<string, RuntimeAnimatorController>();
    /// <summary>
    /// Keyed by controller instance; Override registers its new controller against the very same
    /// list object as its base.
    /// </summary>
    static readonly Dictionary<RuntimeAnimatorController, List<HitWindow>> s_Windows = new Dictionary<RuntimeAnimatorController, List<HitWindow>>();

    /// <summary>The Animator controller of a character class: its animation class's states, the class's own added.</summary>
    public static RuntimeAnimatorController ForCharacter(Type type)
    {
        RuntimeAnimatorController controller;
        // A cached controller is returned as is, so later changes to the tables have no effect on
        // it.
        if (s_Controllers.TryGetValue(type.Name, out controller))
        {
            return controller;
        }
        List<string> specs;
        // The name test comes before the PlayableCharacter test, so PlayerBeast gets the beast
        // table whatever it derives from.
        if (type.Name == "PlayerBeast")
        {
            // ToList copies the static array, so the removals and additions below never touch the
            // shared table.
            specs = BeastStates.ToList();
        }
        else if (typeof(PlayableCharacter).IsAssignableFrom(type))
        {
            specs = PlayerStates.ToList();
        }
        else
        {
            specs = EnemyStates.ToList();
        }
        // From the base class down, so that a class's own states replace those of its base.
        var chain = new List<Type>();
        // Character itself is left out. For a type outside Character the walk runs until BaseType
        // is null. Insert(0) puts the most basic class first.
        for (Type t = type; t != null && t != typeof(Character); t = t.BaseType)
        {
            chain.Insert(0, t);
        }
        // Base classes are applied before derived ones, so a derived class's spec for a state wins
        // over its base's.
        foreach (Type t in chain)
        {
            string[] own;
            if (!ClassStates.TryGetValue(t.Name, out own))
            {
                continue;
            }
            foreach (string spec in own)
            {
                // The state name is the text before the first '|'.
                string state = spec.Substring(0, spec.IndexOf('|'));
                // Matching on name plus "|" means "Shoot" removes "Shoot|..." but not "Shoot
                // Loop|...". The replacement is appended, so a replaced state moves to the end of
                // the list.
                specs.RemoveAll(s => s.StartsWith(state + "|"));
                specs.Add(spec);
            }
        }
        // The concrete type is passed as receiver so that each class's "?" events are filtered
        // against its own methods.
        controller = Controller(type.Name + " Controller", specs, type);
        s_Controllers[type.Name] = controller;
        return controller;
    }

    /// <summary>A controller holding the clips; the first is its default state.</summary>
    public static RuntimeAnimatorController Controller(string name, IEnumerable<string> specs, Type receiver)
    {
        var controller = new RuntimeAnimatorController();
        controller.name = name;
        var windows = new List<HitWindow>();
        var clips = new List<AnimationClip>();
        foreach (string spec in specs)
        {
            // Each clip yields at most one window; only clips with a hit item add one.
            HitWindow? window;
            clips.Add(Clip(spec, receiver, out window));
            if (window.HasValue)
            {
                windows.Add(window.Value);
            }
        }
        // Clip order follows the spec order.
        controller.animationClips = clips.ToArray();
        // An entry is stored even when the list is empty, so Windows finds this controller either
        // way.
        s_Windows[controller] = windows;
        return controller;
    }

    /// <summary>An override controller that shows the same clips (the fire sword and ice axe animators).</summary>
    public static AnimatorOverrideController Override(string name, RuntimeAnimatorController baseController)
    {
        // The override shows no clips of its own; for hit windows it reuses the base's list.
        var controller = new AnimatorOverrideController(baseController);
        controller.name = name;
        controller.animationClips = new AnimationClip[0];
        List<HitWindow> windows;
        // If the base controller was not made by Controller, no windows are recorded, and Windows
        // returns an empty list for the override.
        if (s_Windows.TryGetValue(baseController, out windows))
        {
            s_Windows[controller] = windows;
        }
        return controller;
    }

    /// <summary>
    /// Returns the stored list itself for a known controller. For null or an unknown controller it
    /// returns a new empty list.
    /// </summary>
    public static List<HitWindow> Windows(RuntimeAnimatorController controller)
    {
        List<HitWindow> windows;
        return controller != null && s_Windows.TryGetValue(controller, out windows) ? windows : new List<HitWindow>();
    }

    /// <summary>
    /// Parses "state|length|items". A spec with fewer than two fields throws
    /// IndexOutOfRangeException. If an item holds more than one hit span, the last one wins.
    /// </summary>
    public static AnimationClip Clip(string spec, Type receiver, out HitWindow? window)
    {
        string[] parts = spec.Split('|');
        var clip = new AnimationClip();
        clip.name = parts[0];
        clip.length = Num(parts[1]);
        window = null;
        var events = new List<AnimationEvent>();
        // A spec without an items field gives a clip with no events that does not loop.
        string items = parts.Length > 2 ? parts[2] : "";
        // RemoveEmptyEntries lets items be separated by more than one space.
        foreach (string raw in items.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string item = raw;
            if (item == "loop")
            {
                clip.isLooping = true;
                continue;
            }
            // The last '@' separates the head from the time. An item without '@' makes Substring
            // throw ArgumentOutOfRangeException.
            int at = item.LastIndexOf('@');
            string head = item.Substring(0, at);
            string time = item.Substring(at + 1);
            if (head == "hit")
            {
                string[] span = time.Split('-');
                float length = clip.length > 0f ? clip.length : 1f;
                window = new HitWindow { State = clip.name, From = Num(span[0]) / length, To = Num(span[1]) / length };
                continue;
            }
            // The "?" is stripped before the argument is parsed, so Overrides is asked about the
            // bare method name.
            bool optional = head.StartsWith("?");
            if (optional)
            {
                head = head.Substring(1);
            }
            var ev = new AnimationEvent();
            // Event times stay in seconds, unlike hit windows.
            ev.time = Num(time);
            int paren = head.IndexOf('(');
            if (paren >= 0)
            {
                // The argument is everything between '(' and the last character. For
                // "AE_MoveForward(0.5)" the argument is "0.5" and the head becomes
                // "AE_MoveForward".
                string arg = head.Substring(paren + 1, head.Length - paren - 2);
                head = head.Substring(0, paren);
                int i;
                // An integer argument fills both parameters: "AE_PlaySound(3)" sets intParameter 3
                // and floatParameter 3. "0.5" fails the integer parse and sets only
                // floatParameter.
                if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                {
                    ev.intParameter = i;
                    ev.floatParameter = i;
                }
                else
                {
                    ev.floatParameter = Num(arg);
                }
            }
            ev.functionName = head;
            // Optional events are dropped only when a receiver is given and no class below Enemy
            // declares the method. With a null receiver every optional event is kept.
            if (optional && receiver != null && !Overrides(receiver, head))
            {
                continue;
            }
            events.Add(ev);
        }
        clip.events = events.ToArray();
        return clip;
    }

    /// <summary>Whether a class below Enemy gives the hook its own body.</summary>
    static bool Overrides(Type type, string method)
    {
        // Walks from the type up to, but not including, Enemy, Character and object. Any declared
        // instance method with the name counts, whatever its access or parameters.
        for (Type t = type; t != null && t != typeof(Enemy) && t != typeof(Character) && t != typeof(object); t = t.BaseType)
        {
            if (t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == method))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Invariant culture makes "0.42" parse the same on any machine locale. Malformed text throws
    /// FormatException.
    /// </summary>
    static float Num(string s)
    {
        return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}

/// <summary>What an attack clip's curves do in the editor: the melee damage coin's collider is on only
/// during the clip's striking frames.</summary>
public class ClipCurves : MonoBehaviour
{
    /// <summary>
    /// The Animator whose current state on layer 0 decides the switch.
    /// </summary>
    public Animator Animator;
    /// <summary>
    /// The collider that is turned on only inside a hit window.
    /// </summary>
    public Collider2D Coin;

    /// <summary>
    /// Runs after the frame's Update calls and does nothing until both fields are set.
    /// </summary>
    void LateUpdate()
    {
        if (Animator == null || Coin == null)
        {
            return;
        }
        // Only layer 0 is read.
        AnimatorStateInfo info = Animator.GetCurrentAnimatorStateInfo(0);
        bool on = false;
        // For example, attack1 at normalized time 0.3 falls inside 0.19–0.52, so the coin turns
        // on. Controllers with no windows always switch it off.
        foreach (Clips.HitWindow w in Clips.Windows(Animator.runtimeAnimatorController))
        {
            // Both bounds are inclusive, and the first matching window ends the search.
            if (info.IsName(w.State) && info.normalizedTime >= w.From && info.normalizedTime <= w.To)
            {
                on = true;
                break;
            }
        }
        // The collider is written only when its state changes.
        if (Coin.enabled != on)
        {
            Coin.enabled = on;
        }
    }
}
