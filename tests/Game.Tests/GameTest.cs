using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class FreshStatics
{
	/// <summary>The start keeps the game's static state as it is before any test has changed it.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Keep()
	{
		// Forcing the constructor here runs it at load; left alone it would run at Host's first
		// use, perhaps after a test had changed statics.
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Host).TypeHandle);
	}
}

/// <summary>Base of the tests: each runs the game through the start (host) with its own data folder.</summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets its own folder.
	/// </summary>
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter Output = new StringWriter();

	protected GameTest()
	{
		// The game takes its data folder from this variable, which is where the save slots end up.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Dir);
		Host.Out = Output;
		// Achievements cleared and the random seed fixed so that results do not depend on test
		// order.
		SteamStatsAndAchievements.Unlocked.Clear();
		UnityEngine.Random.InitState(1);
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		Host.Out = Console.Out;
		// A test that wrote nothing leaves no folder, hence the check.
		if (Directory.Exists(m_Dir)) Directory.Delete(m_Dir, true);
	}

	protected string DataDir { get { return m_Dir; } }

	/// <summary>Starts the game at a scene and lets it settle.</summary>
	protected void Boot(int scene, int frames = 30)
	{
		Host.Boot(scene);
		Host.Frames(frames);
	}

	/// <summary>Runs the start's typed commands.</summary>
	protected void Do(params string[] lines)
	{
		foreach (string line in lines) Host.Execute(line);
	}

	protected void Frames(int n) { Host.Frames(n); }
	/// <summary>
	/// One frame after the release lets the game see the key go up before the next step.
	/// </summary>
	protected void Hold(KeyCode key, int frames) { Input.SetKey(key, true); Host.Frames(frames); Input.SetKey(key, false); Host.Frames(1); }
	protected void Tap(KeyCode key) { Do("tap " + key); }

	protected static Stage Stage { get { GameObject go = GameObject.FindWithTag("GameController"); return go != null ? go.GetComponent<Stage>() : null; } }
	protected static PlayableCharacter Player { get { GameObject go = GameObject.FindWithTag("Player"); return go != null ? go.GetComponent<PlayableCharacter>() : null; } }
	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>Places a prefab of the class as a level would, and returns its component of that class.</summary>
	protected T Spawn<T>(float x, float y) where T : Component
	{
		// Invariant culture keeps 4.5 as "4.5" rather than "4,5", which would split the command's
		// numbers.
		Do("spawn " + typeof(T).Name + " " + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + y.ToString(System.Globalization.CultureInfo.InvariantCulture));
		return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault();
	}

	/// <summary>A hit as a damage coin in front of a character's body gives it (below the head).</summary>
	protected static DamageCoinData Hit(Character target, int damage, AttackPowerLevel level = AttackPowerLevel.NORMAL)
	{
		DamageCoinData data = new DamageCoinData();
		data.bIsOwnedByPlayer = true;
		data.damageType = DamageType.Melee;
		data.iDamageAmount = damage;
		data.KnockbackMultiplier = 1f;
		data.AttackPowerLevel = level;
		data.vPosition = target.Position + new Vector2(-0.1f, 0.05f);
		return data;
	}

	/// <summary>Clip names played since the last call.</summary>
	protected static List<string> Played()
	{
		// Copied before clearing, so the list returned survives the Clear.
		List<string> played = AudioSource.Played.ToList();
		AudioSource.Played.Clear();
		return played;
	}

	protected static void AssertNoScriptErrors()
	{
		// Only the first three exceptions go into the message.
		Assert.True(Engine.Exceptions.Count == 0, "script errors: " + string.Join("\n", Engine.Exceptions.Select(e => e.ToString()).Take(3)));
	}
}
