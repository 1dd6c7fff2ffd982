/*
 * Plays the werebeast's death and then blows it apart. RunAction forces the dying state and death
 * animation, plays the death sound and starts RoutineDying, which steps through three timed
 * stages. After 1.2 s it flashes red with a harder shake, 1.2 s later it flashes white with a
 * harder shake still, and 0.3 s after that it calls Explode, about 2.7 s in all. Explode stops the
 * shadow particles, spawns the death and gore effects, flashes the screen white, shakes the camera
 * and destroys this GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WerebeastDeathAL : ActionLogic
{
    private Werebeast Werebeast { get; set; }

    public WerebeastDeathAL()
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
        Parent.SetState(new DyingCS());
        Parent.PlayAnimForced("Death");
        // Started from an IEnumerator rather than by name, and there is no CancelAction override,
        // so this routine runs until the GameObject is destroyed.
        StartCoroutine(RoutineDying());

        Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Werebeast_Death);
    }

    IEnumerator RoutineDying()
    {
        SpriteFX spriteFX = Parent.CharacterAnimation.SpriteFX;
        spriteFX.Shaker.Shake(0.05f, 1000f);
        Parent.SoundPlayer.PlaySound(SoundIdentifier.E_RedSkeleton_Charge);

        bool dying = true;
        int state = 0;
        float counter = 0f;

        // dying is never cleared and state 3 matches no branch, so after Explode the loop only
        // yields until the destroy ends the coroutine.
        while (dying)
        {
            // counter is reset at each stage change, so the 1.2, 1.2 and 0.3 s thresholds are each
            // timed from the previous stage.
            counter += Time.deltaTime;
            if (state == 0)
            {
                if (counter >= 1.2f)
                {
                    spriteFX.StartFlashing(9999, FlashColourType.RED);
                    spriteFX.Shaker.Shake(0.075f, 1000f);
                    counter = 0f;
                    state += 1;
                }
            }
            else if (state == 1)
            {
                if (counter >= 1.2f)
                {
                    spriteFX.StartFlashing(9999, FlashColourType.WHITE);
                    spriteFX.Shaker.Shake(0.11f, 1000f);
                    counter = 0f;
                    state += 1;
                }
            }
            else if (state == 2)
            {
                if (counter >= 0.3f)
                {
                    Explode();
                    counter = 0f;
                    state += 1;
                }
            }

            yield return null;
        }
    }

    void Explode()
    {
        // Finds the shadow emitter by its scene name; if no such object exists, GetComponent is
        // called on null and this throws.
        GameObject.Find("Werebeast Shadows").GetComponent<ParticleSystem>().Stop();
        GameObject deathPTFXInst = GameObject.Instantiate(Parent.DeathPTFX);
        deathPTFXInst.transform.position = Parent.Position + (Vector2.up * 0.3f);
        GameObject goreInst = Instantiate(Werebeast.ExplodeGorePTFX);
        goreInst.transform.position = Parent.GoreSpawnPoint.transform.position;

        Parent.SoundPlayer.PlaySound(SoundIdentifier.E_RedSkeleton_Explode);
        Fader fader = Parent.Stage.UISystem.CreateFader(Parent.Stage.UISystem.transform);
        fader.SetFaderColour(FaderColourType.WHITE);
        fader.Fade(1f, 0f, 0.3f);
        Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.085f, 0.5f);
        // Destroys the GameObject this action sits on, which also ends RoutineDying.
        GameObject.Destroy(gameObject);
    }
}
