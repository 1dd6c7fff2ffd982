/// <summary>
/// Declares the game's shared vocabulary: enumerations naming achievements, attacks, damage,
/// enemies, input, menus, sounds and stages, two plain data structs, and three callback delegate
/// types, none of which holds any logic. Members without explicit values are numbered from 0 in
/// declaration order, so their integer values depend only on position. CRTScanLinesSizes and the
/// first member of EaseType are the only places that assign explicit values. Three enums end with a
/// count member (EaseType.NumberOfTypes, Languages.NumLanguages, TextLabel.NumLabels) whose value
/// equals the number of members listed before it.
/// </summary>
public enum AchievementType
{
	/// <summary>
	/// DIED_ONCE is 0 and MULTI_KILL is 29; because values come from position, inserting a member
	/// in the middle shifts every later value, which matters wherever these are converted to
	/// integers, for example as array indexes or stored keys.
	/// </summary>
	DIED_ONCE,
	DIED_MANY_TIMES,
	AVOIDED_SPIKES,
	HIVE_CLEARED_NO_MANA_USE,
	BLOODGROUNDS_NO_DEATHS,
	DEFEATED_THORN_BEAST,
	BLOODTOWER_NO_PIT_DEATH,
	BLOODTOWER_NO_HOUND_DAMAGE,
	HIGHLANDS_SECRET_PASSAGE,
	HIGHLANDS_NO_FLAME_KILLS,
	DEFEATED_BANSHEE_QUEEN,
	WOLF_GUARD_CRUSHED,
	WOLF_RUN_NO_DAMAGE,
	DEFEATED_WEREBEAST,
	DEFEATED_MOTHER_BEHOLDER,
	MOTHER_BEHOLDER_QUICK_KILL,
	DEFEATED_ICE_BEAST,
	DEFEATED_IMP,
	DEFEATED_HOGRE,
	VROLL_QUICK_KILL,
	VROLL_NO_DAMAGE,
	FINISHED_GAME_NO_DEATHS,
	FINISHED_GAME_NO_MANA_USE,
	HEAD_BANGED_TO_ALL_BOSSES,
	CRITICAL_STRIKES,
	ENEMIES_KILLED_BY_TRAPS,
	ENEMIES_KILLED_BY_REFLECTED_PROJECTILES,
	RETURNED_ICE_METEORS,
	TALISMAN_COMPLETE,
	MULTI_KILL
}

/// <summary>
/// OMNI is a third value beside HIGH and LOW, so a switch over attack height needs a branch for it
/// too.
/// </summary>
public enum AttackHeight
{
	HIGH,
	LOW,
	OMNI
}

/// <summary>
/// NORMAL is 0, so a DamageCoinData created with default values carries AttackPowerLevel NORMAL.
/// </summary>
public enum AttackPowerLevel
{
	NORMAL,
	CRITICAL,
	BRUTAL,
	REFLECTED
}

public enum AttackType
{
	STANDING,
	CROUCHING,
	AERIAL
}

/// <summary>
/// Has only two values and no counterpart to AttackHeight.OMNI, so any mapping between the two
/// enums needs its own rule for OMNI.
/// </summary>
public enum BlockHeight
{
	UPPER,
	LOWER
}

/// <summary>
/// Numbered independently of EnemyType: the banshee queen is 1 here but BansheeQueen is 20 there,
/// and the mother beholder is 3 here but 21 there, so values must be matched by name, not by
/// casting one enum to the other.
/// </summary>
public enum BossType
{
	THORN_BEAST,
	BANSHEE_QUEEN,
	WEREBEAST,
	MOTHER_BEHOLDER,
	ICE_BEAST,
	IMP,
	HOGRE,
	VROLL,
	DRAGON,
	SOUL_VROLL
}

/// <summary>
/// Each value is the size its name carries, so (int)CRTScanLinesSizes.S256 is 256; the values
/// double from 32 to 1024 and are not contiguous, so they cannot serve as 0-based indexes.
/// </summary>
public enum CRTScanLinesSizes
{
	S32 = 32,
	S64 = 64,
	S128 = 128,
	S256 = 256,
	S512 = 512,
	S1024 = 1024
}

