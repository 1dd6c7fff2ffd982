/*
 * Plays the player's death for whatever DamageType killed them, then leads into the death screen
 * and a stage restart. RunAction turns off input buffering and calls CreateDeathEffects, which
 * picks a dying state, animation, particle prefab, sounds and wait time from that DamageType.
 * After the wait, DeathWait calls FadeOutPreDeathScreen, which fades the screen out and sets
 * CreateDeathScreen as the fader's callback. CreateDeathScreen fades back in, removes the HUD and
 * creates the death screen. FadeOutPostDeathScreen fades again and reloads the scene through
 * RestartStage. It needs the UISystem saved by FadeOutPreDeathScreen, so it must run after that
 * method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class PlayerDyingAL : ActionLogic 
{
	
	private const string PlayerDeath_Fire = "Player_death_FireX";
	private const string PlayerDeath_Light_Base = "Player_death_light_base";
	private const string PlayerDeath_Light_FIRE = "Player_death_light_Fire";
	private const string PlayerDeath_Light_GOO = "Player_death_light_Goo";
	private const string PlayerDeath_Light_white = "Player_death_light_white";
	private const string PlayerDeath_Magic = "Player_death_magic_PTFX";

	protected override bool IsOffensive { get { return false; } }

	private Fader Fader {get; set;}
	private UISystem UISystem {get; set;}
	
	public override void RunAction()
	{	
		base.RunAction();
		// Input buffering is turned off so no input queued during the death is acted on.
		IsAcceptingInputBuffer=false;
		CreateDeathEffects();
	}

	protected virtual void CreateDeathEffects()
	{
		float timeToWaitDeathScreen = 0;
		string deathAnim = null;
		string pSpawnName = null;
		bool createDeathScreen = true;
		bool playDeathSound = false;
		SoundIdentifier deathSound = SoundIdentifier.P_MeleeDeath;
		
		DamageType DT = Parent.DamageType;
		
		// Fall deaths keep the current weapon. Every other damage type switches the player to the
		// sword before its death animation plays.
		if(DT != DamageType.Fall)
		{
			GetComponent<Player>().SwitchToWeapon(WeaponType.SWORD, false, false);
		}
		
		// These four damage types use the DyingStaticCS state, and all other types use DyingCS.
		if(DT == DamageType.BansheeScream || 
		   DT == DamageType.Explode ||
		   DT == DamageType.Crush ||
		   DT == DamageType.Vaporize    )
		{
			if(DT != DamageType.Fall)
			{
				Parent.SetState(new DyingStaticCS());
				if(DT == DamageType.BansheeScream)
				{				
					// A BansheeScream death starts as static and, one second later,
					// BansheeScreamFallDelay stops the body and changes it to DyingCS.
					StartCoroutine(BansheeScreamFallDelay());
				}
			}
			else
			{
				Parent.SetState(new FallCS());
			}
		}
		else
		{
			Parent.SetState(new DyingCS());
		}
		
		// Each case sets the delay before the death screen, plus an optional animation and
		// particle prefab. Types with no case keep a zero delay and get no animation or prefab.
		// For example, Hydra waits 3.5 s and only hides the sprite effects.
		switch(DT)
		{
		case DamageType.Melee:
			timeToWaitDeathScreen = 1.8f;
			deathAnim = "death";
			pSpawnName = PlayerDeath_Light_Base;
			playDeathSound = true;
			
			break;
		case DamageType.Fall:
			timeToWaitDeathScreen = 1.5f;
			deathSound = SoundIdentifier.P_Fall;
			break;
		case DamageType.Collision:
			timeToWaitDeathScreen = 2f;
			deathAnim = "death";
			pSpawnName = PlayerDeath_Light_Base;
			break;
		case DamageType.Fire:
			timeToWaitDeathScreen = 1.8f;
			deathAnim = "fire_death";
			pSpawnName = PlayerDeath_Light_FIRE;
			deathSound = SoundIdentifier.P_BurnDeath;
			break;
		case DamageType.Magic:
			timeToWaitDeathScreen = 1.8f;
			deathAnim = "magic_death";
			pSpawnName = PlayerDeath_Magic;
			Parent.CharacterAnimation.SpriteFX.IsVisible = false;
			playDeathSound = true;
			deathSound = SoundIdentifier.P_MagicDeath;
			break;
		case DamageType.Eel:
			timeToWaitDeathScreen = 2f;
			deathAnim = "eel_death";
			pSpawnName = PlayerDeath_Light_Base;
			break;
		case DamageType.Vaporize:
			timeToWaitDeathScreen = 1.35f;
			Parent.CharacterAnimation.SpriteFX.IsVisible = false;
			deathAnim = "invisideath";
			break;
		case DamageType.Crush:
			timeToWaitDeathScreen = 1.7f;
			deathAnim = "crush_death";
			Parent.SpawnStandardGore();
			pSpawnName = PlayerDeath_Light_Base;
			Parent.SoundPlayer.PlaySound(SoundIdentifier.P_Vocal_Crushed);
			break;
		case DamageType.Decap:
			timeToWaitDeathScreen = 2f;
			deathAnim = "decap_death";
			pSpawnName = PlayerDeath_Light_Base;
			deathSound = SoundIdentifier.P_DecapDeath;
			Parent.SoundPlayer.PlaySound(SoundIdentifier.P_Vocal_Decap);
			break;
		case DamageType.Impale:
			timeToWaitDeathScreen = 2f;
			deathAnim = "impale_death";
			pSpawnName = PlayerDeath_Fire;
			deathSound = SoundIdentifier.P_ImpaleDeath;
			break;
		case DamageType.Bisect:
			timeToWaitDeathScreen = 2f;
			deathAnim = "bisect_death";
			pSpawnName = PlayerDeath_Light_Base;
			deathSound = SoundIdentifier.P_BisectDeath;
			playDeathSound = true;
			break;
		case DamageType.BansheeScream:
			timeToWaitDeathScreen = 2f;
			deathAnim = "banshee_scream_death";
			pSpawnName = PlayerDeath_Light_FIRE;
			deathSound = SoundIdentifier.P_ScreamDeath;
			break;		
		case DamageType.Explode:
			timeToWaitDeathScreen = 1.45f;
			deathAnim = "explode_death";
			Parent.Explode();
			break;
		case DamageType.Goo:
			timeToWaitDeathScreen = 2f;
			deathAnim = "goo_death";
			pSpawnName = PlayerDeath_Light_GOO;
			break;
		case DamageType.Hydra:
			timeToWaitDeathScreen = 3.5f;
			Parent.CharacterAnimation.SpriteFX.IsVisible = false;
			deathAnim = "invisideath";
			break;
		default:
			break;
		}
		
		
		print ("Died via " + Parent.DamageType.ToString());
		
		if(playDeathSound == true)
		{
			// Random.Range with int arguments excludes the upper bound, so rIndex is 0, 1 or 2.
			var deathSounds = new[] { SoundIdentifier.P_Vocal_Death_1, SoundIdentifier.P_Vocal_Death_2, SoundIdentifier.P_Vocal_Death_3 };
			int rIndex;
			rIndex = Random.Range(0, deathSounds.Length);	
			Parent.SoundPlayer.PlaySound(deathSounds[rIndex]);
		}
		
		if(deathAnim != null)
		{
			Parent.PlayAnimForced(deathAnim);
		}
		
		if(pSpawnName != null)
		{
			GameObject prefab = GameObjectFactory.GetObject(PathFinder.ForPlayerDeathPrefab(pSpawnName));
			GameObject pSpawnPrefab = GameObject.Instantiate(prefab);
			// The prefab goes at the gore spawn point by default. Magic deaths place it at the
			// player's position instead, and mirror it on x when the player faces left (FacingDir
			// -1).
			Vector2 spawnPosition = Parent.GoreSpawnPoint.transform.position;

			if(DT == DamageType.Magic)
			{
				spawnPosition = Parent.Position;

				if(Parent.CharacterAnimation.FacingDir == -1)
				{
					pSpawnPrefab.transform.localScale = new Vector3(-1f,1f,1f);
				}
			}

			pSpawnPrefab.transform.position = spawnPosition;
		}
		
		if(createDeathScreen == true)
		{
			// If the camera is following the player, it is moved to a new empty object fixed 0.82
			// units above the death spot, so it stops tracking the body.
			if(Parent.Stage.Cam.FollowTarget.tag == "Player")
			{
				GameObject decoyCam = new GameObject("Cam Decoy");
				decoyCam.transform.position = (Parent.Position)+Vector2.up * 0.82f;

				Parent.Stage.Cam.SetCameraTarget(decoyCam);
			}
		}
		
		
		// Types that do not set deathSound play P_MeleeDeath, for example Collision, Eel, Goo and
		// Explode.
		Parent.Stage.SoundPlayer.PlaySound(deathSound);
		
		StartCoroutine(DeathWait (timeToWaitDeathScreen));
	}
	
	IEnumerator BansheeScreamFallDelay()
	{
		yield return new WaitForSeconds(1f);
		Parent.Velocity = Vector2.zero;
		Parent.SetState(new DyingCS());
	}
	
	protected IEnumerator DeathWait (float time)
	{
		yield return new WaitForSeconds(time);
		FadeOutPreDeathScreen();
	}

	protected void FadeOutPreDeathScreen()
	{
		UISystem = Parent.Stage.UISystem;

		// The boss meter is destroyed before the fade, so it does not show over the fader or the
		// death screen.
		if (GameObject.Find("Boss Meter")) {
			Destroy( GameObject.Find("Boss Meter").gameObject);
		}

		Fader = UISystem.CreateFader(UISystem.transform);

		// The callback is set before the fade starts, so CreateDeathScreen is tied to this fade.
		Fader.CallFunction = CreateDeathScreen;
		
		Fader.Fade(0f, 1f, 0.2f);
	}

	protected void CreateDeathScreen()
	{
		// The fader was left fully opaque, so fading from 1 to 0 over 0.25 s reveals the new death
		// screen.
		Fader.Fade(1f,0, 0.25f);
		Destroy(UISystem.PlayerHUD.gameObject);


		GameObject dead = GameObject.Instantiate(UISystem.DeathScreenObj);
		DeathEffectsController dec = dead.GetComponent<DeathEffectsController>();

		// This action is passed along with the stage, sound player and damage type, so the death
		// screen's effects match the cause of death.
		dec.TriggerDeathEffects(this, UISystem.Stage, UISystem.SoundPlayer,  Parent.DamageType);
			                       
	}

	public void FadeOutPostDeathScreen()
	{
		// This uses the UISystem saved in FadeOutPreDeathScreen, so calling it before that method
		// runs would hit a null UISystem.
		Fader = UISystem.CreateFader(UISystem.transform);
		Fader.CallFunction = RestartStage;
		
		Fader.Fade(0f, 1f, 0.35f);
	}

	public void RestartStage()
	{
		// The scene is reloaded by the index of the currently loaded level, which restarts the
		// same stage.
		UnityEngine.SceneManagement.SceneManager.LoadScene(Application.loadedLevel);
	}

}
