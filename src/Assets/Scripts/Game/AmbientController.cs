/*
 * ChangeAmbientColour stops the one named fade coroutine and restarts it, lerping AmbientColour
 * from its current value to the target. ChangeBackToDefaultAmbientColour reuses that path with
 * DefaultAmbientColour, which Awake sets to white.
 */
using System.Collections;
using UnityEngine;

// Holds the stage's ambient colour and fades it to a new colour (boss fire breath, elemental shifts, headbanging)
// and back to the stage's default over a given time.
public class AmbientController : MonoBehaviour
{
    private const string ROUTINE_FADE_AMBIENT_COLOUR = "RoutineFadeAmbientColour";

    public Color AmbientColour { get; set; }
    public Color DefaultAmbientColour { get; set; }

    private Color FadeStartColour { get; set; }
    private Color FadeTargetColour { get; set; }

    private void Awake()
    {
        DefaultAmbientColour = Color.white;
        AmbientColour = DefaultAmbientColour;
    }

    public void ChangeAmbientColour(Color colour, float duration)
    {
        // Stopping by name works only because the routine is started by the same string, and it
        // keeps two fades from writing AmbientColour at once.
        StopCoroutine(ROUTINE_FADE_AMBIENT_COLOUR);

        // Starting from the current colour lets an interrupted fade carry on smoothly.
        FadeStartColour = AmbientColour;
        FadeTargetColour = colour;

        StartCoroutine(ROUTINE_FADE_AMBIENT_COLOUR, duration);
    }

    public void ChangeBackToDefaultAmbientColour(float duration)
    {
        ChangeAmbientColour(DefaultAmbientColour, duration);
    }

    private IEnumerator RoutineFadeAmbientColour(float duration)
    {
        float timer = 0.0f;

        while (timer < 1.0f)
        {
            // A zero or negative duration snaps to the target in one frame. With 0.5 seconds at 60
            // fps, each frame adds about 0.033, so the fade takes about 30 frames.
            if (duration > 0.0f)
            {
                timer += Time.deltaTime / duration;
                timer = Mathf.Clamp(timer, 0.0f, 1.0f);
            }
            else
            {
                timer = 1.0f;
            }

            AmbientColour = Color.Lerp(FadeStartColour, FadeTargetColour, timer);

            yield return null;
        }
    }
}
