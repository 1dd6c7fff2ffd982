/*
 * Keeps a shield particle effect on the player and fades it in while fire is being blocked. Each
 * BlockFire call sets the alpha target to full and restarts a 1.15 second life counter. When the
 * counter runs out, Update fades the looping sound out and sets the target back to zero. Initiate
 * must be called first, because LateUpdate reads the player it stores.
 */
using UnityEngine;

public class TalismanShield : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem FlamePTFX;

	[SerializeField]
	private ParticleSystem ShieldPTFX;

	private Renderer ShieldRenderer { get; set; }
	private Player Player { get; set; }

	private float Alpha { get; set; }
	private float AlphaTarget { get; set; }
	private float LifeCounter { get; set; }

	private SoundPlayer SoundPlayer { get; set; }
	private bool IsPlayingSound { get; set; }

	public void Initiate(Player player)
	{
		Player = player;
		SoundPlayer = Player.SoundPlayer;
		UpdatePosition();

		ShieldRenderer = ShieldPTFX.GetComponent<Renderer>();
		UpdateShieldAlpha();
	}

	private void Update()
	{
		if (LifeCounter > 0.0f)
		{
			// MoveTowards stops at exactly zero, so the equality check below runs once for each
			// expiry.
			LifeCounter = Mathf.MoveTowards(LifeCounter, 0.0f, Time.deltaTime);

			if (LifeCounter == 0.0f)
			{
				if (IsPlayingSound)
				{
					IsPlayingSound = false;
					SoundPlayer.FadeOutSound(SoundIdentifier.ITEM_Talisman_Active, 0.4f);
				}

				AlphaTarget = 0.0f;
			}
		}

		if (Alpha != AlphaTarget)
		{
			// Fading in at 3 per second takes about 0.33 s from zero. Fading out at 1 per second
			// takes a full second.
			float speed = 3.0f;

			if (AlphaTarget == 0.0f)
			{
				speed = 1.0f;
			}
			Alpha = Mathf.MoveTowards(Alpha, AlphaTarget, Time.deltaTime * speed);

			UpdateShieldAlpha();
		}
	}

	public void BlockFire()
	{
		AlphaTarget = 1.0f;
		LifeCounter = 1.15f;

		if (!IsPlayingSound)
		{
			IsPlayingSound = true;
			SoundPlayer.FadeInSound(SoundIdentifier.ITEM_Talisman_Active, 0.2f);
		}
	}

	private void LateUpdate()
	{
		UpdatePosition();
	}

	private void UpdatePosition()
	{
		transform.position = Player.Position;
	}

	private void UpdateShieldAlpha()
	{
		// The shield's tint alpha tops out at 0.5 when Alpha is 1.
		ShieldRenderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f * Alpha));
	}
}
