/*
 * Drives visual effects on one sprite renderer: blinking, coloured flashes that swap in a flash
 * material, alpha fades, tint glows and a shake offset. Awake finds the Stage, caches the default
 * material and colour, and picks whichever tint property the material exposes. Each effect runs as
 * its own coroutine. Blink, flash and glow are stopped and restarted by name, so a new call
 * cancels the previous run, while fades keep a Coroutine handle. Flash and fade time themselves
 * with Stage.FrameCounter, while blink and glow use Time.deltaTime.
 */
using System.Collections;
using UnityEngine;

public class SpriteFX : MonoBehaviour
{
	/// <summary>
	/// These strings must match the iterator method names below, since the string overloads of
	/// StartCoroutine and StopCoroutine look methods up by name.
	/// </summary>
	private const string ROUTINE_BLINK = "RoutineBlink";
	private const string ROUTINE_FLASH = "RoutineFlash";
	private const string ROUTINE_GLOW = "RoutineGlow";
	private const string ROUTINE_GLOW_FADE_IN = "RoutineGlowFadeIn";

	public Material MaterialFlash { get; set; }
	private Material MaterialDefault { get; set; }

	private SpriteRenderer Renderer { get; set; }
	public Sprite Sprite
	{
		get { return Renderer.sprite; }
	}

	public Color ColourDefault { get; set; }
	public Color TintColourDefault { get; set; }
	/// <summary>
	/// Holds "_Color" when the material has it, otherwise "_TintColor". It stays null when the
	/// material has neither, and flash and SetMaterialColour then skip their tint writes.
	/// </summary>
	private string TintColourStr { get; set; }

	private bool _IsVisible = false;
	public bool IsVisible
	{
		get { return _IsVisible; }
		set
		{
			// Renderer is null when the object has no SpriteRenderer. The flag is still recorded
			// in that case.
			if (Renderer != null)
			{
				Renderer.enabled = value;
			}
			_IsVisible = value;
		}
	}

	public MaterialType MaterialType { get; set; }

	private float FadeDuration { get; set; }
	private Coroutine FadeRoutine { get; set; }
	private Color FlashColour { get; set; }

	public Shaker Shaker { get; set; }

	/// <summary>
	/// Captured in Awake. Update adds the shake offset to it each frame rather than accumulating
	/// onto the current position.
	/// </summary>
	private Vector3 PosDefault { get; set; }
	public bool UseShakeOffset { get; set; }

	public SpriteTrail SpriteTrail { get; set; }

	public Character Parent { get; set; }

	private bool IsGlowing { get; set; }
	private float GlowDuration { get; set; }
	private Color GlowColour { get; set; }

	private void Awake()
	{
		Stage stage = null;
		UseShakeOffset = true;
		PosDefault = transform.localPosition;

		// Destructible objects and boss barriers take the Stage from the object tagged
		// GameController. Any other object with a parent reads the Stage from the parent's
		// Character.
		if (GetComponent<DestructibleObject>() || GetComponent<BossBarrier>())
		{
			stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
		}
		else if (transform.parent)
		{
			Parent = transform.parent.gameObject.GetComponent<Character>();
			stage = Parent.Stage;
		}

		if (GetComponent<SpriteRenderer>())
		{
			Renderer = GetComponent<SpriteRenderer>();
			MaterialDefault = Renderer.material;
			MaterialFlash = stage.MaterialSpriteFlash;
			ColourDefault = Renderer.color;

			if (Renderer.material.HasProperty("_Color"))
			{
				TintColourStr = "_Color";
			}
			else if (Renderer.material.HasProperty("_TintColor"))
			{
				TintColourStr = "_TintColor";
			}

			if (TintColourStr != null)
			{
				TintColourDefault = Renderer.material.GetColor(TintColourStr);
			}
		}

		IsVisible = true;
	}

	public void AddShaker()
	{
		Shaker = gameObject.AddComponent<Shaker>();
	}

	public void AddSpriteTrail()
	{
		SpriteTrail = gameObject.AddComponent<SpriteTrail>();
		SpriteTrail.Initiate(this);
	}

	private void Update()
	{
		if (Shaker != null && UseShakeOffset)
		{
			transform.localPosition = PosDefault + Shaker.ShakeOffset;
		}
	}

	public void StartBlinking()
	{
		StopCoroutine(ROUTINE_BLINK);
		StartCoroutine(ROUTINE_BLINK);
	}

	public void StopBlinking()
	{
		IsVisible = true;
		StopCoroutine(ROUTINE_BLINK);
	}

