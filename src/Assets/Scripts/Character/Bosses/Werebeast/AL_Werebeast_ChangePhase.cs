/*
 * Runs the werebeast's change into its second phase in two halves. RunAction locks the boss in an
 * attack state and plays the phase-change animation with a side shake, a growing glow and a short
 * trail. One second later RoutineChangeDelay switches to the finish animation. ChangePhase, which
 * nothing in this class calls, fires the red screen fade, camera shake, roar, a tall trail and a
 * glow. Its RoutineFinishDelay then hands control to the leap action 1.1 s later. CancelAction
 * stops both timed routines by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WerebeastChangePhaseAL : ActionLogic
{
    /// <summary>
    /// Coroutines are started and stopped by these strings, so each must match its IEnumerator
    /// method name exactly; Unity's StopCoroutine(string) only stops routines that were started by
    /// string.
    /// </summary>
    const string ROUTINE_CHANGE_DELAY = "RoutineChangeDelay";
    const string ROUTINE_FINISH_DELAY = "RoutineFinishDelay";

    private Werebeast Werebeast { get; set; }
    private Color TrailColourStart { get; set; }
    private Color TrailColourEnd { get; set; }

    public WerebeastChangePhaseAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        Werebeast = parent.GetComponent<Werebeast>();

        // Shared by every trail this action starts, so all three trails fade through the same two
        // reds.
        TrailColourStart = new Color(1.0f, 0.1f, 0.1f, 0.375f);
        TrailColourEnd = new Color(0.6f, 0f, 0.0f, 0.375f);
    }

    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();

            Parent.SetState(new EnemyAttackCS());
            StartCoroutine(ROUTINE_CHANGE_DELAY);
            Parent.PlayAnim("Phase Change");

            Parent.CharacterAnimation.SpriteFX.Shaker.SideShake(0.05f, 4f);
            Werebeast.GlowControl.ChangeColour(new Color(0.5725f, 0f, 0.0588f, 0.95f), 0.85f);
            Werebeast.GlowControl.ChangeScale(new Vector2(1.55f, 1.55f), 0.85f);
            Parent.CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1.4f, 0.22f, TrailColourStart, TrailColourEnd, new Vector2(0f, 0.12f));
        }
    }

    IEnumerator RoutineChangeDelay()
    {
        yield return new WaitForSeconds(1f);
        Parent.PlayAnim("Phase Change Finish");
    }

    public void ChangePhase()
    {
        Fader fader = Parent.Stage.UISystem.CreateFader(Parent.Stage.UISystem.transform);
        fader.SetFaderColour(FaderColourType.RED);
        fader.AlphaMult = 0.75f;
        fader.Fade(1f, 0f, 0.25f);

        // Ends the side shake begun in RunAction, so ChangePhase expects RunAction to have run
        // first.
        Parent.CharacterAnimation.SpriteFX.Shaker.StopSideShake();
        Camera.main.GetComponent<OldCameraFollow>().ShakeCamera(0.1f, 0.65f);
        Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Werebeast_Roar);

        Parent.CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(3.5f, 0.22f, TrailColourStart, TrailColourEnd, new Vector2(0f, 1f));
        Color phaseTwoColour = new Color(1.0f, 0.2f, 0.2f, 1f);
        Parent.CharacterAnimation.SpriteFX.StartGlow(phaseTwoColour, 0.115f);
        StartCoroutine(ROUTINE_FINISH_DELAY);
    }

    IEnumerator RoutineFinishDelay()
    {
        int state = 0;
        float counter = 0f;

        // counter is never reset, so both thresholds count from the routine's start: the short
        // trail restarts at 0.60 s, and at 1.1 s the loop exits and the leap begins.
        while (state < 2)
        {
            counter += Time.deltaTime;
            if (state == 0)
            {
                if (counter >= 0.60f)
                {
                    state += 1;
                    Parent.CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1.4f, 0.22f, TrailColourStart, TrailColourEnd, new Vector2(0f, 0.12f));
                }
            }
            else if (state == 1)
            {
                if (counter >= 1.1f)
                {
                    state += 1;
                }
            }

            yield return null;
        }

        Werebeast.RunLeapAction();
    }

    public override void CancelAction()
    {
        // Guarded by IsActive, so cancelling an idle action leaves everything alone.
        if (IsActive)
        {
            base.CancelAction();
            StopCoroutine(ROUTINE_CHANGE_DELAY);
            StopCoroutine(ROUTINE_FINISH_DELAY);
        }
    }
}
