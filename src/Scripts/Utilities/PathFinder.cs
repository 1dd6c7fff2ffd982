/*
 * Builds resource paths by joining a fixed folder prefix to a caller's relative path with a
 * forward slash. Each For helper picks one folder; for example, ForUIPrefab("Button") yields
 * "Prefabs/UI/Button".
 */
using System.IO;

public class PathFinder {
    public static string Combine(string path1, string path2) {
        // Plain concatenation with no trimming, so a separator already present is kept and
        // doubled. For example, Combine("Fonts/", "A") returns "Fonts//A".
        return path1 + Path.AltDirectorySeparatorChar + path2;
    }

    public static string ForPlayerDeathPrefab(string thePath) { return Combine("Prefabs/Player Death", thePath); }
    public static string ForUIPrefab(string thePath) { return Combine("Prefabs/UI", thePath); }
    public static string ForEffectPrefab(string thePath) { return Combine("Prefabs/Effects", thePath); }
    public static string ForFont(string thePath) { return Combine("Fonts", thePath); }
    public static string ForGorePrefab(string thePath) { return Combine("Gore", thePath); }
    public static string ForPlayerPrefab(string thePath) { return Combine("Prefabs/Player", thePath); }
    public static string ForProjectilePrefab(string thePath) { return Combine("Prefabs/Projectiles", thePath); }
    public static string ForBossPrefab(string thePath) { return Combine("Prefabs/Boss", thePath); }
    public static string ForEnemyPrefab(string thePath) { return Combine("Prefabs/Enemy", thePath); }
    public static string ForItemPrefab(string thePath) { return Combine("Prefabs/Items", thePath); }
    public static string ForMaterial(string thePath) { return Combine("Materials", thePath); }
}
