using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveSlotTests : IDisposable
{
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	public SaveSlotTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Dir);
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(m_Dir)) Directory.Delete(m_Dir, true);
	}

	[Fact]
	public void SaveGameWritesTheSlotAndLoadGameReadsItBack()
	{
		GameObject go = new GameObject("GameController");
		GameSaver saver = go.AddComponent<GameSaver>();
		saver.Initiate(GameObject.CreateAsset("Stage").AddComponent<Stage>());
		CurrentGameData.SaveSlot = 2;
		CurrentGameData.StageCurrent = StageType.HIGHLANDS;
		CurrentGameData.CheckPointCurrent = 3;
		CurrentGameData.HasFireSword = true;
		saver.SaveGame();

		Assert.True(saver.SaveSlotExists(2));
		Assert.False(saver.SaveSlotExists(1));
		CurrentGameData.StageCurrent = StageType.INTRO;
		CurrentGameData.CheckPointCurrent = 0;
		CurrentGameData.HasFireSword = false;
		saver.LoadGame(2);
		Assert.Equal(StageType.HIGHLANDS, CurrentGameData.StageCurrent);
		Assert.Equal(3, CurrentGameData.CheckPointCurrent);
		Assert.True(CurrentGameData.HasFireSword);
	}
}
