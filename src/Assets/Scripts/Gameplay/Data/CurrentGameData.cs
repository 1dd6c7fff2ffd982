/*
 * Keeps the state of the game in progress as static fields, so each value lives on the type and
 * persists across scene loads, and it can be read or written without an instance of the component.
 * It holds the save slot, the current stage and checkpoint, stage-cleared flags, weapon and
 * talisman ownership, story and challenge-tracking flags, and gamepad bindings. ResetValues
 * returns the story progress to a new-game state. It leaves the save slot, the equipped weapon,
 * the Tracking flags, ReturnedIceMeteors, IsLoadingIntoScene and the gamepad bindings as they
 * were.
 */
using UnityEngine;

public class CurrentGameData : MonoBehaviour
{
    public static int SaveSlot;
    
    /// <summary>
    /// UpcomingStage and StageCurrent are separate fields, and ResetValues sets both to the same
    /// stage.
    /// </summary>
    public static StageType UpcomingStage;
    public static StageType StageCurrent;
    
    public static bool IsLoadingIntoScene;
    public static int CheckPointCurrent;

    public static bool BloodGroundsCleared;
    public static bool BloodTowerCleared;
    public static bool HighlandsCleared;
    public static bool HighTowerCleared;
    public static bool WolfWoodsCleared;
    public static bool WolfTowerCleared;
    public static bool PetraWasteCleared;
    public static bool PetraTowerCleared;
    public static bool SewersCleared;
    public static bool OldTownCleared;
    public static bool TheGreatHallCleared;
    public static bool CastlebridgeCleared;
    public static bool VrollsCastleCleared;

    public static WeaponType EquippedWeapon;

    /// <summary>
    /// These four start true, so every weapon counts as owned until ResetValues first runs and sets
    /// all four to false.
    /// </summary>
    public static bool HasFireSword = true;
    public static bool HasIceAxe = true;
    public static bool HasBloodSword = true;
    public static bool HasDeathSword = true;

    public static int SkullPubEvent; // 0 - before meet Hag, 1 - after meet hag, 4 - gantlet in progress, 5 - done
    public static bool TrackingBloodgroundsDeath; // Record this & reset if player dies during thorn beast or before tower complete
    public static bool TrackingBloodTowerNoPitDeath; // Record this & reset if player dies in the pit
    public static bool TrackingHoundsNoDamage; // Record this & reset if player takes damage vs hound boss
    public static bool TrackingWolfRunNoDamage; // Record this & reset if player takes damage in wolf run
    public static bool TrackingUseOfMana; // For hive auto collector. On player using mana, set to false
    public static bool TrackingFlameKills; // For flame auto collector
    public static bool TrackingVrollNoDamage;
    public static bool HasSpokenToHagAtSkullPub;
    public static bool HasSpokenToHagAfterHighlands;
    public static bool HasSpokenToHagAfterWolfWoods;
    public static int VrollFormCurrent;

    public static bool HasTalismanPiece1;
    public static bool HasTalismanPiece2;
    public static bool HasTalismanPiece3;
    public static bool HasTalismanPiece4;
    public static bool HasTalismanPiece5;
    
    public static bool HasUsedMana;
    public static bool HasDied;
    public static int ReturnedIceMeteors;
    
    /// <summary>
    /// ResetValues never assigns the axis names, their int inverters or the KeyCode bindings below,
    /// so a new game leaves the controls unchanged.
    /// </summary>
    public static string GamepadMovementX;
    public static string GamepadMovementY;
    public static int GamepadMovementXInverter;
    public static int GamepadMovementYInverter;
    public static string GamepadChangeWeaponX;
    public static string GamepadChangeWeaponY;
    public static int GamepadChangeWeaponXInverter;
    public static int GamepadChangeWeaponYInverter;
    public static KeyCode GamepadJump;
    public static KeyCode GamepadDodge;
    public static KeyCode GamepadAttack;
    public static KeyCode GamepadBlock;
    public static KeyCode GamepadManaball;
    public static KeyCode GamepadMenuEnter;
    public static KeyCode GamepadMenuBack;
    public static KeyCode GamepadMenuPause;
    
    /// <summary>
    /// Sets both stage fields to BLOOD_GROUNDS, the checkpoint and SkullPubEvent to 0, and
    /// VrollFormCurrent to 0. Every cleared, weapon, talisman and hag-conversation flag becomes
    /// false, along with HasUsedMana and HasDied.
    /// </summary>
    public static void ResetValues()
    {
        UpcomingStage = StageType.BLOOD_GROUNDS;
        StageCurrent = StageType.BLOOD_GROUNDS;
        CheckPointCurrent = 0;
        
        SkullPubEvent = 0;
        
        BloodGroundsCleared = false;
        BloodTowerCleared = false;
        HighlandsCleared = false;
        HighTowerCleared = false;
        WolfWoodsCleared = false;
        WolfTowerCleared = false;
        PetraWasteCleared = false;
        PetraTowerCleared = false;
        SewersCleared = false;
        OldTownCleared = false;
        TheGreatHallCleared = false;
        CastlebridgeCleared = false;
        VrollsCastleCleared = false;

        HasFireSword = false;
        HasIceAxe = false;
        HasBloodSword = false;
        HasDeathSword = false;
        
        HasUsedMana = false;
        HasDied = false;        
        
        HasTalismanPiece1 = false;
        HasTalismanPiece2 = false;
        HasTalismanPiece3 = false;
        HasTalismanPiece4 = false;
        HasTalismanPiece5 = false;
        
        HasSpokenToHagAtSkullPub = false;
        HasSpokenToHagAfterHighlands = false;
        HasSpokenToHagAfterWolfWoods = false;
    
        VrollFormCurrent = 0;
    }

}
