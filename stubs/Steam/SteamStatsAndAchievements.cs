// Stand-in for Steam's achievements service (Steamworks): the "Steam Manager" object's component.
// It signs in nowhere and sends nothing; it records each achievement the game unlocks, once, for the start to read.
using System.Collections.Generic;
using UnityEngine;

public class SteamStatsAndAchievements : MonoBehaviour
{
	public static List<AchievementType> Unlocked = new List<AchievementType>();

	private HashSet<AchievementType> UnlockedSet = new HashSet<AchievementType>();

	public void UnlockAchievement(AchievementType achievement)
	{
		if (UnlockedSet.Add(achievement))
		{
			Unlocked.Add(achievement);
			Debug.Log("Achievement unlocked: " + achievement);
		}
	}
}
