/*
 * Base behaviour shared by enemy characters. It builds a fixed list of six action components, and
 * the rest of the class relies on their indices: 0 spawn, 1 attack, 2 search-and-destroy, 3 stun,
 * 4 death and 5 stagger. Animation-event callbacks switch between these actions, usually returning
 * to index 2. Initiate looks up optional child transforms, sets facing, and either starts the AI
 * at once or runs a spawn sequence that keeps the enemy invulnerable with colliders off until a
 * fade-in ends. Knockback fills a decaying stun meter. Death grants mana on critical or brutal
 * hits and destroys the object 10.25 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Enemy : Character
{		
	/// <summary>
	/// Tuning values default to zero or false here; subclasses override the ones they use.
	/// </summary>
	public virtual float AttackRange { get { return 0.00F; } }
	public virtual float AttackCooldown { get { return 0.00F; } }
	public virtual float RangedAttackCooldown { get { return 0.00F; } }
	public virtual float PlayerTrackingRange { get { return 0.00F; } }
	public virtual float ActivationRange { get { return 0.00F; } }
	public virtual bool IsReckless { get { return false; } }
	
	protected virtual bool Decapable			  { get { return false; } }
	/// <summary>
	/// Mana is granted only when the killing blow was critical or brutal, in RunDeathAction.
	/// </summary>
	protected virtual int ManaReturn 			  { get { return 8; } }
	
	public virtual float HeightOfVision { get { return 0.125F; } }
	/// <summary>
	/// KnockBack compares the accumulated damage against this with &gt;=, so with the default of
	/// zero the first knockback that can stun always reaches it, even at zero damage.
	/// </summary>
	protected virtual float StunThreshold { get { return 0.000F; } }
	
	protected virtual bool HasSpawnAnimation { get { return false; } }
	
	public Transform DecapTrans { get; set; }
	
	/// <summary>
	/// UpdateNonFixed drains this by one per second, and it resets to zero whenever it reaches
	/// StunThreshold.
	/// </summary>
	protected float StunBuildUp { get; set; }
	
	public virtual Vector2 DecapForce { get { return Vector2.zero; } }
	
	public GameObject Turret { get; set; }

    protected virtual float StunDuration { get { return 0.000F; } }

    private const string ROUTINE_HELLO_SOUND = "RoutineHelloSound";
	
	private Character _Player;
	/// <summary>
	/// Looked up by the Player tag on first read and cached afterwards, so an object with that tag
	/// must exist at that point.
	/// </summary>
	public Character Player 
	{
	   get 
	   {
           if (_Player != null)
           {
               return _Player;
           }
           _Player = GameObject.FindWithTag("Player").GetComponent<Character>();
           return _Player;
	   } 
	   set 
	   { 
	       _Player = value;
	   } 
	}

	[SerializeField] 
	protected GameObject SpawnPTFX;
    [SerializeField]
    private bool PlaySpawnPTFXOnActivation;
    [SerializeField]
    private bool FindGroundOnActivation = true;
	protected virtual Vector2 SpawnPTFXOffset { get; set; }

	public virtual float KnockbackMultiplier { get { return 1.0F; } }

	public bool SpawnedByBoss { get; set; }
	public Transform EnemyCollider { get; set; }
	
	public GlowControl GlowControl { get; set; }
    [SerializeField]
    private Transform Glow;
    [SerializeField] 
    private Transform Glint;
    public Transform PatrolNodeA;
    public Transform PatrolNodeB;

    public GameObject HeadObj;

    public DirectionType InitialDir;
	
	protected virtual bool IsBoss { get { return false; } }
	
	protected virtual SoundIdentifier HelloSound { get { return SoundIdentifier.None; } }
	
	public virtual float HesitationFrequencyMin { get { return 0.00F; } }
	public virtual float HesitationFrequencyMax { get { return 0.00F; } }
	
	public virtual float HesitationDurationMin { get { return 0.00F; } }
	public virtual float HesitationDurationMax { get { return 0.00F; } }
	
	/// <summary>
	/// AddStagger compares its hit count against this; with the default of 1, every call staggers.
	/// </summary>
	protected virtual int StaggerThreshold { get { return 1; } }
	
	private bool HasHelloSound { get; set; }
	
	private bool HasPlayedHelloSound { get; set; }
	
	private int StaggerCount { get; set; }
	
	private Enemy Summoner { get; set; }
	
    public virtual bool AlwaysMoving { get { return false; } }
    public virtual bool HasRangedAttack { get { return true; } }
    public virtual bool IsRanged { get { return false; } }

    public virtual float RangeMin { get { return 0.00F; } }
    public virtual float RangeMax { get { return 0.00F; } }

    public override void Initiate()
	{
		base.Initiate();

		if (HelloSound != SoundIdentifier.None) { HasHelloSound = true; }
		
		// EnemyCollider stays null when the child is absent, and the collider toggling methods
		// check for that.
		if (CharacterTrans.transform.Find("EnemyCollider")) { EnemyCollider = CharacterTrans.transform.Find("EnemyCollider").transform; }
		
		// Any InitialDir other than LEFT faces right.
		if (InitialDir == DirectionType.LEFT) { ForceDir(-1); } else { ForceDir(1); }
		
		if (FindGroundOnActivation) { FindGround(); }
		
		if (Decapable) { DecapTrans = CharacterTrans.transform.Find("Decap"); }
		
        // GlowControl must exist before the spawn branch below, because SpawnedActions and Die
        // call FadeIn and FadeOut on it whenever Glow is set.
        if (Glow != null)
        {
            GlowControl = Glow.gameObject.AddComponent<GlowControl>();
            GlowControl.Initiate();
        }
		
		if (!PlaySpawnPTFXOnActivation) { InitiateAI(); } else { ActivationSpawn(); }
		
		if (IsRanged || IsBoss) { if (CharacterTrans.transform.Find("Turret")) { Turret = CharacterTrans.transform.Find("Turret").gameObject; } }
	}

	public void FindNewPlayer()
	{
		Player = GameObject.FindWithTag("Player").GetComponent<Character>();
	}
	
	/// <summary>
	/// The insertion order fixes the action indices that every other method uses, such as
	/// Actions[3] for stun and Actions[5] for stagger.
	/// </summary>
	protected override void SetupActions()
	{
		Actions = new List<ActionLogic>();
		
		Actions.Add(gameObject.AddComponent<EnemySpawnAL>());
		Actions.Add(gameObject.AddComponent<EnemyAttackAL>());
		Actions.Add(gameObject.AddComponent<EnemySearchAndDestroyAL>());
		Actions.Add(gameObject.AddComponent<EnemyStunAL>());
		Actions.Add(gameObject.AddComponent<EnemyDeathAL>());
        Actions.Add(gameObject.AddComponent<EnemyStaggerAL>());
		
		InitiateActions();
	}
	
	protected override void InitiateActions()
	{
		// Only non-bosses push their StunDuration into the stun action before the base
		// initialisation runs.
		if (!IsBoss) { Actions[3].GetComponent<EnemyStunAL>().StunDuration = StunDuration; }
		
		base.InitiateActions();
	}

    protected virtual void InitiateAI()
    {
        // With a spawn animation, AE_SpawnFinished later moves on to search-and-destroy; otherwise
        // search starts immediately.
        if (HasSpawnAnimation) { Actions[0].RunAction(); } else { Actions[2].RunAction(); }
}

    public override void UpdateNonFixed()
    {
        base.UpdateNonFixed();

        // The greeting plays once, and only while searching with the player within 2 units
        // horizontally and 0.65 vertically.
        if (HasHelloSound && !HasPlayedHelloSound && Actions[2].IsActive)
        {
            float XDistance = GetXDistanceToPlayer();
            float YDistance = GetYDistanceToPlayer();
            if (XDistance < 2.00F && YDistance < 0.65F)
            {
                SoundPlayer.PlaySoundDistance(HelloSound, Position);
                HasPlayedHelloSound = true;
            }
        }

        // The stun meter drains one damage point per second, so stuns need damage dealt close
        // together.
        StunBuildUp = Mathf.MoveTowards(StunBuildUp, 0.00F, Time.deltaTime);
    }
	
	public override void UpdateFixed()
	{
		base.UpdateFixed();
	}
	
	public float GetXDistanceToPlayer()
	{
		return Mathf.Abs(Position.x - Player.Position.x);
	}
	
	public float GetYDistanceToPlayer()
	{
		return Mathf.Abs(Position.y - Player.Position.y);
	}
	
	protected override void UpdateMovement()
	{
		// Knockback's extra velocity fades at 3 units per second; for example, 1.5 reaches zero
		// after 0.5 seconds.
		ExtraVelocity = Vector2.MoveTowards(ExtraVelocity, Vector2.zero, Time.deltaTime * 3.00F);
		
		base.UpdateMovement();
	}
	
	public void FacePlayer()
	{
		// When both are at the same x, the enemy faces right.
		if (Position.x <= Player.Position.x)
		{
			ForceDir(1);
		}
		else
		{
			ForceDir(-1);
		}
	}

	public override void UpdateStandardAnimations()
	{
		if (InputDir == 0)
		{
			PlayAnim("Idle");
		}
		else
		{
			if (!IsBackingOff)
			{
				PlayAnim("Walk");
			}
			else
			{
				PlayAnim("Back Off");
			}
		}
	}

	/// <summary>
	/// Ends the attack and hands control back to search-and-destroy.
	/// </summary>
	public virtual void AE_AttackFinished()
	{
		ActionLogic Attack = Actions[1];
		
		Attack.CancelAction();
		Actions[2].RunAction();
	}
	
	public virtual void AE_StunFinished()
	{
       // While the stagger action is active, the end of a stun does not restart searching.
       if (!Actions[5].IsActive)
        {
            Actions[3].CancelAction();
            Actions[2].RunAction();
        }
	}

    public virtual void StaggerFinished()
    {
        Actions[2].RunAction();
    }
	
	public virtual void AE_SpawnFinished()
	{
		Actions[0].CancelAction();
		Actions[2].RunAction();
	}
	
	/// <summary>
	/// For example, with a threshold of 3, the third call staggers, and Stagger resets the count to
	/// zero.
	/// </summary>
	public virtual void AddStagger()
	{
		StaggerCount++;
		if (StaggerCount >= StaggerThreshold) { Stagger(); }
	}
	
	public virtual void AE_SpawnProjectile() { }
	public virtual void AE_PlayAttackSound() { }
	public virtual void AE_PlayFootstepSound() { }
	public virtual void AE_BurrowUpFinished() {  }
	public virtual void AE_BreathFinished() { }
	public virtual void AE_SummonFinished() {  }
	public virtual void AE_BlockFinished() {  }
	public virtual void AE_Fall() {  }
	public virtual void AE_ReadyForFinalBlow() {  }
	public virtual void AE_Appear() {  }
	public virtual void AE_PlayScreamSound() {  }
	public virtual void AE_SpawnEnemy() {  }
	public virtual void AE_ChangePhase() {  }
	public virtual void AE_Launch() {  }
	public virtual void AE_Summon() {  }
	public virtual void AE_Stomp() {  }
	public virtual void AE_SetAttack(int attackNumber) { }
	public virtual void AE_PlaySound(int soundValue) { }
	
	
	public virtual void AE_StaggerShake()
	{
		CharacterAnimation.SpriteFX.Shaker.SideShake(0.025F, 2.00F);
	}
	
	/// <summary>
	/// Starts the attack action; AE_AttackFinished returns to search-and-destroy when the animation
	/// reports it is done.
	/// </summary>
	public virtual void Attack()
	{
		Actions[1].RunAction();
	}
	
	protected void LaunchProjectile(GameObject projectileObj, Vector3 pos)
	{
		GameObject ProjectileObj = Instantiate(projectileObj);
		Projectile ProjScript = ProjectileObj.GetComponent<Projectile>();
		// The projectile is sent along the current facing, right or left.
		ProjScript.Launch((Vector2.right * CharacterAnimation.FacingDir), pos, SoundPlayer);
	}
	
	protected override void SpecialDamageCoinDeath(DamageCoinData damageCoinData)
	{
		if (damageCoinData.IsTrap)
		{
			Stage.AchievementManager.EnemyKilledByTrap();
		}
	}
	
    public override void Stagger()
    {
        StaggerCount = 0;
        Actions[5].RunAction();
    }

    protected override void KnockBack(int dir, int damage)
    {
        // Knockback is capped at 40 damage. For example, 60 damage with dir -1 and both
        // multipliers at 1 gives 40 × -1 × 0.075 = -3, which replaces Gsp outright.
        int clampedDamage = Mathf.Clamp(damage, 0, 40);
		
		float knockbackForce = ((float)clampedDamage * dir * 0.075F * KnockbackMultiplier * State.KnockbackMultiplier);
		
		Gsp = knockbackForce;

        if (State.CanBeStunned && !IsBoss && !Actions[3].IsActive)
        {
            //Check for stun
            StunBuildUp += damage;
            if (StunBuildUp >= StunThreshold)
            {
                if (!Staggered)
                {
                    Stun();
                }
                // The meter is cleared even when a stagger blocks the stun, so that stun chance is
                // spent.
                StunBuildUp = 0.00F;
            }
        }
    }

    /// <summary>
    /// Horizontal input is zeroed so the enemy stops moving under its own control while stunned.
    /// </summary>
    protected virtual void Stun()
    {
        Actions[3].RunAction();
        ReceiveXInput(0.00F);
    }

    public void EnableGlint()
    {
        if (Glint != null)
        {
            Glint.gameObject.SetActive(true);
        }
    }

    public void DisableGlint()
    {
        if (Glint != null)
        {
            Glint.gameObject.SetActive(false);
        }
    }
	
	protected override void Die()
	{
		base.Die();
		
		// A fire kill switches the flame-kill tracking flag off.
		if (DamageType == DamageType.Fire && CurrentGameData.TrackingFlameKills)
		{
			CurrentGameData.TrackingFlameKills = false;
		}
		
		if (AttackLevelStruckBy == AttackPowerLevel.REFLECTED)
		{
			Stage.AchievementManager.EnemyKilledByReflectedProjectile();
		}
		
        if (Glint != null)
        {
            Destroy(Glint.gameObject);
        }

        if (Glow != null)
        {
            GlowControl.FadeOut(1.25F);
        }

        Stage.EnemyKilled();
		// Death processing runs after the kill has been reported to the stage.
		RunDeathAction();
	}
	
	/// <summary>
	/// Colliders go off first so the corpse no longer takes hits. The summoner is told about the
	/// death. The decap flag is set before the death action runs so that the action can read it.
	/// </summary>
	protected virtual void RunDeathAction()
	{
		DeactivateColliders();
		
		if (Summoner != null) { Summoner.SummonedAllyDied(this); }
		
		EnemyDeathAL DeathAction = Actions[4].GetComponent<EnemyDeathAL>();
		
		int Mana = 0;
		if (AttackLevelStruckBy == AttackPowerLevel.CRITICAL || AttackLevelStruckBy == AttackPowerLevel.BRUTAL)
		{
			if (Decapable) { DeathAction.Decap = true; }
			Mana = ManaReturn;
		}
		// Only a critical or brutal death reaches this with a positive amount.
		if (Mana > 0) { Stage.SpawnManaOrbs(Mana, GoreSpawnPoint.transform.position); }
		
		
		DeathAction.RunAction();
		
		StartCoroutine(RoutineFadeOutDelay());
	}
	
	
	/// <summary>
	/// The corpse stays for 9 seconds, then fades for 1.25 seconds, and the object is destroyed
	/// after that, 10.25 seconds in total.
	/// </summary>
	private IEnumerator RoutineFadeOutDelay()
	{
		yield return new WaitForSeconds(9.00F);
		StartCoroutine(RoutineFadeOut());
	}
	
	private IEnumerator RoutineFadeOut()
	{
		float FadeDuration = 1.25F;
		
		CharacterAnimation.SpriteFX.FadeOut(FadeDuration);
		
		yield return new WaitForSeconds(FadeDuration);
		
		Destroy(gameObject);
	}
	
	public virtual void AE_DeathFinished() { }
	
	public virtual void AE_UnRolled() { }
	
	public virtual void AE_ShakeCam() { }
	
	public virtual void AE_StartStaggerLoop()
	{
		PlayAnim("Stagger Loop");
	}
	
	public virtual void DeactivateColliders()
	{
		// Disables whichever of the two 2D collider types is present, plus the separate enemy
		// collider child.
		if (GetComponent<BoxCollider2D>()) { GetComponent<BoxCollider2D>().enabled = false; }
		if (GetComponent<CircleCollider2D>()) { GetComponent<CircleCollider2D>().enabled = false; }
		if (EnemyCollider != null) { EnemyCollider.gameObject.SetActive(false); }
	}
	
	public virtual void ActivateColliders()
	{
		if (GetComponent<BoxCollider2D>()) { GetComponent<BoxCollider2D>().enabled = true; }
		if (GetComponent<CircleCollider2D>()) { GetComponent<CircleCollider2D>().enabled = true; }
		if (EnemyCollider != null) { EnemyCollider.gameObject.SetActive(true); }
	}
	
	public void SetSummoner(Enemy summoner)
	{
		Summoner = summoner;
	}
	
	public virtual void SummonedAllyDied(Enemy ally) { }
	
	/// <summary>
	/// Spawner-driven spawns differ from ActivationSpawn only in not requesting the warp sound.
	/// </summary>
	public void SpawnerSpawn()
	{
		SpawnedActions();
	}
	
	public void ActivationSpawn()
	{
		SpawnedActions();
		SoundPlayer.PlayWarpSoundThisFrame = true;
	}
	
	/// <summary>
	/// Cancels whatever action is running and faces the player. The enemy stays invulnerable and
	/// without colliders until RoutineSpawn's 0.65-second fade ends, and then the AI starts.
	/// </summary>
	private void SpawnedActions()
	{
		CancelAllActions();
		FacePlayer();
		
		Invulnerable = true;
		
        if (Glow != null)
        {
            GlowControl.FadeIn(1.25F);
        }
		
		DeactivateColliders();
		
		CreateSpawnPTFX();
		
		StartCoroutine(RoutineSpawn());
	}

	public void CreateSpawnPTFX()
	{
		if (SpawnPTFX != null)
		{
			GameObject SpawnPTFXObj = Instantiate(SpawnPTFX);
			
			// The x offset is mirrored by facing; for example, an offset of (0.2, 0.1) facing left
			// places the effect at Position + (-0.2, 0.1).
			SpawnPTFXObj.transform.position = Position + new Vector2(SpawnPTFXOffset.x * CharacterAnimation.FacingDir, SpawnPTFXOffset.y);
		}	
	}
	
	private IEnumerator RoutineSpawn()
	{
		float FadeDuration = 0.65F;
		
		CharacterAnimation.SpriteFX.FadeIn(FadeDuration);
		
		yield return new WaitForSeconds(FadeDuration);
		
		Invulnerable = false;
		
		ActivateColliders();
		
		InitiateAI();
	}
	
	
	public void ForcePlayerToLookAtEnemy()
	{
		// The player is turned toward this enemy: if the player stands to its left, the player
		// faces right.
		if (Player.Position.x < Position.x) { Player.ForceDir(1); } else { Player.ForceDir(-1); }
	}
}
