// Stand-in for Steam's achievements service (Steamworks): the "Steam Manager" object's component.
// It signs in nowhere and sends nothing; it records each achievement the game unlocks, once a run (as Steam's
// own record would, whichever scene's Steam Manager unlocks it), for the start to read.
using System.Collections.Generic;
using UnityEngine;

public class SteamStatsAndAchievements : MonoBehaviour
{
	public static List<AchievementType> Unlocked = new List<AchievementType>();

	public void UnlockAchievement(AchievementType achievement)
	{
		if (!Unlocked.Contains(achievement))
		{
			Unlocked.Add(achievement);
			Debug.Log("Achievement unlocked: " + achievement);
		}
	}
}
