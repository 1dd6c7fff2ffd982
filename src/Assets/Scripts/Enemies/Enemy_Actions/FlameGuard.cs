/*
 * Defines a ground enemy that draws the player toward itself while walking and sets
 * ImmuneToNormalAttacks during its idle, walk and back-off animations. In the Walk animation, each
 * fixed update checks a box ahead of the guard. Unless the player is being knocked back, it then
 * reduces the player's Gsp along the facing direction. UpdateNonFixed plays a suction particle
 * effect only during Walk. UpdateSuctionDir keeps that effect aligned with the facing and runs
 * every frame, when the effect starts and whenever ForceDir turns the guard.
 */
using UnityEngine;

public class FlameGuard : Enemy
{
	#region PUBLIC VARIABLES

	public override int HPMax
	{
		get
		{
			return 750;
		}
	}
		
	public override float GspMax
	{
		get
		{
			return 0.5f;
		}
	}

	public override float Acc
	{
		get
		{
			return 5.0f;
		}
	}

	public override float Dec
	{
		get
		{
			return 10.0f;
		}
	}

	public override float Air
	{
		get
		{
			return 10.0f;
		}
	}

	public override float Frc
	{
		get
		{
			return 6.0f;
		}
	}

	public override float CollisionWidth
	{
		get
		{
			return 0.275f;
		}
	}

	public override float CollisionUpper
	{
		get
		{
			return 0.7f;
		}
	}

	public override float CollisionLower
	{
		get
		{
			return 0.0f;
		}
	}

	public override float AttackRange
	{
		get
		{
			return 0.9f;
		}
	}

	public override float AttackCooldown
	{
		get
		{
			return 2f;
		}
	}

	public override float PlayerTrackingRange
	{
		get
		{
			return 7f;
		}
	}

	public override float ActivationRange
	{
		get
		{
			return 10f;
		}
	}
	protected override bool Decapable
	{
		get
		{
			return false;
		}
	}

	protected override bool HasSpawnAnimation
	{
		get
		{
			return false;
		}
	}
	protected override float StunDuration
	{
		get
		{
			return 0.4f;
		}
	}

	public override float KnockbackMultiplier
	{
		get
		{
			return 0.75f;
		}
	}

	protected override float StunThreshold
	{
		get
		{
			return float.PositiveInfinity;
		}
	}

	protected override int StaggerThreshold
	{
		get
		{
			return 4;
		}
	}

	public override SoundIdentifier DeathSound
	{
		get
		{
			return SoundIdentifier.E_FlameGuard_Death;
		}
	}

	protected override SoundIdentifier HelloSound
	{
		get
		{
			return SoundIdentifier.E_FlameGuard_Hello;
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
			return 0.2f;
		}
	}

	public override float IceDamageMultiplier
	{
		get
		{
			return 2.0f;
		}
	}
	public override ImpactType ImpactType
	{
		get
		{
			return ImpactType.BONE;
		}
	}
	protected override int ManaReturn
	{
		get
		{
			return 40;
		}
	}

	#endregion

	[SerializeField]
	private ParticleSystem SuctionPTFX;

	/// <summary>
	/// The pull zone spans 0.3 to 2.1 units ahead of the guard and -0.15 to 0.95 units above its
	/// position.
	/// </summary>
	private const float PullDistanceStart = 0.3f;

	private const float PullDistanceEnd = 2.1f;

	private const float PullHeightUpper = 0.95f;

	private const float PullHeightLower = -0.15f;
		