/// <summary>
/// Movement and weapon change each have an X, a Y and an inversion entry per axis, followed by one
/// entry per action; values run from MOVE_X 0 to PAUSE 15.
/// </summary>
public enum CustomPreferenceType
{
	MOVE_X,
	MOVE_Y,
	MOVE_INVERT_X,
	MOVE_INVERT_Y,
	CHANGE_WEAPON_X,
	CHANGE_WEAPON_Y,
	CHANGE_WEAPON_INVERT_X,
	CHANGE_WEAPON_INVERT_Y,
	JUMP,
	DODGE,
	ATTACK,
	MANABALL,
	BLOCK,
	ENTER,
	BACK,
	PAUSE 
}

/// <summary>
/// Being a struct, it is copied on assignment and when passed by value, so a method that edits the
/// copy it received does not change the caller's instance. A default instance has every bool false,
/// every number 0, zero vectors, DamageType Melee, AttackPowerLevel NORMAL and AttackHeight HIGH.
/// </summary>
public struct DamageCoinData
{
    public bool bIsOwnedByPlayer;

    public DamageType damageType;
    public int iDamageAmount;
    public int ManaDamageAmount;
    public UnityEngine.Vector2 vPosition;

    public float fStunTime;
    public UnityEngine.Vector2 vForceDir;
    public float fForceMag;

    public float xDirection;

    /// <summary>
    /// Like every numeric field here, this is 0, not 1, in a default-constructed instance.
    /// </summary>
    public float KnockbackMultiplier;
    public bool IsUnblockable;
	public bool IsMelee;
	public bool IsProjectile;
	public AttackPowerLevel AttackPowerLevel;
	public AttackHeight AttackHeight;
    public Character Parent;
    public bool IsTrap;
};

/// <summary>
/// SUCCESS is 0, so an unassigned DamageCollisionType reads as SUCCESS.
/// </summary>
public enum DamageCollisionType
{
	SUCCESS,
    FAIL,
    BLOCKED,
    PARRIED
}

/// <summary>
/// Seventeen members, from Melee 0 to Fall 16; Melee is the value a default DamageCoinData carries.
/// </summary>
public enum DamageType
{
    Melee,
    Decap,
    Fire,
    Magic,
    Vaporize,
    Crush,
	Collision,
	Eel,
	Bisect,
	Impale,
	BansheeScream,
	Explode,
	Ice,
	DeathMagic,
	Goo,
	Hydra,
	Fall
}

public enum DarkSoulSpeed
{
	SLOW,
	MEDIUM,
	FAST
}

public enum DestructableObjectType
{
	Bramble,
	Wall_Large,
	Wall_Small,
	Skelly_Spawner,
	Ghost_Spawner,
	Egg_Spawner,
	Grub_Spawner,
	Skull,
	Beholder_Spawner,
	Slime_Egg_Trap,
	Beholder_Bit,
	Elemental_Part
}

/// <summary>
/// Has no neutral member, so default(DirectionType) is LEFT; fDir at the end of the file puts None
/// at 0 for cases where no direction applies.
/// </summary>
public enum DirectionType
{
	LEFT,
	RIGHT
}

public enum EaseType
{
	/// <summary>
	/// Linear is 0 and the seven curve families follow as In, Out, InOut triples, so EaseInQuad is
	/// 1, EaseInCubic is 4 and EaseInCirc is 19.
	/// </summary>
	Linear = 0,
	
	EaseInQuad,
	EaseOutQuad,
	EaseInOutQuad,
    
	EaseInCubic,
	EaseOutCubic,
	EaseInOutCubic,
    
	EaseInQuart,
	EaseOutQuart,
	EaseInOutQuart,
    
	EaseInQuint,
	EaseOutQuint,
	EaseInOutQuint,
    
	EaseInSine,
	EaseOutSine,
	EaseInOutSine,
    
	EaseInExpo,
	EaseOutExpo,
	EaseInOutExpo,

	EaseInCirc,
	EaseOutCirc,
	EaseInOutCirc,

	/// <summary>
	/// Counts the members above it: 1 + 7 × 3 = 22. It is not itself a curve, and it matches the
	/// count only while it stays last.
	/// </summary>
	NumberOfTypes
};

public enum EnemyActionOrder
{
	SPAWN,
    ATTACK,
    SEARCH_AND_DESTROY,
	STUN,
    DEATH,
    STAGGER
}

