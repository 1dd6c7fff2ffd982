/*
 * Moves the werebeast in one or two arcing leaps toward its furthest node, then hands over to
 * shooting. RunAction resets the leap count and, after a 0.4 s pause with no horizontal input,
 * calls Leap, which starts RoutineLeap and counts the leap. RoutineLeap carries the boss along a
 * sine arc each physics step, then LandOnGround gives it a sliding ground speed and waits 0.6 s.
 * If the player is within 1.0 on x after the first leap, it leaps again; otherwise it calls
 * RunShoot. Phase 1 leaps are shorter and lower and skip the trail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WerebeastLeapAL : ActionLogic
{
    const string ROUTINE_FIRST_LEAP_DELAY = "RoutineFirstLeapDelay";
    const string ROUTINE_LEAP = "RoutineLeap";
    const string ROUTINE_LAND_DELAY = "RoutineLandDelay";

    private Werebeast Werebeast { get; set; }
    /// <summary>
    /// Incremented when each leap starts, not at landing, and reset to 0 by RunAction, so it caps
    /// the chain at two leaps.
    /// </summary>
    private int NumberOfTimesLanded { get; set; }
    /// <summary>
    /// Ground speed applied on landing, 0.65 of the leap's x distance; for example a leap from x 1
    /// to x 5 gives 4 * 0.65 = 2.6.
    /// </summary>
    private float EndOfLeapVelocity { get; set; }

    public WerebeastLeapAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        Werebeast = parent.GetComponent<Werebeast>();
    }

    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();
            NumberOfTimesLanded = 0;
            StartCoroutine(ROUTINE_FIRST_LEAP_DELAY);
        }
    }

    IEnumerator RoutineFirstLeapDelay()
    {
        Parent.SetState(new NormalCS());
        Parent.ReceiveXInput(0f);
        yield return new WaitForSeconds(0.4f);
        Leap();
    }

    void Leap()
    {
        Parent.SetState(new WerebeastLeapCS());

        StartCoroutine(ROUTINE_LEAP);
        Parent.SoundPlayer.PlaySound(SoundIdentifier.PW_Leap_0);

        if (Werebeast.Phase == 0)
        {
            Color afterImageColour = new Color(0.25f, 0.125f, 0.74f, 0.40f);
            Color afterImageColourEnd = new Color(0.1f, 0.05f, 0.74f, 0.40f);
            Parent.CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1.1f, 0.2f, afterImageColour, afterImageColourEnd, new Vector2(0f, 0.12f));
        }

        NumberOfTimesLanded += 1;
    }

    IEnumerator RoutineLeap()
    {
        float timer = 0f;
        float leapDuration = 1.4f;
        float leapHeight = 1.2f;

        if (Werebeast.Phase == 1)
        {
            leapDuration = 1.05f;
            leapHeight = 0.9f;
        }

        Werebeast.FacePlayer();
        float xTarget = Werebeast.GetFurthestNodeX();
        float distanceToTarget = xTarget - Parent.Position.x;
        EndOfLeapVelocity = distanceToTarget * 0.65f;

        Vector2 startPos = Parent.Position;
        // timer runs from 0 to 1 over leapDuration; x is a straight lerp and height a half sine,
        // so in phase 0 the boss is 1.2 above its start at timer 0.5 and back down at 1.
        while (timer < 1f)
        {
            float xPos = Parent.Position.x;
            timer += Time.deltaTime / leapDuration;
            // Clamping stops the last step from overshooting, so the final lerp ends exactly on
            // xTarget.
            timer = Mathf.Clamp(timer, 0f, 1f);

            float height = Mathf.Sin(Mathf.PI * timer) * leapHeight;
            Parent.Position = new Vector2(Mathf.Lerp(startPos.x, xTarget, timer), startPos.y + height);

            Werebeast.FacePlayer();

            yield return new WaitForFixedUpdate();
        }

        // Snaps to the exact end point so floating-point error in the sine cannot leave the boss
        // slightly off its starting height.
        Parent.Position = new Vector2(xTarget, startPos.y);

        LandOnGround();
    }

    public override void CancelAction()
    {
        if (IsActive)
        {
            // Zeroes ground speed and input so a cancelled leap or landing slide leaves the boss
            // still.
            Werebeast.Gsp = 0f;
            Werebeast.ReceiveXInput(0f);

            StopCoroutine(ROUTINE_LEAP);
            StopCoroutine(ROUTINE_LAND_DELAY);
            StopCoroutine(ROUTINE_FIRST_LEAP_DELAY);

            base.CancelAction();
        }
    }

    void LandOnGround()
    {
        Werebeast.LandOnGround();
        Werebeast.Gsp = EndOfLeapVelocity;

        Werebeast.ReceiveXInput(0f);
        Parent.SetState(new NormalCS());

        if (Werebeast.Phase == 0)
        {
            Parent.CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
        }

        StartCoroutine(ROUTINE_LAND_DELAY);
    }

    IEnumerator RoutineLandDelay()
    {
        yield return new WaitForSeconds(0.6f);

        float distanceToPlayerX = Werebeast.GetXDistanceToPlayer();
        // NumberOfTimesLanded is 1 only after the first leap, so a close player triggers at most
        // one extra leap before shooting.
        if (distanceToPlayerX < 1.0f && NumberOfTimesLanded == 1)
        {
            Leap();
        }
        else
        {
            Werebeast.RunShoot();
        }
    }
}
