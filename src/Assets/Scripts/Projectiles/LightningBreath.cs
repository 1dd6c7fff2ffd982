/*
 * A short lightning strike. Blast starts a white screen flash, camera shake, sound and a glowing
 * bolt. Each frame the bolt follows the parent, and the particles sit where a ground ray along the
 * bolt hits. A coroutine ends the strike.
 */
using UnityEngine;
using System.Collections;

public class LightningBreath : MonoBehaviour
{
    [SerializeField] ParticleSystem PTFX;
    [SerializeField] Transform Bolt;

    [SerializeField] GlowControl Sprite;
    [SerializeField] BoxCollider2D BoxCollider;

    #region Objects

    GameObject Parent { get; set; }

    Stage Stage { get; set; }

    #endregion

    #region Properties

    int LayerMaskGround { get; set; }

    #endregion

    #region Trigger Lightning

    /// <summary>
    /// Call this before the first Update runs, because UpdatePosition reads Parent and the ground
    /// mask that are set here.
    /// </summary>
    public void Blast(float angle, Stage stage, GameObject parent)
    {
        Stage = stage;
        Parent = parent;

        Sprite.Initiate();

        var fader = Stage.UISystem.CreateFader(Stage.UISystem.transform);

        fader.AlphaMult = 0.3f;
        fader.SetFaderColour(FaderColourType.WHITE);
        fader.Fade(1.0f, 0.0f, 0.14f);

        Bolt.transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle);

        LayerMaskGround =
            1 << Constants.Layers.Ground;

        PTFX.Play();

        Sprite.FadeIn(0.12f);

        Stage.Cam.ShakeCamera(0.14f, 0.35f);

        Stage.SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_SkyBolt);

        StartCoroutine(RoutineLife());
        // Positions the bolt right away so the first frame already shows it in place.
        UpdatePosition();
    }

    #endregion

    #region Update

    void Update()
    {
        UpdatePosition();
    }

    void UpdatePosition()
    {
        Bolt.position = Parent.transform.position;

        // Ray Cast find ground
        var ray = Physics2D.Raycast(transform.position, Bolt.up, Mathf.Infinity, LayerMaskGround);

        if (ray.collider)
        {
            // With no ground hit, the particles stay where they were.
            PTFX.transform.position = ray.point;
        }
    }

    #endregion

    #region Lifespan

    IEnumerator RoutineLife()
    {
        // After 0.275 seconds the collider is disabled while the sprite fades. The object is
        // destroyed 1.2 seconds later.
        yield return new WaitForSeconds(0.275f);

        PTFX.Stop();
        Sprite.FadeOut(0.25f);
        BoxCollider.gameObject.SetActive(false);

        Destroy(gameObject, 1.2f);
    }
    #endregion
}
