/*
 * Saves and loads progress with BinaryFormatter under Application.persistentDataPath. There are
 * two kinds of file: one per save slot, holding the current game from the static CurrentGameData,
 * and one shared file holding lifetime counters from OverallGameData. Each save copies the static
 * fields into a serializable data object and writes it, replacing any earlier file. Each load
 * reads the object back through SaveDataBinder and copies its fields into the statics. Initiate
 * must set the Stage before SaveGame runs, because SaveGame reaches Stage.UISystem to show the
 * save icon.
 */
using System;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class GameSaver : MonoBehaviour
{
    //Variables
    private Stage Stage { get; set; }
    private SaveIcon SaveIcon { get; set; }

    public void Initiate(Stage stage)
    {
        Stage = stage;
    }

    /// <summary>
    /// Does nothing when the slot has no file, which leaves CurrentGameData as it was. Otherwise
    /// each listed field overwrites the static value, and statics not stored in PlayerData keep
    /// their current values.
    /// </summary>
    public void LoadGame(int slot) // @Location
    {
        if (SaveSlotExists(slot)) // Save File Exists
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder limits what the stream may create to PlayerData and OverallData. Any
            // other type makes Deserialize throw, and that exception is not caught here, so it
            // reaches the caller.
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(GetSavePath(slot), FileMode.Open);
            PlayerData data = (PlayerData)bf.Deserialize(file);
            file.Close();
            
            // The stage is stored as an int and cast back to StageType, so the enum's numeric
            // values must stay the same for old saves to load at the right stage.
            CurrentGameData.StageCurrent = (StageType)data.StageCurrent;
            CurrentGameData.CheckPointCurrent = data.CheckPointCurrent;
            CurrentGameData.BloodGroundsCleared = data.BloodGroundsCleared;
            CurrentGameData.BloodTowerCleared = data.BloodTowerCleared;
            CurrentGameData.HighlandsCleared = data.HighlandsCleared;
            CurrentGameData.HighTowerCleared = data.HighTowerCleared;
            CurrentGameData.WolfWoodsCleared = data.WolfWoodsCleared;
            CurrentGameData.WolfTowerCleared = data.WolfTowerCleared;
            CurrentGameData.PetraWasteCleared = data.PetraWasteCleared;
            CurrentGameData.PetraTowerCleared = data.PetraTowerCleared;
            CurrentGameData.SewersCleared = data.SewersCleared;
            CurrentGameData.OldTownCleared = data.OldTownCleared;
            CurrentGameData.TheGreatHallCleared = data.TheGreatHallCleared;
            CurrentGameData.CastlebridgeCleared = data.CastlebridgeCleared;
            CurrentGameData.VrollsCastleCleared = data.VrollsCastleCleared;
            CurrentGameData.HasFireSword = data.HasFireSword;
            CurrentGameData.HasIceAxe = data.HasIceAxe;
            CurrentGameData.HasBloodSword = data.HasBloodSword;
            CurrentGameData.HasDeathSword = data.HasDeathSword;
            CurrentGameData.HasTalismanPiece1 = data.HasTalismanPiece1;
            CurrentGameData.HasTalismanPiece2 = data.HasTalismanPiece2;
            CurrentGameData.HasTalismanPiece3 = data.HasTalismanPiece3;
            CurrentGameData.HasTalismanPiece4 = data.HasTalismanPiece4;
            CurrentGameData.HasTalismanPiece5 = data.HasTalismanPiece5;
            CurrentGameData.HasUsedMana = data.HasUsedMana;
            CurrentGameData.HasDied = data.HasDied;
            CurrentGameData.HasSpokenToHagAtSkullPub = data.HasSpokenToHagAtSkullPub;
            CurrentGameData.HasSpokenToHagAfterHighlands = data.HasSpokenToHagAfterHighlands;
            CurrentGameData.HasSpokenToHagAfterWolfWoods = data.HasSpokenToHagAfterWolfWoods;
        }
    }
    
    public bool SaveSlotExists(int slot)
    {
        return File.Exists(GetSavePath(slot));
    }

    /// <summary>
    /// Follows the same pattern as LoadGame but for the shared lifetime file. When the file is
    /// missing, OverallGameData is left untouched.
    /// </summary>
    public void LoadGameOverall() // @Location
    {
        if (File.Exists(GetSavePathOverall())) // Save File Exists
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(GetSavePathOverall(), FileMode.Open);
            OverallData data = (OverallData)bf.Deserialize(file);
            file.Close();

            OverallGameData.NumberOfCriticalStrikes = data.NumberOfCriticalStrikes;
            OverallGameData.NumberOfDeaths = data.NumberOfDeaths;
            OverallGameData.NumberOfEnemiesKilledByReflectedProjectiles = data.NumberOfEnemiesKilledByReflectedProjectiles;
            OverallGameData.NumberOfEnemiesKilledByTraps = data.NumberOfEnemiesKilledByTraps;
            OverallGameData.ThornBeast_HeadBanged = data.ThornBeast_HeadBanged;
            OverallGameData.BansheeQueen_HeadBanged = data.BansheeQueen_HeadBanged;
            OverallGameData.Werebeast_HeadBanged = data.Werebeast_HeadBanged;
            OverallGameData.MotherBeholder_HeadBanged = data.MotherBeholder_HeadBanged;
            OverallGameData.IceBeast_HeadBanged = data.IceBeast_HeadBanged;
            OverallGameData.Imp_HeadBanged = data.Imp_HeadBanged;
        }
    }

    public void SaveGame() // @Location
    {
        print("SAVED GAME");
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create creates the slot file or truncates it, so the slot's previous save is
        // replaced. The slot comes from CurrentGameData.SaveSlot, not from a parameter.
        FileStream file = File.Open(GetSavePath(CurrentGameData.SaveSlot), FileMode.Create);

        PlayerData data = new PlayerData();

        data.StageCurrent = (int)CurrentGameData.StageCurrent;
        data.CheckPointCurrent = CurrentGameData.CheckPointCurrent;
        data.BloodGroundsCleared = CurrentGameData.BloodGroundsCleared;
        data.BloodTowerCleared = CurrentGameData.BloodTowerCleared;
        data.HighlandsCleared = CurrentGameData.HighlandsCleared;
        data.HighTowerCleared = CurrentGameData.HighTowerCleared;
        data.WolfWoodsCleared = CurrentGameData.WolfWoodsCleared;
        data.WolfTowerCleared = CurrentGameData.WolfTowerCleared;
        data.PetraWasteCleared = CurrentGameData.PetraWasteCleared;
        data.PetraTowerCleared = CurrentGameData.PetraTowerCleared;
        data.SewersCleared = CurrentGameData.SewersCleared;
        data.OldTownCleared = CurrentGameData.OldTownCleared;
        data.TheGreatHallCleared = CurrentGameData.TheGreatHallCleared;
        data.CastlebridgeCleared = CurrentGameData.CastlebridgeCleared;
        data.VrollsCastleCleared = CurrentGameData.VrollsCastleCleared;
        data.HasFireSword = CurrentGameData.HasFireSword;
        data.HasIceAxe = CurrentGameData.HasIceAxe;
        data.HasBloodSword = CurrentGameData.HasBloodSword;
        data.HasDeathSword = CurrentGameData.HasDeathSword;
        data.HasUsedMana = CurrentGameData.HasUsedMana;
        data.HasDied = CurrentGameData.HasDied;
        data.HasTalismanPiece1 = CurrentGameData.HasTalismanPiece1;
        data.HasTalismanPiece2 = CurrentGameData.HasTalismanPiece2;
        data.HasTalismanPiece3 = CurrentGameData.HasTalismanPiece3;
        data.HasTalismanPiece4 = CurrentGameData.HasTalismanPiece4;
        data.HasTalismanPiece5 = CurrentGameData.HasTalismanPiece5;
        data.HasSpokenToHagAtSkullPub = CurrentGameData.HasSpokenToHagAtSkullPub;
        data.HasSpokenToHagAfterHighlands = CurrentGameData.HasSpokenToHagAfterHighlands;
        data.HasSpokenToHagAfterWolfWoods = CurrentGameData.HasSpokenToHagAfterWolfWoods;
        
        bf.Serialize(file, data);
        file.Close();
        
        // The icon is requested only after the file is closed, so it appears once the write has
        // finished.
        ShowSaveIcon();
    }
    
    /// <summary>
    /// AchievementManager calls this after each lifetime counter change, so it can run many times
    /// per session. Each run rewrites the whole file.
    /// </summary>
    public void SaveGameOverall() // @Location
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(GetSavePathOverall(), FileMode.Create);
        print(GetSavePathOverall());

        OverallData data = new OverallData();

        data.NumberOfCriticalStrikes = OverallGameData.NumberOfCriticalStrikes;
        data.NumberOfDeaths = OverallGameData.NumberOfDeaths;
        data.NumberOfEnemiesKilledByTraps = OverallGameData.NumberOfEnemiesKilledByTraps;
        data.NumberOfEnemiesKilledByReflectedProjectiles = OverallGameData.NumberOfEnemiesKilledByReflectedProjectiles;
        data.ThornBeast_HeadBanged = OverallGameData.ThornBeast_HeadBanged;
        data.BansheeQueen_HeadBanged = OverallGameData.BansheeQueen_HeadBanged;
        data.Werebeast_HeadBanged = OverallGameData.Werebeast_HeadBanged;
        data.MotherBeholder_HeadBanged = OverallGameData.MotherBeholder_HeadBanged;
        data.IceBeast_HeadBanged = OverallGameData.IceBeast_HeadBanged;
        data.Imp_HeadBanged = OverallGameData.Imp_HeadBanged;
        
        bf.Serialize(file, data);
        file.Close();
    }

    private void ShowSaveIcon() // @Position
    {
        // Skipped when the stage has no UISystem, so saving does not depend on a UI being present.
        if (Stage.UISystem != null)
        {
            Stage.UISystem.CreateGUIElement(Stage.UISystem.SaveIconObj, Stage.UISystem.transform, new Vector2(-60f, -55), new Vector2(1, 1));
        }
    }

    //Sub-Methods

    private string GetSavePath(int slot)
    {
        // Slot 2 yields persistentDataPath/SlainData2.dat. The shared file below has no digit in
        // its name, so no slot number maps onto it.
        return (Application.persistentDataPath + "/SlainData" + slot + ".dat");
    }

    private string GetSavePathOverall()
    {
        return (Application.persistentDataPath + "/SlainData.dat");
    }
}

