/*
 * Holds fixed scene indices, layer numbers, folder, prefab, animation and sound names, and
 * display-label lookups for keys, gamepad buttons and axes. Most members are const, so C# copies
 * their values into each use site at compile time. The lookup methods are pure switches with
 * fallbacks: gamepad buttons fall back to a numbered "Button N" label, axes to the raw axis
 * string, and keys to the KeyCode enum name. Any unmapped input therefore still gets some text.
 * GetKeyStringTutorial adds longer wording for the two mouse buttons on top of GetKeyString.
 */
using UnityEngine;

public static class Constants
{
	/// <summary>
	/// Values run from 0 to 18 with no gaps or repeats. Nothing here checks them against the scenes
	/// they name.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// GameIntro is also the fallback result of GetLevelScene, so 0 doubles as the answer for
		/// any unmapped stage type.
		/// </summary>
		public const int GameIntro = 0;
		public const int Title = 1;
		public const int Credits = 2;
		public const int LevelIntro = 3;
		public const int TheSkullPub = 4;
		public const int Intro = 5;
		public const int BloodGrounds = 6;
		public const int BloodTower = 7;
		public const int Highlands = 8;
		public const int HighTower = 9;
		public const int WolfWoods = 10;
		public const int WolfTower = 11;
		public const int PetraWaste = 12;
		public const int Sewers = 13;
		public const int OldTown = 14;
		public const int TheGreatHall = 15;
		public const int CastleBridge = 16;
		public const int VrollsCastle = 17;
		public const int BattleTest = 18;