public enum EnemyType
{
	SkeletonWarrior,
	SkeletonWizard,
	LakeHorror,
	Witch,
	HellHound,
	Beholder,
	DarkKnight,
	Tyrant,
	RedSkeleton,
	Skellyess,
	Slime,
	Spider,
	DarkSpawn,
	Tentacle,
	WitchCaster,
	Crawler,
	Gargoyle,
	Spirit,
	WolfGard,
	Thornton,
	BansheeQueen,
	MotherBeholder
}

public enum FaderColourType
{
	BLACK,
	WHITE,
	RED
};

public enum FlashColourType
{
	WHITE,
	RED,
	BLUE
}

/// <summary>
/// The comma after PS4 is allowed in C# and adds no member; there are three values.
/// </summary>
public enum GameFormat
{
	STEAM,
	GOG,
	PS4,
};

/// <summary>
/// None (0) and Unknown are distinct, so an unset field reads as None rather than Unknown.
/// </summary>
public enum GamePadType
{
	None,
	Xbox,
	PS4,
	Unknown
};

public enum GamepadInputType
{
	BUTTON,
	LEFT_STICK,
	RIGHT_STICK,
	D_PAD,
	NO_INPUT
}

[System.Serializable]
public enum Languages
{
	English,
	Gibberish,
	/// <summary>
	/// Equals 2, the number of entries above it; it keeps that meaning only while it stays last.
	/// </summary>
	NumLanguages
}

public enum GroundType
{
	STONE,
	GRASS,
	WATER,
	MUD,
}

/// <summary>
/// The numeric order is FULL 0, WEAK 1, MEDIUM 2, so comparing these values with &lt; or &gt; does
/// not follow the order of the names.
/// </summary>
public enum HeartPower
{
	FULL,
	WEAK,
	MEDIUM
};

/// <summary>
/// FAIL sits among the material kinds as the last value, 5.
/// </summary>
public enum ImpactType
{
	PLAYER, FLESH, BONE, SPIRIT, STONE, FAIL
}

/// <summary>
/// Twenty members, P_JUMP 0 to P_MOVE_RIGHT 19; the player actions, the UI_ entries and the four
/// directional moves share one numbering.
/// </summary>
public enum InputType
{
	P_JUMP, P_DODGE, P_ATTACK, P_DECAP, P_MANABALL, P_WEAPON_STEELSWORD, P_WEAPON_FIRESWORD, P_WEAPON_ICEAXE, P_MOVEMENT, P_MANABOMB, P_CHANGE_WEAPON, P_CROUCH, P_BLOCK, UI_ENTER, UI_BACK, UI_PAUSE, P_MOVE_UP, P_MOVE_DOWN, P_MOVE_LEFT, P_MOVE_RIGHT
}

/// <summary>
/// Any void method with no parameters, or a matching lambda, can be assigned, and as a delegate
/// several handlers can be chained with +=.
/// </summary>
public delegate void Function();
public delegate void FunctionInt(int a);
/// <summary>
/// The handler receives the InputType value, so one method can serve several inputs by switching on
/// it.
/// </summary>
public delegate void FunctionInputType(InputType inputType);

public enum KeyboardMovementType
{
	Arrows,
	WASD
}

public enum MaterialType
{
	DEFAULT,
	LIT,
	FLASH
};

public enum MenuType 
{
	TITLE,
	PAUSED,
	OPTIONS,
	SOUND,
	CONTROLS,
	KEYBOARD,
    GAMEPAD,
	LEVEL_INTRO,
	NEW_GAME,
	CONTINUE,
	ENTER_STAGE,
	LEVEL_SELECT,
	SAVE_CUSTOM_GAMEPAD_CHANGES,
	CHECKPOINT_CONFIRM,
	QUIT_STAGE_CONFIRM,
	RESTART_STAGE_CONFIRM,
	RETURN_TO_HUB_CONFIRM,
	TUTORIAL
};

public enum PickupType {
	MegaArmour,
	Heart,
	ManaVial
}

public enum PlayerActionOrder
{
	JUMP,
	ATTACK,
	MANABALL,
	MANABOMB,
	DECAP,
	BLOCK,
	KNOCKBACK,
	DODGE,
	DYING,
	CRITICAL_STRIKE,
	BRUTAL_ATTACK,
	HEADBANG
}

