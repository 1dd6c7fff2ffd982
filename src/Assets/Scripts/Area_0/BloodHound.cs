/*
 * A ground enemy with melee attacks and a breath attack, built from action-logic components
 * registered in SetupActions. References to the attack, search and breath actions are kept for
 * scheduling. Each non-fixed update runs the base logic, then UpdateActions. While searching or
 * attacking, a counter accrues, and the breath action runs when the player is close and a random
 * 3–5 s limit has passed. The breath object itself is created by CreateBreath through the
 * AE_Launch hook, at the Turret child and facing the animation's direction. Death cancels any live
 * breath and stops the particle effects.
 */
using UnityEngine;

public class BloodHound : Enemy
{
	[SerializeField] GameObject BreathObj;
	[SerializeField] ParticleSystem ChargeUpPTFX;
	
	// properties
	public override int HPMax { get { return 530; } }
	public override float GspMax { get { return 0.7f; } }
	public override float Acc { get { return 6.5f; } }
	public override float Dec { get { return 12f; } }
	public override float Air { get { return 12f; } }
	public override float Frc { get { return 7f; } }
	public override float CollisionWidth { get { return 0.2f; } }
	public override float CollisionUpper { get { return 0.425f; } }
	public override float CollisionLower { get { return 0f; } }
	public override float AttackCooldown { get { return 1.25f; } }
	public override float AttackRange { get { return 0.9f; } }
	public override float PlayerTrackingRange { get { return 14f; } }
	public override float ActivationRange { get { return 14f; } }
	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	protected override float StunDuration { get { return 0.35f; } }
	protected override float StunThreshold { get { return 95f; } }
	protected override int StaggerThreshold { get { return 2; } }
	public override float KnockbackMultiplier { get { return 0.85f; } }
	public override SoundIdentifier AttackSound { get { return SoundIdentifier.PW_Swipe_Snarl; } }
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_BloodHound_Death; } }
	protected override SoundIdentifier HelloSound { get { return SoundIdentifier.E_BloodHound_Hello; } }
	public override float MeleeDamageMultiplier { get { return 1f; } }
	/// <summary>
	/// Fire hits deal double damage to this enemy.
	/// </summary>
	public override float FireDamageMultiplier { get { return 2f; } }
	public override float IceDamageMultiplier { get { return 1f; } }
	protected override Vector2 SpawnPTFXOffset { get { return new Vector2 (0.035f, 0.33f); } }
	protected override int ManaReturn { get { return 32; } }

	// private
	private BloodHoundBreath Breath { get; set; }
	private EnemySearchAndDestroyAL SearchAndDestroy { get; set; }
	private EnemyAttackAL AttackAL { get; set; }
	private BloodHoundBreathAL BreathAL { get; set; }
	
	/// <summary>
	/// Accrues only while SearchAndDestroy or AttackAL is active, and holds its value otherwise.
	/// </summary>
	private float ActionCounter { get; set; }
	private float ActionLimit { get; set; }
	
	// init
	public override void Initiate ()
	{
		base.Initiate ();
		// Found by child name under CharacterTrans; CreateBreath spawns breath at its position.
		Turret = CharacterTrans.transform.Find ("Turret").gameObject;
		SetActionLimit ();	
	}
	
	// ai
	protected override void SetupActions ()
	{
		// Seven actions are registered; the references at 413, 415 and 420 let UpdateActions check
		// and trigger them.
		Actions = new System.Collections.Generic.List<ActionLogic> ();
		Actions.Add (gameObject.AddComponent<EnemySpawnAL> ());	
		AttackAL = gameObject.AddComponent<EnemyAttackAL> ();
		Actions.Add (AttackAL);
		SearchAndDestroy = gameObject.AddComponent<EnemySearchAndDestroyAL> ();
		Actions.Add (SearchAndDestroy);
		Actions.Add (gameObject.AddComponent<EnemyStunAL> ());
		Actions.Add (gameObject.AddComponent<EnemyDeathAL> ());
		Actions.Add (gameObject.AddComponent<EnemyStaggerAL> ());
		BreathAL = gameObject.AddComponent<BloodHoundBreathAL> ();
		Actions.Add (BreathAL);
		InitiateActions ();
	}
	
	protected override void Stun ()
	{
		base.Stun ();
		// Being stunned replays the hello clip.
		SoundPlayer.PlaySoundDistance (SoundIdentifier.E_BloodHound_Hello, Position);
	}
	
	protected override void RunDeathAction ()
	{
		base.RunDeathAction ();
		if (Breath != null) {
			Breath.CancelBreath ();
		}
		
		// Charge-up particles may still be running if the hound dies mid-charge.
		if (ChargeUpPTFX.isPlaying) {
			ChargeUpPTFX.Stop ();
		}
		
		ParticleSystem system = CharacterTrans.transform.Find ("Darkmatter_PTFX").GetComponent<ParticleSystem> ();
		system.Stop ();
		// The Darkmatter_PTFX child is stopped and then destroyed 3.5 s later.
		Destroy (system.gameObject, 3.5f);
	}
	
	public void PlayBreathChargeUp ()
	{
		ChargeUpPTFX.Play();
		SoundPlayer.PlaySoundDistance (SoundIdentifier.E_ChargeUp, Position);
	}	
	
	// utility
	public void CreateBreath ()
	{
		GameObject breathInstance = Instantiate (BreathObj);
		breathInstance.transform.position = Turret.transform.position;
		SoundPlayer.PlaySoundDistance (SoundIdentifier.E_BloodHound_Breath, Position);
		Breath = breathInstance.GetComponent <BloodHoundBreath> ();
		// The breath takes the hound's current facing direction.
		Breath.Initiate (CharacterAnimation.FacingDir);
	}
	
	public override void AE_Launch ()
	{
		// Animation event hook: breath is spawned at this frame.
		CreateBreath ();
	}
	
	// update
	public override void UpdateNonFixed ()
	{
		base.UpdateNonFixed ();	
		UpdateActions ();
	}
	
	private void SetActionLimit ()
	{
		ActionLimit = UnityEngine.Random.Range (3f, 5f);
	}
	
	/// <summary>
	/// Breath triggers only during search. For example, with the counter at 4.1, a limit of 3.8, x
	/// distance 1.2 and y distance 0.3, BreathAL runs, the counter resets to 0, and a new 3–5 s
	/// limit is rolled.
	/// </summary>
	private void UpdateActions ()
	{
		if (SearchAndDestroy.IsActive || AttackAL.IsActive) {
			ActionCounter += Time.deltaTime;
			if (SearchAndDestroy.IsActive) {
			float xDistance = GetXDistanceToPlayer ();
			float yDistance = GetYDistanceToPlayer ();
			
				if (xDistance < 1.75f && yDistance < 0.65f && (ActionCounter >= ActionLimit)) {
					BreathAL.RunAction ();
					ActionCounter = 0f;
					SetActionLimit ();
				} 
			}
		}
	}
	
}