		/// <summary>
		/// Maps a StageType to its scene number; for example, SEWERS returns 13. Fourteen stage
		/// types have cases, while Title, Credits, LevelIntro and Intro are never returned.
		/// </summary>
		public static int GetLevelScene(StageType type)
		{
			switch (type)
			{
			case StageType.SKULL_PUB:
				return TheSkullPub;
			case StageType.BLOOD_GROUNDS:
				return BloodGrounds;
			case StageType.BLOOD_TOWER:
				return BloodTower;
			case StageType.HIGHLANDS:
				return Highlands;
			case StageType.HIGH_TOWER:
				return HighTower;
			case StageType.WOLF_WOODS:
				return WolfWoods;
			case StageType.WOLF_TOWER:
				return WolfTower;
			case StageType.PETRA_WASTE:
				return PetraWaste;
			case StageType.SEWERS:
				return Sewers;
			case StageType.OLD_TOWN:
				return OldTown;
			case StageType.THE_GREAT_HALL:
				return TheGreatHall;
			case StageType.CASTLE_BRIDGE:
				return CastleBridge;
			case StageType.VROLLS_CASTLE:
				return VrollsCastle;
			case StageType.BATTLE_TEST:
				return BattleTest;
			}
			// Returning 0 instead of throwing means a stage type missing from the switch silently
			// yields GameIntro.
			return GameIntro;
		}
	}
	/// <summary>
	/// Turns joystick KeyCodes into text, either as a plain numbered label or as a name specific to
	/// the pad type.
	/// </summary>
	public static class GamepadButtons
	{
		/// <summary>
		/// Covers JoystickButton0 to JoystickButton19 only. Any other KeyCode, keyboard keys
		/// included, returns an empty string, so an empty result means the code is not one of those
		/// twenty.
		/// </summary>
		public static string GetGamepadButtonStr(KeyCode kc)
		{
			switch (kc)
			{
			case KeyCode.JoystickButton0:
				return "Button 0";
			case KeyCode.JoystickButton1:
				return "Button 1";
			case KeyCode.JoystickButton2:
				return "Button 2";
			case KeyCode.JoystickButton3:
				return "Button 3";
			case KeyCode.JoystickButton4:
				return "Button 4";
			case KeyCode.JoystickButton5:
				return "Button 5";
			case KeyCode.JoystickButton6:
				return "Button 6";
			case KeyCode.JoystickButton7:
				return "Button 7";
			case KeyCode.JoystickButton8:
				return "Button 8";
			case KeyCode.JoystickButton9:
				return "Button 9";
			case KeyCode.JoystickButton10:
				return "Button 10";
			case KeyCode.JoystickButton11:
				return "Button 11";
			case KeyCode.JoystickButton12:
				return "Button 12";
			case KeyCode.JoystickButton13:
				return "Button 13";
			case KeyCode.JoystickButton14:
				return "Button 14";
			case KeyCode.JoystickButton15:
				return "Button 15";
			case KeyCode.JoystickButton16:
				return "Button 16";
			case KeyCode.JoystickButton17:
				return "Button 17";
			case KeyCode.JoystickButton18:
				return "Button 18";
			case KeyCode.JoystickButton19:
				return "Button 19";
			}
			return string.Empty;
		}

		/// <summary>
		/// Looks the button up in the table for the given pad type. A miss breaks out of the inner
		/// switch and falls through to GetGamepadButtonStr. For example, JoystickButton10 has no
		/// entry in the first table and returns "Button 10", while the second table returns "L3".
		/// </summary>
		public static string GetDisplayNameOfGamepadButton(KeyCode kc, GamePadType type)
		{
			switch (type)
			{
			// This table stops at JoystickButton9, so buttons 10 to 19 get the numbered label.
			case GamePadType.Xbox:
				switch (kc)
				{
				case KeyCode.JoystickButton0:
					return "A";
				case KeyCode.JoystickButton1:
					return "B";
				case KeyCode.JoystickButton2:
					return "X";
				case KeyCode.JoystickButton3:
					return "Y";
				case KeyCode.JoystickButton4:
					return "Left Bumper";
				case KeyCode.JoystickButton5:
					return "Right Bumper";
				case KeyCode.JoystickButton6:
					return "Back";
				case KeyCode.JoystickButton7:
					return "Start";
				case KeyCode.JoystickButton8:
					return "Left Stick Click";
				case KeyCode.JoystickButton9:
					return "Right Stick Click";
				}
				break;
			// This table maps fourteen buttons, 0 to 13. Later buttons fall back to the numbered
			// label.
			case GamePadType.PS4:
				switch (kc)
				{
				case KeyCode.JoystickButton0:
					return "#";
				case KeyCode.JoystickButton1:
					return "X";
				case KeyCode.JoystickButton2:
					return "O";
				case KeyCode.JoystickButton3:
					return "^";
				case KeyCode.JoystickButton4:
					return "L1";
				case KeyCode.JoystickButton5:
					return "R1";
				case KeyCode.JoystickButton6:
					return "L2";
				case KeyCode.JoystickButton7:
					return "R2";
				case KeyCode.JoystickButton8:
					return "Share";
				case KeyCode.JoystickButton9:
					return "Options";
				case KeyCode.JoystickButton10:
					return "L3";
				case KeyCode.JoystickButton11:
					return "R3";
				case KeyCode.JoystickButton12:
					return "PS";
				case KeyCode.JoystickButton13:
					return "Pad";
				}
				break;
			}
			// Reached for any pad type other than the two listed, and for any button without an
			// entry in its table.
			return GetGamepadButtonStr(kc);
		}
	}
	/// <summary>
	/// Axis name strings. The gamepad values are the same text that the case labels in
	/// GetDisplayNameOfAxis test, so the labels and these values have to change together.
	/// </summary>
	public static class Axis
	{
		public const string KeyboardAxis_X_1 = "Keyboard_X_1";
		public const string KeyboardAxis_X_2 = "Keyboard_X_2";
		public const string KeyboardAxis_Y_1 = "Keyboard_Y_1";
		public const string KeyboardAxis_Y_2 = "Keyboard_Y_2";
		public const string GamepadAxis_X = "Axis X";
		public const string GamepadAxis_Y = "Axis Y";
		public const string GamepadAxis_03 = "Axis 3";
		public const string GamepadAxis_04 = "Axis 4";
		public const string GamepadAxis_05 = "Axis 5";
		public const string GamepadAxis_06 = "Axis 6";
		public const string GamepadAxis_07 = "Axis 7";
		public const string GamepadAxis_08 = "Axis 8";
		public const string GamepadAxis_09 = "Axis 9";
		public const string GamepadAxis_10 = "Axis 10";

		/// <summary>
		/// Returns a stick or D-pad name for the two known pad types and otherwise hands back
		/// axisStr unchanged. The tables differ: "Axis 4" is Right Stick X on the first type but
		/// unmapped on the second, where "Axis 3" takes that role. Keyboard axes and unmapped
		/// gamepad axes such as "Axis 9" come back as given.
		/// </summary>
		public static string GetDisplayNameOfAxis(string axisStr, GamePadType type)
		{
			switch (type)
			{
			case GamePadType.Xbox:
				switch (axisStr)
				{
				case "Axis X":
					return "Left Stick X";
				case "Axis Y":
					return "Left Stick Y";
				case "Axis 4":
					return "Right Stick X";
				case "Axis 5":
					return "Right Stick Y";
				case "Axis 6":
					return "D Pad X";
				case "Axis 7":
					return "D Pad Y";
				}
				break;
			// Here "Axis 6" is Right Stick Y, while on the first type it is D Pad X, so the same
			// axis string reads differently depending on pad type.
			case GamePadType.PS4:
				switch (axisStr)
				{
				case "Axis X":
					return "Left Stick X";
				case "Axis Y":
					return "Left Stick Y";
				case "Axis 3":
					return "Right Stick X";
				case "Axis 6":
					return "Right Stick Y";
				case "Axis 7":
					return "D Pad X";
				case "Axis 8":
					return "D Pad Y";
				}
				break;
			}
			return axisStr;
		}
	}
	public static class Labels
	{
		/// <summary>
		/// Gives readable names for the two main mouse buttons, Return, the modifier and arrow
		/// keys, the top-row digits and Escape. Any other KeyCode falls back to its enum name
		/// through ToString, so KeyCode.Space gives "Space" and KeyCode.Keypad1 gives "Keypad1".
		/// </summary>
		public static string GetKeyString(KeyCode kc)
		{
			switch (kc)
			{
			case KeyCode.Mouse0:
				return "Left Mouse";
			case KeyCode.Mouse1:
				return "Right Mouse";
			case KeyCode.Return:
				return "Enter";
			case KeyCode.LeftAlt:
				return "Left Alt";
			case KeyCode.RightAlt:
				return "Right Alt";
			case KeyCode.LeftShift:
				return "Left Shift";
			case KeyCode.RightShift:
				return "Right Shift";
			case KeyCode.LeftControl:
				return "Left Ctrl";
			case KeyCode.RightControl:
				return "Right Ctrl";
			case KeyCode.UpArrow:
				return "Up Arrow";
			case KeyCode.DownArrow:
				return "Down Arrow";
			case KeyCode.LeftArrow:
				return "Left Arrow";
			case KeyCode.RightArrow:
				return "Right Arrow";
			case KeyCode.Alpha0:
				return "0";
			case KeyCode.Alpha1:
				return "1";
			case KeyCode.Alpha2:
				return "2";
			case KeyCode.Alpha3:
				return "3";
			case KeyCode.Alpha4:
				return "4";
			case KeyCode.Alpha5:
				return "5";
			case KeyCode.Alpha6:
				return "6";
			case KeyCode.Alpha7:
				return "7";
			case KeyCode.Alpha8:
				return "8";
			case KeyCode.Alpha9:
				return "9";
			case KeyCode.Escape:
				return "ESC";
			}
			return kc.ToString();
		}

		/// <summary>
		/// Only the two mouse buttons get longer wording here. Everything else, including Mouse2,
		/// goes through GetKeyString unchanged.
		/// </summary>
		public static string GetKeyStringTutorial(KeyCode kc)
		{
			switch (kc)
			{
			case KeyCode.Mouse0:
				return "the Left Mouse Button";
			case KeyCode.Mouse1:
				return "the Right Mouse Button";
			}
			return GetKeyString(kc);
		}

		/// <summary>
		/// Several values differ from their constant names, for example Manaball and ManaBomb.
		/// Decap and BrutalAttack hold the same text, and ChangeWeapon embeds a newline, so it
		/// splits over two lines wherever it is drawn as one string.
		/// </summary>
		public static class Actions
		{
			public const string Move = "Move";
			public const string ChangeWeapon = "Change\nWeapon";
			public const string Jump = "Jump";
			public const string Manaball = "Mana Spirit";
			public const string ManaBomb = "Mana Blast";
			public const string BrutalAttack = "Brutal Attack";
			public const string Attack = "Attack";
			public const string Dodge = "Dodge";
			public const string Block = "Block";
			public const string Decap = "Brutal Attack";
			public const string ChangeToSteelSword = "Steel Sword";
			public const string ChangeToFireSword = "Fire Sword";
			public const string ChangeToIceAxe = "Ice Axe";
			public const string Pause = "Pause";
			public const string MenuConfirm = "Menu Confirm";
			public const string MenuBack = "Menu Back";
			public const string MoveUp = "Move Up";
			public const string MoveDown = "Move Down";
			public const string MoveLeft = "Move Left";
			public const string MoveRight = "Move Right";
			public const string BlockProjectile = "Block Projectile";
		}
	}
	/// <summary>
	/// The values differ from the constant names: SpeedX holds "Speed", SpeedY holds "vSpeed" and
	/// Grounded holds "Ground".
	/// </summary>
	public static class AnimVariables
	{
		public const string SpeedX = "Speed";
		public const string SpeedY = "vSpeed";
		public const string Grounded = "Ground";
	}
	/// <summary>
	/// Animation name strings, grouped by the actor they belong to. Styles vary: player attack and
	/// death names are lowercase, some with underscores and some with spaces, enemy names use title
	/// case with spaces, and the player's General group mixes both. No value can be rebuilt from
	/// its constant name.
	/// </summary>
	public static class Animations
	{
		public static class Boss
		{
			public static class BansheeQueen
			{
				public const string ScreamStart = "Scream Start";
				public const string ScreamEnd = "Scream End";
				public const string Birth = "Birth";
			}
			public static class Hogre
			{
				public const string Leap = "Leap";
				public const string Land = "Land";
				public const string FireSlam = "Fire Slam";
				public const string Fall = "Fall";
			}
			public static class ThornBeast
			{
				public const string BurrowUp = "Burrow Up";
				public const string StartRoll = "Start Roll";
				public const string EndRoll = "End Roll";
				public const string Decapitate = "Decapitate";
			}
			public static class Vroll
			{
				public const string Rise = "Rise";
				public const string Sit = "Sit";
				/// <summary>
				/// StaggerStartSecondAttack holds the same text as Enemy.StaggerStart2.
				/// </summary>
				public const string StaggerStartSecondAttack = "Stagger Start 2";
				public const string Fall = "Fall";
				public const string PowerAttack = "Power Attack";
				public const string Summon = "Summon";
				public const string StandUp = "Stand Up";
				public const string TakeOff = "Take Off";
				public const string Breathe = "Breathe";
				public const string Land = "Land";
				public const string Stomp = "Stomp";
				public const string LightningBreath = "Lightning Breath";
			}
			public static class Werebeast
			{
				public const string ShootLoop = "Shoot Loop";
				public const string ShootEnd = "Shoot End";
				public const string Leap = "Leap";
				public const string PhaseChange = "Phase Change";
				public const string PhaseChangeFinish = "Phase Change Finish";
			}
		}
		/// <summary>
		/// Enemy.Decap is "Decap", while the player's General.Decap is lowercase "decap".
		/// </summary>
		public static class Enemy
		{
			public const string Idle = "Idle";
			public const string Walk = "Walk";
			public const string Run = "Run";
			public const string Attack = "Attack";
			public const string Knockback = "Knockback";
			public const string Death = "Death";
			public const string Decap = "Decap";
			public const string Spawn = "Spawn";
			public const string Shoot = "Shoot";
			public const string BackOff = "Back Off";
			public const string StaggerStart = "Stagger Start";
			public const string StaggerLoop = "Stagger Loop";
			public const string Charge = "Charge";
			public const string BlockHigh = "Block High";
			public const string BlockLow = "Block Low";
			public const string Attack2 = "Attack 2";
			public const string StaggerStart2 = "Stagger Start 2";
			public const string Burrow = "Burrow";
			public const string Spin = "Spin";
		}
		public static class Player
		{
			public static class Attacks
			{
				/// <summary>
				/// Combo names follow a prefix-plus-step pattern: attack1 to attack3, then fire_,
				/// ice_, blood_ and death_ versions of each.
				/// </summary>
				public const string AirAttack = "air_atck";
				public const string CrouchAttack = "crouch_attack";
				public const string BrutalAttackWindUp = "brutal attack wind up";
				public const string BrutalAttackGo = "brutal attack go";
				public const string BrutalAttackFail = "brutal attack fail";
				public const string Attack_1 = "attack1";
				public const string Attack_2 = "attack2";
				public const string Attack_3 = "attack3";
				public const string FireAttack_1 = "fire_attack1";
				public const string FireAttack_2 = "fire_attack2";
				public const string FireAttack_3 = "fire_attack3";
				public const string IceAttack_1 = "ice_attack1";
				public const string IceAttack_2 = "ice_attack2";
				public const string IceAttack_3 = "ice_attack3";
				public const string BloodAttack_1 = "blood_attack1";
				public const string BloodAttack_2 = "blood_attack2";
				public const string BloodAttack_3 = "blood_attack3";
				public const string DeathAttack_1 = "death_attack1";
				public const string DeathAttack_2 = "death_attack2";
				public const string DeathAttack_3 = "death_attack3";
			}
			public static class Deaths
			{
				/// <summary>
				/// Most values end in "_death". Death itself ("death") and Invisible
				/// ("invisideath") do not follow that pattern.
				/// </summary>
				public const string Death = "death";
				public const string Bisect = "bisect_death";
				public const string Crushed = "crush_death";
				public const string Invisible = "invisideath";
				public const string Decap = "decap_death";
				public const string Magic = "magic_death";
				public const string Impaled = "impale_death";
				public const string Fire = "fire_death";
				public const string BansheeScreamed = "banshee_scream_death";
				public const string Eel = "eel_death";
				public const string Explode = "explode_death";
				public const string Goo = "goo_death";
			}
			public static class General
			{
				public const string Idle = "Idle";
				public const string Run = "Run";
				public const string Jump = "Jump Blend Tree";
				public const string StandToRun = "stand2run";
				public const string Decap = "decap";
				public const string Crouch = "crouch";
				public const string Push = "push";
				/// <summary>
				/// Here too values differ from names: Manaball holds "fireball" and Jump holds
				/// "Jump Blend Tree".
				/// </summary>
				public const string Manaball = "fireball";
				public const string Dodge = "dodge";
				public const string Hit = "hit";
				public const string Headbang = "Headbang";
				public const string BlockStandingIdle = "block standing idle";
				public const string BlockStandingRecoil = "block standing recoil";
				public const string BlockCrouchIdle = "block crouch idle";
				public const string BlockCrouchRecoil = "block crouch recoil";
			}
		}
	}
	/// <summary>
	/// Paths use forward slashes, and every prefab subfolder path begins with the Prefabs value, so
	/// renaming that folder means changing all of those prefixes together.
	/// </summary>
	public static class Folders
	{
		public const string Prefabs = "Prefabs";
		public const string PlayerDeathPrefabs = "Prefabs/Player Death";
		public const string UIPrefabs = "Prefabs/UI";
		public const string ProjectilePrefabs = "Prefabs/Projectiles";
		public const string EffectsPrefabs = "Prefabs/Effects";
		public const string PlayerPrefabs = "Prefabs/Player";
		public const string BossPrefabs = "Prefabs/Boss";
		public const string EnemyPrefabs = "Prefabs/Enemy";
		public const string ItemPrefabs = "Prefabs/Items";
		public const string Fonts = "Fonts";
		public const string Materials = "Materials";
		public const string Gore = "Gore";
	}
	public static class Fonts
	{
		public const string DefaultFont = "SLainv2";
	}
	/// <summary>
	/// Layer numbers run from 8 to 27 with no gaps. Unity layer indices run from 0 to 31, so each
	/// value fits a 32-bit mask as 1 shifted left by it: Ground (11) gives 2048, and Player (9)
	/// gives 512.
	/// </summary>
	public static class Layers
	{
		public const int Background = 8;
		public const int Player = 9;
		public const int Foreground = 10;
		public const int Ground = 11;
		public const int Props = 12;
		public const int Mist = 13;
		public const int FX = 14;
		public const int Collision = 15;
		public const int CaveWalls = 16;
		public const int BackProps = 17;
		public const int EnemyPhysics = 18;
		public const int NearHills = 19;
		public const int Plants = 20;
		public const int FarTrees = 21;
		public const int MonsterBlockers = 22;
		public const int PlayerOnlyCollision = 23;
		public const int EnemyColliders = 24;
		public const int Platforms = 25;
		public const int SpikeBall = 26;
		public const int CrowBlockers = 27;
	}
	public static class Materials
	{
		public const string SpriteDefault = "Sprite Default";
		public const string SpriteFlash = "Sprite Flash";
		public const string SpriteLit = "Sprite Lit";
	}
	/// <summary>
	/// Each value equals its constant name. If these are used as saved-setting keys, changing a
	/// value leaves anything stored under the old text unread.
	/// </summary>
	public static class PlayerPrefKeys
	{
		public const string SFXVolume = "SFXVolume";
		public const string MusicVolume = "MusicVolume";
		public const string KeyboardLayout = "KeyboardLayout";
		public const string Scanlines = "Scanlines";
	}
	/// <summary>
	/// These hold bare names with no folder part; the folder paths are kept separately in Folders.
	/// </summary>
	public static class Prefabs
	{
		public static class Boss
		{
			public const string MotherBeholder = "Mother Beholder";
		}
		public static class Effects
		{
			public const string ManaBomb = "Mana Bomb";
			public const string ExplodeGorePlayer = "Explode Gore Player";
			public const string Decap = "Decap";
			public const string ManaOrb = "Mana Orb";
			public const string GainFire = "Gain Fire";
			public const string GainIce = "Gain Ice";
			public const string ManaLoss = "Mana Loss";
			public const string TalismanShield = "Talisman Shield";
			public const string BrutalAttackFail = "Brutal Attack Fail";
		}
		public static class Gore
		{
			/// <summary>
			/// Only the first four values use underscores. The rest use spaces, some lowercase and
			/// some title case.
			/// </summary>
			public const string IceHit = "ice_HIT_part_pixel";
			public const string FireHit = "fire_HIT_part_pixel";
			public const string BlueSparks = "blue_sparks";
			public const string CriticalHit = "critical_hit";
			public const string ReflectionSparks = "Reflection Sparks";
			public const string HitWeaknessMelee = "hit weakness melee";
			public const string HitWeaknessIce = "hit weakness ice";
			public const string HitWeaknessFire = "hit weakness fire";
			public const string LandDust = "Land Dust";
			public const string HeadbangBackground = "Headbang Background";
			public const string HeadbangAmbience = "Headbang Ambience";
			public const string Teleport = "Teleport";
			public const string BrutalAttackReady = "Brutal Attack Ready";
			public const string BrutalAttackImpact = "Brutal Attack Impact";
			public const string BrutalAttackImpactFire = "Brutal Attack Impact Fire";
			public const string BrutalAttackImpactIce = "Brutal Attack Impact Ice";
			public const string HeadHitSpray = "Head Hit Spray";
		}
		public static class Items
		{
			public const string Heart = "Item Heart";
			public const string Angel = "Item Angel";
			public const string Mana = "Item Mana";
			public const string TalismanPiece = "Item Talisman Piece";
		}
		public static class Player
		{
			public const string PlayerNew = "Player New";
			public const string PlayerBeast = "Player Beast New";
			public const string StaggerDetector = "Stagger Detector";
		}
		/// <summary>
		/// Each mana bolt element has a base value and a variant formed by appending " Large" to
		/// it.
		/// </summary>
		public static class Projectiles
		{
			public const string Manaball_Standard = "Mana Bolt Standard";
			public const string Manaball_Standard_Large = "Mana Bolt Standard Large";
			public const string Manaball_Fire = "Mana Bolt Fire";
			public const string Manaball_Fire_Large = "Mana Bolt Fire Large";
			public const string Manaball_Ice = "Mana Bolt Ice";
			public const string Manaball_Ice_Large = "Mana Bolt Ice Large";
		}
		/// <summary>
		/// Names of the UI and manager prefabs, plus one gamepad layout prefab per supported pad
		/// style.
		/// </summary>
		public static class UI
		{
			public const string UISystem = "UI System";
			public const string BossMeter = "Boss Meter";
			public const string SoundPlayer = "Sound Player";
			public const string SteamManager = "Steam Manager";
			public const string GamepadLayoutXBox = "Gamepad Layout XBox";
			public const string GamepadLayoutPS3 = "Gamepad Layout PS3";
			public const string GamepadLayoutPS4 = "Gamepad Layout PS4";
			public const string GamepadLayoutSteam = "Gamepad Layout Steam";
			public const string GamepadLayoutLogitech = "Gamepad Layout Logitech";
		}
	}
	/// <summary>
	/// Each music value is its constant name with underscores turned into spaces, so a new track
	/// constant can be checked against its value at a glance.
	/// </summary>
	public static class Sound
	{
		public static class Music
		{
			public const string Abode_Of_The_Dead = "Abode Of The Dead";
			public const string Ashes_Of_The_Scarlet_Pearl = "Ashes Of The Scarlet Pearl";
			public const string Black_Rose_Bleeding = "Black Rose Bleeding";
			public const string Blood_Of_A_Liar = "Blood Of A Liar";
			public const string Burning_Omen = "Burning Omen";
			public const string Cacoethes = "Cacoethes";
			public const string Door_676 = "Door 676";
			public const string Duel_Of_Fates = "Duel Of Fates";
			public const string Dungeon = "Dungeon";
			public const string I_Am_I = "I Am I";
			public const string Inside_The_Ghostly_House = "Inside The Ghostly House";
			public const string Into_The_Further = "Into The Further";
			public const string Lay_Me_Down_To_Die = "Lay Me Down To Die";
			public const string Maladi_Avolation = "Maladi Avolation";
			public const string Maladi_Avolation_with_Solo = "Maladi Avolation with Solo";
			public const string Myself_Alone = "Myself Alone";
			public const string The_Dream_That_Never_Was = "The Dream That Never Was";
			public const string The_Dream_That_Never_Was_Epilogue = "The Dream That Never Was Epilogue";
			public const string The_Dream_That_Never_Was_Suite_2 = "The Dream That Never Was Suite 2";
			public const string Therions_Rise = "Therions Rise";
			public const string Torn_From_Light = "Torn From Light";
			public const string Undertaker = "Undertaker";
			public const string Yearn_Of_Orcus = "Yearn Of Orcus";
			public const string Spooky = "Spooky";
		}
		public const float DefaultVolume = 1f;
		public const int NumberOfAudioSources = 17;
	}
}