public enum PortalType
{
	WARP,
	DOOR,
	TUNNEL
}

/// <summary>
/// None is 0, so an unassigned category reads as None.
/// </summary>
public enum SFXCategory {

    None,
    Bosses,
    BansheeQueen,
    BillyBob,
    Hogre,
    Spidey,
    Enemies,
    Beholder,
    BloodCrows,
    DarkKnight,
    Gargoyle,
    Ghost,
    HellHound,
    LakeHorror,
    Skellys,
    Slimes,
    TentacleFlyer,
    Tyrant,
    Witch,
    Wolfgaard,
    WoodSpirit,
    Environment,
    Imp,
    Items,
    Traps,
    Impacts,
    NPC,
    Player,
    UI,
    MotherBeholder,
    Vroll,
    Werebeast,
    Cutscene,
    Colossus,
    Vocal,
}

public enum SceneType
{
	TITLE,
	STAGE,
	STAGE_INTRO,
	CREDITS,
	FIRST_SCREEN
}

/// <summary>
/// None is 0, so an unset identifier reads as None. The prefixes group members only by name, not
/// into fixed numeric ranges, so adding a member to any group shifts the value of every member
/// after it.
/// </summary>
public enum SoundIdentifier {

    None,

    UI_DialogueSkip,
    UI_LetterType,
    UI_MenuCancel,
    UI_MenuEnter,
    UI_MenuMove,
    UI_MenuMoveGuitar,
    UI_MenuSelect,
    UI_Pause,
    UI_Back,
    UI_MenuSide,
    UI_HeartBeat,

    P_DStrikeAttack,
	P_Combo_A_0,
	P_Combo_A_1,
	P_Combo_B,
	P_Combo_C,
    P_Impact,
    P_Run,
    P_Jump_0,
    P_Jump_1,   
    P_Dodge,
    P_CrouchAttack,
    P_HeavyJumpAttack,
    P_LightJumpAttack,
    P_SStrikeAttack,                            
    P_DecapAttack,
    P_KickAttack,
    P_FireballAttack,
    P_BisectDeath,
    P_BurnDeath,
    P_DecapDeath,
    P_ImpaleDeath,
    P_MagicDeath,
    P_MeleeDeath,
    P_ScreamDeath,

    P_FireSword_Combo_A_0,
    P_FireSword_Combo_A_1,
    P_FireSword_Combo_B,                        
    P_FireSword_Combo_C,
    P_FireSword_Extinguish,
    P_SteelSword_On,
    P_FireSword_On,
    P_IceAxe_On,
    P_IceAxe_Combo_A_0,
    P_IceAxe_Combo_A_1,
    P_IceAxe_Combo_B,
    P_IceAxe_Combo_C,
    P_ManaBomb_Charge,
    P_ManaBomb_Detonate,

    P_Parry_Start,
    P_Block_Light,
    P_Block_Heavy,
    P_Brutal_Attack_Charge,
    P_Brutal_Attack_Charge_Fail,
    P_Brutal_Attack_Ready,
    P_Brutal_Attack_Go,
    P_Mana_Charge,
    P_Mana_Charge_Ready,
    /// <summary>
    /// Dirt, Mud, Stone and Water each have seven consecutive footstep members, so adding k from 0
    /// to 6 to the _1 member reaches each variant, as long as each run stays unbroken.
    /// </summary>
    P_FootStep_Dirt_1,
    P_FootStep_Dirt_2,
    P_FootStep_Dirt_3,
    P_FootStep_Dirt_4,
    P_FootStep_Dirt_5,
    P_FootStep_Dirt_6,
    P_FootStep_Dirt_7,

    P_FootStep_Mud_1,
    P_FootStep_Mud_2,
    P_FootStep_Mud_3,
    P_FootStep_Mud_4,
    P_FootStep_Mud_5,
    P_FootStep_Mud_6,
    P_FootStep_Mud_7,
    
    P_FootStep_Stone_1,
    P_FootStep_Stone_2,
    P_FootStep_Stone_3,
    P_FootStep_Stone_4,
    P_FootStep_Stone_5,
    P_FootStep_Stone_6,
    P_FootStep_Stone_7,
    
