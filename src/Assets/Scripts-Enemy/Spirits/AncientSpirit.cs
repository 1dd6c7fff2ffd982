/*
 * Sets up a spirit enemy with the standard action set plus a shock action, and fires that shock at
 * most twice as its HP falls.
 */
using UnityEngine;

public class AncientSpirit : Spirit 
{
	/// <summary>
	/// Shocks used so far: 0, 1 or 2.
	/// </summary>
	private int ShockCount;

	public override int HPMax 
	{ 
		get { return 405; } 
	}

	private ActionLogic SpiritShock{ get; set; }

	protected override int ManaReturn
	{
		get{ return 26; }
	}
	
	protected override void SetupActions()
	{
		Actions = new System.Collections.Generic.List<ActionLogic>();
		Actions.Add(gameObject.AddComponent<EnemySpawnAL>());
		Actions.Add(gameObject.AddComponent<EnemyAttackAL>());
		Actions.Add(gameObject.AddComponent<EnemySearchAndDestroyAL>());
		Actions.Add (gameObject.AddComponent<EnemyStunAL>());
		Actions.Add (gameObject.AddComponent<EnemyDeathAL>());
		Actions.Add (gameObject.AddComponent<EnemyStaggerAL>());

		SpiritShock = gameObject.AddComponent<SpiritShockAL>();
		Actions.Add(SpiritShock);
		InitiateActions();
	}

	public void ShockFinished()
	{
		// Index 2 is search and destroy, so the spirit resumes hunting after a shock.
		Actions[2].RunAction();
	}

	protected override void TakeDamage()
	{
		base.TakeDamage ();

		if (HP > 0) 
		{
			if (ShockCount < 2) 
			{
				float HPDecimal = (float)HP / HPMax;

				if (ShockCount == 0) {
					// First shock at 60 percent, which with HPMax 405 means HP 243 or below, and
					// only while neither attack (index 1) nor stun (index 3) is running.
					if (HPDecimal <= 0.6f && !Actions [1].IsActive && !Actions [3].IsActive) {
						SpiritShock.RunAction ();
						ShockCount = 1;
					}
				} else if (ShockCount == 1) {
					// Second shock at 22 percent, which means HP 89 or below; a blocked shock is
					// retried on the next hit that still leaves HP above 0.
					if (HPDecimal <= 0.22f && !Actions [1].IsActive && !Actions [3].IsActive && !SpiritShock.IsActive) {
						SpiritShock.RunAction ();
						ShockCount = 2;
					}
				}
			}
		}
	}
}
