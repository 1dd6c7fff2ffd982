/*
 * Drives a flying enemy that patrols sideways along an invisible rail and, when the player is
 * ahead at a suitable height, swoops vertically toward them. Each fixed update while alive sets
 * Position to RailPosition plus PosOffset. UpdateFixed moves the rail along x. UpdateNonFixed and
 * UpdateCollision choose the travel direction. A chain of three RoutineSwoopAtPlayer coroutines
 * writes PosOffset. CanSwoop is cleared when a swoop starts and set again only when its last stage
 * ends, so swoops never overlap. Update separately switches IsActive and the sprite trail by
 * distance to the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DarkSoul : Enemy
{
	#region PUBLIC VARIABLES

	public override int HPMax
	{
		get
		{
			return 1;
		}
	}
		
	public override float GspMax
	{
		get
		{
			return 0.7f;
		}
	}

	public override float Air
	{
		get
		{
			return 1.4f;
		}
	}

	public override float CollisionWidth
	{
		get
		{
			return 0.225f;
		}
	}

	public override float CollisionUpper
	{
		get
		{
			return 0.125f;
		}
	}

	public override float CollisionLower
	{
		get
		{
			return -0.125f;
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
			return 3f;
		}
	}

	public override float PlayerTrackingRange
	{
		get
		{
			return 2.65f;
		}
	}

	public override float ActivationRange
	{
		get
		{
			return 5f;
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
			return 0f;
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

	public override SoundIdentifier DeathSound
	{
		get
		{
			return SoundIdentifier.E_DarkKnight_Death;
		}
	}

	public override bool UsesCollisions
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Movement comes from UpdateFixed writing Position directly from RailPosition and PosOffset,
	/// not from physics.
	/// </summary>
	public override bool UsesPhysicsMovement
	{
		get
		{
			return false;
		}
	}
		
	private Vector2 FlyVelocity{ get; set; }

	private float TargetSpeedX{ get; set; }

	private float TargetSpeedY{ get; set; }

	private float SpeedX{ get; set; }
	protected override int ManaReturn
	{
		get
		{
			return 12;
		}
	}
	/// <summary>
	/// Chooses FlightSpeedLimitX in Initiate: SLOW 0.825, MEDIUM 1.4 and FAST 1.9 units per second,
	/// a value also used as the forward ray length.
	/// </summary>
	[SerializeField]
	private DarkSoulSpeed SpeedRank = DarkSoulSpeed.MEDIUM;

	public override ImpactType ImpactType
	{
		get
		{
			return ImpactType.SPIRIT;
		}
	}
	private float RayLength{ get; set; }

	private float FlightSpeedLimitX{ get; set; }

	/// <summary>
	/// Point on the patrol line; only its x changes after Initiate, so its y is the fixed cruising
	/// height that swoop offsets are measured from.
	/// </summary>
	private Vector2 RailPosition{ get; set; }

	/// <summary>
	/// Vertical offset from the rail, written by the swoop coroutine and zeroed when its last stage
	/// ends.
	/// </summary>
	private Vector2 PosOffset{ get; set; }

	private ParticleSystem Trail{ get; set; }

	private int MoveDir{ get; set; }

	private float PlayerY{ get; set; }

	/// <summary>
	/// True while no swoop is running; it gates both the direction check and DetectPlayer in
	/// UpdateNonFixed.
	/// </summary>
	private bool CanSwoop{ get; set; }

	private Color TrailColourStart{ get; set; }

	private Color TrailColourEnd{ get; set; }

	private int LayerMaskFlight{ get; set; }

	#endregion


	#region INITIALIZATION

	/// <summary>
	/// Puts EnemyStunAL fourth and EnemyDeathAL fifth, matching their positions in Elly's list,
	/// with EmptyAL in every other slot.
	/// </summary>
	protected override void SetupActions()
	{
		this.Actions = new List<ActionLogic>();

		this.Actions.Add(this.gameObject.AddComponent<EmptyAL>());

		this.Actions.Add(this.gameObject.AddComponent<EmptyAL>());

		this.Actions.Add(this.gameObject.AddComponent<EmptyAL>());

		this.Actions.Add(this.gameObject.AddComponent<EnemyStunAL>());

		this.Actions.Add(this.gameObject.AddComponent<EnemyDeathAL>());

		this.Actions.Add(this.gameObject.AddComponent<EmptyAL>());

		this.InitiateActions();
	}

	/// <summary>
	/// These four overrides are empty; the soul's behavior comes from the update methods and
	/// coroutines below.
	/// </summary>
	protected override void InitiateAI()
	{
	}

	public override void CancelAllActions()
	{
	}
		
	public override void FindGround()
	{
	}

	public override void Stagger()
	{
	}

	#endregion


	#region FUNCTIONALITIES

	public override void Initiate()
	{
		base.Initiate();
		// Combines four layer bits into the mask used by the forward raycast in UpdateCollision;
		// the vertical swoop check uses the inherited LayerMaskGround instead.
		int layerDefault = 1 << 11;
		int layerInteractable = 1 << 15;
		int layerPlatform = 1 << 23;
		int layerImpactable = 1 << 27;
		LayerMaskFlight = layerDefault | layerInteractable | layerPlatform | layerImpactable; 
		this.RailPosition = this.transform.position;
		this.SetState(new BeholderCS());
		switch (this.SpeedRank)
		{
			case DarkSoulSpeed.SLOW:
				this.FlightSpeedLimitX = 0.825f;
				break;
			case DarkSoulSpeed.MEDIUM:
				this.FlightSpeedLimitX = 1.4f;
				break;
			case DarkSoulSpeed.FAST:
				this.FlightSpeedLimitX = 1.9f;
				break;
		}
		// The forward look-ahead equals one second of travel at top speed, e.g. 1.4 units for
		// MEDIUM.
		this.RayLength = this.FlightSpeedLimitX;
		this.CanSwoop = true;
		// The trail is optional: without a Trail child, Trail stays null and SetAura, SetTrailDir
		// and the death code skip it.
		if (this.CharacterTrans.transform.Find("Trail"))
		{
			this.Trail = CharacterTrans.transform.Find("Trail").GetComponent<ParticleSystem>();
			this.CharacterAnimation.SpriteFX.AddSpriteTrail();
			this.CharacterAnimation.SpriteFX.SpriteTrail.TrailInterval = 0.04f;
			this.TrailColourStart = new Color(1f, 0f, 0f, 0.5f);
			this.TrailColourEnd = new Color(1f, 0f, 0f, 0.5f);
		}
		this.MoveDir = this.CharacterAnimation.FacingDir;
		// Starts heading toward its initial facing; SpeedX begins at zero and eases up in
		// UpdateFixed.
		this.TargetSpeedX = this.FlightSpeedLimitX * this.MoveDir;
		this.SetTrailDir();
		this.IsActive = false;
	}
		
	public override void UpdateStandardAnimations()
	{
	}
		
	private void Update()
	{
		// Distance is measured to a point 0.21 above the player; state changes only when the
		// 5-unit threshold is crossed, so StartTrail and StopTrail run once per crossing.
		float dist = Vector2.Distance(Position, this.Player.Position + Vector2.up * 0.21f);
		if (dist < this.ActivationRange)
		{
			if (!this.IsActive)
			{
				this.IsActive = true;
				this.SetAura(true);
			}
		}
		else
		{
			if (this.IsActive)
			{
				this.IsActive = false;
				this.SetAura(false);
			}
		}
	}

	protected virtual void SetAura(bool setOn)
	{
		if (this.Trail == null)
		{
			return;
		}
		if (setOn)
		{
			this.CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1.15f, 0.25f, this.TrailColourStart, this.TrailColourEnd, Vector2.zero);
		}
		else
		{
			this.CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
		}
	}
		
	public override void UpdateFixed()
	{
		if (!this.IsDead)
		{
			this.UpdateCollision();
			// Speed eases toward the target by Air (1.4) units per second each second, so a
			// reversal from 1.4 to -1.4 takes about two seconds.
			this.SpeedX = Mathf.MoveTowards(this.SpeedX, this.TargetSpeedX, Time.deltaTime * this.Air);
			// Facing flips when SpeedX changes sign, not when the target changes, so the sprite
			// keeps its old facing while slowing down.
			if (this.CharacterAnimation.FacingDir == 1) 
			{
				if (this.SpeedX < 0f) 
				{
					this.ForceDir(-1);
					this.SetTrailDir();
				}
			} 
			else if (this.SpeedX > 0f) 
			{
				this.ForceDir(1);
				this.SetTrailDir();
			}
			// The rail keeps moving during a swoop; the vertical offset is added on top.
			this.RailPosition += Vector2.right * this.SpeedX * Time.deltaTime;
			this.Position = this.RailPosition + this.PosOffset;
			base.UpdateFixed();
		}
	}

	public override void UpdateNonFixed()
	{
		if (this.CanSwoop)
		{
			// Example: rail x 0 and player x 3 give distX -3, beyond the 2.65 tracking range while
			// moving left, so the soul turns right. Within range it keeps its heading and passes
			// the player.
			float distX = this.RailPosition.x - this.Player.Position.x;
			if (Mathf.Abs(distX) > this.PlayerTrackingRange)
			{
				if (distX < 0f && this.MoveDir == -1) 
				{
					this.MoveDir = 1;
					this.TargetSpeedX = this.FlightSpeedLimitX * this.MoveDir;
				} 
				else if (distX > 0f && this.MoveDir == 1) 
				{
					this.MoveDir = -1;
					this.TargetSpeedX = this.FlightSpeedLimitX * this.MoveDir;
				}
			}
			this.DetectPlayer();
		}
	}

	private void DetectPlayer()
	{
		float buffer = 0.6f;
		// Target height 0.22 above the player, read again by StartSwoopPart2.
		this.PlayerY = this.Player.Position.y + 0.22f;
		// Only a soul still approaching the player and more than 0.6 short of them horizontally
		// can swoop; && binds tighter than ||, so each direction is one case.
		if (this.MoveDir == 1 && this.RailPosition.x < this.Player.Position.x - buffer || this.MoveDir == -1 && this.RailPosition.x > this.Player.Position.x + buffer) 
		{
			float distX = Mathf.Abs(this.RailPosition.x - this.Player.Position.x);
			float distY = Mathf.Abs(this.RailPosition.y - this.PlayerY);
			if (distX < 2.2f && (distY > 0.15f && distY < 0.8f)) 
			{
				int dir = 1;
				if (this.PlayerY < this.RailPosition.y) 
				{
					dir = -1;
				}
				bool blocked = this.CheckIfWayIsBlocked(dir, distY);
				if (!blocked) 
				{
					this.CanSwoop = false;
					// The first stage moves 27.5% of the gap away from the player: rail y 1 and
					// PlayerY 0.5 give end 0.1375 over 0.45 seconds.
					float end = (this.RailPosition.y - this.PlayerY) * 0.275f;
					StartCoroutine(this.RoutineSwoopAtPlayer(0, 0f, end, 0.45f));
				}
			}
		}
	}
		
	private bool CheckIfWayIsBlocked(int dir, float rayLength)
	{
		// Casts from the rail across the vertical gap toward the player; any ground hit cancels
		// the swoop.
		RaycastHit2D hitBelow = Physics2D.Raycast(this.RailPosition, Vector2.up * dir, rayLength, LayerMaskGround);
		if (hitBelow.collider)
		{
			return true;
		}
		return false;
	}

	private void UpdateCollision()
	{
		// On a hit ahead, only the target speed flips; because SpeedX eases, the soul slows and
		// turns rather than bouncing.
		RaycastHit2D hit = Physics2D.Raycast(this.RailPosition, Vector2.right * this.MoveDir, this.RayLength, this.LayerMaskFlight);
		if (hit.collider) 
		{
			this.MoveDir = -this.MoveDir;
			this.TargetSpeedX = this.FlightSpeedLimitX * this.MoveDir;
		}
	}

	private void SetTrailDir()
	{
		if (this.Trail != null) 
		{
			if (this.CharacterAnimation.FacingDir == 1) 
			{
				this.Trail.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
			} 
			else 
			{
				this.Trail.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
			}
		}
	}
		
	#endregion


	#region COROUTINES

	/// <summary>
	/// Eases PosOffset from start to end over duration seconds as timer runs from 0 to 1. The final
	/// y then goes to the stage picked by state: 0 starts the dive, 1 starts the recovery, and 2
	/// zeroes the offset and allows swoops again.
	/// </summary>
	private IEnumerator RoutineSwoopAtPlayer(int state, float start, float end, float duration)
	{
		float timer = 0f;
		float y = 0f;
		while (timer < 1f)
		{
			timer += Time.deltaTime / duration;
			timer = Mathf.Clamp(timer, 0f, 1f);
			y = Calculations.GetEaseValue(start, end, timer, 1f, EaseType.EaseInOutSine);
			this.PosOffset = new Vector2(0f, y);
			yield return null;
		}
		if (state == 0) 
		{
			this.StartSwoopPart2(y);
		} 
		else if (state == 1) 
		{
			this.StartSwoopPart3(y);
		} 
		else if (state == 2) 
		{
			this.CanSwoop = true;
			this.PosOffset = Vector2.zero;
		}
	}

	private void StartSwoopPart2(float y)
	{
		// With the numbers above, the dive's end is 0.5 - 1 - 0.1375 = -0.6375, run over one
		// second.
		float distY = this.PlayerY - this.RailPosition.y - y;
		this.StartCoroutine(this.RoutineSwoopAtPlayer(1, y, distY, 1f));
		this.SwoopDown();
	}

	protected virtual void SwoopDown()
	{
		SoundIdentifier[] sounds = new SoundIdentifier[]{ SoundIdentifier.E_CursedSoul_Hello_1, SoundIdentifier.E_CursedSoul_Hello_2, SoundIdentifier.E_CursedSoul_Hello_3 };
		// Integer Random.Range excludes the upper bound, so the index is 0 to 2.
		int whichSound = Random.Range(0, sounds.Length);
		this.SoundPlayer.PlaySoundDistance(sounds[whichSound], this.Position);
	}

	private void StartSwoopPart3(float y)
	{
		// The recovery runs from y with end -y over 1.3 seconds, after which the coroutine zeroes
		// PosOffset.
		this.StartCoroutine(this.RoutineSwoopAtPlayer(2, y, -y, 1.3f));
	}
		
	#endregion


	#region DEATH

	protected override void RunDeathAction()
	{
		base.RunDeathAction();
		this.RunDarkSoulDeath();
	}

	protected virtual void RunDarkSoulDeath()
	{
		this.SoundPlayer.PlaySoundDistance(SoundIdentifier.E_CursedSoul_Death, this.Position);
		this.CharacterAnimation.SpriteFX.IsVisible = false;
		if (this.Trail != null)
		{
			this.Trail.Stop();
			this.CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
		}
		// Destruction is delayed 1.15 seconds rather than immediate.
		Destroy(this.gameObject, 1.15f);
	}

	#endregion
}