    P_FootStep_Water_1,
    P_FootStep_Water_2,
    P_FootStep_Water_3,
    P_FootStep_Water_4,
    P_FootStep_Water_5,
    P_FootStep_Water_6,
    P_FootStep_Water_7,

    P_Land_Dirt,
    P_Land_Water,
    P_Land_Stone,
    P_Land_Mud,

    P_SwordSwing_1,
	P_SwordSwing_2,
	P_SwordSwing_3,
    P_Fall,

	P_Hurt_1,
	P_Hurt_2,
	P_Hurt_3,
	P_Hurt_4,
	P_Hurt_5,
	P_Hurt_6,

	P_Vocal_Jump_1,
	P_Vocal_Jump_2,
	P_Vocal_Jump_3,
	P_Vocal_Jump_4,

	P_Vocal_Death_1,
	P_Vocal_Death_2,
	P_Vocal_Death_3,
	P_Vocal_Crushed,
	P_Vocal_Decap,

    PW_Swipe,
    PW_Swipe_Snarl,
    PW_Leap_0,
    PW_Leap_1,
    PW_Leap_2,
    PW_Breath,
    PW_Footsteps,
    PW_Transform,
    PW_UnTransform,
    PW_Hurt,
    PW_Death,

	I_Hit_1,
	I_Hit_2,
	I_Hit_3,
	I_Hit_4,

	I_Hit_Positive_1,
	I_Hit_Positive_2,
	I_Hit_Positive_3,

	I_Impact_1,
	I_Impact_2,
	I_Impact_3,
	I_Impact_4,
	I_Impact_5,
	I_Impact_6,

	I_Bones_1,
	I_Bones_2,
	I_Bones_3,
	I_Bones_4,
	I_Bones_5,
	
	I_Stone_1,
	I_Stone_2,
	I_Stone_3,
	I_Stone_4,

    I_Ghost_1,
    I_Ghost_2,
    I_Ghost_3,
    I_Ghost_4,

	I_Impact_Skeleton,
	I_Impact_Squishy,

	I_Player_Damaged_1,
	I_Player_Damaged_2,
	I_Player_Damaged_3,

	I_Glass_Break,
	I_Sploosh,

	I_Smash_1,
	I_Smash_2,
	I_Smash_Lite,

    I_Plasma_0,
    I_Plasma_1,

	I_Fail_1,
	I_Fail_2,
	I_Fail_3,

	I_Energy_Destroy,
	I_Critical_Hit,
	I_Brutal,
	I_Explosion,
	I_Fireball,

    I_HeadStrike,
    I_Dramatic,
    I_MegaGore,
    I_ManaSteal,
	
	ENV_ChestOpen,
	ENV_Switch,
	ENV_Key,

	ENV_DoorOpen,
	ENV_CheckPoint,
	ENV_BloodGulls,
	ENV_BrambleBush,
	ENV_WallBreak_Small,
	ENV_WallBreak_Large,

	ENV_GhostlyWolf,

	ENV_Tower_Collapse,
	ENV_Tower_Collapse_Loop,

	ENV_Stone_Door,
	ENV_Ball_Release,
	ENV_Platform_Collapse,
    ENV_Door_Creak,

    ENV_Tunnel,

    CS_Headbang_Song,

    TRAP_Leech,
    TRAP_Pendulum_Swing,
    TRAP_SewerCrush,
    TRAP_VerticalCrush,
    TRAP_HorizonalCrush,
    TRAP_AcidSplash,
    TRAP_Spike_0,
    TRAP_Spike_1,
    TRAP_Spike_2,
    TRAP_FireJet,

	ITEM_Heart,
	ITEM_Mana,
    ITEM_ManaHP,
    ITEM_ManaOrb_Small,
    ITEM_ManaOrb_Large,
    ITEM_Talisman_Active,

    B_Banshee_Birth,
	B_Banshee_ChainToss,
	B_Banshee_Death,
	B_Banshee_Fireball,
	B_Banshee_Hurt,
	B_Banshee_Scream,
    B_Banshee_Charge_Up,
    B_Banshee_Song,
    B_Banshee_Explode,

