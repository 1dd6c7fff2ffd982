/*
 * Places world objects next to the player and checks what touching, hitting or walking past them
 * does. It covers heart, mana and key pickups, chests, vials, the fire sword and tower keys, and
 * mana orbs. It also covers traps and crushers, breakable objects, barriers and fog doors, touch
 * spawners, checkpoints, OnActivation objects and moving platforms. Most tests first lower HP or
 * MP by a known amount, then assert exact totals after pickup. Save effects are checked by
 * deleting the slot file and asserting it exists again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// JOBS A6 pickups, A7 traps, destructibles, doors and checkpoints.
public class WorldTests : GameTest
{
	/// <summary>
	/// Built from the current SaveSlot, so it names whichever slot the scene is using.
	/// </summary>
	string SlotFile { get { return Path.Combine(DataDir, "SlainData" + CurrentGameData.SaveSlot + ".dat"); } }

	/// <summary>Placed where the player stands (or dx beside her).</summary>
	T At<T>(float dx = 0f) where T : Component { return Spawn<T>(Player.transform.position.x + dx, Player.transform.position.y); }

	[Fact]
	public void HeartsRestoreHPByTheirPower()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Player.AddHP(-90);
		Played();
		// From 10 HP, MEDIUM brings HP to 60, WEAK to 80 and FULL to 100.
		foreach (var (power, hp) in new[] { (HeartPower.MEDIUM, 60), (HeartPower.WEAK, 80), (HeartPower.FULL, 100) })
		{
			At<ItemHeart>().HeartPower = power;
			Frames(3);
			Assert.Equal(hp, Player.HP);
		}
		Assert.Contains("item_heart", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void ManaAngelAndKeyItemsGiveWhatTheyHold()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Player.AddMP(-100);
		At<ItemMana>();
		Frames(3);
		Assert.Equal(100, Player.MP);
		Player.AddMP(-70);
		Player.AddHP(-50);
		At<ItemAngel>();
		Frames(3);
		// After losing 70 MP and 50 HP the angel must restore both, giving a total of 200.
		Assert.Equal(200, Player.HP + Player.MP);
		// The key is placed 3 units away, so its Trigger object is checked as inactive before the
		// key is moved onto the player.
		ItemKey key = At<ItemKey>(3f);
		GameObject trigger = (GameObject)Build.Get(key, "Trigger");
		Assert.False(trigger.activeSelf);
		key.transform.position = Player.transform.position;
		Frames(3);
		Assert.True(trigger.activeSelf);
		Assert.Contains("keys", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void ChestOpensOnTouchAndItsHeartRisesOutOfIt()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Player.AddHP(-60);
		Played();
		At<TreasureChest>(0.05f);
		Frames(2);
		Assert.Contains("chest_open", Played());
		ItemHeart heart = Find<ItemHeart>();
		Frames(90);
		// 90 frames on, HP is still 40: the heart has risen more than 0.5 above the player, out of
		// reach.
		Assert.Equal(40, Player.HP);
		Assert.True(heart.transform.position.y > Player.transform.position.y + 0.5f);
		Player.SetToPosition(heart.transform.position);
		Frames(3);
		Assert.Equal(100, Player.HP);

		Player.AddHP(-80);
		Stage.SpawnHeart(Player.transform.position, HeartPower.WEAK);
		Frames(70);
		Player.SetToPosition(Object.FindObjectsOfType<ItemHeart>().Last().transform.position);
		Frames(3);
		// From 20 HP a WEAK heart gives 40, the same 20 points as in the hearts test.
		Assert.Equal(40, Player.HP);
		AssertNoScriptErrors();
	}

	[Fact]
	public void HealthManaFirePickupAndTowerKeyAreTakenOnTouch()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Player.AddHP(-50);
		Player.AddMP(-50);
		HealthMana vial = At<HealthMana>(3f);
		vial.HP = 2;
		vial.Mana = 3;
		vial.PickupType = PickupType.ManaVial;
		Frames(2);
		Played();
		// The vial is set up 3 units away and only then moved onto the player, so its HP, Mana and
		// PickupType are all set before it is touched.
		vial.transform.position = Player.transform.position;
		Frames(3);
		// The vial's HP 2 and Mana 3 are expected to give 70 HP and 80 MP from the lowered values.
		Assert.Equal(70, Player.HP);
		Assert.Equal(80, Player.MP);
		Assert.Contains("item_mana", Played());

		CurrentGameData.HasFireSword = false;
		File.Delete(SlotFile);
		At<FirePickup>();
		Frames(3);
		Assert.True(CurrentGameData.HasFireSword);
		Assert.Equal(WeaponType.FIRE_SWORD, ((Player)Player).EquippedWeapon);
		Assert.True(File.Exists(SlotFile));

		TowerKeyPickup key = At<TowerKeyPickup>();
		key.audioClip = new AudioClip { name = "key_chime", length = 0.5f };
		Frames(3);
		// A destroyed Unity object compares as false, so this asserts the key is gone.
		Assert.False(key);
		Assert.Contains("key_chime", Played());
		// Its sound plays on after the key is gone.
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "key_chime");
		AssertNoScriptErrors();
	}

	[Fact]
	public void ManaOrbsHomeOnThePlayerAndGiveMP()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Player.AddMP(-100);
		Stage.SpawnManaOrbs(14, Player.transform.position + new Vector3(1.5f, 0.5f, 0f));
		// 14 MP is split across exactly 2 orbs, and once both home in they give all 14.
		Assert.Equal(2, Object.FindObjectsOfType<ManaOrb>().Length);
		Frames(240);
		Assert.Equal(14, Player.MP);
		Assert.Empty(Object.FindObjectsOfType<ManaOrb>());
		Assert.Contains("mana_orb", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void TrapsKillThePlayerAndEnemiesAndTrapKillsCountToThe30th()
	{
		Boot(Constants.Scenes.BloodGrounds);
		// Preset to 28 so the two kills give 29 and then 30; the achievement is expected only on
		// the second kill.
		OverallGameData.NumberOfEnemiesKilledByTraps = 28;
		TrapBase trap = Spawn<TrapBase>(6f, 0f);
		for (int i = 0; i < 2; i++)
		{
			Enemy foe = Spawn<Crawler>(6f, 0f);
			Frames(90);
			Assert.True(foe.IsDead);
			Assert.Equal(29 + i, OverallGameData.NumberOfEnemiesKilledByTraps);
			Assert.Equal(i == 1, SteamStatsAndAchievements.Unlocked.Contains(AchievementType.ENEMIES_KILLED_BY_TRAPS));
		}
		// Trap kills are written to the slot-less SlainData.dat.
		Assert.True(File.Exists(Path.Combine(DataDir, "SlainData.dat")));
		PlayableCharacter player = Player;
		trap.transform.position = player.transform.position;
		Frames(60);
		Assert.True(player.IsDead);
		AssertNoScriptErrors();
	}

	[Fact]
	public void CrusherStartsPartWayThroughItsCycleByItsOffset()
	{
		Boot(Constants.Scenes.BloodGrounds);
		At<CrusherTrap>(0.5f);
		Played();
		// The offset places the crush sound within the first 40 frames. The next 80 frames pass
		// without it, and it plays again in the 40 after.
		Frames(40);
		Assert.Contains("sewer_crush_trap", Played());
		Frames(80);
		Assert.DoesNotContain("sewer_crush_trap", Played());
		Frames(40);
		Assert.Contains("sewer_crush_trap", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void DestructibleAndGargoyleBreakUnderTheSword()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Player.AddHP(-50);
		DestructibleObject bush = At<DestructibleObject>(0.3f);
		GameObject removed = (GameObject)Build.Get(bush, "ObjectToDestroy");
		GameObject revealed = (GameObject)Build.Get(bush, "ObjectToActivate");
		Frames(2);
		Played();
		Tap(KeyCode.W);
		Frames(30);
		// One sword hit leaves it standing; the second breaks it.
		Assert.False(bush.IsDead());
		Tap(KeyCode.W);
		Frames(30);
		Assert.True(bush.IsDead());
		// ObjectToDestroy has been destroyed, while ObjectToActivate is now active.
		Assert.False(removed);
		Assert.True(revealed.activeInHierarchy);
		Assert.Contains("env_bramble_bush", Played());
		// Its heart rises where it stood, within a jump.
		Tap(KeyCode.UpArrow);
		Frames(40);
		Assert.Equal(100, Player.HP);
		Assert.Contains("item_heart", Played());

		GargoyleController gargoyle = At<GargoyleController>(0.3f);
		Frames(2);
		Tap(KeyCode.W);
		Frames(30);
		// A normal sword hit leaves the gargoyle at 100 HP. Only the CRITICAL hit of 1 damage
		// returns true and turns off both of its colliders.
		Assert.Equal(100, (int)Build.Get(gargoyle, "HP"));
		Played();
		Assert.True(gargoyle.ApplyDamage(new DamageCoinData { iDamageAmount = 1, AttackPowerLevel = AttackPowerLevel.CRITICAL }));
		Assert.False(gargoyle.GetComponent<Collider2D>().enabled);
		Assert.False(gargoyle.transform.Find("Collider").gameObject.activeSelf);
		Assert.Contains("wall_break_small", Played());
		AssertNoScriptErrors();
	}

	[Fact]
	public void BossBarrierLowersAndRaisesAndFogDoorVanishes()
	{
		Boot(Constants.Scenes.BloodGrounds);
		BossBarrier barrier = Spawn<BossBarrier>(4f, 1f);
		Played();
		barrier.SendMessage("Lower");
		Frames(150);
		// Spawned at y 1, the barrier sinks to y 0 with its collider off.
		Assert.Equal(0f, barrier.transform.position.y, 2);
		Assert.False(barrier.GetComponent<Collider2D>().enabled);
		Assert.Contains("env_bramble_bush", Played());
		barrier.SendMessage("Raise");
		// Raise turns the collider back on at once, before the barrier has risen back to y 1.
		Assert.True(barrier.GetComponent<Collider2D>().enabled);
		Frames(150);
		Assert.Equal(1f, barrier.transform.position.y, 2);

		FogDoor fog = Spawn<FogDoor>(6f, 0f);
		fog.SendMessage("Vanish");
		Frames(100);
		// The fog door's collider is off after 100 frames, and the object itself is gone 220
		// frames later.
		Assert.False(fog.GetComponent<Collider2D>().enabled);
		Frames(220);
		Assert.False(fog);
		AssertNoScriptErrors();
	}

	[Fact]
	public void SpawnObjectOnTouchSpawnsAtItsPointOnce()
	{
		Boot(Constants.Scenes.BloodGrounds);
		SpawnObjectOnTouch touch = At<SpawnObjectOnTouch>(3f);
		Frames(40);
		touch.transform.position = Player.transform.position;
		// The spawn point is moved in the same frame as the touch, so the spawn must read its
		// position when triggered.
		touch.SpawnPoint.position = new Vector3(7f, 2f, 0f);
		Frames(3);
		Assert.Equal(new Vector3(7f, 2f, 0f), GameObject.Find("GameObjectToSpawnOnTouch(Clone)").transform.position);
		// The disabled collider keeps it from spawning a second time.
		Assert.False(touch.GetComponent<Collider2D>().enabled);
		AssertNoScriptErrors();
	}

	[Fact]
	public void CheckpointSavesSetsTheRestartPointAndRefillsOnce()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Player.AddHP(-50);
		Player.AddMP(-60);
		File.Delete(SlotFile);
		Played();
		Player.SetToPosition(new Vector3(8.3f, 0.01f, 0f));
		Hold(KeyCode.RightArrow, 30);
		Assert.Equal(1, CurrentGameData.CheckPointCurrent);
		Assert.Equal(200, Player.HP + Player.MP);
		Assert.Contains("checkpoint_activate", Played());
		Assert.True(File.Exists(SlotFile));
		Player.AddHP(-50);
		Hold(KeyCode.LeftArrow, 40);
		Hold(KeyCode.RightArrow, 40);
		Assert.Equal(50, Player.HP);
		AssertNoScriptErrors();
	}

	[Fact]
	public void OnActivationObjectsPlayTheirSoundAndHagsEventHappensOnce()
	{
		Boot(Constants.Scenes.TheSkullPub);
		// Every OnActivation subclass in the assembly is spawned in turn. Each must play exactly
		// one sound, and the type name is shown if the check fails.
		foreach (System.Type type in typeof(OnActivation).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(OnActivation))))
		{
			Played();
			Do("spawn " + type.Name + " 3 0");
			Assert.True(Played().Count == 1, type.Name);
		}
		File.Delete(SlotFile);
		// Spawn returns a live object, and talking to the hag sets its flag and writes the slot
		// file.
		Assert.True(Spawn<SkullPubHagOTE>(3f, 0f));
		Assert.True(CurrentGameData.HasSpokenToHagAtSkullPub);
		Assert.True(File.Exists(SlotFile));
		Do("spawn SkullPubHagOTE 3 0");
		// With the flag already set, a second hag spawn still leaves only one SkullPubHagOTE in
		// the scene.
		Assert.Single(Object.FindObjectsOfType<SkullPubHagOTE>());
		AssertNoScriptErrors();
	}

	[Fact]
	public void AMovingPlatformCarriesThePlayerStandingOnIt()
	{
		Boot(Constants.Scenes.BloodGrounds);
		float x = Player.transform.position.x;
		// Placed beneath her at the top of a jump; it travels to its node, to the right.
		Do("hold UpArrow", "frames 16");
		Spawn<MovingPlatform>(x, 0.5f);
		Do("release UpArrow", "frames 80");
		Assert.True(Player.Grounded);
		// She must end grounded and carried 0.4 to 1.5 units to the right of where she started.
		Assert.InRange(Player.transform.position.x - x, 0.4f, 1.5f);
		AssertNoScriptErrors();

		// One of no width (a single ray up), carried beneath a platform low over its head, is crushed by it.
		Spawn<MovingPlatform>(x + 4f, 0.5f);
		Hag hag = Spawn<Hag>(x + 4f, 0.5f);
		Frames(2);
		// The second platform at y 0.8 sits just above the hag standing on the first one at 0.5.
		Spawn<MovingPlatform>(x + 4f, 0.8f);
		Frames(30);
		Assert.True(hag.IsDead);
	}
}
