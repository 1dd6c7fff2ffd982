/*
 * Adds a glow component set fully opaque and fading to white on wake, then starts two endless
 * per-frame coroutines that spin the sword and lift it upward, both scaled by frame time.
 */
using UnityEngine;
using System.Collections;

public class EndingSword : MonoBehaviour
{
	GlowControl Glow { get; set; }

	void Awake()
	{
		Glow = gameObject.AddComponent<GlowControl>();
		Glow.Initiate();
		Glow.Alpha = 1.0f;
		Glow.ChangeColour(new Color(1.0f, 1.0f, 1.0f, 1.0f), 8.0f);
		StartCoroutine(RoutineSpin());
		StartCoroutine(RoutineMove());
	}

	IEnumerator RoutineSpin()
	{
		while (true)
		{
			// Turns 35 degrees per second about the z axis; neither loop ends, so both run for the
			// object's lifetime.
			transform.Rotate(Vector3.forward * -35.0f * Time.deltaTime);
			yield return null;
		}
	}

	IEnumerator RoutineMove()
	{
		while (true)
		{
			transform.position += new Vector3(0.0f, 1.0f, 0.0f) * 0.14f * Time.deltaTime;
			yield return null;
		}
	}
}