	B_Thornton_RootPlugSpawn,
	B_Thornton_Burrow,
	B_Thornton_Dizzy,
	B_Thornton_Fall,
	B_Thornton_RollUp,
	B_Thornton_Spin,
	B_Thornton_Spin_Loop,
	B_Thornton_SummonRedux,
	B_Thornton_Hello,
	B_Thornton_Death,

	B_Hogre_AxeSmash,
	B_Hogre_FireDemon,
	B_Hogre_SkyBolt,
	B_Hogre_SkyLeap,
	B_Hogre_SkySmash,
	B_Hogre_Summon,
	B_Hogre_Pain,
	B_Hogre_Grunt_1,
	B_Hogre_Grunt_2,
	B_Hogre_Death,

	B_MotherBeholder_Death,
	B_MotherBeholder_Damage1,
	B_MotherBeholder_Damage2,
	B_MotherBeholder_Damage3,
	B_MotherBeholder_Shoot,
	B_MotherBeholder_Noise1,
	B_MotherBeholder_Noise2,
	B_MotherBeholder_Noise3,

	B_Vroll_Dragon_Transform,
	B_Vroll_Dragon_Scream,
	B_Vroll_Dragon_Land,
	B_Vroll_Dragon_FlapWings,
	B_Vroll_Dragon_Launch_Fireball,
	B_Vroll_Dragon_Fire_Breath,
	B_Vroll_Dragon_Fire_Breath_Loop,
	B_Vroll_Dragon_Roar,
	B_Vroll_Dragon_Launch,
	B_Vroll_Dragon_Heavy_Breath_Loop,
	B_Vroll_ChangeElement_Fire,
	B_Vroll_ChangeElement_Ice,
	B_Vroll_Footstep,
	B_Vroll_IceBurst,
	B_Vroll_SoulVortex_Loop,
	B_Vroll_SoulExplode_Loop,
	B_Vroll_Grunt_1,
	B_Vroll_Grunt_2,
	B_Vroll_Death,
	B_Vroll_Laugh,

	B_Soul_Vroll_Death,
	B_VrollGuard_Footstep,

	B_Imp_Pain_1,   
	B_Imp_Pain_2,   
	B_Imp_Death,

    B_Werebeast_Roar,
    B_Werebeast_Shot,
    B_Werebeast_Death,

    B_Spidey_Ascend,
    B_Spidey_Descend,
    B_Spidey_Hurt,
    B_Spidey_Spawn_Eggs,
	
	E_Beholder_Bullet_Impact,
	E_Beholder_Death,
	E_BeholderShoot,
	E_Beholder_Hello_1,
	E_Beholder_Hello_2,
	E_Beholder_Hello_3,

	E_CursedSoul_Hello_1,
	E_CursedSoul_Hello_2,
	E_CursedSoul_Hello_3,
	E_CursedSoul_Death,

	E_BloodCrow_Death,
	E_BloodCrow_Caw_1,
	E_BloodCrow_Caw_2,
	E_BloodCrow_Caw_3,

	E_DarkKnight_Death,

	E_Gargoyle_Attack_0,
	E_Gargoyle_Attack_1,
	E_Gargoyle_Attack_2,
	E_Gargoyle_Death,

	E_Ghost_Death,
	E_Ghost_Shock,
	E_Ghost_Charge,
	E_Ghost_GirlLaugh_0,
	E_Ghost_GirlLaugh_1,
	E_Ghost_GirlLaugh_2,
	E_Ghost_Warp,
	E_Wraith_Death,

	E_BloodHound_Hello,
	E_BloodHound_Death,
	E_BloodHound_Breath,

    E_Colossus_Hello,
    E_Colossus_Death,

	E_GhostWolf_Appear,
	E_GhostWolf_Death,

	E_HellHound_Attack,
	E_HellHound_Burn,
	E_HellHound_Death,
	E_HellHound_Yelp,

	E_LakeHorror_Attack,
	E_LakeHorror_Death,
	E_LakeHorror_Spawn,

	E_RedSkeleton_AttackSwish,
	E_RedSkeleton_Death,
	E_RedSkeleton_Charge,
	E_RedSkeleton_Explode,
	E_RedSkeleton_Hello,

	E_PlagueSkelly_Whip,
    E_PlagueSkelly_Hello,
	E_PlagueSkelly_Death,

