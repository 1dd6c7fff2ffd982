/*
 * Drives the boss's leap in stages: RunAction starts a 0.4 s wind-up that halts horizontal input
 * and enters the leap state and animation, and LeapGo then launches a one-second arc toward the
 * furthest node or, for an escape leap, toward EscapeLeapTargetX. On landing the leftover momentum
 * becomes ground speed, and LeapFinished is called 0.5 s later. Routines are started by name so
 * CancelAction can stop whichever one is running.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HogreLeapAL : ActionLogic
{
    private const string ROUTINE_FIRST_LEAP_DELAY = "RoutineFirstLeapDelay";
    private const string ROUTINE_LEAP = "RoutineLeap";
    private const string ROUTINE_LAND_DELAY = "RoutineLandDelay";

    private Hogre Hogre { get; set; }

    private float EndOfLeapVelocity { get; set; }

    public int EscapeLeap { get; set; }

    public float EscapeLeapTargetX { get; set; }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        Hogre = parent.GetComponent<Hogre>();
    }

    public override void RunAction()
    {
        // A dead boss can still leap when EscapeLeap is above zero.
        if(Parent.IsDead == false || EscapeLeap > 0)
        {
            base.RunAction();
            StartCoroutine(ROUTINE_FIRST_LEAP_DELAY);
        }
    }

    public void LeapGo()
    {
        Leap();
    }

    private void Leap()
    {
        Parent.SetState(new HogreLeapCS());

        StartCoroutine(ROUTINE_LEAP);

        Parent.SoundPlayer.PlaySound(SoundIdentifier.PW_Leap_0);

        Hogre.StartTrail(0);
    }

    private IEnumerator RoutineFirstLeapDelay()
    {
        Parent.SetState(new NormalCS());
        Parent.ReceiveXInput(0.0f);

        yield return new WaitForSeconds(0.4f);

        Parent.SetState(new HogreLeapCS());
        Parent.PlayAnim("Leap");
    }

    private IEnumerator RoutineLeap()
    {
        float timer = 0.0f;
        float leapDuration = 1.0f;
        float leapHeight = 0.785f;

        Hogre.FacePlayer();

        float xTarget = Hogre.GetFurthestNodeX();

        if (EscapeLeap > 0)
        {
            xTarget = EscapeLeapTargetX;
        }

        float distanceToTarget = xTarget - Parent.Position.x;
        // Kept for the landing as ground speed: a target 3 units to the right gives 1.95, so the
        // boss slides on after touching down.
        EndOfLeapVelocity = distanceToTarget * 0.65f;

        Vector2 startPos = Parent.Position;

        while (timer < 1.0f)
        {
            float xPos = Parent.Position.x;

            timer += Time.deltaTime / leapDuration;
            timer = Mathf.Clamp(timer, 0.0f, 1.0f);
            // Half a sine wave over the normalised timer, so height is 0 at start and end and
            // peaks at 0.785 when the timer is 0.5.
            float height = Mathf.Sin(Mathf.PI * timer) * leapHeight;

            Parent.Position = new Vector2(
                Mathf.Lerp(startPos.x, xTarget, timer), 
                startPos.y + height);

            Hogre.FacePlayer();

            yield return new WaitForFixedUpdate();
        }

        // Snaps to the exact target and starting height, removing any rounding left from the last
        // frame of the arc.
        Parent.Position = new Vector2(xTarget, startPos.y);

        LandOnGround();
    }

    private void LandOnGround()
    {
        Hogre.LandOnGround();
        
        Hogre.Gsp = EndOfLeapVelocity;
        Hogre.ReceiveXInput(0.0f);

        Hogre.PlayAnim("Land");

        Hogre.StopTrail();

        StartCoroutine(ROUTINE_LAND_DELAY);
    }

    private IEnumerator RoutineLandDelay()
    {
        yield return new WaitForSeconds(0.5f);

        Hogre.LeapFinished();
    }

    /// <summary>
    /// Acts only while active; zeroes ground speed and input so no landing slide continues, then
    /// stops all three routines by the names they were started with.
    /// </summary>
    public override void CancelAction()
    {
        if(IsActive == true)
        {
            Hogre.Gsp = 0.0f;
            Hogre.ReceiveXInput(0.0f);

            StopCoroutine(ROUTINE_LEAP);
            StopCoroutine(ROUTINE_LAND_DELAY);
            StopCoroutine(ROUTINE_FIRST_LEAP_DELAY);

            base.CancelAction();
        }
    }
}
