/*
 * Runs a timed lightning strike. Awake hides the damaging collider and the sprite and waits 0.85
 * s. Blast then shows the bolt with particles, a camera shake, a brief white screen fade and a
 * sound, and RoutineLife switches it off 0.5 s later. Counting from spawn, the collider is active
 * from 0.85 s to 1.35 s and the object is destroyed at 2.55 s.
 */
using UnityEngine;
using System.Collections;

public class LightningBolt : MonoBehaviour
{
    [SerializeField] ParticleSystem PTFX;
    [SerializeField] ParticleSystem StartUpPTFX;
    [SerializeField] ParticleSystem AppearPTFX;

    [SerializeField] GlowControl Sprite;
    [SerializeField] BoxCollider2D BoxCollider;
    [SerializeField] CircleCollider2D CircleCollider;

    #region Objects

    Stage Stage { get; set; }

    #endregion

    #region Awake / Start

    void Awake()
    {
        BoxCollider.gameObject.SetActive(false);

        StartCoroutine(RoutineBlastDelay());

        PTFX.Stop();

        Sprite.Initiate();
        Sprite.Hide();
    }

    IEnumerator RoutineBlastDelay()
    {
        yield return new WaitForSeconds(0.85f);

        StartUpPTFX.Stop();

        Blast();
    }

    #endregion

    #region Methods

    void Blast()
    {
        // Stage is looked up only at blast time, through the object tagged GameController, and
        // supplies the camera, the UI fader and the sound player.
        Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();

        BoxCollider.gameObject.SetActive(true);

        PTFX.Play();
        AppearPTFX.gameObject.SetActive(true);

        Stage.Cam.ShakeCamera(0.14f, 0.35f);

        var fader = Stage.UISystem.CreateFader(Stage.UISystem.transform);

        fader.AlphaMult = 0.35f;
        fader.SetFaderColour(FaderColourType.WHITE);
        fader.Fade(1.0f, 0.0f, 0.25f);

        Sprite.FadeIn(0.12f);

        Stage.SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_SkyBolt);

        StartCoroutine(RoutineLife());
    }

    IEnumerator RoutineLife()
    {
        yield return new WaitForSeconds(0.5f);

        PTFX.Stop();
        Sprite.FadeOut(0.35f);
        BoxCollider.gameObject.SetActive(false);

        Destroy(gameObject, 1.2f);
    }

    #endregion
}