    E_FlameGuard_Attack,
    E_FlameGuard_Hello,
    E_FlameGuard_Death,

	E_SkeletonWarrior_Attack,
	E_SkeletonWarrior_Death,
	E_SkeletonWarrior_Spawn,

	E_SkeletonWizard_Attack,
	E_SkeletonWizard_Death_1,
	E_SkeletonWizard_Death_2,
	E_SkeletonWizard_Hello,
	E_SkeletonWizard_Fireball_Impact,
	E_SkeletonWizard_Spawn,

	E_Slime_Crawl_Loop,
	E_Slime_Death,

	E_TentacleFlyer_Death,
	E_TentacleFlyer_Hello_1,
	E_TentacleFlyer_Hello_2,
	E_TentacleFlyer_Hello_3,

	E_Tyrant_Attack,
	E_Tyrant_Death,
	E_Tyrant_Burrow,
	E_Tyrant_Spawn,

	E_Witch_Attack,
	E_Witch_Death,

	E_WitchCaster_Attack,
	E_WitchCaster_Death,
	E_WitchCaster_Fireball_Impact,
	E_WitchCaster_Hello,

	E_Wolfgard_Attack,
	E_Wolfgard_Hello,
	E_Wolfgard_Death,
	E_Wolfgard_DeathCry,

	E_WoodSpirit_Attack,
	E_WoodSpirit_Death,

    E_BigSwing_0,
    E_BigSwing_1,

	E_Egg_Spawn,
	E_Egg_Hatch,

	E_ChargeUp,

	/// <summary>
	/// Eleven consecutive members, _0 to _10, so NPC_Warp_0 + k reaches NPC_Warp_k.
	/// </summary>
	NPC_Warp_0,
	NPC_Warp_1,
	NPC_Warp_2,
	NPC_Warp_3,
	NPC_Warp_4,
	NPC_Warp_5,
	NPC_Warp_6,
	NPC_Warp_7,
	NPC_Warp_8,
	NPC_Warp_9,
	NPC_Warp_10,

    CS_GraspSword,
    CS_Willowisp,
    CS_GhostMoves,
    CS_Resurrected,
    CS_DarkMatter
};

/// <summary>
/// NOT_ON_STAGE is 0, so an unassigned StageType reads as not on a stage.
/// </summary>
public enum StageType
{
	NOT_ON_STAGE,
    BLOOD_GROUNDS,
	BLOOD_TOWER,
	HIGHLANDS,
	HIGH_TOWER,
	WOLF_WOODS,
	WOLF_TOWER,
	PETRA_WASTE,
	PETRA_TOWER,
	SEWERS,
	OLD_TOWN,
	THE_GREAT_HALL,
	CASTLE_BRIDGE,
	VROLLS_CASTLE,
	SKULL_PUB,
	INTRO,
	BATTLE_TEST,
}

[System.Serializable]
public enum TextLabel
{
	/// <summary>
	/// NumLabels is 5, the count of labels before it.
	/// </summary>
	Continue, New_Game, Settings, Credits, Quit, NumLabels
}

public enum TrackingLevelType
{
	INACTIVE,
	WANDERING,
	ACTIVE
};

/// <summary>
/// A default instance has a null TextStr and a Duration of 0.
/// </summary>
public struct TutorialData
{
	public string TextStr;
	public float Duration;
};

/// <summary>
/// The eight directions run clockwise from UP, so adding 4 modulo 8 gives the opposite: UP 0
/// becomes DOWN 4 and UP_RIGHT 1 becomes DOWN_LEFT 5.
/// </summary>
public enum UILineDirectionType
{
	UP,
	UP_RIGHT,
	RIGHT,
	DOWN_RIGHT,
	DOWN,
	DOWN_LEFT,
	LEFT,
	UP_LEFT
}

/// <summary>
/// SWORD is 0, so an unassigned WeaponType reads as SWORD.
/// </summary>
public enum WeaponType
{
	SWORD,
	FIRE_SWORD,
	ICE_AXE,
    BLOOD_SWORD,
    DEATH_SWORD
};

/// <summary>
/// None is 0, so default(fDir) is None, unlike DirectionType, whose default is LEFT.
/// </summary>
public enum fDir
{
	None,
	Left,
	Right
}
