/*
 * Marks a stage checkpoint that lights up once when the player enters its trigger. On that
 * activation it becomes the current checkpoint, the game is saved, and the player's HP and MP are
 * refilled. Initiate must run first, because it binds the Stage used on activation and starts the
 * visuals hidden with the light at zero. Disable shows the lit state without any of the player
 * effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class OldCheckpoint : MonoBehaviour
{
    [SerializeField] private GlowControl OnSprite;
    [SerializeField] private GlowControl Glow;
    [SerializeField] private ParticleSystem GlowPTFX;
    [SerializeField] private Light Light;
    [SerializeField] private GameObject ActivationPTFX;

    public int CheckpointId { get; set; }
    
    private Stage Stage { get; set; }
    private bool HasBeenActivated { get; set; }

    private Character Player { get; set; }
    
    public void Initiate(Stage stage, int id)
    {
        Stage = stage;
        CheckpointId = id;
        
        GetComponent<BoxCollider2D>().isTrigger = true;

        OnSprite.Initiate();
        OnSprite.Hide();
        
        Glow.Initiate();
        Glow.Hide();

        Light.intensity = 0;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // HasBeenActivated makes activation one-shot, and Disable sets it too, so a disabled
        // checkpoint ignores the player.
        if (HasBeenActivated || collider.gameObject.tag != "Player") return;

        Player = collider.gameObject.GetComponent<Character>();
        Trigger(true);
    }

    private void Trigger(bool byPlayer)
    {
        HasBeenActivated = true;
        
        GlowPTFX.Play();
        
        float duration = 0.4f;
        
        OnSprite.FadeIn(duration);
        Glow.FadeIn(duration);

        StartCoroutine(RoutineLightOn(duration));
            
        if (byPlayer)
        {
            ActivationPTFX.SetActive(true);
            Stage.SetCheckPointCurrent(CheckpointId);
            
            Stage.SoundPlayer.PlaySound(SoundIdentifier.ENV_CheckPoint);
            Stage.GameSaver.SaveGame();

            Player.AddHP(Player.HPMax);
            Player.AddMP(Player.MPMax);
        }       
    }

    IEnumerator RoutineLightOn(float duration)
    {
        float timer = 0;
        // MoveTowards adds deltaTime / duration each frame. With duration 0.4 at 60 frames per
        // second that is about 0.042, so timer reaches 1 in about 24 frames while the intensity
        // climbs from 0 to 2.
        while (timer < 1)
        {
            timer = Mathf.MoveTowards(timer, 1.0f, Time.deltaTime / duration);
            float lightIntensity = Mathf.Lerp(0, 2f, timer);
            Light.intensity = lightIntensity;
            yield return null;
        }
    }

    public void Disable()
    {
        Trigger(false);
    }
}
