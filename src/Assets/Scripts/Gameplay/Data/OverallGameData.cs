/*
 * Keeps lifetime counts and per-boss flags as static fields, and unlike CurrentGameData this class
 * has no reset method for them.
 */
using UnityEngine;

public class OverallGameData : MonoBehaviour
{
    public static int NumberOfCriticalStrikes;
    public static int NumberOfDeaths;
    public static int NumberOfEnemiesKilledByReflectedProjectiles;
    public static int NumberOfEnemiesKilledByTraps;

    public static bool ThornBeast_HeadBanged;
    public static bool BansheeQueen_HeadBanged;
    public static bool Werebeast_HeadBanged;
    public static bool MotherBeholder_HeadBanged;
    public static bool IceBeast_HeadBanged;
    public static bool Imp_HeadBanged;
    public static bool Hogre_HeadBanged;
}
