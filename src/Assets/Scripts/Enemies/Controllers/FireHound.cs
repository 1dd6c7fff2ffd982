/*
 * Defines a hound enemy with fixed stats: 265 HP, half fire damage and 1.4x ice damage. Each
 * frame, while search-and-destroy is actively tracking the player within 1.85 units horizontally,
 * time builds up toward a random limit. When the limit is reached, the charge-up particles play
 * and the charge action runs. Stun and death stop those particles.
 */
using UnityEngine;

public class FireHound : Hound
{
	#region PUBLIC VARIABLES

	public override int HPMax
	{
		get
		{
			return 265;
		}
	}

	public override float MeleeDamageMultiplier
	{
		get
		{
			return 1f;
		}
	}

	public override float FireDamageMultiplier
	{
		get
		{
			return 0.5f;
		}
	}

	public override float IceDamageMultiplier
	{
		get
		{
			return 1.4f;
		}
	}

	public override float RangedAttackCooldown
	{
		get
		{
			return 3f;
		}
	}

	#endregion

	[SerializeField]
	private ParticleSystem ChargeUpPTFX;

	private float ActionCounter{ get; set; }

	private float ActionLimit{ get; set; }

	private FireHoundChargeAL ChargeAL{ get; set; }

	private EnemySearchAndDestroyAL SearchAndDestroy{ get; set; }

	#region INITIALIZATION

	public override void Initiate()
	{
		base.Initiate();
		// Without this, ActionLimit stays 0 and the first in-range frame would trigger a charge.
		this.SetActionLimit();
	}

	protected override void SetupActions()
	{
		this.Actions = new System.Collections.Generic.List<ActionLogic>();
		this.Actions.Add(this.gameObject.AddComponent<EnemySpawnAL>());
		this.Actions.Add(this.gameObject.AddComponent<EnemyFireProjectileAL>());
		// Kept as fields so UpdateActions and Stun can query these actions directly.
		this.SearchAndDestroy = this.gameObject.AddComponent<EnemySearchAndDestroyAL>();
		this.Actions.Add(this.SearchAndDestroy);
		this.Actions.Add(this.gameObject.AddComponent<EnemyStunAL>());
		this.Actions.Add(this.gameObject.AddComponent<EnemyDeathAL>());
		this.Actions.Add(this.gameObject.AddComponent<EnemyStaggerAL>());
		this.ChargeAL = this.gameObject.AddComponent<FireHoundChargeAL>();
		this.Actions.Add(this.ChargeAL);
		this.InitiateActions();
	}

	#endregion


	#region FUNCTIONALITIES

	protected override void Stun()
	{
		base.Stun();
		// The particles are stopped only while a charge is running.
		if (this.ChargeAL.IsActive)
		{
			this.ChargeUpPTFX.Stop();
		}
	}
		
	public override void UpdateNonFixed()
	{
		this.UpdateActions();
		base.UpdateNonFixed();
	}

	public override void AE_Launch()
	{
		this.ChargeAL.BeginCharge();
	}

	public override void AE_Summon()
	{
		this.CharacterAnimation.SpriteFX.Shaker.SideShake(0.025f, 0.6f);
	}

	private void SetActionLimit()
	{
		// A limit of 3.0 needs three seconds of in-range time before charging.
		this.ActionLimit = Random.Range(2.5f, 3.4f);
	}

	private void UpdateActions()
	{
		if (this.SearchAndDestroy.IsActive && this.SearchAndDestroy.TrackingLevel == TrackingLevelType.ACTIVE) 
		{
			float distX = this.GetXDistanceToPlayer();
			// The counter is not reset when the player leaves range, so time adds up across
			// separate approaches.
			if (distX < 1.85f) 
			{
				this.ActionCounter += Time.deltaTime;
				if (this.ActionCounter >= this.ActionLimit) 
				{
					// When dead, the particles are skipped but the charge still runs.
					if (!this.IsDead)
					{
						this.ChargeUpPTFX.Play();
					}
					this.ChargeAL.RunAction();
					this.SetActionLimit();
					this.ActionCounter = 0f;
				}
			}
		}
	}

	#endregion


	#region DEATH

	protected override void RunDeathAction()
	{
		base.RunDeathAction();
		this.ChargeUpPTFX.Stop();
	}

	#endregion
}
