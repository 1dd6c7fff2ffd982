/*
 * Kill ends the body by hiding its damage object, fading sprite and glow out over half a second,
 * stopping particles, and destroying the object after 2.5 seconds.
 */
using UnityEngine;

public class HogreFireBody : MonoBehaviour
{
    [SerializeField] private GlowControl Sprite;
    [SerializeField] private GlowControl Glow;
    [SerializeField] private ParticleSystem PTFX;
    [SerializeField] private GameObject DamageCoin;

    void Awake()
    {
        // Caches both renderers so the fades in Kill can run.
        Sprite.Initiate();
        Glow.Initiate();
    }

    public void Kill()
    {
        DamageCoin.SetActive(false);
        var fadeDuration = 0.5f;
        Glow.FadeOut(fadeDuration);
        Sprite.FadeOut(fadeDuration);
        PTFX.Stop();
        Destroy(gameObject, 2.5f);
    }
}
