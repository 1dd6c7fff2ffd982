/*
 * Plays a guard's death as a timed build-up ending in an explosion: RunAction enters the dying
 * state and starts RoutineDying, which escalates shaking and flashing in stages and then calls
 * Explode. Explode spawns death particles and bone debris, plays the explosion sound, fades a
 * white fader, shakes the camera and destroys this component's GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuardDeathAL : ActionLogic
{
    private VrollGuard VrollGuard { get; set; }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        VrollGuard = Parent.GetComponent<VrollGuard>();
    }

    public override void RunAction()
    {
        base.RunAction();

        Parent.SetState(new DyingCS());
        Parent.PlayAnimForced("Idle");

        StartCoroutine(RoutineDying());
    }

    private IEnumerator RoutineDying()
    {
        SpriteFX spriteFX = Parent.CharacterAnimation.SpriteFX;
        spriteFX.Shaker.Shake(0.05f, 1000.0f);

        Parent.SoundPlayer.PlaySound(SoundIdentifier.E_RedSkeleton_Charge);

        bool dying = true;
        int state = 0;
        float counter = 0.0f;
        // The loop has no exit of its own: dying is never cleared, so after the last stage it only
        // yields until the Destroy in Explode removes the GameObject and this coroutine with it.
        while (dying == true)
        {
            counter += Time.deltaTime;
            // Each stage waits on counter, which is reset at every step: 1.2 s to red flashing,
            // another 1.2 s to white flashing with a stronger shake, then 0.3 s to the explosion,
            // 2.7 s in all.
            if(state == 0)
            {
                if(counter >= 1.2f)
                {
                    spriteFX.StartFlashing(9999, FlashColourType.RED);
                    spriteFX.Shaker.Shake(0.075f, 1000.0f);
                    counter = 0.0f;
                    state += 1;
                }
            }
            else if(state == 1)
            {
                if (counter >= 1.2f)
                {
                    spriteFX.StartFlashing(9999, FlashColourType.WHITE);
                    spriteFX.Shaker.Shake(0.11f, 1000.0f);
                    counter = 0.0f;
                    state += 1;
                }
            }
            else if(state == 2)
            {
                if (counter >= 0.3f)
                {
                    Explode();
                    counter = 0.0f;
                    state += 1;
                }
            }
            

            yield return null;
        }
    }

    private void Explode()
    {
        GameObject effectObject = Instantiate(Parent.DeathPTFX);
        effectObject.transform.position = Parent.Position + (Vector2.up * 0.45f);

        GameObject bonesObject = Instantiate(VrollGuard.BonesExplodeObj);
        bonesObject.transform.position = Parent.GoreSpawnPoint.transform.position;

        Parent.SoundPlayer.PlaySound(SoundIdentifier.E_RedSkeleton_Explode);

        Fader fader = Parent.Stage.UISystem.CreateFader(Parent.Stage.UISystem.transform);
        fader.SetFaderColour(FaderColourType.WHITE);
        fader.Fade(1.0f, 0.0f, 0.3f);

        Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.085f, 0.5f);

        Destroy(gameObject);
    }
}
