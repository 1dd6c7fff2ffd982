/*
 * Moves a blocking barrier between its placed height and LowerToHeight, with shake, particles and
 * a sound picked by Type. Awake caches the raised height and detaches the particle child. Lower
 * and Raise start coroutines that step an unshaken Position by 0.5 units per second and write it,
 * plus the shake offset, to the transform. The collider turns off 0.4 s into lowering and turns
 * back on as soon as raising starts.
 */
using System;
using System.Collections;
using UnityEngine;

public class BossBarrier : MonoBehaviour
{
	private enum BarrierType
	{
		THORNS,
		STONE
	}

	[SerializeField]
	private BarrierType Type;

	[SerializeField]
	private float LowerToHeight;

	private SpriteFX SpriteFX
	{
		get;
		set;
	}

	private ParticleSystem PTFX
	{
		get;
		set;
	}

	private Vector2 Position
	{
		get;
		set;
	}

	private float InitialY
	{
		get;
		set;
	}

	private SoundPlayer SoundPlayer
	{
		get;
		set;
	}

	private void Awake()
	{
		Stage stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
		SoundPlayer = stage.SoundPlayer;
		SpriteFX = base.gameObject.AddComponent<SpriteFX>();
		SpriteFX.UseShakeOffset = false;
		SpriteFX.AddShaker();
		Position = base.transform.position;
		InitialY = Position.y;
		// Unparenting keeps the particles fixed in the world while the barrier moves and shakes
		// beneath them.
		PTFX = base.transform.Find("PTFX").GetComponent<ParticleSystem>();
		PTFX.transform.SetParent(null);
	}

	public void Lower()
	{
		StartCoroutine(RoutineLower());
		StartCoroutine(RoutineDeactivateCollider());
		PlaySound();
	}

	public void Raise()
	{
		base.GetComponent<BoxCollider2D>().enabled = true;
		StartCoroutine(RoutineRaise());
		PlaySound();
	}

	private void PlaySound()
	{
		switch (Type)
		{
		case BarrierType.THORNS:
			SoundPlayer.PlaySound(SoundIdentifier.ENV_BrambleBush);
			break;
		case BarrierType.STONE:
			SoundPlayer.PlaySound(SoundIdentifier.ENV_Stone_Door);
			break;
		}
	}

	private IEnumerator RoutineRaise()
	{
		// Raising snaps down to LowerToHeight first. With LowerToHeight 0 and InitialY 1 the climb
		// takes about 2 s, and the clamp after the loop removes the last frame's overshoot.
		Position = new Vector2(Position.x, LowerToHeight);
		UpdatePosition();
		SpriteFX.Shaker.Shake(0.05f, 2f);
		PTFX.Play();
		while (Position.y < InitialY)
		{
			Position += Vector2.up * 0.5f * Time.deltaTime;
			UpdatePosition();
			yield return null;
		}
		Position = new Vector2(Position.x, InitialY);
		UpdatePosition();
		PTFX.Stop();
	}

	private IEnumerator RoutineLower()
	{
		SpriteFX.Shaker.Shake(0.05f, 2f);
		PTFX.Play();
		while (Position.y > LowerToHeight)
		{
			Position -= Vector2.up * 0.5f * Time.deltaTime;
			UpdatePosition();
			yield return null;
		}
		Position = new Vector2(Position.x, LowerToHeight);
		UpdatePosition();
		PTFX.Stop();
	}

	private IEnumerator RoutineDeactivateCollider()
	{
		yield return new WaitForSeconds(0.4f);
		base.GetComponent<BoxCollider2D>().enabled = false;
	}

	private void UpdatePosition()
	{
		// Position never holds shake, so offsets never add up across frames. Assigning a Vector2
		// here sets z to 0.
		base.transform.position = Position + new Vector2(SpriteFX.Shaker.ShakeOffset.x, SpriteFX.Shaker.ShakeOffset.y);
	}
}
