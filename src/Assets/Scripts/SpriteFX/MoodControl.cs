/*
 * Fades a set of sprites, particle tints and lights together between their authored values and
 * zero, and switches their game objects on or off around the fade. Awake records each object's
 * starting colour or intensity, then runs an instant activation. MoodOn and MoodOff ignore calls
 * that would not change the active state. Each transition stops every running coroutine, then
 * starts one fade coroutine per object. Turning off also schedules the objects to be disabled once
 * the duration has passed.
 */
using System.Collections;
using UnityEngine;

public class MoodControl : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer[] Sprites;

	[SerializeField]
	private ParticleSystem[] Particles;

	[SerializeField]
	private Light[] Lights;

	private bool HasSprites { get; set; }
	private bool HasParticles { get; set; }
	private bool HasLights { get; set; }

	private bool IsActive { get; set; }

	/// <summary>
	/// These default colours and intensities are captured in Awake. Fades scale them rather than
	/// overwrite them, so a factor of 1 restores the authored value.
	/// </summary>
	private Color[] SpriteDefaultColour;
	private Color[] ParticleDefaultColour;
	private float[] LightIntensity;

	private void Awake()
	{
		if (Sprites != null && Sprites.Length > 0)
		{
			HasSprites = true;
			SpriteDefaultColour = new Color[Sprites.Length];
			for (int i = 0; i < Sprites.Length; i++)
			{
				SpriteDefaultColour[i] = Sprites[i].color;
			}
		}

		if (Particles != null && Particles.Length > 0)
		{
			HasParticles = true;
			ParticleDefaultColour = new Color[Particles.Length];
			for (int i = 0; i < Particles.Length; i++)
			{
				// Renderer.material gives this renderer its own material instance, so later tint
				// changes affect only this particle system.
				ParticleDefaultColour[i] = Particles[i].GetComponent<Renderer>().material.GetColor("_TintColor");
			}
		}

		if (Lights != null && Lights.Length > 0)
		{
			HasLights = true;
			LightIntensity = new float[Lights.Length];
			for (int i = 0; i < Lights.Length; i++)
			{
				LightIntensity[i] = Lights[i].intensity;
			}
		}

		// Starts active with zero duration. Each fade coroutine then sets the full value on its
		// first step and every object is enabled.
		Activate(0.0f);
	}

	public void MoodOn(float duration)
	{
		if (!IsActive)
		{
			Activate(duration);
		}
	}

	public void MoodOff(float duration)
	{
		if (IsActive)
		{
			Deactivate(duration);
		}
	}

	private void FadeAll(float target, float duration)
	{
		if (HasParticles)
		{
			for (int i = 0; i < Particles.Length; i++)
			{
				StartCoroutine(RoutineFadeParticles(target, i, duration));
			}
		}

		if (HasSprites)
		{
			for (int i = 0; i < Sprites.Length; i++)
			{
				StartCoroutine(RoutineFadeSprites(target, i, duration));
			}
		}

		if (HasLights)
		{
			for (int i = 0; i < Lights.Length; i++)
			{
				StartCoroutine(RoutineFadeLights(target, i, duration));
			}
		}
	}

	private void Activate(float duration)
	{
		// Stopping all coroutines first cancels any pending disable from an earlier MoodOff, which
		// would otherwise switch the objects off after this fade-in.
		StopAllCoroutines();
		SetMoodObjectsOn(true);
		// A target of 1 fades each object from zero up to its default.
		FadeAll(1, duration);
		IsActive = true;
	}

	private void Deactivate(float duration)
	{
		StopAllCoroutines();
		FadeAll(0, duration);
		IsActive = false;
		// Objects are disabled only after the fade-out time, so the fade stays visible. A later
		// Activate cancels this through StopAllCoroutines.
		StartCoroutine(RoutineSetMoodObjectsOff(duration));
	}

	private IEnumerator RoutineSetMoodObjectsOff(float duration)
	{
		yield return new WaitForSeconds(duration);
		SetMoodObjectsOn(false);
	}

	/// <summary>
	/// Any target other than zero is treated as a fade from 0 to 1. With duration 2 at 60 fps, the
	/// timer grows about 0.0083 per frame and reaches 1 after 2 seconds. A duration of zero or less
	/// jumps straight to the end value. The loop body runs at least once, so the final value is
	/// always applied.
	/// </summary>
	private IEnumerator RoutineFadeSprites(float alphaTarget, int index, float duration)
	{
		float timer = 0.0f;

		float alphaStart = 0.0f;
		float alphaEnd = 1.0f;
		if (alphaTarget == 0.0f)
		{
			alphaStart = 1.0f;
			alphaEnd = 0.0f;
		}

		while (timer < 1.0f)
		{
			if (duration > 0.0f)
			{
				timer += Time.deltaTime / duration;
				timer = Mathf.Clamp(timer, 0.0f, 1.0f);
			}
			else
			{
				timer = 1.0f;
			}

			float alpha = Mathf.Lerp(alphaStart, alphaEnd, timer);
			UpdateSpriteColour(index, alpha);

			yield return null;
		}
	}

	private void UpdateSpriteColour(int i, float alpha)
	{
		Color colour = SpriteDefaultColour[i];
		// Scales the stored alpha rather than replacing it, so a sprite authored at alpha 0.8
		// fades between 0 and 0.8.
		Color newColour = new Color(colour.r, colour.g, colour.b, colour.a * alpha);
		Sprites[i].color = newColour;
	}

	private IEnumerator RoutineFadeLights(float intensityTarget, int index, float duration)
	{
		float timer = 0.0f;

		float intensityStart = 0.0f;
		float intensityEnd = 1.0f;
		if (intensityTarget == 0.0f)
		{
			intensityStart = 1.0f;
			intensityEnd = 0.0f;
		}

		while (timer < 1.0f)
		{
			if (duration > 0.0f)
			{
				timer += Time.deltaTime / duration;
				timer = Mathf.Clamp(timer, 0.0f, 1.0f);
			}
			else
			{
				timer = 1.0f;
			}

			float intensity = Mathf.Lerp(intensityStart, intensityEnd, timer);
			UpdateLightIntensity(index, intensity);

			yield return null;
		}
	}

	private void UpdateLightIntensity(int i, float intensity)
	{
		// A factor from 0 to 1 times the intensity recorded in Awake. For example, a default of
		// 2.0 at halfway gives 1.0.
		Lights[i].intensity = LightIntensity[i] * intensity;
	}

	/// <summary>
	/// Uses the same timing as the sprite fade, but applied to the particle material's tint instead
	/// of the renderer colour.
	/// </summary>
	private IEnumerator RoutineFadeParticles(float alphaTarget, int index, float duration)
	{
		float timer = 0.0f;

		float alphaStart = 0.0f;
		float alphaEnd = 1.0f;
		if (alphaTarget == 0.0f)
		{
			alphaStart = 1.0f;
			alphaEnd = 0.0f;
		}

		while (timer < 1.0f)
		{
			if (duration > 0.0f)
			{
				timer += Time.deltaTime / duration;
				timer = Mathf.Clamp(timer, 0.0f, 1.0f);
			}
			else
			{
				timer = 1.0f;
			}

			float alpha = Mathf.Lerp(alphaStart, alphaEnd, timer);
			UpdateParticleColour(index, alpha);

			yield return null;
		}
	}

	private void UpdateParticleColour(int i, float alpha)
	{
		Color colour = ParticleDefaultColour[i];
		Color newColour = new Color(colour.r, colour.g, colour.b, colour.a * alpha);
		Particles[i].GetComponent<Renderer>().material.SetColor("_TintColor", newColour);
	}

	/// <summary>
	/// Toggles the whole game object of each entry, so switched-off lights and particle systems are
	/// inactive rather than merely faded to zero.
	/// </summary>
	private void SetMoodObjectsOn(bool isOn)
	{
		if (HasSprites)
		{
			foreach (SpriteRenderer spriteRenderer in Sprites)
			{
				spriteRenderer.gameObject.SetActive(isOn);
			}
		}

		if (HasParticles)
		{
			foreach (ParticleSystem particleSystem in Particles)
			{
				particleSystem.gameObject.SetActive(isOn);
			}
		}

		if (HasLights)
		{
			foreach (Light light in Lights)
			{
				light.gameObject.SetActive(isOn);
			}
		}
	}
}
