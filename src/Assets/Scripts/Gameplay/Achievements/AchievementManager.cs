/*
 * Tracks player feats and unlocks Steam achievements when counters reach their limits or bosses
 * are beaten. Initiate must run first. It stores the Stage, fixes the format to STEAM, takes the
 * Steam stats object from the stage and builds the achievement list. Counter methods bump totals
 * in the static OverallGameData, request the unlock once the limit is reached, and then write the
 * overall save through Stage.GameSaver. Boss achievements depend on a flag that
 * StartRecordingBossProgress sets and DamageTaken clears, so a boss counts only if no damage was
 * taken in between.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Totals that must be reached before the matching counter method unlocks its achievement; each
    /// check uses &gt;=.
    /// </summary>
    private const int TotalPlayerDeathsRequired = 50;
    private const int TotalCriticalsRequired = 100;
    private const int TotalEnemiesKilledByTrapsRequired = 30;
    private const int TotalEnemiesKilledByReflectedProjectilesRequired = 30;
    private const int TotalReturnedIceMeteorsRequired = 6;
    /// <summary>
    /// These time limits and multi-kill settings are public and are not read anywhere inside this
    /// class.
    /// </summary>
    public const float MotherBeholderTimeLimit = 60;
    public const float VrollTimeLimit = 180;
    public const float DurationForMultiKill = 0.75f;
    public const int TotalMultiKillRequired = 8;

    /// <summary>
    /// Set only when Initiate finds the format is STEAM; UnlockAchievement uses it only in that
    /// case.
    /// </summary>
    private SteamStatsAndAchievements SteamAchievements { get; set; }
    private GameFormat GameFormat { get; set; }

    private Stage Stage { get; set; }
    private List<AchievementType> AllAchievementTypes { get; set; }

    /// <summary>
    /// Pairs an achievement type with its Steam name. The constructor sets Achieved to false and
    /// does not set Description.
    /// </summary>
    public class Achievement
    {
        public AchievementType Type;
        public string SteamName;
        public string Description;
        public bool Achieved;

        public Achievement(AchievementType type, string steamName)
        {
            Type = type;
            SteamName = steamName;
            Achieved = false;
        }
    }

    private List<Achievement> AchievementList { get; set; }
    /// <summary>
    /// True between StartRecordingBossProgress and the next DamageTaken; BossDefeated does nothing
    /// while it is false.
    /// </summary>
    private bool RecordingBossProgress { get; set; }

    private bool HasReceivedAchievementsList { get; set; }

    public void Initiate(Stage stage)
    {
        Stage = stage;
        // The format is fixed to STEAM, so the branch below always takes the Steam object from the
        // stage.
        GameFormat = GameFormat.STEAM;

        if (GameFormat == GameFormat.STEAM)
        {
            SteamAchievements = Stage.SteamAchievements;
        }
        
        InitiateAchievements();
    }

    private void InitiateAchievements()
    {
        AllAchievementTypes = new List<AchievementType>();

        AllAchievementTypes.Add(AchievementType.DIED_ONCE);
        AllAchievementTypes.Add(AchievementType.DIED_MANY_TIMES);

        AllAchievementTypes.Add(AchievementType.AVOIDED_SPIKES);
        AllAchievementTypes.Add(AchievementType.HIVE_CLEARED_NO_MANA_USE);
        
        AllAchievementTypes.Add(AchievementType.BLOODGROUNDS_NO_DEATHS);
        AllAchievementTypes.Add(AchievementType.DEFEATED_THORN_BEAST);

        AllAchievementTypes.Add(AchievementType.BLOODTOWER_NO_PIT_DEATH);
        AllAchievementTypes.Add(AchievementType.BLOODTOWER_NO_HOUND_DAMAGE);
        
        AllAchievementTypes.Add(AchievementType.HIGHLANDS_SECRET_PASSAGE);
        AllAchievementTypes.Add(AchievementType.HIGHLANDS_NO_FLAME_KILLS);
        AllAchievementTypes.Add(AchievementType.DEFEATED_BANSHEE_QUEEN);
        
        AllAchievementTypes.Add(AchievementType.WOLF_GUARD_CRUSHED);
        AllAchievementTypes.Add(AchievementType.WOLF_RUN_NO_DAMAGE);
        AllAchievementTypes.Add(AchievementType.DEFEATED_WEREBEAST);

        AllAchievementTypes.Add(AchievementType.DEFEATED_MOTHER_BEHOLDER);
        AllAchievementTypes.Add(AchievementType.MOTHER_BEHOLDER_QUICK_KILL);

        AllAchievementTypes.Add(AchievementType.RETURNED_ICE_METEORS);
        AllAchievementTypes.Add(AchievementType.DEFEATED_ICE_BEAST);

        AllAchievementTypes.Add(AchievementType.DEFEATED_IMP);
        AllAchievementTypes.Add(AchievementType.DEFEATED_HOGRE);

        AllAchievementTypes.Add(AchievementType.MULTI_KILL);
        AllAchievementTypes.Add(AchievementType.CRITICAL_STRIKES);

        AllAchievementTypes.Add(AchievementType.ENEMIES_KILLED_BY_REFLECTED_PROJECTILES);
        AllAchievementTypes.Add(AchievementType.ENEMIES_KILLED_BY_TRAPS);
        
        AllAchievementTypes.Add(AchievementType.HEAD_BANGED_TO_ALL_BOSSES);
        AllAchievementTypes.Add(AchievementType.TALISMAN_COMPLETE);
        
        AllAchievementTypes.Add(AchievementType.VROLL_NO_DAMAGE);
        AllAchievementTypes.Add(AchievementType.VROLL_QUICK_KILL);
        
        AllAchievementTypes.Add(AchievementType.FINISHED_GAME_NO_MANA_USE);
        AllAchievementTypes.Add(AchievementType.FINISHED_GAME_NO_DEATHS);

        AchievementList = new List<Achievement>();
        // Steam names come from the list index. The first entry, DIED_ONCE, gets ACH_1_0 and the
        // thirtieth, FINISHED_GAME_NO_DEATHS, gets ACH_1_29, so inserting or reordering types
        // above shifts every later name.
        for (var i = 0; i < AllAchievementTypes.Count; ++i)
        {
            var achievement = new Achievement(AllAchievementTypes[i], "ACH_1_" + i);
            AchievementList.Add(achievement);
        }
    }

    public void PerformedCriticalStrike()
    {
        OverallGameData.NumberOfCriticalStrikes++;
        // The unlock is requested on every call once the total reaches 100, not only on the 100th;
        // the 101st strike calls UnlockAchievement again.
        if (OverallGameData.NumberOfCriticalStrikes >= TotalCriticalsRequired)
        {
            UnlockAchievement(AchievementType.CRITICAL_STRIKES);
        }
        // Writes the overall file on each strike so the lifetime count carries over between
        // sessions.
        Stage.GameSaver.SaveGameOverall();
    }

    public void EnemyKilledByReflectedProjectile()
    {
        OverallGameData.NumberOfEnemiesKilledByReflectedProjectiles++;
        if (OverallGameData.NumberOfEnemiesKilledByReflectedProjectiles >= TotalEnemiesKilledByReflectedProjectilesRequired)
        {
            UnlockAchievement(AchievementType.ENEMIES_KILLED_BY_REFLECTED_PROJECTILES);
        }
        Stage.GameSaver.SaveGameOverall();
    }

    public void ReturnedIceMeteor()
    {
        // Counts in CurrentGameData, the per-game data, and does not write the overall save as the
        // other counters do.
        CurrentGameData.ReturnedIceMeteors++;
        if (CurrentGameData.ReturnedIceMeteors >= TotalReturnedIceMeteorsRequired)
        {
            UnlockAchievement(AchievementType.RETURNED_ICE_METEORS);
        }
    }

    public void EnemyKilledByTrap()
    {
        OverallGameData.NumberOfEnemiesKilledByTraps++;
        if (OverallGameData.NumberOfEnemiesKilledByTraps >= TotalEnemiesKilledByTrapsRequired)
        {
            UnlockAchievement(AchievementType.ENEMIES_KILLED_BY_TRAPS);
        }
        Stage.GameSaver.SaveGameOverall();
    }

    public void Died()
    {
        OverallGameData.NumberOfDeaths++;
        // After the increment the count is at least 1 on every call, so DIED_ONCE is requested on
        // every death; DIED_MANY_TIMES is also requested from the 50th death on.
        if (OverallGameData.NumberOfDeaths >= 1)
        {
            UnlockAchievement(AchievementType.DIED_ONCE);
            if (OverallGameData.NumberOfDeaths >= TotalPlayerDeathsRequired)
            {
                UnlockAchievement(AchievementType.DIED_MANY_TIMES);
            }
        }
        Stage.GameSaver.SaveGameOverall();
    }

    public void StartRecordingBossProgress()
    {
        RecordingBossProgress = true;
    }

    public void BossDefeated(BossType bossType)
    {
        // Returns early unless recording is on. A boss type without a case below unlocks nothing.
        if (!RecordingBossProgress) return;
        switch (bossType)
        {
            case BossType.THORN_BEAST:
                UnlockAchievement(AchievementType.DEFEATED_THORN_BEAST);
                break;
            case BossType.BANSHEE_QUEEN:
                UnlockAchievement(AchievementType.DEFEATED_BANSHEE_QUEEN);
                break;

            case BossType.WEREBEAST:
                UnlockAchievement(AchievementType.DEFEATED_WEREBEAST);
                break;

            case BossType.MOTHER_BEHOLDER:
                UnlockAchievement(AchievementType.DEFEATED_MOTHER_BEHOLDER);
                break;
            case BossType.ICE_BEAST:
                UnlockAchievement(AchievementType.DEFEATED_ICE_BEAST);
                break;
            case BossType.IMP:
                UnlockAchievement(AchievementType.DEFEATED_IMP);
                break;
            case BossType.HOGRE:
                UnlockAchievement(AchievementType.DEFEATED_HOGRE);
                break;
        }
    }

    /// <summary>
    /// Turns recording off until StartRecordingBossProgress is called again, so a single hit voids
    /// the boss achievement for that fight.
    /// </summary>
    public void DamageTaken()
    {
        if (RecordingBossProgress)
        {
            RecordingBossProgress = false;
        }
    }

    public void UnlockAchievement(AchievementType type)
    {
        // Any format other than STEAM matches no case and unlocks nothing.
        switch (GameFormat)
        {
            case GameFormat.STEAM:
                SteamAchievements.UnlockAchievement(type);
                break;
        }
    }

    /// <summary>
    /// Linear search by type; returns null when the type is not in AchievementList.
    /// </summary>
    private Achievement GetAchievement(AchievementType type)
    {
        foreach (var achievement in AchievementList)
        {
            if (achievement.Type == type)
            {
                return achievement;
            }
        }

        return null;
    }
}
