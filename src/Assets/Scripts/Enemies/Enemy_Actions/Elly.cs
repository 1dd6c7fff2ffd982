/*
 * Defines a heavy ground enemy that randomly picks one of two attack animations. It remembers the
 * choice in AttackCurrent so its stagger animation and swing sound match the last attack. The
 * action list holds spawn, attack, search-and-destroy, stun, death and stagger logic. Direct
 * references to the attack and stagger actions let their animation names be set before they run.
 * Animation events shake the camera and spawn a smash effect, and death spawns a full heart,
 * shakes the camera and stops its particle effects.
 */
using UnityEngine;

public class Elly : Enemy
{
	#region PUBLIC VARIABLES

	public override int HPMax
	{
		get
		{
			return 655;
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
			return 0.16f;
		}
	}

	public override float CollisionUpper
	{
		get
		{
			return 0.45f;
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
			return 0.95f;
		}
	}

	public override float AttackCooldown
	{
		get
		{
			return 1.55f;
		}
	}

	public override float PlayerTrackingRange
	{
		get
		{
			return 4.5f;
		}
	}

	public override float ActivationRange
	{
		get
		{
			return 6f;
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
			return 0.3f;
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

	public override SoundIdentifier AttackSound
	{
		get
		{
			return SoundIdentifier.None;
		}
	}

	public override SoundIdentifier DeathSound
	{
		get
		{
			return SoundIdentifier.E_Colossus_Death;
		}
	}

	protected override SoundIdentifier HelloSound
	{
		get
		{
			return SoundIdentifier.E_Colossus_Hello;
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
			return 0.75f;
		}
	}

	public override float IceDamageMultiplier
	{
		get
		{
			return 2.0f;
		}
	}

	#endregion
	[SerializeField]
	private GameObject SmashPTFX;

	private int AttackCurrent{ get; set; }

	private EnemyAttackAL AttackAL{ get; set; }

	private EnemyStaggerAL StaggerAL{ get; set; }

	#region INITIALIZATION

	public override ImpactType ImpactType
	{
		get
		{
			return ImpactType.STONE;
		}
	}
	protected override int ManaReturn
	{
		get
		{
			return 36;
		}
	}

	protected override int StaggerThreshold
	{
		get
		{
			return 3;
		}
	}

	/// <summary>
	/// AttackAL and StaggerAL are kept so Attack and Stagger can swap their animation names.
	/// </summary>
	protected override void SetupActions()
	{
		this.Actions = new System.Collections.Generic.List<ActionLogic>();
		this.Actions.Add(this.gameObject.AddComponent<EnemySpawnAL>());
		this.AttackAL = this.gameObject.AddComponent<EnemyAttackAL>();
		this.Actions.Add(this.AttackAL);
		this.Actions.Add(this.gameObject.AddComponent<EnemySearchAndDestroyAL>());
		this.Actions.Add(this.gameObject.AddComponent<EnemyStunAL>());
		this.Actions.Add(this.gameObject.AddComponent<EnemyDeathAL>());
		this.StaggerAL = this.gameObject.AddComponent<EnemyStaggerAL>();
		this.Actions.Add(this.StaggerAL);
		this.InitiateActions();
	}

	#endregion
		

	#region FUNCTIONALITIES

	public override void Attack()
	{
		// Random.value falls in 0 to 1, so each variant is chosen about half the time; exactly 0.5
		// picks variant 1.
		float rand = Random.value;
		if (rand > 0.5f)
		{
			this.AttackCurrent = 0;
			this.AttackAL.AttackAnimationStr = "Attack";
		}
		else
		{
			this.AttackCurrent = 1;
			this.AttackAL.AttackAnimationStr = "Attack 2";
		}
		// AttackCurrent stays set until the next attack, so later stagger and sound events follow
		// it.
		base.Attack();
	}

	public override void Stagger()
	{
		// Before any attack AttackCurrent is 0, so the first stagger uses "Stagger Start".
		if (this.AttackCurrent == 0)
		{
			this.StaggerAL.StaggerAnimStr = "Stagger Start";
		}
		else
		{
			this.StaggerAL.StaggerAnimStr = "Stagger Start 2";
		}
		this.StaggerAL.RunAction();
	}

	public override void AE_ShakeCam()
	{
		// The main camera must carry OldCameraFollow.
		Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.11f, 0.5f);
		this.SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_AxeSmash);
		GameObject smashEffect = Instantiate(SmashPTFX);
		// The smash effect lands 0.723 units ahead along the facing, e.g. at x + 0.723 when facing
		// right.
		smashEffect.transform.position = Position + Vector2.right * this.CharacterAnimation.FacingDir * 0.723f;
	}

	public override void AE_PlayAttackSound()
	{
		if (this.AttackCurrent == 0)
		{
			this.SoundPlayer.PlaySound(SoundIdentifier.E_BigSwing_0);
		}
		else
		{
			this.SoundPlayer.PlaySound(SoundIdentifier.E_BigSwing_1);
		}
	}

	#endregion


	#region DEATH

	protected override void RunDeathAction()
	{
		base.RunDeathAction();
		this.SpawnHeart();
		Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.11f, 0.5f);
		this.CharacterAnimation.SpriteFX.IsVisible = false;
		// The Ground PTFX child must exist; the ice effect is optional and is stopped only when
		// found.
		ParticleSystem groundPTFX = this.CharacterTrans.transform.Find("Ground PTFX").GetComponent<ParticleSystem>();
		groundPTFX.Stop();
		if (this.CharacterTrans.transform.Find("ice_PTFX"))
		{
			ParticleSystem icePTFX = this.CharacterTrans.transform.Find("ice_PTFX").GetComponent<ParticleSystem>();
			icePTFX.Stop();
		}
		this.SoundPlayer.PlaySound(SoundIdentifier.ENV_WallBreak_Large);
	}

	protected virtual void SpawnHeart()
	{
		this.Stage.SpawnHeart(this.Position, HeartPower.FULL);
	}

	#endregion
}
