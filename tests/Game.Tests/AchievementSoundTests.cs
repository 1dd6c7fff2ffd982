/*
 * Drives whole scenes through GameTest's boot-and-frame helpers to check achievements, music and
 * sound volumes, ambience, camera motion and hit effects. Each test boots a scene, acts through
 * held keys, direct calls or set positions, advances frames, and reads back the stub audio
 * sources, renderers, lights and camera. Played() is drained before an action so that its next
 * result holds only the sounds that action caused. Every test ends by checking that no script
 * logged an error.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// JOBS A10 achievements, A11 sound and music, A12 camera and visual effects.
public class AchievementSoundTests : GameTest
{
	/// <summary>
	/// Looked up by path on each use, so it reads the scene booted last rather than a source kept
	/// from an earlier one.
	/// </summary>
	static AudioSource Music { get { return GameObject.Find("SoundPlayer/music").GetComponent<AudioSource>(); } }

	static AudioSource Playing(string clip)
	{
		// Single throws unless exactly one SoundAudioSource is playing that clip, so a sound
		// started twice fails as surely as one never started.
		return Object.FindObjectsOfType<SoundAudioSource>().Select(s => s.AudioSource).Single(a => a.isPlaying && a.clip.name == clip);
	}

	[Fact]
	public void StageMusicCrossfadesToANewSongAtTheKeptMusicVolume()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Assert.Equal("Therions Rise", Music.clip.name);
		Assert.Equal(0.39f, Music.volume, 3);
		// SetMusicVolume(5) is read back after the next boot as MusicVolume 0.5, so the setting
		// outlives the scene.
		Stage.SoundPlayer.SetMusicVolume(5);
		Stage.SoundPlayer.MusicController.PlayMusic("Spooky");
		Frames(10);
		Assert.Equal("Therions Rise", Music.clip.name);
		// 0.195 is half the starting 0.39: ten frames in, the old song is still the clip but is
		// more than halfway faded out.
		Assert.True(Music.volume < 0.195f);
		Frames(40);
		Assert.Equal("Spooky", Music.clip.name);
		Assert.Equal(0.38f, Music.volume, 3);

		Boot(Constants.Scenes.Highlands);
		Assert.Equal(0.5f, Stage.SoundPlayer.MusicVolume, 3);
		AssertNoScriptErrors();
	}

	[Fact]
	public void SFXVolumeIsKeptAndSoundsFarFromTheCameraAreQuieterOrSilent()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Stage.SoundPlayer.SetSFXVolume(3);
		// Setting 3 selects the mixer snapshot named "3", and a sound played at the camera then
		// has volume 0.3.
		Assert.Equal("3", Stage.SoundPlayer.SFXMixer.audioMixer.CurrentSnapshots.Last().name);
		Stage.SoundPlayer.PlaySound(SoundIdentifier.ENV_Key);
		Assert.Equal(0.3f, Playing("keys").volume, 3);

		// Rebooting checks that SFXVolume 0.3 survives a scene load before it is raised to 10.
		Boot(Constants.Scenes.BloodGrounds);
		SoundPlayer sound = Stage.SoundPlayer;
		Assert.Equal(0.3f, sound.SFXVolume, 3);
		sound.SetSFXVolume(10);
		Vector2 cam = Camera.main.transform.position;
		// Drains earlier sounds so the Assert.Empty below sees only the call 6 units away.
		Played();
		sound.PlaySoundDistance(SoundIdentifier.ENV_Key, cam + new Vector2(6f, 0f));
		Assert.Empty(Played());
		// The offset 2.1 + 0.5/0.3 is about 3.77 units; there the keys must play at 0.5, between
		// silence at 6 units and the chest's full volume at 2 across and 1.2 up.
		sound.PlaySoundDistance(SoundIdentifier.ENV_Key, cam + new Vector2(2.1f + 0.5f / 0.3f, 0f));
		sound.PlaySoundDistance(SoundIdentifier.ENV_ChestOpen, cam + new Vector2(2f, 1.2f));
		Assert.Equal(0.5f, Playing("keys").volume, 3);
		Assert.Equal(1f, Playing("chest_open").volume, 3);
		AssertNoScriptErrors();
	}

	[Fact]
	public void AmbienceChangesWithTheCamerasZone()
	{
		Boot(Constants.Scenes.Highlands);
		// ambience[0] and ambience[1] are the first two sources under "ambient sfx"; moving to x =
		// 70 must switch playback from the first to the second within three seconds.
		AudioSource[] ambience = GameObject.Find("GameController/ambient sfx").GetComponentsInChildren<AudioSource>();
		Assert.Equal("HIGHLANDS Ambience 0", ambience[0].clip.name);
		Assert.True(ambience[0].isPlaying);
		Player.SetToPosition(new Vector3(70f, 0.5f, 0f));
		Frames(180);
		Assert.Equal("HIGHLANDS Ambience 1", ambience[1].clip.name);
		Assert.True(ambience[1].isPlaying);
		Assert.False(ambience[0].isPlaying);
		AssertNoScriptErrors();
	}

	[Fact]
	public void CameraFollowsThePlayerWithinTheStageBoundsShakesAndZooms()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Transform cam = Camera.main.transform;
		// The camera starts at height 0.2; after two seconds of walking right it must sit within
		// 0.2 of the player's x.
		Assert.Equal(0.2f, cam.position.y, 2);
		Hold(KeyCode.RightArrow, 120);
		Frames(60);
		Assert.True(Player.transform.position.x > 3f);
		Assert.InRange(cam.position.x, Player.transform.position.x - 0.2f, Player.transform.position.x + 0.2f);
		// The player is set left of where the camera may go, so the camera's x stops at 0.5
		// instead of following her.
		Player.SetToPosition(new Vector3(-1.2f, 0.01f, 0f));
		Frames(120);
		Assert.Equal(0.5f, cam.position.x, 2);
		// Shake is measured as the largest distance from this rest position over 20 frames; a
		// second later the camera must be back on it exactly.
		Vector3 still = cam.position;
		Stage.Cam.ShakeCamera(0.1f, 0.5f);
		float moved = 0f;
		for (int i = 0; i < 20; i++)
		{
			Frames(1);
			moved = Mathf.Max(moved, Vector3.Distance(cam.position, still));
		}
		Assert.True(moved > 0.01f);
		Frames(60);
		Assert.Equal(still, cam.position);
		// Zooming eases orthographicSize to 0.8 within 90 frames, and reverting brings it back to
		// the default 1.2.
		Stage.Cam.SetZoomTarget(0.8f, 0.25f);
		Frames(90);
		Assert.Equal(0.8f, Camera.main.orthographicSize, 2);
		Stage.Cam.RevertToDefaultZoom(0.25f);
		Frames(90);
		Assert.Equal(1.2f, Camera.main.orthographicSize, 2);
		AssertNoScriptErrors();
	}

	[Fact]
	public void HitsFlashTheEnemyAndTheHurtPlayerBlinks()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Enemy foe = Spawn<PlagueSkelly>(6f, 0f);
		SpriteRenderer foeSprite = foe.transform.Find("Character").GetComponent<SpriteRenderer>();
		SpriteRenderer sprite = Player.transform.Find("Character").GetComponent<SpriteRenderer>();
		Frames(40);
		foe.ApplyDamage(Hit(foe, 20));
		Player.ApplyDamage(Hit(Player, 10));
		int flashed = 0, hidden = 0;
		// Over half a second, counts frames where the foe shows a "Sprite Flash" material tinted
		// red and frames where the player's sprite is switched off; the ranges allow timing slack.
		for (int i = 0; i < 30; i++)
		{
			Frames(1);
			flashed += foeSprite.material.name.StartsWith("Sprite Flash") && foeSprite.color == Color.red ? 1 : 0;
			hidden += sprite.enabled ? 0 : 1;
		}
		Assert.InRange(flashed, 2, 10);
		Assert.InRange(hidden, 5, 25);
		// Renderer.material names its copy after the shader plus " (Instance)", hence StartsWith;
		// after the flash the foe is back on the default sprite shader.
		Assert.StartsWith("Sprites/Default", foeSprite.material.name);
		AssertNoScriptErrors();
	}

	[Fact]
	public void MoodsFollowTheCheckpointAndFadeFromOneToAnother()
	{
		Boot(Constants.Scenes.BloodGrounds);
		// MoodLight searches inactive children too, so a switched-off mood's light can still be
		// read.
		Assert.True(MoodLight(0).gameObject.activeSelf);
		Assert.False(MoodLight(2).gameObject.activeSelf);
		Stage.MoodManager.ChangeMood(2, 0.5f);
		Frames(15);
		// Fifteen frames into a 0.5 s fade the new light is partway up; by 45 frames it is full
		// and the old mood is deactivated.
		Assert.InRange(MoodLight(2).intensity, 0.1f, 0.9f);
		Frames(30);
		Assert.Equal(1f, MoodLight(2).intensity, 2);
		Assert.False(MoodLight(0).gameObject.activeSelf);
		// Reversing the fade halfway and then reversing again must still end on mood 2 alone.
		Stage.MoodManager.ChangeMood(0, 0.5f);
		Frames(15);
		Stage.MoodManager.ChangeMood(2, 0.5f);
		Frames(60);
		Assert.True(MoodLight(2).gameObject.activeSelf);
		Assert.Equal(1f, MoodLight(2).intensity, 2);
		Assert.False(MoodLight(0).gameObject.activeSelf);

		// Loading at checkpoint 6 must start the stage in mood 2 with no ChangeMood call.
		CurrentGameData.CheckPointCurrent = 6;
		SceneManager.LoadScene(Constants.Scenes.BloodGrounds);
		Frames(30);
		Assert.True(MoodLight(2).gameObject.activeSelf);
		Assert.False(MoodLight(0).gameObject.activeSelf);
		AssertNoScriptErrors();
	}

	[Fact]
	public void TheBloodTowersHoundAchievementIsLostToAHitOnTheClimb()
	{
		Boot(Constants.Scenes.BloodTower);
		Hold(KeyCode.RightArrow, 120);
		// A hit after two seconds of climbing leaves only BLOODTOWER_NO_PIT_DEATH unlocked when
		// the 1700-frame run ends.
		Player.ApplyDamage(Hit(Player, 10));
		Hold(KeyCode.RightArrow, 1700);
		Assert.Equal(new[] { AchievementType.BLOODTOWER_NO_PIT_DEATH }, SteamStatsAndAchievements.Unlocked);
		AssertNoScriptErrors();
	}

	[Fact]
	public void TheHighlandsSecretTunnelAndItsEndWithoutAFireKillAreAchievements()
	{
		// Behind the start, a tunnel to a ledge over the way; from there on to the stage's end.
		Boot(Constants.Scenes.Highlands);
		Played();
		Hold(KeyCode.LeftArrow, 60);
		Frames(30);
		Assert.Contains("ENV_tunnel", Played());
		Assert.Equal(new[] { AchievementType.HIGHLANDS_SECRET_PASSAGE }, SteamStatsAndAchievements.Unlocked);
		// Walking right for 1400 frames reaches the stage's end, loading LevelIntro, with no foe
		// killed on the way.
		Hold(KeyCode.RightArrow, 1400);
		Assert.Equal(Constants.Scenes.LevelIntro, SceneManager.Loaded.Last());
		Assert.Contains(AchievementType.HIGHLANDS_NO_FLAME_KILLS, SteamStatsAndAchievements.Unlocked);

		// A foe killed by the fire sword on the way loses it.
		Boot(Constants.Scenes.Highlands);
		// Cleared here so the first run's unlocks cannot spoil the Assert.Empty below.
		SteamStatsAndAchievements.Unlocked.Clear();
		// Alpha2 changes weapon before four W attacks kill a crawler placed 0.4 ahead; that kill
		// must leave the run ending with nothing unlocked.
		Tap(KeyCode.Alpha2);
		Frames(30);
		Enemy foe = Spawn<Crawler>(Player.Position.x + 0.4f, 0f);
		for (int i = 0; i < 4; i++)
		{
			Tap(KeyCode.W);
			Frames(30);
		}
		Assert.True(foe.IsDead);
		Hold(KeyCode.RightArrow, 2200);
		Assert.Equal(Constants.Scenes.LevelIntro, SceneManager.Loaded.Last());
		Assert.Empty(SteamStatsAndAchievements.Unlocked);
		AssertNoScriptErrors();
	}

	static Light MoodLight(int i) { return GameObject.Find("Mood " + i).GetComponentInChildren<Light>(true); }
}
