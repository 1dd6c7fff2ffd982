/*
 * Runs a stationary destructible with 120 hit points that disables up to two turrets when
 * destroyed. ApplyDamage subtracts normal damage and sets HP to zero on critical or brutal hits.
 * At zero it plays the death animation, disables its colliders and turrets and plays a break
 * sound. Every hit starts a side shake whose offset Update adds to the starting position.
 */
using UnityEngine;

public class GargoyleController : MonoBehaviour
{
	#region PUBLIC VARIABLES
	[SerializeField]
	private GameObject GoreSpawnPoint;

	[SerializeField]
	private GameObject GorePTFX;

	[SerializeField]
	private GameObject LightDamagePTFX;

	[SerializeField]
	private GameObject Turret1;

	[SerializeField]
	private GameObject Turret2;

	private Shaker Shaker{ get; set; }

	private Animator Anim{ get; set; }

	private bool IsDead{ get; set; }

	private SoundPlayer SoundPlayer{ get; set; }

	private GameObject Collider{ get; set; }

	private int HP{ get; set; }

	private int HPMAX{ get; set; }

	private Vector3 DefaultPos{ get; set; }
	#endregion


	#region INITIALIZATION

	private void Awake()
	{
		this.HPMAX = 120;
		this.HP = this.HPMAX;
		this.Shaker = this.gameObject.AddComponent<Shaker>();
		this.Shaker.SideShakeFrequency = 0.04f;
		this.DefaultPos = this.transform.position;
		this.Anim = this.GetComponent<Animator>();
		// Needs an object tagged GameController with a Stage component, and a child named
		// Collider.
		SoundPlayer = GameObject.FindWithTag("GameController").GetComponent<Stage>().SoundPlayer;
		this.Collider = this.transform.Find("Collider").gameObject;
	}

	#endregion


	#region FUNCTIONALITIES

	private void SpawnGore(GameObject ptfx)
	{
		GameObject gore = Instantiate(ptfx);
		gore.transform.position = GoreSpawnPoint.transform.position;
	}

	/// <summary>
	/// Returns true only for the killing hit; after death, calls change nothing and return false.
	/// Example: at 120 HP, normal hits of 50 leave 70, then 20, then -30, which kills.
	/// </summary>
	public bool ApplyDamage(DamageCoinData thisDamageCoinData)
	{
		bool isDead = false;
		if (!this.IsDead)
		{
			switch (thisDamageCoinData.AttackPowerLevel)
			{
				case AttackPowerLevel.NORMAL:
					this.HP -= thisDamageCoinData.iDamageAmount;
					break;
				case AttackPowerLevel.CRITICAL:
				case AttackPowerLevel.BRUTAL:
					this.HP = 0;
					break;
			}
			if (this.HP > 0)
			{
				this.SpawnGore(LightDamagePTFX);
			}
			else
			{
				this.SpawnGore(GorePTFX);
				this.IsDead = true;
				this.Anim.SetTrigger("Death");
				this.GetComponent<Collider2D>().enabled = false;
				if (this.Turret1 != null)
				{
					Turret1.SetActive(false);
				}
				if (this.Turret2 != null)
				{
					Turret2.SetActive(false);
				}
				this.Collider.SetActive(false);
				SoundPlayer.PlaySoundDistance(SoundIdentifier.ENV_WallBreak_Small, this.transform.position);
				isDead = true;
			}
			this.Shaker.SideShake(0.04f, 0.17f);
		}
		return isDead;
	}

	private void Update()
	{
		// Position is rewritten every frame from DefaultPos, so the object stays where it was at
		// Awake.
		this.transform.position = this.DefaultPos + this.Shaker.ShakeOffset;
	}

	#endregion
}