	/// <summary>
	/// Starts hidden, then toggles every 0.03 s of game time until StopBlinking, which leaves the
	/// sprite visible.
	/// </summary>
	private IEnumerator RoutineBlink()
	{
		IsVisible = false;
		float counter = 0.0f;

		while (true)
		{
			counter += Time.deltaTime;
			if (counter >= 0.03f)
			{
				counter = 0.0f;
				IsVisible = !IsVisible;
			}

			yield return null;
		}
	}

	public void DamageFlash()
	{
		StartFlashing(2, FlashColourType.RED);
	}

	/// <summary>
	/// flashTotal counts completed on/off cycles, and a value of 0 or less flashes until
	/// StopFlashing. DamageFlash uses two red flashes.
	/// </summary>
	public void StartFlashing(int flashTotal, FlashColourType flashColourType)
	{
		StopCoroutine(ROUTINE_FLASH);
		FlashColour = GetFlashColour(flashColourType);
		StartCoroutine(ROUTINE_FLASH, flashTotal);
	}

	private Color GetFlashColour(FlashColourType flashColourType)
	{
		switch (flashColourType)
		{
			case FlashColourType.RED:
			return new Color(1.0f, 0.0f, 0.0f, 1.0f);

			case FlashColourType.WHITE:
			return new Color(1.0f, 1.0f, 1.0f, 1.0f);

			case FlashColourType.BLUE:
			return new Color(0.25f, 0.75f, 1.0f, 1.0f);
		}

		// Any colour type not handled above gives a fully transparent colour.
		return Color.clear;
	}

	public void StopFlashing()
	{
		StopCoroutine(ROUTINE_FLASH);
		SetFlashMaterial(false);
	}

	private IEnumerator RoutineFlash(int flashTotal)
	{
		bool flashing = true;
		bool flashOn = true;
		SetFlashMaterial(flashOn);

		float counter = 0.0f;
		int flashCount = 0;

		// Time only advances while the stage is unpaused, so a flash freezes in its current state
		// during a pause. Each flash is 0.04 on and 0.06 off. Two flashes therefore switch on,
		// off, on, off and end after a total of 0.18 on the counter.
		while (flashing)
		{
			if (!Stage.IsPaused)
			{
				counter += Stage.FrameCounter;

				if ((flashOn && counter >= 0.04f) || (!flashOn && counter >= 0.06f))
				{
					counter = 0.0f;
					flashOn = !flashOn;
					SetFlashMaterial(flashOn);

					// A cycle is counted only when switching off. The routine therefore always
					// ends with the default material and colours restored.
					if (!flashOn && flashTotal > 0)
					{
						flashCount++;
						if (flashCount == flashTotal)
						{
							flashing = false;
						}
					}
				}
			}
			yield return null;
		}
	}

	private void SetFlashMaterial(bool flashOn)
	{
		if (Renderer != null)
		{
			if (flashOn)
			{
				Renderer.material = MaterialFlash;
				Renderer.color = FlashColour;

				if (TintColourStr != null)
				{
					Renderer.material.SetColor(TintColourStr, FlashColour);
				}
			}
			else
			{
				Renderer.material = MaterialDefault;
				Renderer.color = ColourDefault;
				if (TintColourStr != null)
				{
					Renderer.material.SetColor(TintColourStr, TintColourDefault);
				}
			}
		}
	}

	/// <summary>
	/// The sprite snaps to alpha 0 before fading, so a FadeIn from a partly visible state restarts
	/// from invisible. Fades change only the renderer colour's alpha, not the material tint.
	/// </summary>
	public void FadeIn(float duration)
	{
		if (FadeRoutine != null)
		{
			StopCoroutine(FadeRoutine);
		}
		UpdateColour(0.0f);
		FadeRoutine = StartCoroutine(RoutineFade(0.0f, 1.0f, duration));
	}

	public void FadeOut(float duration)
	{
		if (FadeRoutine != null)
		{
			StopCoroutine(FadeRoutine);
		}
		UpdateColour(1.0f);
		FadeRoutine = StartCoroutine(RoutineFade(1.0f, 0.0f, duration));
	}

	private IEnumerator RoutineFade(float fromAlpha, float toAlpha, float duration)
	{
		bool fading = true;
		float alpha = fromAlpha;
		float timer = 0.0f;

		while (fading)
		{
			// For example, a duration of 0.5 with a FrameCounter of 0.02 per frame reaches 1 after
			// 25 frames. The loop ends on the frame the timer clamps to 1, so the final alpha is
			// exact.
			timer += Stage.FrameCounter / duration;
			timer = Mathf.Clamp(timer, 0.0f, 1.0f);
			alpha = Mathf.Lerp(fromAlpha, toAlpha, timer);
			UpdateColour(alpha);

			if (timer == 1.0f)
			{
				fading = false;
			}

			yield return null;
		}
	}

