/*
 * A one-hit, fast enemy with no AI that sits idle until an outside animation calls Go. Go attaches
 * a sprite trail, runs the WolfGhostAL slot, fades the sprite in and starts RoutineFadeOut. From
 * then on, UpdateNonFixed feeds the facing direction as X input every frame, so the wolf keeps
 * running the way it faces. Stagger, CancelAllActions and InitiateAI are left empty. The wolf ends
 * in one of two ways: dying, which hides it and destroys it after 4 s, or RoutineFadeOut, which
 * fades it out after a 7 s lifetime.
 */
using UnityEngine;

public class GhostWolf : Enemy
{
   	public override int HPMax { get { return 1; } }
	public override float GspMax { get { return 2.5f; } } // larger: faster
	public override float Acc { get { return 5.0f; } } // larger: more responsive
	public override float Dec { get { return 15.0f; } } // larger: more responsive
	public override float Air { get { return 15.0f; } } // larger: more responsive

	public override float CollisionWidth { get { return 0.12f; } }
	public override float CollisionUpper { get { return 0.50f; } }
	public override float CollisionLower { get { return 0f; } }

	public override float AttackRange { get { return 0.4f; } }
	public override float AttackCooldown { get { return 0.5f; } }

	public override float PlayerTrackingRange { get { return 6.5f; } }
	public override float ActivationRange { get { return 9f; } }

	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }

	protected override float StunDuration { get { return 0f; } }
	protected override float StunThreshold { get { return Mathf.Infinity; } }

	public override bool CanTriggerTraps { get { return false; } }
	public override bool IsReckless { get { return true; } }

    public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_GhostWolf_Death; } }

	public override ImpactType ImpactType { get { return ImpactType.SPIRIT; } }

	protected override int ManaReturn { get { return 12; } }

	/// <summary>
	/// Names the coroutine method below. Go starts it through this string so RunDeathAction can
	/// stop it with the same string, because StopCoroutine by name only stops coroutines that were
	/// started by name. If RoutineFadeOut is renamed, this string must change with it.
	/// </summary>
	private const string ROUTINE_FADE_OUT = "RoutineFadeOut";

	//=========================================================================================================================================
	// SET UP / SHUT DOWN
	//=========================================================================================================================================

	public override void Initiate()
	{
		base.Initiate();

		// Draws a random speed factor for each instance, from 0.85 to 1.15 inclusive, so wolves
		// spawned together do not share one speed.
		GspMultiplier = UnityEngine.Random.Range(0.85f, 1.15f);
	}

	public override void UpdateStandardAnimations()
	{
	}

	protected override void SetupActions()
	{
		// Keeps the six-slot order used by the other enemies' lists and fills the unused slots
		// with EmptyAL. Go runs slot 2 by index, so WolfGhostAL must stay third.
		Actions = new System.Collections.Generic.List<ActionLogic>();
		Actions.Add(base.gameObject.AddComponent<EmptyAL>());
		Actions.Add(base.gameObject.AddComponent<EmptyAL>());
		Actions.Add(base.gameObject.AddComponent<WolfGhostAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyStunAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyDeathAL>());
		Actions.Add(base.gameObject.AddComponent<EmptyAL>());
		InitiateActions();
	}

	protected override void InitiateAI()
	{
		// NOTE: this enemy is F.R.I.D.A.Y - it doesn't need a brain
	}

	public override void CancelAllActions()
	{
		// NOTE: the ol' Friday the 13th "no stopping me NOW!" policy...
	}

	public override void Stagger()
	{
		// NOTE: same as above - no stopping me NOW!
	}

	protected override void RunDeathAction()
	{
		base.RunDeathAction();

		// On death, the sprite and trail vanish at once instead of fading, and the object lingers
		// 4 s before it is destroyed.
		CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
		CharacterAnimation.SpriteFX.IsVisible = false;

		StopCoroutine(ROUTINE_FADE_OUT); // just to make sure

		Destroy(this.gameObject, 4f);
	}

	//=========================================================================================================================================
	// AI
	//=========================================================================================================================================

	public void Go()
	{
		// NOTE: gets called by an external animation

		Color trailColourStart = new Color(0.1f, 0.4f, 0.7f, 0.6f);
		Color trailColourEnd = new Color(0.05f, 0.25f, 0.7f, 0.6f);

		// The trail is added before StartTrail, because StartTrail is called through the
		// SpriteTrail that AddSpriteTrail sets up.
		CharacterAnimation.SpriteFX.AddSpriteTrail();
		CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1f, 0.3f, trailColourStart, trailColourEnd, Vector2.zero);
		Actions[2].RunAction();
		CharacterAnimation.SpriteFX.FadeIn(0.35f);
		CreateSpawnPTFX();

		StartCoroutine(ROUTINE_FADE_OUT);

		SoundPlayer.PlaySoundDistance(SoundIdentifier.E_GhostWolf_Appear, Position);
	}

	//=========================================================================================================================================
	// UPDATES
	//=========================================================================================================================================

	public override void UpdateNonFixed()
	{
		// Sets the current facing direction as horizontal input before base.UpdateNonFixed runs,
		// which replaces any AI steering.
		base.ReceiveXInput(CharacterAnimation.FacingDir);

		base.UpdateNonFixed();
	}

	//=========================================================================================================================================
	// COROUTINES
	//=========================================================================================================================================	

	private System.Collections.IEnumerator RoutineFadeOut()
	{
		// The lifetime is 7 s, followed by a 0.4 s fade. Destroy at 0.425 s lets the fade finish,
		// so the object is gone about 7.425 s after Go.
		yield return new WaitForSeconds(7f);

		DeactivateColliders();
		CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
		CharacterAnimation.SpriteFX.FadeOut(0.4f);
		GlowControl.FadeOut(0.4f);

		// Sets IsDead directly instead of calling RunDeathAction, so the 4 s death path is not
		// used for a wolf that simply times out.
		IsDead = true;

		Destroy(gameObject, 0.425f);
	}
}
