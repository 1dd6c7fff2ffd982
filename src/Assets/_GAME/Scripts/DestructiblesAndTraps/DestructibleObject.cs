/*
 * Tracks hit points for a breakable stage object. Damage comes in through ApplyDamage, and when HP
 * reaches zero the object is finished off in one of two ways: it plays a "Death" animator trigger
 * and waits for that clip to end, or it completes at once. Finishing destroys ObjectToDestroy,
 * detaches and enables ObjectToActivate, and spawns the explosion effect. The destruction sound
 * and the optional heart spawn happen at the moment HP drops. Start must run before any damage
 * arrives, because it sets HP, finds the Stage and adds SpriteFX, and Type then picks the sound
 * and ImpactType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DestructibleObject : MonoBehaviour {
	// INSPECTOR VARIABLES
	[SerializeField]
	private int MaxHP;
	[SerializeField]
	private GameObject GorePTFX;
	[SerializeField]
	private GameObject ExplodePTFX;
	[SerializeField]
	private GameObject GoreSpawnPoint;
	[SerializeField]
	private GameObject ObjectToDestroy;
	[SerializeField]
	private GameObject ObjectToActivate;
	[SerializeField]
	private bool SpawnHeartOnDeath;
	[SerializeField]
	private HeartPower HeartPower;
	[SerializeField]
	private Transform HeartSpawnPoint;


	// INTERNAL STATES
	private int HP;
	/// <summary>
	/// Set as soon as HP reaches zero and blocks all later damage, even while the death animation
	/// is still playing.
	/// </summary>
	private bool bIsDying;
	/// <summary>
	/// Set only when destruction completes, either immediately or at the end of the death wait.
	/// </summary>
	private bool bIsDead;


	// INTERNALS
	private Stage Stage { get; set; }
	private SoundPlayer SoundPlayer { get; set; }
	private SpriteFX SpriteFX { get; set; }
	private SoundIdentifier DestructionSound { get; set; }
	private Animator animator;

	/// <summary>
	/// Filled in by SetupSounds from Type; Start leaves it at its default for types that no case
	/// handles.
	/// </summary>
	public ImpactType ImpactType { get; set; }
	public DestructableObjectType Type;


	private void Start() {
		// The inspector value is scaled by ten, so MaxHP 3 becomes 30 HP, and damage amounts are
		// subtracted from the scaled figure.
		MaxHP = MaxHP * 10;
		HP = MaxHP;

		animator = GetComponent<Animator>();
		Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
		SoundPlayer = Stage.SoundPlayer;
		SpriteFX = gameObject.AddComponent<SpriteFX>();
		SetupSounds();
	}

	private void SetupSounds() {
		// Elemental_Part, Beholder_Spawner and Beholder_Bit set no DestructionSound, so for them
		// PlayDestructionSound passes the enum's default value.
		switch(Type) {
		case DestructableObjectType.Bramble:
			DestructionSound = SoundIdentifier.ENV_BrambleBush;
			ImpactType = ImpactType.PLAYER;
			break;
		case DestructableObjectType.Wall_Large:
			DestructionSound = SoundIdentifier.ENV_WallBreak_Large;
			ImpactType = ImpactType.STONE;
			break;
		case DestructableObjectType.Wall_Small:
			DestructionSound = SoundIdentifier.ENV_WallBreak_Small;
			ImpactType = ImpactType.STONE;
			break;
		case DestructableObjectType.Elemental_Part:
			ImpactType = ImpactType.STONE;
			break;
		case DestructableObjectType.Skelly_Spawner:
			DestructionSound = SoundIdentifier.I_Smash_Lite;
			ImpactType = ImpactType.BONE;
			break;
		case DestructableObjectType.Skull:
			DestructionSound = SoundIdentifier.I_Impact_Skeleton;
			ImpactType = ImpactType.BONE;
			break;
		case DestructableObjectType.Beholder_Spawner:
		case DestructableObjectType.Beholder_Bit:
			ImpactType = ImpactType.FLESH;
			break;
		case DestructableObjectType.Egg_Spawner:
		case DestructableObjectType.Grub_Spawner:
		case DestructableObjectType.Slime_Egg_Trap:
			DestructionSound = SoundIdentifier.I_Impact_Squishy;
			ImpactType = ImpactType.FLESH;
			break;
		case DestructableObjectType.Ghost_Spawner:
			DestructionSound = SoundIdentifier.E_Ghost_Death;
			ImpactType = ImpactType.SPIRIT;
			break;
		}
	}

	private void SpawnGore(GameObject gorePTFX) {
		if(gorePTFX != null) {
			GameObject thisGorePTFX = Instantiate(gorePTFX);
			if(GoreSpawnPoint != null) {
				thisGorePTFX.transform.position = GoreSpawnPoint.transform.position;
			} else {
				thisGorePTFX.transform.position = transform.position;
			}
		}
	}

	public bool ApplyDamage(DamageCoinData thisDamageCoinData) {
		bool bDidApplyDamage = false;

		// Hits after the fatal one return false and do nothing, because the dying flag and the
		// non-positive HP both stop them.
		if(!bIsDying && HP > 0) {
			HP = HP - thisDamageCoinData.iDamageAmount;
			SpriteFX.DamageFlash();
			SpawnGore(GorePTFX);

			// Example: 30 HP hit for 12 goes to 18, then to 6, then to -6, and that third hit
			// starts dying; overkill is not clamped.
			if(HP <= 0) {
				bIsDying = true;
				// A missing Animator or a controller without a "Death" parameter falls through to
				// immediate destruction.
				if(DoesAnimatorHaveParameter("Death")) {
					animator.SetTrigger("Death");
					StartCoroutine(WaitUntilEndOfDeathAnimation());
				} else {
					SetIsDead(true);
					if(ObjectToDestroy) {
						Destroy(ObjectToDestroy);
					}
					if(ObjectToActivate) {
						// Unparenting first keeps the activated object from being removed along
						// with a parent that is being destroyed.
						ObjectToActivate.transform.parent = null;
						ObjectToActivate.SetActive(true);
					}
					SpawnGore(ExplodePTFX);
				}
				PlayDestructionSound();
				if(SpawnHeartOnDeath) {
					// The heart spawns at HeartSpawnPoint if one is set, otherwise at this
					// object's position.
					Stage.SpawnHeart(HeartSpawnPoint != null ? HeartSpawnPoint.position : transform.position, HeartPower);
				}
			}

			bDidApplyDamage = true;
		}

		return bDidApplyDamage;
	}

    private void PlayDestructionSound()
    {
		SoundPlayer.PlaySound(DestructionSound);
    }

    private bool DoesAnimatorHaveParameter(string paramName) {
		if(animator != null) {
			// A linear scan of the parameters by name; it returns false when no Animator was found
			// in Start.
			foreach(AnimatorControllerParameter thisParam in animator.parameters) {
				if(thisParam.name == paramName) {
					return true;
				}
			}
		}
		return false;
	}

	private IEnumerator WaitUntilEndOfDeathAnimation() {
		AnimatorStateInfo thisAnimatorState = animator.GetCurrentAnimatorStateInfo(0);
		int frameCount = 0;

		// The loop ends once the "Death" state reaches 99% of its normalized time, or when
		// something else calls SetIsDead(true). If neither happens, the frame counter forces an
		// end on the check after 61 frames have been waited.
		while(!IsDead()) {
			thisAnimatorState = animator.GetCurrentAnimatorStateInfo(0);
			if(thisAnimatorState.IsName("Death") && thisAnimatorState.normalizedTime >= 0.99f) {
				SetIsDead(true);
			}
			if(frameCount > 60) {
				Debug.Log("Destructible object timeout. Animator state normalized time is " + thisAnimatorState.normalizedTime);
				SetIsDead(true);
			} else {
				frameCount++;
				yield return new WaitForEndOfFrame();
			}
		}

		// The same finishing steps as the no-animation path in ApplyDamage, run only after the
		// wait ends.
		if(ObjectToDestroy) {
			Destroy(ObjectToDestroy);
		}
		if(ObjectToActivate) {
			ObjectToActivate.transform.parent = null;
			ObjectToActivate.SetActive(true);
		}
		SpawnGore(ExplodePTFX);
	}

    /// <summary>
    /// Because it is public, an outside call can end the death wait early and trigger the final
    /// cleanup.
    /// </summary>
    public void SetIsDead(bool thisBool) {
		bIsDead = thisBool;
	}

	public bool IsDead() {
		return bIsDead;
	}
}
