/*
 * Draws the mana meter by stretching its X scale in proportion to current over maximum mana, up to
 * 12. UpdateBar starts a looping white pulse while mana is full, and stops it and restores the
 * colour otherwise. It also spawns an effect whenever mana rises above the value seen on the
 * previous update.
 */
using System.Collections;
using UnityEngine;

public class PlayerManaBar : MonoBehaviour
{
    /// <summary>
    /// Mana from the previous UpdateBar call, used to detect increases; it starts at 0, so a first
    /// update with any mana spawns the effect.
    /// </summary>
    private float LastMP { get; set; }

    private UnityEngine.UI.Image ManaBarImage { get; set; }

    private Color DefaultColour { get; set; }

    private bool IsGlowing { get; set; }

    private const float MAX_SCALE_X = 12.0f;

    private const string ROUTINE_GLOW = "RoutineGlow";

    public GameObject ManaFX;
    public float ManaFXLife;
    public Transform ManaFXSpawnPt;

    private void Awake()
    {
        ManaBarImage = GetComponent<UnityEngine.UI.Image>();
        DefaultColour = ManaBarImage.color;
    }

    public void UpdateBar (int mp, int mpMax)
    {
        float m = mp;
        float mMax = mpMax;

        if (mp == mpMax)
        {
            // IsGlowing keeps repeated full-mana updates from starting a second glow coroutine.
            if (IsGlowing == false)
            {
                IsGlowing = true;
                StartCoroutine(ROUTINE_GLOW);
            }
        }
        else
        {
            if (IsGlowing == true)
            {
                IsGlowing = false;
                StopCoroutine(ROUTINE_GLOW);

                ManaBarImage.color = DefaultColour;
            }
        }

        float scaleX;
        if (mMax > 0.0f)
        {
            // For example, 30 of 60 mana gives 12 × 0.5 = 6; the clamp keeps overfull or negative
            // mana within 0–12.
            scaleX = Mathf.Clamp(MAX_SCALE_X * (m / mMax), 0.0f, MAX_SCALE_X);
            if (m > LastMP)
            {
                SpawnManaFX();
            }
        }
        else
        {
            // A zero or negative maximum shows an empty bar, skips the effect and avoids dividing
            // by zero.
            scaleX = 0.0f;
        }

        if (scaleX != transform.localScale.x)
        {
            transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);
        }

        LastMP = m;
    }

    private void SpawnManaFX()
    {
        if (ManaFX)
        {
            GameObject fx = Instantiate(ManaFX);
            if (ManaFXSpawnPt)
            {
                fx.transform.position = ManaFXSpawnPt.transform.position;
            }
            else
            {
                fx.transform.position = transform.position;
            }

            // Without a positive lifetime the spawned effect is never destroyed here.
            if (ManaFXLife > 0.0f)
            {
                Destroy(fx, ManaFXLife);
            }
        }
    }

    private IEnumerator RoutineGlow()
    {
        float glowTarget = 1.0f;
        float glow = 0.0f;

        while (true)
        {
            // Moves glow by 6 × FrameCounter each frame, reversing the target at each end so it
            // bounces between 0 and 1.
            glow = Mathf.MoveTowards(glow, glowTarget, Stage.FrameCounter * 6.0f);

            if (glow == glowTarget)
            {
                if (glowTarget == 1.0f)
                {
                    glowTarget = 0.0f;
                }
                else
                {
                    glowTarget = 1.0f;
                }
            }

            // At glow 1 the bar is fully opaque white; alpha is interpolated along with the
            // colour.
            Color colour = Color.Lerp(DefaultColour, new Color(1.0f, 1.0f, 1.0f, 1.0f), glow);
            ManaBarImage.color = colour;
            yield return null;
        }
    }
}
