/*
 * Brings the werebeast into the scene. RunAction hides its sprite, faces the player, plays a sound
 * and chains three coroutines. First a spawn cloud and camera shake run for 0.5 s. Then the sprite
 * and glow fade in over 1.4 s from a dark material colour. Then come the spawn effect, cloud stop,
 * red flash and transform sound, and 0.5 s later the start check. Go is called only on battle test
 * stages; on other stage types this action never calls it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WerebeastSpawnAL : ActionLogic
{
    private Werebeast Werebeast { get; set; }
    /// <summary>
    /// Set in RoutineSpawnCloud and stopped in RoutineAppearDelay, so the cloud routine must run
    /// first.
    /// </summary>
    private ParticleSystem SpawnCloud { get; set; }

    public WerebeastSpawnAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        Werebeast = parent.GetComponent<Werebeast>();
    }

    public override void RunAction()
    {
        base.RunAction();
        Werebeast.CharacterAnimation.SpriteFX.IsVisible = false;
        Werebeast.FacePlayer();
        Parent.SoundPlayer.PlaySound(SoundIdentifier.CS_DarkMatter);

        // The routines here are started from IEnumerators and there is no CancelAction override,
        // so the sequence cannot be stopped by name.
        StartCoroutine(RoutineSpawnCloud());
    }

    IEnumerator RoutineSpawnCloud()
    {
        GameObject spawnCloudInst = Instantiate(Werebeast.SpawnCloudObj);
        spawnCloudInst.transform.position = Werebeast.Position + (Vector2.up * 0.025f);
        SpawnCloud = spawnCloudInst.GetComponent<ParticleSystem>();

        Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.05f, 1.8f);

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(RoutineAppearDelay());
    }

    IEnumerator RoutineAppearDelay()
    {
        Werebeast.CharacterAnimation.SpriteFX.IsVisible = true;
        Parent.CharacterAnimation.SpriteFX.SetMaterialColour(new Color(0f, 0f, 0f, 0.5f));
        Parent.CharacterAnimation.SpriteFX.FadeIn(1.4f);
        Werebeast.GlowControl.FadeIn(1.4f);

        yield return new WaitForSeconds(1.4f);

        Werebeast.CreateSpawnPTFX();
        SpawnCloud.Stop();

        // Replaces the dark colour used during the fade-in with a mid-grey one.
        Parent.CharacterAnimation.SpriteFX.SetMaterialColour(new Color(0.5f, 0.5f, 0.5f, 0.5f));
        Parent.CharacterAnimation.SpriteFX.StartFlashing(3, FlashColourType.RED);
        Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.1f, 0.65f);
        Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Dragon_Transform);

        StartCoroutine(RoutineStartDelay());
    }

    IEnumerator RoutineStartDelay()
    {
        yield return new WaitForSeconds(0.5f);

        if (Parent.Stage.StageType == StageType.BATTLE_TEST)
        {
            Werebeast.Go();
        }
    }
}
