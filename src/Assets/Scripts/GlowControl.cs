/*
 * Drives a SpriteRenderer's look over time, fading its opacity, blending its colour and tweening
 * the object's scale with coroutines that step once per frame. Initiate must run first to cache
 * the renderer and its starting colour. Each fade or colour step then redraws that cached colour
 * with its alpha multiplied by Alpha.
 */
using System.Collections;
using UnityEngine;

public class GlowControl : MonoBehaviour
{
    /// <summary>
    /// Multiplier on the cached colour's alpha; a cached alpha of 0.8 with Alpha 0.5 displays 0.4.
    /// </summary>
    public float Alpha { get; set; }
    /// <summary>
    /// Base colour that DisplayGlow scales by Alpha rather than overwriting, so fades and colour
    /// blends combine.
    /// </summary>
    private Color ColourCurrent { get; set; }
    private SpriteRenderer SpriteRenderer { get; set; }

    public void Initiate()
    {
        SpriteRenderer = GetComponent<SpriteRenderer>();
        ColourCurrent = SpriteRenderer.color;
    }

    public void OldTownBlockerAppear()
    {
        // Caching the renderer here lets this entry point fade in without a separate Initiate
        // call.
        Initiate();
        FadeIn(0.3f);
    }

    public void FadeIn(float fadeDuration)
    {
        StartCoroutine(RoutineFade(0f, 1f, fadeDuration));
    }

    public void FadeOut(float fadeDuration)
    {
        StartCoroutine(RoutineFade(1f, 0f, fadeDuration));
    }

    public void Hide()
    {
        // Hides the glow at once, with no coroutine.
        Alpha = 0f;
        DisplayGlow();
    }

    IEnumerator RoutineFade(float startAlpha, float endAlpha, float duration)
    {
        var timer = 0f;

        while (timer < 1f)
        {
            // Dividing by duration makes timer reach 1 after that many seconds: at 60 fps and 0.3
            // s, each frame adds about 0.056, so about 18 frames.
            timer += Time.deltaTime / duration;
            // Clamping lands the last frame exactly on endAlpha before the loop exits.
            timer = Mathf.Clamp(timer, 0f, 1f);
            Alpha = Mathf.Lerp(startAlpha, endAlpha, timer);
            DisplayGlow();
            yield return null;
        }
    }

    void DisplayGlow()
    {
        SpriteRenderer.color = new Color(ColourCurrent.r, ColourCurrent.g, ColourCurrent.b, ColourCurrent.a * Alpha);
    }

    public void ChangeColour(Color newColour, float changeDuration)
    {
        StartCoroutine(RoutineChangeColour(newColour, changeDuration));
    }

    IEnumerator RoutineChangeColour(Color newColour, float duration)
    {
        var timer = 0f;
        // Starts from whatever colour is current when the routine begins.
        var startColour = ColourCurrent;
        var endColour = newColour;

        while (timer < 1f)
        {
            timer += Time.deltaTime / duration;
            timer = Mathf.Clamp(timer, 0f, 1f);
            ColourCurrent = Color.Lerp(startColour, endColour, timer);
            DisplayGlow();
            yield return null;
        }
    }

    public void ChangeScale(Vector2 newScale, float changeDuration)
    {
        StartCoroutine(RoutineChangeScale(newScale, changeDuration));
    }

    IEnumerator RoutineChangeScale(Vector2 newScale, float duration)
    {
        var timer = 0f;
        var startScale = (Vector2)transform.localScale;
        var endScale = newScale;

        while (timer < 1f)
        {
            timer += Time.deltaTime / duration;
            timer = Mathf.Clamp(timer, 0f, 1f);
            var scale = Vector2.Lerp(startScale, endScale, timer);
            // Only x and y are tweened; the Vector2 converts with z set to 0.
            transform.localScale = scale;
            yield return null;
        }
    }
}
