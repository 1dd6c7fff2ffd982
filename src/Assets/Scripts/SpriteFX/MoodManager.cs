/*
 * Switches between mood slots. AddMoods must run first to store the array; ChangeMood turns the
 * chosen slot on and every other slot off over a duration, and StartStage maps a stage and
 * checkpoint to a slot and applies it at once.
 */
using UnityEngine;

public class MoodManager : MonoBehaviour
{
	private MoodControl[] Moods;

	public void AddMoods(MoodControl[] moods)
	{
		Moods = moods;
	}

	public void ChangeMood(int moodSlot, float duration)
	{
		// A slot outside the array turns all moods off.
		for (int i = 0; i < Moods.Length; i++)
		{
			if (i != moodSlot)
			{
				Moods[i].MoodOff(duration);
			}
			else
			{
				Moods[i].MoodOn(duration);
			}
		}
	}

	public void StartStage(StageType stage, int checkpoint)
	{
		int moodIndex = GetMoodForCheckPoint(stage, checkpoint);
		ChangeMood(moodIndex, 0.0f);
	}

	private int GetMoodForCheckPoint(StageType stage, int checkpoint)
	{
		switch (stage)
		{
			case StageType.BLOOD_GROUNDS:
			switch (checkpoint)
			{
				case 5:
				case 6:
				case 7:
					return 2;
			}
			break;

			case StageType.HIGHLANDS:
			switch (checkpoint)
			{
				case 3:
				case 4:
				case 5:
					return 1;

				case 6:
					return 2;
			}
			break;

			case StageType.OLD_TOWN:
			switch (checkpoint)
			{
				case 6:
					return 1;
			}
			break;

			case StageType.THE_GREAT_HALL:
			switch (checkpoint)
			{
				case 5:
					return 1;
			}
			break;
		}

		// Unlisted stages and checkpoints fall back to slot 0, as does an unknown mood in
		// GetMoodSlotFor.
		return 0;
	}

	public int GetMoodSlotFor(MoodControl mood)
	{
		for (int i = 0; i < Moods.Length; i++)
		{
			if (mood == Moods[i])
				return i;
		}

		return 0;
	}
}
