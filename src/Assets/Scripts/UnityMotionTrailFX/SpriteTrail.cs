/*
 * Emits trail images from a fixed pool of twelve SpriteTrailInstance objects. Initiate must run
 * first to build the pool. StartTrail stores the trail's look and runs RoutineCreateTrail, which
 * every TrailInterval seconds takes the oldest free instance, places it here and sends it off.
 * Each instance calls ReturnSprite when its fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteTrail : MonoBehaviour
{
	private const string ROUTINE_CREATE_TRAIL = "RoutineCreateTrail";

	private List<SpriteTrailInstance> Sprites { get; set; }
	public float TrailInterval { get; set; }

	private SpriteFX SpriteFX { get; set; }

	private float GrowthScale { get; set; }
	private float GrowthDuration { get; set; }
	private Color ColourStart { get; set; }
	private Color ColourEnd { get; set; }
	private Vector2 OffsetOverTime { get; set; }

	public void Initiate(SpriteFX spriteFX)
	{
        TrailInterval = 0.02f;

        SpriteFX = spriteFX;
		Sprites = new List<SpriteTrailInstance>();

        for (int i = 0; i < 12; i++)
        {
            GameObject instance = new GameObject("trail");
            SpriteTrailInstance sti = instance.gameObject.AddComponent<SpriteTrailInstance>();
            sti.Initiate(this, SpriteFX.MaterialFlash);
			Sprites.Add(sti);
        }
	}

	public void StartTrail(float growthScale, float growthDuration, Color colourStart, Color colourEnd, Vector2 offsetOverTime)
	{
		// The routine is started by name so it can be stopped by name, keeping a single emitter
		// loop running.
		StopCoroutine(ROUTINE_CREATE_TRAIL);

		GrowthScale = growthScale;
		GrowthDuration = growthDuration;
		ColourStart = colourStart;
		ColourEnd = colourEnd;
		OffsetOverTime = offsetOverTime;

		StartCoroutine(ROUTINE_CREATE_TRAIL);
	}

	public void StopTrail()
	{
		StopCoroutine(ROUTINE_CREATE_TRAIL);
	}

	private IEnumerator RoutineCreateTrail()
	{
		while (true)
		{
			// With the pool empty this tick emits nothing, so short intervals and long growth
			// durations thin the trail.
			if (Sprites.Count > 0)
			{
				SpriteTrailInstance trail = Sprites[0];
				trail.transform.position = transform.position;
				trail.Go(SpriteFX.Sprite, GrowthScale, GrowthDuration, ColourStart, ColourEnd, OffsetOverTime,
                         SpriteFX.Parent.CharacterAnimation.FacingDir * (int)SpriteFX.transform.localScale.x);
				Sprites.RemoveAt(0);
			}

			yield return new WaitForSeconds(TrailInterval);
		}
	}

	public void ReturnSprite(SpriteTrailInstance sprite)
	{
		Sprites.Add(sprite);
	}
}
