/*
 * A slow, ranged enemy that fires ProjectileObj from its Turret. Its stats come from property
 * overrides, SetupActions builds its action list, and a callback launches the shot. PlagueHound
 * derives from it and changes only a few numbers.
 */
using UnityEngine;

public class Hound : Enemy
{
	/// <summary>
	/// The prefab that AE_SpawnProjectile launches; it is assigned in the inspector through
	/// SerializeField.
	/// </summary>
	[SerializeField] protected GameObject ProjectileObj;
    [SerializeField] protected GameObject ProjectilePTFXObj;

	public override int HPMax { get { return 200; } }
	public override float GspMax { get { return 0.4f; } } // larger: faster
	public override float Acc { get { return 5.0f; } } // larger: more responsive
	public override float Dec { get { return 10.0f; } } // larger: more responsive
	public override float Air { get { return 10.0f; } } // larger: more responsive
    public override float Frc { get { return 6f; } }

	public override float CollisionWidth { get { return 0.2f; } }
	public override float CollisionUpper { get { return 0.425f; } }
	public override float CollisionLower { get { return 0.0f; } }

	public override float AttackCooldown { get { return 3.9f; } }

	public override float PlayerTrackingRange { get { return 12f; } }
	public override float ActivationRange { get { return 12.0f; } }

	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
    protected override float StunDuration { get { return 0f; } }
	protected override float StunThreshold { get { return 65f; } }
	public override float KnockbackMultiplier { get { return 0.85f; } }
	protected override int StaggerThreshold { get { return 2; } }

	public override bool IsRanged { get { return true; } }
	/// <summary>
	/// Sets the distance band of 1.2 to 1.8 that goes with IsRanged.
	/// </summary>
	public override float RangeMin { get { return 1.2f; } }
	public override float RangeMax { get { return 1.8f; } }

	public override SoundIdentifier ShootSound { get { return SoundIdentifier.E_HellHound_Attack; } }
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_HellHound_Death; } }

	protected override Vector2 SpawnPTFXOffset { get { return new Vector2 (0f, 0.24f); } }

	protected override int ManaReturn { get { return 24; } }

	//=========================================================================================================================================
	// SET UP / SHUT DOWN
	//=========================================================================================================================================

	protected override void SetupActions()
	{
		// Uses the same six-slot order as the other enemies, with EnemyFireProjectileAL in the
		// attack slot instead of a melee attack.
		Actions = new System.Collections.Generic.List<ActionLogic>();
		Actions.Add(base.gameObject.AddComponent<EnemySpawnAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyFireProjectileAL>());
		Actions.Add(base.gameObject.AddComponent<EnemySearchAndDestroyAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyStunAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyDeathAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyStaggerAL>());
		InitiateActions();
	}

	protected override void Stun()
	{
		// Plays a yelp at the hound's position after the base stun handling has run.
		base.Stun();

		SoundPlayer.PlaySoundDistance(SoundIdentifier.E_HellHound_Yelp, Position);
	}

	//=========================================================================================================================================
	// CALLBACKS
	//=========================================================================================================================================

	public override void AE_SpawnProjectile()
	{
		// Plays ShootSound at Position, then launches ProjectileObj from the Turret transform's
		// world position rather than from the body's Position.
		SoundPlayer.PlaySoundDistance(ShootSound, Position);
		LaunchProjectile(ProjectileObj, Turret.transform.position);
	}
}
