/*
 * One pooled trail image that, once sent off by Go, grows, drifts by an offset, blends its colour
 * and fades out over growthDuration, then hides and hands itself back to its SpriteTrail.
 */
using System.Collections;
using UnityEngine;

public class SpriteTrailInstance : MonoBehaviour
{
	private SpriteRenderer SpriteRenderer { get; set; }
	private int FacingDir { get; set; }
	private Vector2 InitialPos { get; set; }
	private SpriteTrail Parent { get; set; }

	public void Initiate(SpriteTrail parent, Material flashMaterial)
	{
		Parent = parent;
		SpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
		SpriteRenderer.sortingLayerName = "Player";
		SpriteRenderer.material = flashMaterial;
		SpriteRenderer.enabled = false;
	}

	public void Go(Sprite sprite, float growthScale, float growthDuration, Color colourStart, Color colourEnd, Vector2 offsetOverTime, int facingDir)
	{
		InitialPos = transform.position;
		FacingDir = facingDir;
		// StartCoroutine runs the first step of RoutineGrow at once, so the call below then resets
		// this frame to scale 1, the start colour and no offset.
		StartCoroutine(RoutineGrow(growthScale, growthDuration, colourStart, colourEnd, offsetOverTime));
		SpriteRenderer.enabled = true;
		SpriteRenderer.sprite = sprite;
		UpdateSprite(1.0f, colourStart, 1.0f, Vector2.zero);
	}

	private IEnumerator RoutineGrow(float growthScale, float growthDuration, Color colourStart, Color colourEnd, Vector2 offsetOverTime)
	{
		float timer = 0.0f;

		while (timer < 1.0f)
		{
			// timer is progress from 0 to 1: with growthDuration 0.25 and frames of 0.05 s it
			// rises 0.2 per frame and ends after five frames.
			timer += Time.deltaTime / growthDuration;
			timer = Mathf.Clamp(timer, 0.0f, 1.0f);
			float alpha = Mathf.Lerp(1.0f, 0.0f, timer);
			float scale = Mathf.Lerp(1.0f, growthScale, timer);
			Vector2 offset = Vector2.Lerp(Vector2.zero, offsetOverTime, timer);
			Color colour = Color.Lerp(colourStart, colourEnd, timer);
			UpdateSprite(scale, colour, alpha, offset);

			yield return null;
		}

		SpriteRenderer.enabled = false;
		Parent.ReturnSprite(this);
	}

	private void UpdateSprite(float scale, Color color, float alpha, Vector2 offset)
	{
		SpriteRenderer.color = new Color(color.r, color.g, color.b, color.a * alpha);
		// A negative FacingDir mirrors the image horizontally.
		transform.localScale = new Vector3(scale * FacingDir, scale, 1.0f);
		transform.position = InitialPos + offset;
	}
}
