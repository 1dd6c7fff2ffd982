/*
 * A durable melee enemy with a stun threshold of Mathf.Infinity and a stagger threshold of 4. Its
 * stats come from property overrides. It adds its own whip sound, and its death adds a sound and
 * winds down two particle effects attached to its body.
 */
using UnityEngine;

public class PlagueSkelly : Enemy
{
	public override int HPMax { get { return 520; } }
	public override float GspMax { get { return 0.85f; } } // larger: faster
	public override float Acc { get { return 5.0f; } } // larger: more responsive
	public override float Dec { get { return 10.0f; } } // larger: more responsive
	public override float Air { get { return 10.0f; } } // larger: more responsive
	public override float Frc { get { return 6f; } }

	public override float CollisionWidth { get { return 0.3f; } }
	public override float CollisionUpper { get { return 0.88f; } }
	public override float CollisionLower { get { return 0.0f; } }

	public override float AttackRange { get { return 1.4f; } }
	public override float AttackCooldown { get { return 2.25f; } }

	public override float PlayerTrackingRange { get { return 4f; } }
	public override float ActivationRange { get { return 6.5f; } }

	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	protected override float StunDuration { get { return 0f; } }
	public override float KnockbackMultiplier { get { return 0.85f; } }
	protected override float StunThreshold { get { return Mathf.Infinity; } }
	protected override int StaggerThreshold { get { return 4; } }

	public override SoundIdentifier AttackSound { get { return SoundIdentifier.E_RedSkeleton_AttackSwish; } }
	protected override SoundIdentifier HelloSound { get { return SoundIdentifier.E_PlagueSkelly_Hello; } }
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_RedSkeleton_Death; } }

	public override float MeleeDamageMultiplier { get { return 1.0f; } }
	public override float FireDamageMultiplier { get { return 0.5f; } }
	public override float IceDamageMultiplier { get { return 2.0f; } }

	protected override int ManaReturn { get { return 32; } }

	//=========================================================================================================================================
	// SET UP / SHUT DOWN
	//=========================================================================================================================================

	public override void AE_PlayAttackSound()
	{
		// Uses PlaySound rather than PlaySoundDistance, so no Position is passed, unlike the other
		// sounds in these enemies.
		SoundPlayer.PlaySound(SoundIdentifier.E_PlagueSkelly_Whip);
	}

	protected override void RunDeathAction()
	{
		base.RunDeathAction();

		// Plays the plague death sound after the base death action has run.
		SoundPlayer.PlaySoundDistance(SoundIdentifier.E_PlagueSkelly_Death, Position);

		ParticleSystem[] ptfx = new ParticleSystem[2];
		// Transform.Find with a plain name matches only direct children of CharacterTrans. If
		// either child is missing, Find returns null and the GetComponent call throws.
		ptfx[0] = CharacterTrans.transform.Find("mushrooms_PTFX").GetComponent<ParticleSystem>();
		ptfx[1] = CharacterTrans.transform.Find("stench_PTFX").GetComponent<ParticleSystem>();

		foreach (ParticleSystem ptfxItem in ptfx)
		{
			// Stop ends emission, and destroying each child 5.5 s later gives particles already
			// emitted time to play out.
			ptfxItem.Stop();
			Destroy(ptfxItem.gameObject, 5.5f);
		}
	}
} 