/// <summary>
/// Maps type names read from a save stream to types. It compares only the full type name and
/// ignores the assembly name, so the match does not depend on which assembly wrote the file.
/// </summary>
internal sealed class SaveDataBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(PlayerData).FullName) return typeof(PlayerData);
        if (typeName == typeof(OverallData).FullName) return typeof(OverallData);
        throw new SerializationException("Unexpected type in save data: " + typeName);
    }
}

/// <summary>
/// BinaryFormatter stores these fields by name, so renaming or removing one changes what older slot
/// files can be read into.
/// </summary>
[System.Serializable]
internal class PlayerData
{
    public int StageCurrent;
    public int CheckPointCurrent;
    
    public bool BloodGroundsCleared;
    public bool BloodTowerCleared;
    public bool HighlandsCleared;
    public bool HighTowerCleared;
    public bool WolfWoodsCleared;
    public bool WolfTowerCleared;
    public bool PetraWasteCleared;
    public bool PetraTowerCleared;
    public bool SewersCleared;
    public bool OldTownCleared;
    public bool TheGreatHallCleared;
    public bool CastlebridgeCleared;
    public bool VrollsCastleCleared;
    
    public bool HasFireSword;
    public bool HasIceAxe;
    public bool HasBloodSword;
    public bool HasDeathSword;
    
    public bool HasTalismanPiece1;
    public bool HasTalismanPiece2;
    public bool HasTalismanPiece3;
    public bool HasTalismanPiece4;
    public bool HasTalismanPiece5;
    
    public bool HasUsedMana;
    public bool HasDied;
    
    public bool HasSpokenToHagAtSkullPub;
    public bool HasSpokenToHagAfterHighlands;
    public bool HasSpokenToHagAfterWolfWoods;
}

/// <summary>
/// Lifetime totals shared by all slots. The four counts are the ones AchievementManager compares
/// against its thresholds.
/// </summary>
[System.Serializable]
internal class OverallData
{
    public int NumberOfCriticalStrikes;
    public int NumberOfDeaths;
    public int NumberOfEnemiesKilledByTraps;
    public int NumberOfEnemiesKilledByReflectedProjectiles;

    public bool ThornBeast_HeadBanged;
    public bool BansheeQueen_HeadBanged;
    public bool Werebeast_HeadBanged;
    public bool MotherBeholder_HeadBanged;
    public bool IceBeast_HeadBanged;
    public bool Imp_HeadBanged;
}
