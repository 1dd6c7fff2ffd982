// The game's prefabs, as the start gives them: those the scripts load by Resources path, and one for each
// class that a scene or another prefab holds (characters, projectiles, pickups, traps, event scripts).
// Art is blank; each holds the components, children and fields that the scripts look up (SCENES.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds every prefab lazily on first request and hands back the same object afterwards.
/// Everything is made in asset mode. Class prefabs are chosen by base class (Character, Projectile,
/// TrapBase or anything else), then finished from the tables below. FillFields gives them prefabs,
/// children and empty arrays for the inspector fields that are still null.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Layer indices given to the built objects: the player's root, solid ground such as barriers
    /// and platforms, blank effects and projectiles, enemy roots, and the damage coins of enemies
    /// and hazards.
    /// </summary>
    public const int LayerPlayer = 9;
    public const int LayerGround = 11;
    public const int LayerFX = 14;
    public const int LayerEnemy = 18;
    public const int LayerEnemyColliders = 24;

    /// <summary>
    /// Keyed by Resources path, by class name or by a "#" name. One prefab can sit under two keys:
    /// "Prefabs/Items/Item Heart" and "ItemHeart" hold the same object.
    /// </summary>
    static readonly Dictionary<string, GameObject> s_Cache = new Dictionary<string, GameObject>();
    /// <summary>
    /// Guards Register so that Resources receives each path only once per run, however often
    /// Register is called.
    /// </summary>
    static bool s_Registered;

    /// <summary>
    /// Gore effect names. Paths prefixes each with "Gore/", and Create turns such a path into a
    /// blank effect through its "Gore/" rule.
    /// </summary>
    static readonly string[] GorePaths =
    {
        "ice_HIT_part_pixel", "fire_HIT_part_pixel", "Teleport", "Head Hit Spray", "hit weakness melee", "hit weakness ice",
        "hit weakness fire", "Land Dust", "blue_sparks", "critical_hit", "Reflection Sparks", "Headbang Background", "Headbang Ambience",
    };

    /// <summary>
    /// Paths gives each of these the "Prefabs/Effects/" prefix. Create builds them as blank
    /// effects, and "Gain Fire" and "Gain Ice" get no lifetime because they are in Lasting.
    /// </summary>
    static readonly string[] EffectPaths = { "Mana Loss", "Brutal Attack Fail", "Gain Fire", "Gain Ice" };

    /// <summary>
    /// Paths prefixes each with "Prefabs/Player Death/", and Create builds each one as a blank
    /// effect with a 3 s lifetime.
    /// </summary>
    static readonly string[] PlayerDeathPaths =
    {
        "Player_death_light_base", "Player_death_light_Fire", "Player_death_light_Goo", "Player_death_magic_PTFX", "Player_death_FireX",
    };

    // Blank effects that the scripts keep and move about: no lifetime of their own.
    static readonly HashSet<string> Lasting = new HashSet<string>
    {
        "FootStepDustObj", "Headbang Background", "Headbang Ambience", "Gain Fire", "Gain Ice", "LightningBreathChargeUpPTFX",
    };

    /// <summary>A GameObject field of a class that holds a prefab of another class (else a blank effect).</summary>
    static readonly Dictionary<string, string> FieldPrefabs = new Dictionary<string, string>
    {
        { "Hound.ProjectileObj", "GooBall" },
        { "Beholder.ProjectileObj", "BeholderNestShot" },
        { "WitchCaster.ProjectileObj", "Fireball" },
        { "WitchCaster.SummonedAllyObj", "WitchSpawned" },
        { "Werebeast.ProjectileObj", "Fireball" },
        { "ThornBeast.ProjectileObj", "IceBullet" },
        { "IceBeast.ProjectileObj", "IceMeteor" },
        { "ThornBeast.RootAttackObj", "#Root Attack" },
        { "MotherBeholder.ProjectileObj", "MotherBeholderShot" },
        { "MotherBeholder.EggSpawnerObj", "MotherBeholderEggSpawner" },
        { "MotherBeholderEggSpawner.EggObj", "Egg" },
        { "Egg.SpawnObj", "BeholderSpawned" },
        { "SkullCrawlerEgg.SpawnObj", "Crawler" },
        { "WitchEgg.SpawnObj", "WitchSpawned" },
        { "BansheeQueen.FireballObj", "BansheeBall" },
        { "BansheeQueen.WitchEggObj", "WitchEgg" },
        { "BansheeQueen.ScreamObj", "#Banshee Scream" },
        { "DragonVroll.ProjectileObj", "DragonFireball" },
        { "DragonVroll.LightningBreathObj", "LightningBreath" },
        { "DragonVroll.FieryDeathObj", "FieryDeath" },
        { "LordVroll.FireballObj", "Fireball" },
        { "LordVroll.IceMeteorObj", "VrollIceMeteor" },
        { "LordVroll.FlamingDebrisObj", "FlamingDebris" },
        { "LordVroll.IceBurstObj", "IceBurst" },
        { "LordVroll.DragonVroll", "DragonVroll" },
        { "LordVroll.AngelItem", "ItemAngel" },
        { "SoulVroll.SoulOrbObj", "SoulOrb" },
        { "SoulVroll.SoulVortexObj", "SoulVortex" },
        { "SoulVroll.SoulPillarObj", "#Soul Pillar" },
        { "VrollGuard.QuakeObj", "Quake" },
        { "WolfGard.BombObj", "WolfGardBomb" },
        { "BloodHound.BreathObj", "BloodHoundBreath" },
        { "Enemy.HeadObj", "#Head" },
        { "TreasureChest.ContentsObj", "ItemHeart" },
        { "DragonFireball.ImpactObj", "FireballExplosion" },
        { "WolfGardBomb.BlastObject", "=coin-off" },
        { "WolfGardBomb.GhostWolfObj", "GhostWolf" },
        { "GhostWolfGenerator.GhostWolfEggObj", "WolfGardBomb" },
        { "SpawnerBase.ObjectToSpawn", "Crawler" },
        { "TurretBase.ProjectileToSpawn", "SimpleProjectile" },
        { "NecroSkull.ImpactObj", "Crawler" },
        { "FireballExplosion.ProjectileObj", "FlamingDebris" },
        { "Hogre.FireBodyObj", "HogreFireBody" },
        { "Hogre.LightningBoltObj", "LightningBolt" },
        { "HogreFireBody.DamageCoin", "=coin" },
    };

    /// <summary>Inspector values that a level's copy of a class would have set.</summary>
    static readonly Dictionary<string, object> FieldValues = new Dictionary<string, object>
    {
        { "SpawnerBase.Range", 4f },
        { "SpawnerBase.CoolDown", 4f },
        { "TurretBase.FacingDir", -1 },
        { "HealthMana.HP", 10 },
        { "HealthMana.Mana", 10 },
        { "SimpleProjectile.TrackPlayer", true },
        { "BouncePad.BouncePower", 5f },
        { "DestructibleObject.MaxHP", 3 },
        { "DestructibleObject.SpawnHeartOnDeath", true },
        { "CrusherTrap.TimeOffset", 0.5f },
    };

    /// <summary>Each character class's own children (SCENES.md B5): "path" is a particle system,
    /// "path=kind" one of: empty, light, glow, coin, coin-off, enemychild; "@Type" a component on the root.</summary>
    static readonly Dictionary<string, string[]> CharacterChildren = new Dictionary<string, string[]>
    {
        { "Beholder", new[] { "Character/particle trail" } },
        { "TentacleFlyer", new[] { "Character/blood drip", "Character/tentacles" } },
        { "BloodHound", new[] { "Character/Darkmatter_PTFX" } },
        { "PlagueSkelly", new[] { "Character/mushrooms_PTFX", "Character/stench_PTFX" } },
        { "FireHound", new[] { "Character/Charge Trail", "Character/EnemyCollider=coin" } },
        { "LakeHorrorTyrant", new[] { "Character/EnemyCollider=coin" } },
        { "DarkSoul", new[] { "Character/Trail", "Character/EnemyCollider=coin" } },
        { "GhostWolf", new[] { "Character/EnemyCollider=coin" } },
        { "Elly", new[] { "Character/Ground PTFX", "Character/ice_PTFX" } },
        { "FlameGuard", new[] { "Character/SWord_ptfx", "Character/Shield_ptfx" } },
        { "WitchCaster", new[] { "Character/Tentacle Strike", "Character/Witchflies" } },
        { "AncientSpirit", new[] { "Character/Shock/Build Up", "Character/Shock/Lightning", "Character/Shock/Damage Coin=coin-off" } },
        { "RedSkellyess", new[] { "Character/Burst/Build Up", "Character/Burst/Bone Blast", "Character/Burst/Blast Coin=coin-off", "Character/Burst/Blast Glow=glow" } },
        { "VrollGuard", new[] { "Character/Light=light" } },
        {
            "LordVroll", new[]
            {
                "Character/Footstep=empty", "Character/Sword PTFX Left/Flame PTFX", "Character/Sword PTFX Left/Ice PTFX",
                "Character/Sword PTFX Right/Flame PTFX", "Character/Sword PTFX Right/Ice PTFX", "Footstep Fire", "Footstep Ice",
                "Elemental Light=light", "Flame On PTFX", "Ice On PTFX",
            }
        },
        { "DragonVroll", new[] { "Character/HeadCollider=enemychild", "Flame Breath" } },
        { "SoulVroll", new[] { "Character/Energy PTFX" } },
        { "MotherBeholder", new[] { "Character/Turret 0=empty", "Character/Turret 1=empty", "Character/Turret 2=empty", "Character/Turret 3=empty", "Character/tenticlflypart" } },
        { "BansheeQueen", new[] { "Character/SpawnNode=empty", "Character/Scream Charge Up" } },
        { "BansheeQueenDefeated", new[] { "Character/Child Spirits", "Character/Banshee Defeated Beams" } },
        { "TheGreatWolf", new[] { "Character/Wolf PTFX", "Character/Tentacle PTFX", "@AudioSource" } },
    };

    /// <summary>Children of other prefabs that the scripts find by name (SCENES.md B5).</summary>
    static readonly Dictionary<string, string[]> ObjectChildren = new Dictionary<string, string[]>
    {
        { "IceMeteor", new[] { "IceChunk=empty" } },
        { "IceMeteorReflected", new[] { "IceChunk=empty" } },
        { "VrollIceMeteor", new[] { "IceChunk=empty" } },
        { "FlamingDebris", new[] { "Rock=empty" } },
        { "FlamingDebrisReflected", new[] { "Rock=empty" } },
        { "IceBurst", new[] { "Ice Burst", "Cloud" } },
        { "TreasureChest", new[] { "Glow=glow", "Chest Sprite=glow", "PTFX" } },
        { "BossBarrier", new[] { "PTFX" } },
        { "FogDoor", new[] { "PTFX" } },
        { "GargoyleController", new[] { "Collider=empty" } },
        { "TowerKeyPickup", new[] { "@AudioSource" } },
    };

    //---------------------------------
    // Registration
    //---------------------------------

    /// <summary>Gives Resources the prefabs the scripts load by path (once a run).</summary>
    public static void Register()
    {
        // Without the flag, a second call would register every path again. Each call to Get would
        // return the cached object, but Resources would still be handed the paths twice.
        if (s_Registered)
        {
            return;
        }
        // Set before the loop, so a call made while registration is under way returns at once.
        s_Registered = true;
        // Get builds each prefab the first time its path is asked for. Registering therefore also
        // builds every path prefab, along with any class prefabs their fields lead to.
        foreach (string path in Paths())
        {
            Resources.Register(path, Get(path));
        }
    }

    /// <summary>
    /// The order is only the order of registration. Each yielded string must match a case or a
    /// prefix rule in Create, or it falls through to ClassPrefab as a class name.
    /// </summary>
    static IEnumerable<string> Paths()
    {
        foreach (string ui in new[] { "UI System", "Sound Player", "Steam Manager", "Boss Meter", "Gamepad Layout XBox", "Gamepad Layout PS4" })
        {
            yield return "Prefabs/UI/" + ui;
        }
        // Of these, "Mana Orb", "Mana Bomb", "Talisman Shield" and "Explode Gore Player" have
        // their own cases in Create. The rest are caught by the "Prefabs/Effects/" prefix.
        foreach (string e in EffectPaths.Concat(new[] { "Mana Orb", "Mana Bomb", "Talisman Shield", "Explode Gore Player" }))
        {
            yield return "Prefabs/Effects/" + e;
        }
        foreach (string g in GorePaths.Concat(new[] { "Brutal Attack Impact", "Brutal Attack Impact Fire", "Brutal Attack Impact Ice" }))
        {
            yield return "Gore/" + g;
        }
        foreach (string d in PlayerDeathPaths)
        {
            yield return "Prefabs/Player Death/" + d;
        }
        yield return "Prefabs/Items/Item Heart";
        yield return "Prefabs/Player/Player Beast New";
        yield return "Prefabs/Player/Stagger Detector";
        foreach (string kind in new[] { "Standard", "Fire", "Ice" })
        {
            yield return "Prefabs/Projectiles/Mana Bolt " + kind;
            yield return "Prefabs/Projectiles/Mana Bolt " + kind + " Large";
        }
    }

    /// <summary>A prefab by Resources path, by class name, or "#name" for the start's own small ones.</summary>
    public static GameObject Get(string key)
    {
        GameObject prefab;
        // A cached prefab is returned as it stands. This includes one that Reserve put in the
        // cache while it is still being built, which is how prefabs that refer to each other end
        // up sharing one object.
        if (s_Cache.TryGetValue(key, out prefab))
        {
            return prefab;
        }
        // The previous mode is saved rather than set back to false. A Get nested inside another
        // builder therefore leaves the outer one still making assets, and the finally block
        // restores the mode even when Create throws.
        bool was = GameObject.AssetMode;
        GameObject.AssetMode = true;
        try
        {
            // Create may call Get again for the prefabs its fields need, so the cache can change
            // during this call.
            prefab = Create(key);
        }
        finally
        {
            GameObject.AssetMode = was;
        }
        // Stores the result under the key asked for. For class prefabs this is the same object
        // Reserve stored earlier, so the entry is only written again.
        s_Cache[key] = prefab;
        return prefab;
    }

    /// <summary>The prefab of a class (as "spawn" places it), or null if src/ has no such MonoBehaviour.</summary>
    public static GameObject ForClass(string className)
    {
        // Resolves the name through Build.GameType, which looks in the game assembly first and
        // then under the UnityEngine and UnityEngine.UI namespaces. Null, non-MonoBehaviour and
        // abstract types are turned away before Create ever sees them.
        Type type = Build.GameType(className);
        if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type) || type.IsAbstract)
        {
            return null;
        }
        return Get(type.Name);
    }

    static GameObject Create(string key)
    {
        // Exact keys are tested first, then the prefix rules in a fixed order. A key matching none
        // of them is taken as a class name.
        switch (key)
        {
            case "Prefabs/UI/UI System": return UISystemPrefab();
            case "Prefabs/UI/Sound Player": return SoundPlayerPrefab();
            case "Prefabs/UI/Steam Manager": return Build.Asset("Steam Manager", typeof(SteamStatsAndAchievements));
            case "Prefabs/UI/Boss Meter": return BossMeterPrefab();
            case "Prefabs/Effects/Mana Orb": return ManaOrbPrefab();
            case "Prefabs/Effects/Mana Bomb": return ManaBombPrefab();
            // Filled runs before Reserve here, so the shield is stored under its path only once
            // its fields are set.
            case "Prefabs/Effects/Talisman Shield": return Reserve(key, Filled(Build.Asset("Talisman Shield", typeof(TalismanShield))));
            case "Prefabs/Effects/Explode Gore Player":
                // Its gore bits are art: here one blank chunk with a body, thrown up at the inspector's default force.
                GameObject explodeGore = Build.Asset("Explode Gore Player", typeof(ExplodeGore));
                // This chunk is made only when this case runs. The cache then keeps the parent,
                // and the chunk with it, so only one chunk exists.
                GameObject chunk = Build.Asset("Gore Chunk", typeof(SpriteRenderer), typeof(Rigidbody2D));
                chunk.AddComponent<ParticleLife>().Lifetime = 9f;
                chunk.layer = LayerFX;
                // A list with a single bit replaces whatever list the component had, so the
                // explosion throws this one chunk straight up.
                explodeGore.GetComponent<ExplodeGore>().ExplodeGoreBits = new List<ExplodeGore.GoreBit> { new ExplodeGore.GoreBit { GoreObject = chunk, Direction = Vector2.up } };
                return explodeGore;
            // Both aliases return the class prefab, so the Resources path and the class name share
            // one object.
            case "Prefabs/Items/Item Heart": return Get("ItemHeart");
            case "Prefabs/Player/Player Beast New": return Get("PlayerBeast");
            case "Prefabs/Player/Stagger Detector": return StaggerDetectorPrefab();
            case "#Head": return HeadPrefab();
            case "#Root Attack": return RootAttackPrefab();
            case "#Soul Pillar": return SoulPillarPrefab();
            case "#Banshee Scream": return BansheeScreamPrefab();
        }
        // "#fx " keys come from FieldPrefab for prefab-like fields with no table entry. For
        // example, "#fx FootStepDustObj" gives a blank effect with lifetime 0 because the name is
        // in Lasting, while any other name gets 3 s.
        if (key.StartsWith("#fx "))
        {
            string fx = key.Substring(4);
            return Effect(fx, Lasting.Contains(fx) ? 0f : 3f);
        }
        if (key.StartsWith("Prefabs/UI/Gamepad Layout"))
        {
            return GamepadLayoutPrefab(Name(key));
        }
        // Tested before the general "Gore/" rule, which would otherwise catch these three impact
        // paths and leave out their Blood, Shockwave and Shine children.
        if (key.StartsWith("Gore/Brutal Attack Impact"))
        {
            GameObject impact = Effect(Name(key), 3f);
            foreach (string part in new[] { "Blood", "Shockwave", "Shine" })
            {
                Particles(impact, part);
            }
            return impact;
        }
        // The effect is named after the last path segment. For example, "Gore/Land Dust" becomes
        // an effect called "Land Dust" that removes itself after 3 s.
        if (key.StartsWith("Gore/") || key.StartsWith("Prefabs/Player Death/") || key.StartsWith("Prefabs/Effects/"))
        {
            return Effect(Name(key), Lasting.Contains(Name(key)) ? 0f : 3f);
        }
        if (key.StartsWith("Prefabs/Projectiles/Mana Bolt "))
        {
            return ManaBoltPrefab(key);
        }
        // Anything left is taken as a class name. ForClass checks that the name resolves to a
        // concrete MonoBehaviour before it gets here.
        return ClassPrefab(Build.GameType(key));
    }

    static string Name(string path)
    {
        // Keeps the text after the last slash. For example, "Prefabs/UI/Gamepad Layout PS4" gives
        // "Gamepad Layout PS4". A key with no slash gives -1 + 1 = 0 from LastIndexOf, so it is
        // returned whole.
        return path.Substring(path.LastIndexOf('/') + 1);
    }

    // The prefab is cached before its fields are filled, so that prefabs holding each other don't loop.
    static GameObject Reserve(string key, GameObject prefab)
    {
        // Stores the prefab before its fields are filled. If A's field leads to B and B's field
        // leads back to A, the inner Get finds A in the cache instead of building it again.
        s_Cache[key] = prefab;
        return prefab;
    }

    static GameObject Filled(GameObject prefab)
    {
        // Fills every MonoBehaviour on the root, not only the class's own component. On a trap,
        // for example, this includes TrapAnimation and ClipCurves. Children are not visited.
        foreach (MonoBehaviour mb in prefab.GetComponents<MonoBehaviour>())
        {
            FillFields(mb, prefab, false);
        }
        return prefab;
    }

    //---------------------------------
    // Generic pieces
    //---------------------------------

    /// <summary>A blank particle effect; with a lifetime it removes itself as a spent effect does.</summary>
    public static GameObject Effect(string name, float lifetime)
    {
        // Each blank effect carries a ParticleSystem and a SpriteRenderer, so scripts that look up
        // either one find it.
        GameObject fx = Build.Asset(name, typeof(ParticleSystem), typeof(SpriteRenderer));
        fx.layer = LayerFX;
        if (lifetime > 0f)
        {
            fx.AddComponent<ParticleLife>().Lifetime = lifetime;
        }
        return fx;
    }

    static GameObject Particles(GameObject parent, string path)
    {
        return Build.Child(parent, path, typeof(ParticleSystem), typeof(SpriteRenderer));
    }

    static GameObject Glow(GameObject parent, string path)
    {
        return Build.Child(parent, path, typeof(SpriteRenderer), typeof(GlowControl));
    }

    static DamageCoin Coin(GameObject parent, string path, float damage, bool ownedByPlayer, float radius)
    {
        // Build.Child makes any missing path segments, and a coin already present on that child is
        // kept rather than added twice.
        GameObject go = Build.Child(parent, path, typeof(DamageCoin));
        Build.Circle(go, radius);
        DamageCoin coin = go.GetComponent<DamageCoin>();
        coin.DamageAmount = damage;
        coin.IsOwnedByPlayer = ownedByPlayer;
        return coin;
    }

    /// <summary>A child from a table entry: "path" (particles) or "path=kind", or "@Type" on the root.</summary>
    static void TableChild(GameObject root, string entry)
    {
        // "@Type" puts the component on the root itself. A name GameType cannot resolve is
        // ignored, and a component already present is not added again.
        if (entry.StartsWith("@"))
        {
            Type t = Build.GameType(entry.Substring(1));
            if (t != null && root.GetComponent(t) == null)
            {
                root.AddComponent(t);
            }
            return;
        }
        // Splits on "=". Everything after the first "=" is ignored, and an entry with no "=" is
        // treated as particles. For example, "Character/Burst/Blast Glow=glow" gives the path
        // "Character/Burst/Blast Glow" with the kind "glow".
        string[] parts = entry.Split('=');
        string kind = parts.Length > 1 ? parts[1] : "particles";
        switch (kind)
        {
            case "empty":
                Build.Child(root, parts[0]);
                break;
            case "light":
                Build.Child(root, parts[0], typeof(Light));
                break;
            case "glow":
                Glow(root, parts[0]);
                break;
            case "coin":
            case "coin-off":
                // Table coins are enemy-owned, deal 1 damage and have a 0.2 trigger circle.
                // "coin-off" builds the same coin but leaves it inactive for the script to switch
                // on.
                DamageCoin coin = Coin(root, parts[0], 1f, false, 0.2f);
                coin.gameObject.layer = LayerEnemyColliders;
                if (kind == "coin-off")
                {
                    coin.gameObject.SetActive(false);
                }
                break;
            case "enemychild":
                // The "EnemyChild" tag and a solid 0.3 box turn a part such as the dragon's head
                // collider into something that can be struck on its own.
                GameObject child = Build.Child(root, parts[0]);
                child.tag = "EnemyChild";
                Build.Box(child, new Vector2(0.3f, 0.3f), Vector2.zero, false);
                break;
            default:
                Particles(root, parts[0]);
                break;
        }
    }

    /// <summary>Fills the empty inspector fields of a component as its prefab would: other prefabs for
    /// GameObject fields, and children for particle systems, lights, glows, sprites and coins.</summary>
    static void FillFields(Component c, GameObject root, bool character)
    {
        // A character's fields are filled under its "Character" child, which CharacterPrefab has
        // already made. Other objects are filled on the root.
        Transform holder = character ? root.transform.Find("Character") : root.transform;
        foreach (FieldInfo f in Build.SerializedFields(c.GetType()))
        {
            // Values already set are kept, so builders assign their own values before calling
            // Filled. Build.IsNull also treats a destroyed Unity object as empty.
            if (!Build.IsNull(f.GetValue(c)))
            {
                continue;
            }
            Type t = f.FieldType;
            object value = null;
            // The order of the branches matters. For characters, the SpriteRenderer, DamageCoin
            // and Transform branches are passed over, so only Transform fields named Glow or Glint
            // reach the branch below. Any other type is left null.
            if (t == typeof(GameObject))
            {
                value = FieldPrefab(c.GetType(), f, root, character);
            }
            else if (t == typeof(ParticleSystem))
            {
                // The child is named after the field. For example, a field named FireTrail on a
                // character gets "Character/FireTrail" with a ParticleSystem.
                value = Particles(holder.gameObject, f.Name).GetComponent<ParticleSystem>();
            }
            else if (t == typeof(GlowControl))
            {
                value = Glow(holder.gameObject, f.Name).GetComponent<GlowControl>();
            }
            else if (t == typeof(Light))
            {
                value = Build.Child(holder.gameObject, f.Name, typeof(Light)).GetComponent<Light>();
            }
            else if (t == typeof(SpriteRenderer) && !character)
            {
                value = Build.Child(holder.gameObject, f.Name, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            }
            else if (t == typeof(DamageCoin) && !character)
            {
                value = Coin(holder.gameObject, f.Name, 1f, false, 0.2f);
            }
            else if (t == typeof(Transform) && !character)
            {
                value = Build.Child(holder.gameObject, f.Name).transform;
            }
            else if (t == typeof(Transform) && (f.Name == "Glow" || f.Name == "Glint"))
            {
                // An enemy's glow sprite (faded in and out by Enemy) and its glint (switched on by it).
                GameObject part = Build.Child(holder.gameObject, f.Name, typeof(SpriteRenderer));
                part.SetActive(f.Name == "Glow");
                value = part.transform;
            }
            else if (t == typeof(AudioClip))
            {
                // New, empty assets that carry only the field's name, so the field is not null
                // when it is read.
                value = new AudioClip { name = f.Name };
            }
            else if (t == typeof(AnimatorOverrideController))
            {
                value = new AnimatorOverrideController { name = f.Name };
            }
            else if (t.IsArray)
            {
                // Unity's serializer never leaves an array null: an empty one.
                value = Array.CreateInstance(t.GetElementType(), 0);
            }
            // Stays null when no branch matched, and the field is then left as it was.
            if (value != null)
            {
                f.SetValue(c, value);
            }
        }
    }

    static GameObject FieldPrefab(Type owner, FieldInfo f, GameObject root, bool character)
    {
        // The lookup walks up from the component's class. A subclass's own entry wins over a base
        // class's, and an entry such as "Enemy.HeadObj" covers every class derived from Enemy.
        for (Type t = owner; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            string key;
            if (FieldPrefabs.TryGetValue(t.Name + "." + f.Name, out key))
            {
                // An "=kind" value turns the field into a child of the object, named after the
                // field. For example, WolfGardBomb.BlastObject becomes an inactive coin child
                // called "BlastObject", and that child is what gets returned.
                if (key.StartsWith("="))
                {
                    // A part of the object itself (a coin switched on by the script).
                    TableChild(root, f.Name + key);
                    return root.transform.Find(f.Name).gameObject;
                }
                return Get(key);
            }
        }
        // Pairs a projectile with the class named after it plus "Reflected". For example,
        // IceMeteor gets the IceMeteorReflected prefab. If no such class exists the field stays
        // null.
        if (f.Name == "ReflectedProjectileObj")
        {
            Type reflected = Build.GameType(owner.Name + "Reflected");
            return reflected != null ? Get(reflected.Name) : null;
        }
        string n = f.Name;
        string lower = n.ToLowerInvariant();
        // For characters, every unmapped GameObject field counts as prefab-like. Otherwise the
        // name decides. For example, "ImpactObj" becomes the blank effect "#fx ImpactObj", while
        // "Shield" falls through and becomes an inactive child.
        bool prefabLike = character || n.EndsWith("Obj") || n.EndsWith("Prefab") || lower.Contains("ptfx") || lower.Contains("pftx") || lower.EndsWith("fx");
        if (prefabLike)
        {
            return Get("#fx " + n);
        }
        // A part of the object itself, switched on by the script.
        GameObject child = Build.Child(root, n);
        child.SetActive(false);
        return child;
    }

    //---------------------------------
    // Class prefabs
    //---------------------------------

    static GameObject ClassPrefab(Type type)
    {
        GameObject prefab;
        // Each builder calls Reserve itself, except for HeldPrefab's early turret branch, which
        // calls it too. The fire pass below then works on the finished object.
        if (typeof(Character).IsAssignableFrom(type))
        {
            prefab = CharacterPrefab(type);
        }
        else if (typeof(Projectile).IsAssignableFrom(type))
        {
            prefab = ProjectilePrefab(type);
        }
        else if (typeof(TrapBase).IsAssignableFrom(type))
        {
            prefab = TrapPrefab(type);
        }
        else
        {
            prefab = ObjectPrefab(type);
        }
        // The game's fire (a class named for it: Fireball, DragonFireball, FlamingDebris, FieryDeath, HogreFireBody,
        // FireHound, FlameGuard...) strikes as Fire, which the talisman's shield blocks.
        if (type.Name.Contains("Fire") || type.Name.Contains("Flam") || type.Name.Contains("Fiery"))
        {
            // Passing true includes inactive coins, such as coin-off children, so they also strike
            // as Fire. The name test also catches reflected classes, for example
            // FlamingDebrisReflected.
            foreach (DamageCoin coin in prefab.GetComponentsInChildren<DamageCoin>(true))
            {
                coin.DamageTypeEnum = DamageType.Fire;
            }
        }
        return prefab;
    }

    /// <summary>One builder for every Character: the class with its control, body and collider; child
    /// "Character" with the animation class, Animator and SpriteRenderer; GoreSpawnPoint, MeleeDamageCoin,
    /// Head, Turret, Decap; the class's own children from the table; its prefab fields filled.</summary>
    static GameObject CharacterPrefab(Type type)
    {
        // Player classes get the Player tag, the player layer, PlayerControl, PlayerAnimation, an
        // owned sword coin and the "Player" sorting layer. Every other character is treated as an
        // enemy.
        bool player = typeof(PlayableCharacter).IsAssignableFrom(type);
        bool boss = typeof(Boss).IsAssignableFrom(type);
        GameObject root = Build.Asset(type.Name);
        Reserve(type.Name, root);
        root.tag = player ? "Player" : "Enemy";
        root.layer = player ? LayerPlayer : LayerEnemy;
        // Adding the class first lets its collision fields be read for the sizes computed below.
        var character = (Character)root.AddComponent(type);
        root.AddComponent(player ? typeof(PlayerControl) : typeof(EnemyControl));
        Build.Kinematic(root);

        // Sizes come from the class's collision values with floors applied. Example: width 0.1,
        // lower 0, upper 0.4 gives mid 0.2 and a 0.2 by 0.4 box centred at (0, 0.2). If upper were
        // 0.1, it would be raised to 0.2.
        float width = Mathf.Max(character.CollisionWidth, 0.08f);
        float lower = character.CollisionLower;
        float upper = Mathf.Max(character.CollisionUpper, lower + 0.2f);
        float mid = (lower + upper) * 0.5f;
        // The Player class alone gets a fixed box. Every other character is sized from its values.
        if (type == typeof(Player))
        {
            Build.Box(root, new Vector2(0.195f, 0.36f), new Vector2(0f, 0.17f), false);
        }
        else
        {
            Build.Box(root, new Vector2(width * 2f, upper - lower), new Vector2(0f, mid), false);
        }

        Type animation = player ? typeof(PlayerAnimation) : typeof(EnemyAnimation);
        // Build.Child also adds these components, so the animation class, Animator, SpriteRenderer
        // and ClipCurves all sit on "Character". That is the holder FillFields uses for
        // characters.
        GameObject body = Build.Child(root, "Character", animation, typeof(Animator), typeof(SpriteRenderer), typeof(ClipCurves));
        Animator animator = body.GetComponent<Animator>();
        animator.runtimeAnimatorController = Clips.ForCharacter(type);
        body.GetComponent<SpriteRenderer>().sortingLayerName = player ? "Player" : "Default";

        // These anchor points follow the sizes above. With lower 0 and upper 0.4, Head sits at
        // 0.37, Decap at 0.4 and WaterNode at 0.
        Build.Child(body, "GoreSpawnPoint", new Vector2(0f, mid));
        Build.Child(body, "Head", new Vector2(0f, upper - 0.03f));
        // Where its shots leave: the body's front, or the dragon's mouth (where its defeat puts its head's effect).
        Build.Child(body, "Turret", type == typeof(DragonVroll) ? new Vector2(0.6f, 1.1f) : new Vector2(width, mid));
        Build.Child(body, "Decap", new Vector2(0f, upper));
        Build.Child(body, "WaterNode", new Vector2(0f, lower));

        // The sword (or claws): on only in the striking frames of the attack clips (ClipCurves).
        DamageCoin coin;
        // The player's sword is owned by the player, deals 2 damage and has a 0.15 circle, placed
        // 0.1 beyond the body's half-width. Layer 0 keeps it off the enemy collider layer.
        if (player)
        {
            coin = Coin(body, "MeleeDamageCoin", 2f, true, 0.15f);
            // Only the sword reflects projectiles (SCENES.md B2).
            coin.gameObject.tag = "Damage Coin";
            coin.transform.localPosition = new Vector3(width + 0.1f, mid, 0f);
            coin.gameObject.layer = 0;
        }
        else
        {
            Enemy enemy = (Enemy)character;
            // A non-player character must derive from Enemy, or the cast above throws. With width
            // 0.1 and AttackRange 0.5, the radius is max(0.12, 0.225) = 0.225. With no range,
            // reach falls back to width + 0.15.
            float reach = enemy.AttackRange > 0f ? enemy.AttackRange : width + 0.15f;
            coin = Coin(body, "MeleeDamageCoin", boss ? 2f : 1.5f, false, Mathf.Max(0.12f, reach * 0.45f));
            // Struck at the player's body, not over her head, from the body's front edge (where a block faces it).
            coin.transform.localPosition = new Vector3(width, Mathf.Min(mid, 0.22f), 0f);
            // The collider's offset is measured from the coin, which sits at the body's front
            // edge. With width 0.1 and reach 0.5, the offset is max(0.05, 0.3) - 0.1 = 0.2, which
            // puts the circle's centre 0.3 = reach × 0.6 in front of the root.
            coin.GetComponent<CircleCollider2D>().offset = new Vector2(Mathf.Max(width * 0.5f, reach * 0.6f) - width, 0f);
            coin.gameObject.layer = LayerEnemyColliders;
        }
        Collider2D coinCollider = coin.GetComponent<Collider2D>();
        // Starts disabled. ClipCurves is given the animator and this collider so that it can
        // switch the coin on during the attack clips.
        coinCollider.enabled = false;
        ClipCurves curves = body.GetComponent<ClipCurves>();
        curves.Animator = animator;
        curves.Coin = coinCollider;

        if (type == typeof(Player))
        {
            PlayerParts(root, body, animator);
        }
        // Applies table entries for the class and for each base up to Character, subclass first.
        // Build.Child reuses existing children, so a path shared by two entries is made only once.
        for (Type t = type; t != null && t != typeof(Character); t = t.BaseType)
        {
            string[] children;
            if (CharacterChildren.TryGetValue(t.Name, out children))
            {
                foreach (string entry in children)
                {
                    TableChild(root, entry);
                }
            }
        }

        // Fills only the character class's own component. For characters, GameObject fields always
        // become other prefabs or blank effects, never inactive children.
        FillFields(character, root, true);
        if (boss)
        {
            // BossTypeOf returns a BossType value, so Build.Set stores it as it is. A boss class
            // not listed there gets the enum's default.
            Build.Set(character, "BossType", BossTypeOf(type));
        }
        return root;
    }

    static void PlayerParts(GameObject root, GameObject body, Animator animator)
    {
        Build.Child(body, "Fireball Spawn Point", new Vector2(0.2f, 0.2f));
        GameObject sword = Build.Child(body, "SwordEffect", typeof(SwordEffect));
        Build.Child(sword, "swordglow", typeof(SpriteRenderer));
        Build.Child(sword, "player_lite", typeof(Light));
        Particles(sword, "firesword_PTFX");
        Particles(sword, "ICEsword_PTFX 1");
        SwordEffect effect = sword.GetComponent<SwordEffect>();
        effect.PlayerAnimator = animator;
        effect.FireSwordAnimator = Clips.Override("Fire Sword", animator.runtimeAnimatorController);
        effect.IceSwordAnimator = Clips.Override("Ice Axe", animator.runtimeAnimatorController);
        Particles(root, "Mana Charge Up");
        Particles(root, "Mana Fully Charged");
        Build.Child(root, "ManaGlow", typeof(SpriteRenderer));
    }

    static BossType BossTypeOf(Type type)
    {
        switch (type.Name)
        {
            case "ThornBeast": return BossType.THORN_BEAST;
            case "BansheeQueen": return BossType.BANSHEE_QUEEN;
            case "Werebeast": return BossType.WEREBEAST;
            case "MotherBeholder": return BossType.MOTHER_BEHOLDER;
            case "IceBeast": return BossType.ICE_BEAST;
            case "Hogre": return BossType.HOGRE;
            case "LordVroll": return BossType.VROLL;
            case "DragonVroll": return BossType.DRAGON;
            case "SoulVroll": return BossType.SOUL_VROLL;
        }
        // Any boss class not listed falls to default(BossType), the enum's zero value.
        return default(BossType);
    }

    /// <summary>A projectile: the class on a body with a trigger, child "DamageCoin" (the player's own
    /// when reflected), the children the class looks up, its impact and reflected prefabs.</summary>
    static GameObject ProjectilePrefab(Type type)
    {
        // The class and a SpriteRenderer go on the root, along with a kinematic body and a 0.05
        // trigger circle. Damage is dealt by the child coin made below.
        GameObject root = Build.Asset(type.Name, type, typeof(SpriteRenderer));
        Reserve(type.Name, root);
        root.tag = "Projectile";
        root.layer = LayerFX;
        Build.Kinematic(root);
        Build.Circle(root, 0.05f);
        // The player's mana ball and every "...Reflected" class get a coin owned by the player
        // that deals 3. For example, IceMeteorReflected strikes enemies, while IceMeteor's coin
        // deals 1.5 to the player.
        bool players = type == typeof(ManaBall) || type.Name.EndsWith("Reflected");
        Coin(root, "DamageCoin", players ? 3f : 1.5f, players, 0.08f);
        // Table children are made before Filled, so fields named after them, such as an "IceChunk"
        // Transform, find the existing child instead of making a new one.
        AddTableChildren(type, root);
        Filled(root);
        return root;
    }

    static void AddTableChildren(Type type, GameObject root)
    {
        // Walks from the class up to MonoBehaviour, so entries for a base class also reach its
        // subclasses.
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            string[] children;
            if (ObjectChildren.TryGetValue(t.Name, out children))
            {
                foreach (string entry in children)
                {
                    TableChild(root, entry);
                }
            }
        }
    }

    static GameObject ManaBoltPrefab(string path)
    {
        // Mana bolts do not go through ClassPrefab. The fire-name pass there never sees them, so
        // the coin's damage type is set here from the path instead.
        GameObject root = Build.Asset(Name(path), typeof(ManaBall), typeof(SpriteRenderer));
        Reserve(path, root);
        root.tag = "Projectile";
        root.layer = LayerFX;
        Build.Kinematic(root);
        Build.Circle(root, 0.05f);
        DamageCoin coin = Coin(root, "DamageCoin", 3f, true, 0.1f);
        // "Fire" is tested before "Ice", and a path with neither gives Magic. For example, "Mana
        // Bolt Standard Large" gets Magic, and "Mana Bolt Ice" gets Ice.
        coin.DamageTypeEnum = path.Contains("Fire") ? DamageType.Fire : path.Contains("Ice") ? DamageType.Ice : DamageType.Magic;
        GameObject hit = Effect(Name(path) + " Hit", 3f);
        Particles(hit, "glitter");
        Particles(hit, "burst");
        ManaBall ball = root.GetComponent<ManaBall>();
        // Each bolt gets its own uncached hit effect, named after it with " Hit" added and
        // carrying glitter and burst children. It is set before Filled, so it is not replaced.
        Build.Set(ball, "HitObj", hit);
        Build.Set(ball, "Type", path.EndsWith("Large") ? "STRONG" : "WEAK");
        Filled(root);
        return root;
    }

    /// <summary>A trap, a strip of spikes: it springs ("Trap Go") when touched; its coin strikes in the springing
    /// frames, when one who ran or jumped over it is past.</summary>
    static GameObject TrapPrefab(Type type)
    {
        // Build.Asset adds every listed component. The trap's clips are described by the strings
        // passed to Clips.Controller, and ClipCurves switches the coin during them.
        GameObject root = Build.Asset(type.Name, type, typeof(SpriteRenderer), typeof(Animator), typeof(TrapAnimation), typeof(ClipCurves));
        Reserve(type.Name, root);
        Build.Box(root, new Vector2(0.2f, 0.3f), new Vector2(0f, 0.15f), true);
        Animator animator = root.GetComponent<Animator>();
        animator.runtimeAnimatorController = Clips.Controller(type.Name + " Controller", new[]
        {
            "Idle|1|loop",
            "Trap Go|1.2|AnimEventSpawnGore@0.4 hit@0.3-0.6 AnimEventResetTrapTrigger@1.2",
        }, null);
        // Deals 10 damage and is enemy-owned. It starts disabled, and ClipCurves is given its
        // collider.
        DamageCoin coin = Coin(root, "DamageCoin", 10f, false, 0.1f);
        coin.GetComponent<Collider2D>().enabled = false;
        ClipCurves curves = root.GetComponent<ClipCurves>();
        curves.Animator = animator;
        curves.Coin = coin.GetComponent<Collider2D>();
        // The component's DamageCoin field receives the coin directly, since the value already has
        // the field's type.
        Build.Set(root.GetComponent(type), "DamageCoin", coin);
        Filled(root);
        return root;
    }

    /// <summary>Any other class a level holds (pickups, event scripts, spawners, doors...): the class with
    /// what it requires, a trigger if it listens for touches, the table's children and its fields filled.</summary>
    static GameObject ObjectPrefab(Type type)
    {
        // These two classes are built under a holder and return before the shared steps below run.
        // Their cached prefab is the holder, and no table children, Filled or FieldValues are
        // applied to them.
        if (type == typeof(TurretBase) || type == typeof(SwingingPendulum))
        {
            return HeldPrefab(type);
        }
        GameObject root = Build.Asset(type.Name, type);
        Reserve(type.Name, root);
        // Looks for methods whose names start with OnTrigger or OnCollision, declared or
        // inherited. Any match gives the object a 0.3 trigger box standing on its origin.
        bool touches = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Any(m => m.Name.StartsWith("OnTrigger") || m.Name.StartsWith("OnCollision"));
        // A bounce pad is touched by the player's own trigger messages.
        if (touches || typeof(ItemPickup).IsAssignableFrom(type) || type == typeof(BouncePad))
        {
            Build.Box(root, new Vector2(0.3f, 0.3f), new Vector2(0f, 0.15f), true);
        }
        if (type == typeof(DestructibleObject) || type == typeof(GargoyleController))
        {
            // Struck by the player's coin through a solid body tagged for it (SCENES.md B2).
            root.tag = "DamageCoinPhysics";
            // A solid box, not a trigger, 0.3 wide and 0.5 tall, resting on the origin.
            Build.Box(root, new Vector2(0.3f, 0.5f), new Vector2(0f, 0.25f), false);
            if (type == typeof(GargoyleController))
            {
                Build.Add<Animator>(root);
            }
        }
        if (type == typeof(CrusherTrap))
        {
            // The sewer crusher's looping clip, crushing (AE_SewerCrusher) in its second half; started part-way by its offset.
            Animator animator = Build.Add<Animator>(root);
            animator.runtimeAnimatorController = Clips.Controller("Crusher Controller", new[] { "sewer crusher|2|loop AE_SewerCrusher@1.5" }, null);
            Build.Add<TrapAnimation>(root);
            Build.Set(root.GetComponent(type), "Animator", animator);
        }
        if (type == typeof(BossBarrier) || type == typeof(FogDoor))
        {
            // A wall across the way until it lowers or vanishes.
            root.layer = LayerGround;
            root.tag = "Ground";
            Build.Box(root, new Vector2(0.5f, 1.5f), new Vector2(0f, 0.75f), false);
        }
        if (typeof(ItemPickup).IsAssignableFrom(type))
        {
            root.tag = "Object";
            Build.Child(root, "Sprite", typeof(SpriteRenderer));
            // Build.Set hands over the SpriteRenderer component found on the new "Sprite" child.
            Build.Set(root.GetComponent(type), "Sprite", root.transform.Find("Sprite").GetComponent<SpriteRenderer>());
        }
        if (typeof(ParticleDamage).IsAssignableFrom(type))
        {
            // The blast's damage: a coin on its own collider, on for the first moments of the effect.
            Build.Add<DamageCoin>(root).DamageAmount = 1.5f;
            // Build.Circle makes the root's collider a 0.3 trigger, and the layer set below puts
            // it with the enemy coins.
            Build.Circle(root, 0.3f);
            Build.Set(root.GetComponent(type), "OverallLife", 2.5f);
            Build.Set(root.GetComponent(type), "ColliderLife", 0.6f);
            root.layer = LayerEnemyColliders;
        }
        if (type == typeof(ManaOrb))
        {
            root.tag = "Mana Orb";
        }
        if (type == typeof(BloodHoundBreath))
        {
            // The flame's reach in front of the mouth: a coin that the script switches on.
            GameObject flame = Build.Child(root, "Collider", new Vector2(0.75f, 0f), typeof(DamageCoin));
            // The child sits at 0.75 and the box is 1.5 wide, so the flame reaches from the mouth
            // at x 0 out to x 1.5.
            Build.Box(flame, new Vector2(1.5f, 0.3f), Vector2.zero, true);
            flame.GetComponent<DamageCoin>().DamageAmount = 1.5f;
            flame.GetComponent<DamageCoin>().DamageTypeEnum = DamageType.Fire;
            flame.layer = LayerEnemyColliders;
            flame.SetActive(false);
            Build.Set(root.GetComponent(type), "Collider", flame);
        }
        if (type == typeof(LightningBolt))
        {
            // The bolt's strike: a coin down its column and round its foot, switched on by the script.
            DamageCoin bolt = Coin(root, "Collider", 1.5f, false, 0.3f);
            // The same child carries a 0.3 trigger circle at its foot and a box 3 tall, offset by
            // 1.5, so the column runs from 0 up to 3.
            Build.Box(bolt.gameObject, new Vector2(0.3f, 3f), new Vector2(0f, 1.5f), true);
            bolt.gameObject.layer = LayerEnemyColliders;
            // Both fields receive the same GameObject. If a field's type is a component type,
            // Build.Set's conversion calls GetComponent on the GameObject and stores the matching
            // collider.
            Build.Set(root.GetComponent(type), "BoxCollider", bolt.gameObject);
            Build.Set(root.GetComponent(type), "CircleCollider", bolt.gameObject);
        }
        if (type == typeof(LightningBreath))
        {
            // The breath's strike where its bolt meets the ground (the script moves its PTFX there), switched off as it fades.
            GameObject beam = Build.Child(root, "PTFX/Collider", typeof(DamageCoin));
            // Build.Child makes "PTFX" first if it is missing, so the coin hangs under the effect
            // that the script moves.
            Build.Box(beam, new Vector2(0.4f, 0.6f), new Vector2(0f, 0.3f), true);
            beam.GetComponent<DamageCoin>().DamageAmount = 1.5f;
            beam.layer = LayerEnemyColliders;
            Build.Set(root.GetComponent(type), "BoxCollider", beam);
        }
        if (type == typeof(MovingPlatform) || type == typeof(FallingPlatform) || type == typeof(PushableBlock))
        {
            // Solid ground: a platform's top where it is placed, a block resting there; a moving platform travels to its node and back.
            root.layer = LayerGround;
            bool block = type == typeof(PushableBlock);
            // The platform's 1 by 0.2 box, offset by -0.1, has its top at y 0. The block's 0.4
            // box, offset by 0.2, rests with its bottom at y 0.
            Build.Box(root, block ? new Vector2(0.4f, 0.4f) : new Vector2(1f, 0.2f), new Vector2(0f, block ? 0.2f : -0.1f), false);
            if (type == typeof(MovingPlatform))
            {
                // A one-element Transform array is already of the field's type, so Build.Set
                // stores it as it is. The node is 1.5 to the right of the platform.
                Build.Set(root.GetComponent(type), "Nodes", new[] { Build.Child(root, "Node", new Vector2(1.5f, 0f)).transform });
            }
        }
        if (type == typeof(PortalWarp))
        {
            // Where it leads: away from the portal, so that the player does not land in it again.
            Build.Child(root, "Destination", new Vector2(3f, 0.3f));
        }
        if (type == typeof(SimpleProjectile))
        {
            // A turret's shot: it flies by the velocity its body is given, and hurts what it touches.
            Build.Kinematic(root);
            // The shot's coin and its 0.1 trigger circle sit on the root itself, next to the
            // kinematic body, unlike projectiles whose coins are on a child.
            Build.Add<DamageCoin>(root).DamageAmount = 1f;
            Build.Circle(root, 0.1f);
            root.layer = LayerEnemyColliders;
        }
        AddTableChildren(type, root);
        Filled(root);
        // Table values go only to the class's own component, and they are applied after Filled, so
        // they override anything Filled put there.
        Component main = root.GetComponent(type);
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            // The "." after the class name stops "Spawner" from matching "SpawnerBase" entries.
            // Base-class entries reach subclasses because the loop walks up the chain.
            foreach (KeyValuePair<string, object> value in FieldValues.Where(v => v.Key.StartsWith(t.Name + ".")))
            {
                // Strips the class prefix, so "SpawnerBase.Range" sets Range. Build.Set converts
                // primitives with the invariant culture, for example the int 10 into a float
                // field, and throws MissingFieldException if the field does not exist.
                Build.Set(main, value.Key.Substring(t.Name.Length + 1), value.Value);
            }
        }
        return root;
    }

    /// <summary>Classes that live under a holder: a turret on its wall (it faces by its parent's scale),
    /// a pendulum's blade hanging from its anchor.</summary>
    static GameObject HeldPrefab(Type type)
    {
        GameObject root = Build.Asset(type.Name);
        Reserve(type.Name, root);
        if (type == typeof(TurretBase))
        {
            // The holder is mirrored on x, and the turret is built as its child. The doc comment
            // says the turret faces by its parent's scale.
            root.transform.localScale = new Vector3(-1f, 1f, 1f);
            GameObject turret = Build.Child(root, "Turret", type);
            Build.Set(turret.GetComponent(type), "ProjectileToSpawn", Get("SimpleProjectile"));
            Build.Set(turret.GetComponent(type), "FacingDir", -1);
            Build.Set(turret.GetComponent(type), "CoolDown", 2f);
            return root;
        }
        Rigidbody2D anchor = Build.Kinematic(Build.Child(root, "Anchor"));
        // The blade's body is not made kinematic. Its joint is tied to the kinematic anchor, and
        // it starts at (0.6, -0.8), which is a distance of 1 from the anchor at the origin.
        GameObject blade = Build.Child(root, "Blade", new Vector2(0.6f, -0.8f), typeof(Rigidbody2D), typeof(DistanceJoint2D), type);
        blade.GetComponent<DistanceJoint2D>().connectedBody = anchor;
        // The blade's coin is enemy-owned, deals 2 damage and has a 0.2 circle.
        Coin(blade, "DamageCoin", 2f, false, 0.2f);
        return root;
    }

    //---------------------------------
    // Path prefabs
    //---------------------------------

    static GameObject UISystemPrefab()
    {
        // The sub-objects below are separate assets held only by UISystem's fields. They are not
        // stored in the prefab cache, and they are built once along with the UI System, which is
        // cached.
        GameObject root = Build.Asset("UI System", typeof(Canvas), typeof(UISystem));
        root.GetComponent<Canvas>().sortingLayerName = "UI";
        UISystem ui = root.GetComponent<UISystem>();

        // Each GameObject field is assigned directly, so the Filled calls below only reach the
        // components on the HUD, dialogue box and death screen.
        ui.InvisiblePanelObj = Build.Asset("Invisible Panel", typeof(GUIElement));
        ui.MenuTextObj = Build.Asset("Menu Text", typeof(Text), typeof(MenuText));
        ui.MenuOptionObj = Build.Asset("Menu Option", typeof(Text), typeof(MenuOption));
        Build.Set(ui.MenuOptionObj.GetComponent<MenuOption>(), "HighlightColour", new Color(1f, 0.85f, 0.3f, 1f));
        ui.MenuArrowObj = Build.Asset("Menu Arrow", typeof(Image), typeof(MenuArrow));
        Build.Set(ui.MenuArrowObj.GetComponent<MenuArrow>(), "HighlightColour", new Color(1f, 0.85f, 0.3f, 1f));

        ui.GamepadLabelObj = Build.Asset("Gamepad Label", typeof(Image), typeof(GamepadLabel));
        Build.Child(ui.GamepadLabelObj, "Text", typeof(Text));
        ui.SaveIconObj = Build.Asset("Save Icon", typeof(Image), typeof(SaveIcon));

        ui.FaderObj = Build.Asset("Fader", typeof(Image), typeof(Fader));
        Build.Child(ui.FaderObj, "LoadIcon", typeof(Image));
        Build.Child(ui.FaderObj, "Text", typeof(Text));

        ui.PlayerHUDObj = Build.Asset("Player HUD", typeof(PlayerHUD));
        ui.PlayerHUDObj.tag = "Player HUD";
        Build.Child(ui.PlayerHUDObj, "Sword Icon", typeof(Image), typeof(Animator));
        Build.Child(ui.PlayerHUDObj, "Health Bar", typeof(Image), typeof(PlayerHealthBar));
        GameObject mana = Build.Child(ui.PlayerHUDObj, "Mana Bar", typeof(Image), typeof(PlayerManaBar));
        PlayerManaBar manaBar = mana.GetComponent<PlayerManaBar>();
        // The mana bar's fields are set before Filled, so FillFields finds them non-null and keeps
        // them. Its effect disappears after 2 s.
        manaBar.ManaFX = Effect("Mana Bar FX", 2f);
        manaBar.ManaFXLife = 1f;
        manaBar.ManaFXSpawnPt = Build.Child(mana, "FX Point").transform;
        // Fills whatever HUD fields are still null, including those of PlayerHealthBar and
        // PlayerManaBar, which sit on the children. This is because Filled only looks at the
        // components on the HUD root.
        Filled(ui.PlayerHUDObj);

        ui.DialogueBoxObj = Build.Asset("Dialogue Box", typeof(DialogueBox));
        ui.DialogueBoxObj.tag = "Dialogue";
        Build.Child(ui.DialogueBoxObj, "Left Icon", typeof(Image));
        Build.Child(ui.DialogueBoxObj, "Right Icon", typeof(Image));
        Build.Child(ui.DialogueBoxObj, "Text", typeof(Text));
        Build.Child(ui.DialogueBoxObj, "Dialogue Backdrop", typeof(Image));
        Filled(ui.DialogueBoxObj);

        ui.TalismanObj = Build.Asset("Talisman", typeof(Image), typeof(TalismanUI));
        for (int i = 1; i <= 5; i++)
        {
            Build.Child(ui.TalismanObj, "Piece " + i, typeof(Image));
        }

        ui.DeathScreenObj = Build.Asset("Death Screen", typeof(DeathEffectsController));
        Build.Child(ui.DeathScreenObj, "Camera");
        Filled(ui.DeathScreenObj);
        return root;
    }

    /// <summary>A pad's picture with a GamepadButton on each button, stick and d-pad (where MenuGamepad draws its labels).</summary>
    static GameObject GamepadLayoutPrefab(string name)
    {
        GameObject root = Build.Asset(name, typeof(RectTransform), typeof(Image));
        // Thirteen buttons placed 20 apart, from x = -120 for button 0 to x = 120 for button 12.
        for (int i = 0; i < 13; i++)
        {
            GameObject child = Build.Child(root, "Button " + i, new Vector2(-120f + 20f * i, 0f), typeof(RectTransform), typeof(Image), typeof(GamepadButton));
            GamepadButton button = child.GetComponent<GamepadButton>();
            // Buttons 0 to 9 map to JoystickButton0 to JoystickButton9. Buttons 10, 11 and 12 take
            // LEFT_STICK and the next two members of the enum in order, and they have no KeyCode.
            button.GamepadInputType = i < 10 ? GamepadInputType.BUTTON : GamepadInputType.LEFT_STICK + (i - 10);
            button.KeyCode = i < 10 ? KeyCode.JoystickButton0 + i : KeyCode.None;
            button.UILineDirection = new[] { UILineDirectionType.UP };
            button.LineLengths = new[] { 40f };
        }
        return root;
    }

    static GameObject SoundPlayerPrefab()
    {
        GameObject root = Build.Asset("Sound Player", typeof(SoundPlayer));
        // Hands the SoundPlayer a named group that belongs to a named mixer, so both the group and
        // its mixer are non-null when read.
        var mixer = new AudioMixer { name = "SFX Mixer" };
        var group = new AudioMixerGroup { name = "SFX" };
        group.audioMixer = mixer;
        root.GetComponent<SoundPlayer>().SFXMixer = group;
        return root;
    }

    static GameObject BossMeterPrefab()
    {
        GameObject root = Build.Asset("Boss Meter", typeof(RectTransform), typeof(BossHealthMeter));
        BossHealthMeter meter = root.GetComponent<BossHealthMeter>();
        meter.healthBarObject = Build.Child(root, "Health Bar", typeof(Image));
        Build.Child(root, "Name", typeof(Text));
        return root;
    }

    static GameObject ManaOrbPrefab()
    {
        GameObject root = Build.Asset("Mana Orb", typeof(ManaOrb), typeof(SpriteRenderer));
        Reserve("Prefabs/Effects/Mana Orb", root);
        root.tag = "Mana Orb";
        Filled(root);
        return root;
    }

    static GameObject ManaBombPrefab()
    {
        GameObject root = Build.Asset("Mana Bomb", typeof(ManaBomb));
        Reserve("Prefabs/Effects/Mana Bomb", root);
        // The blast is owned by the player, deals 5 damage with a 1-radius circle, and starts
        // inactive. The wind-up coin stays active, deals 0.5 and has a 0.5 circle.
        DamageCoin blast = Coin(root, "Blast", 5f, true, 1f);
        blast.AttackPowerLevel = AttackPowerLevel.NORMAL;
        blast.gameObject.SetActive(false);
        DamageCoin windUp = Coin(root, "Wind Up", 0.5f, true, 0.5f);
        ManaBomb bomb = root.GetComponent<ManaBomb>();
        Build.Set(bomb, "BlastObject", blast.gameObject);
        Build.Set(bomb, "WindUpDamage", windUp);
        Build.Set(bomb, "BlastParticleEffectPrefab", Effect("Mana Bomb Blast", 3f));
        return root;
    }

    static GameObject StaggerDetectorPrefab()
    {
        GameObject root = Build.Asset("Stagger Detector", typeof(StaggerDetector));
        // A 0.47 by 0.4 trigger centred on the detector, on the effects layer.
        Build.Box(root, new Vector2(0.47f, 0.4f), Vector2.zero, true);
        root.layer = LayerFX;
        return root;
    }

    static GameObject HeadPrefab()
    {
        GameObject head = Build.Asset("Head", typeof(SpriteRenderer), typeof(Rigidbody2D));
        // Like the gore chunk, the head removes itself after 9 s.
        head.AddComponent<ParticleLife>().Lifetime = 9f;
        head.layer = LayerFX;
        return head;
    }

    static GameObject RootAttackPrefab()
    {
        GameObject root = Build.Asset("Root Attack");
        GameObject anim = Build.Child(root, "Roots", typeof(Animator), typeof(ProjectileAnimation), typeof(SpriteRenderer));
        anim.GetComponent<Animator>().runtimeAnimatorController = Clips.Controller("Root Attack Controller", new[]
        {
            "Root Attack|1.4|AE_SpawnThorns@0.5 AE_DestroyThorns@1.4",
        }, null);
        Build.Kinematic(root);
        DamageCoin coin = Coin(root, "DamageCoin", 1.5f, false, 0.2f);
        // The coin is placed 1.3 below the root. It is enemy-owned and deals 1.5 with a 0.2
        // circle.
        coin.transform.localPosition = new Vector3(0f, -1.3f, 0f);
        coin.gameObject.layer = LayerEnemyColliders;
        return root;
    }

    static GameObject SoulPillarPrefab()
    {
        // Lifetime 0 means the pillar adds no ParticleLife and never removes itself.
        GameObject root = Effect("Soul Pillar", 0f);
        Build.Kinematic(root);
        Coin(root, "Damage Coin", 1.5f, false, 0.25f).gameObject.layer = LayerEnemyColliders;
        return root;
    }

    /// <summary>The Banshee Queen's scream, an effect that she keeps at her head, turned her way: its coin reaches from
    /// her down to the ground and past the 2.55 she keeps the player at, for as long as she screams (BansheeScreamAL's 3 s).</summary>
    static GameObject BansheeScreamPrefab()
    {
        GameObject root = Effect("Banshee Scream", 0f);
        Build.Set(Build.Add<ParticleDamage>(root), "OverallLife", 3f);
        // Along the effect's own forward axis (z), which her facing turns to the right or to the left; its point at the
        // height of the player's body (the effect's x turns upwards), so that it strikes there and not at her head.
        DamageCoin coin = Build.Child(root, "Damage Coin", typeof(DamageCoin)).GetComponent<DamageCoin>();
        coin.transform.localPosition = new Vector3(-0.75f, 0f, 0.9f);
        // The 2.6 box, centred on the coin's position 0.9 out along z, is what lets the coin reach
        // past the 2.55 named above.
        Build.Box(coin.gameObject, new Vector2(2.6f, 1.2f), new Vector2(0f, 0.35f), true);
        coin.DamageAmount = 1f;
        coin.DamageTypeEnum = DamageType.BansheeScream;
        coin.gameObject.layer = LayerEnemyColliders;
        return root;
    }
}