	/// <summary>
	/// The new tint is also the colour that glows blend from and that flashes and StopGlow restore.
	/// </summary>
	public void SetMaterialColour(Color colour)
	{
		TintColourDefault = colour;

		if (TintColourStr != null)
		{
			Renderer.material.SetColor(TintColourStr, TintColourDefault);
		}
	}

	private void UpdateColour(float alpha)
	{
		if (Renderer != null)
		{
			Renderer.color = new Color(ColourDefault.r, ColourDefault.g, ColourDefault.b, ColourDefault.a * alpha);
		}
	}

	/// <summary>
	/// A numberOfGlows of 0 or less pulses until StopGlow is called.
	/// </summary>
	public void StartGlow(Color glowColour, float glowDuration, int numberOfGlows = 1)
	{
		IsGlowing = true;
		GlowColour = glowColour;
		GlowDuration = glowDuration;

		StopCoroutine(ROUTINE_GLOW);
		StopCoroutine(ROUTINE_GLOW_FADE_IN);
		StartCoroutine(ROUTINE_GLOW, numberOfGlows);
	}

	public void StartGlowWithFadeIn(Color glowColour, float glowDuration, int numberOfGlows, float fadeInDuration)
	{
		IsGlowing = true;
		GlowColour = glowColour;
		GlowDuration = glowDuration;
		FadeDuration = fadeInDuration;

		StopCoroutine(ROUTINE_GLOW);
		StopCoroutine(ROUTINE_GLOW_FADE_IN);
		StartCoroutine(ROUTINE_GLOW_FADE_IN, numberOfGlows);
	}

	public void StopGlow()
	{
		IsGlowing = false;
		StopCoroutine(ROUTINE_GLOW);
		StopCoroutine(ROUTINE_GLOW_FADE_IN);
		Renderer.material.SetColor(TintColourStr, TintColourDefault);
	}

	private IEnumerator RoutineGlow(int numberOfGlows)
	{
		int glowCurrent = 0;
		float timer = 0.0f;
		int glowDir = 1;

		while (IsGlowing)
		{
			// Each half-cycle takes GlowDuration/2, so the timer goes 0 to 1 and back to 0 over
			// one GlowDuration. For example, a 1 s glow at 60 fps adds about 0.033 per frame. A
			// glow is counted when the timer returns to 0, so a finished run leaves the default
			// tint in place.
			timer += Time.deltaTime / (GlowDuration * 0.5f) * glowDir;
			timer = Mathf.Clamp(timer, 0.0f, 1.0f);
			Color colour = Color.Lerp(TintColourDefault, GlowColour, timer);

			if (glowDir == 1)
			{
				if (timer == 1.0f)
				{
					glowDir = -1;
				}
			}
			else if (glowDir == -1 && timer == 0.0f)
			{
				glowDir = 1;
				if (numberOfGlows > 0)
				{
					glowCurrent++;
					if (glowCurrent == numberOfGlows)
					{
						IsGlowing = false;
					}
				}
			}
			Renderer.material.SetColor(TintColourStr, colour);

			yield return null;
		}
	}

	private IEnumerator RoutineGlowFadeIn(int numberOfGlows)
	{
		int glowCurrent = 0;
		float timer = 0.0f;
		float alphaTimer = 0.0f;
		float alpha = 0.0f;
		int glowDir = 1;

		while (IsGlowing)
		{
			timer += Time.deltaTime / (GlowDuration * 0.5f) * glowDir;
			timer = Mathf.Clamp(timer, 0.0f, 1.0f);

			if (alphaTimer < 1.0f)
			{
				// The alpha ramp runs alongside the pulse and holds at 1 once it gets there. It
				// multiplies the blended colour's alpha, including on the way back to the default.
				alphaTimer += Time.deltaTime / FadeDuration;
				alphaTimer = Mathf.Clamp(alphaTimer, 0.0f, 1.0f);
				alpha = Mathf.Lerp(0.0f, 1.0f, alphaTimer);
			}

			Color colour = Color.Lerp(TintColourDefault, GlowColour, timer);
			colour.a *= alpha;

			if (glowDir == 1)
			{
				if (timer == 1.0f)
				{
					glowDir = -1;
				}
			}
			else if (glowDir == -1 && timer == 0.0f)
			{
				glowDir = 1;
				if (numberOfGlows > 0)
				{
					glowCurrent++;
					if (glowCurrent == numberOfGlows)
					{
						IsGlowing = false;
					}
				}
			}
			Renderer.material.SetColor(TintColourStr, colour);

			yield return null;
		}
	}

	public void SetLayer(string newLayer)
	{
		// Changes only the sorting layer, leaving the order within that layer as it was.
		Renderer.sortingLayerName = newLayer;
	}
}