	public override void AE_ShakeCam()
	{
		Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.12f, 0.5f);
		this.SoundPlayer.PlaySound(SoundIdentifier.I_Smash_1);
	}
		
	public override void UpdateFixed()
	{
		if (this.CharacterAnimation.AnimCurrent == "Walk") 
		{
			// Both height bounds are strict, so a player exactly on either edge is not pulled.
			if (this.Player.Position.y > this.Position.y + FlameGuard.PullHeightLower && this.Player.Position.y < this.Position.y + FlameGuard.PullHeightUpper) 
			{
				bool correctRange = false;
				int dir = this.CharacterAnimation.FacingDir;
				// Example: facing right at x 5 gives a zone from 5.3 to 7.1; facing left gives 4.7
				// down to 2.9, hence the reversed comparisons.
				float start = this.Position.x + FlameGuard.PullDistanceStart * dir;
				float end = this.Position.x + FlameGuard.PullDistanceEnd * dir;
				if (dir == 1) 
				{
					if (this.Player.Position.x > start && this.Player.Position.x < end)
					{
						correctRange = true;
					}
				} 
				else 
				{
					if (this.Player.Position.x < start && this.Player.Position.x > end)
					{
						correctRange = true;
					}
				}
				if (correctRange)
				{
					// No pull while the player's knockback action is active.
					if (!this.Player.Actions[(int)PlayerActionOrder.KNOCKBACK].IsActive)
					{
						// Takes 7 per second times the facing direction off the player's Gsp for
						// every fixed update spent in the zone.
						this.Player.Gsp -= dir * 7f * Time.deltaTime;
					}
				}
			}
		}
		base.UpdateFixed();
	}

	public override void UpdateNonFixed()
	{
		base.UpdateNonFixed();
		this.UpdateSuctionDir();
		// Immunity follows the current animation name each frame, so any other animation, such as
		// an attack, clears it.
		if (this.CharacterAnimation.AnimCurrent == "Idle" || this.CharacterAnimation.AnimCurrent == "Walk" || this.CharacterAnimation.AnimCurrent == "Back Off")
		{
			ImmuneToNormalAttacks = true;
		}
		else
		{
			ImmuneToNormalAttacks = false;
		}
		if (this.CharacterAnimation.AnimCurrent == "Walk")
		{
			if (!this.SuctionPTFX.isPlaying) 
			{
				// The direction is refreshed just before Play so the effect starts facing the
				// right way.
				this.UpdateSuctionDir();
				this.SuctionPTFX.Play();
			}
		} 
		else 
		{
			this.SuctionPTFX.Stop();
		}
	}

	public override void AE_PlayAttackSound()
	{
		this.SoundPlayer.PlaySoundDistance(SoundIdentifier.E_FlameGuard_Attack, this.Position);
	}

	public override void AE_DeathFinished()
	{
		base.AE_DeathFinished();
		// Both effect children must exist; they are stopped, then destroyed 1.5 seconds later.
		ParticleSystem swordPTFX = this.CharacterTrans.transform.Find("SWord_ptfx").GetComponent<ParticleSystem>();
		ParticleSystem shieldPTFX = this.CharacterTrans.transform.Find("Shield_ptfx").GetComponent<ParticleSystem>();
		swordPTFX.Stop();
		shieldPTFX.Stop();
		Destroy(swordPTFX.gameObject, 1.5f);
		Destroy(shieldPTFX.gameObject, 1.5f);
	}

	public override void ForceDir(int dir)
	{
		base.ForceDir(dir);
		this.UpdateSuctionDir();
	}

	private void UpdateSuctionDir()
	{
		if (this.CharacterAnimation.FacingDir == 1) 
		{
			this.SuctionPTFX.transform.localEulerAngles = new Vector3(0f, 270f, 90f);
		} 
		else 
		{
			this.SuctionPTFX.transform.localEulerAngles = new Vector3(0f, 90f, 90f);
		}
	}

	protected override void HitByFailedAttack()
	{
		this.SoundPlayer.PlaySoundDistance(SoundIdentifier.P_Block_Light, this.Position);
		this.CharacterAnimation.SpriteFX.StartFlashing(1, FlashColourType.WHITE);
		// Sets the guard's own Gsp to 1.25 against its facing direction.
		this.Gsp = this.CharacterAnimation.FacingDir * -1.25f;
	}

	protected override void Die()
	{
		base.Die();
		this.SoundPlayer.PlaySound(SoundIdentifier.E_HellHound_Burn);
	}
}
