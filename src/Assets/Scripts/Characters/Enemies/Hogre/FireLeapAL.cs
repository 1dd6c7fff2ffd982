/*
 * Runs the Hogre's fire leap: it jumps off the top of the screen, waits, then drops onto the
 * player as a fire body and slams down. RunAction records the ground height and starts a short
 * wind-up. The climb only begins when LeapGo is called, and from there each coroutine starts the
 * next: climb, sky pause, fall, land delay, then Hogre.LeapFinished. CancelAction stops the named
 * stages and clears the Hogre's horizontal movement.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HogreFireLeapAL : ActionLogic
{
    private const string ROUTINE_FIRST_LEAP_DELAY = "RoutineFirstLeapDelay";
    private const string ROUTINE_LEAP = "RoutineLeap";
    private const string ROUTINE_LAND_DELAY = "RoutineLandDelay";
    private const string ROUTINE_SKY_DELAY = "RoutineSkyDelay";

    /// <summary>
    /// Height the climb stops at and the height the fall starts from, so every drop begins from the
    /// same y.
    /// </summary>
    private const float OffScreenY = 8.7f;

    private Hogre Hogre { get; set; }

    /// <summary>
    /// Ground height saved in RunAction, so the fall lands the Hogre back at the height it jumped
    /// from.
    /// </summary>
    private float TargetY { get; set; }

    private float FallXMin { get; set; }
    private float FallXMax { get; set; }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        Hogre = parent.GetComponent<Hogre>();

        // The landing x is limited to 1.672 units either side of the battle camera centre, fixed
        // at Initiate; a centre x of 10 gives a range of 8.328 to 11.672.
        FallXMin = Hogre.BattleCamCentre.transform.position.x - 1.672f;
        FallXMax = Hogre.BattleCamCentre.transform.position.x + 1.672f;
    }

    public override void RunAction()
    {
        if(Parent.IsDead == false)
        {
            TargetY = Parent.Position.y;

            base.RunAction();
            // This only stands the Hogre still and plays the Leap animation; nothing moves until
            // LeapGo is called.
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

        // Colliders stay off from take-off until the fall reaches the ground.
        Hogre.DeactivateColliders();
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
        // The Hogre climbs 6.5 units per second and drifts 2 units per second in its facing
        // direction until it reaches OffScreenY.
        while(Parent.Position.y < OffScreenY)
        {
            Parent.Position += Vector2.up * 6.5f * Time.deltaTime;
            Parent.Position += Vector2.right * Parent.CharacterAnimation.FacingDir * 2.0f * Time.deltaTime;

            yield return null;
        }

        StartCoroutine(ROUTINE_SKY_DELAY);
    }

    private IEnumerator RoutineSkyDelay()
    {
        yield return new WaitForSeconds(1.0f);

        Hogre.StopTrail();

        StartCoroutine(RoutineFall());

        Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_SkySmash);
    }

    private IEnumerator RoutineFall()
    {
        // The fall aims at the player's x, kept inside the camera range; a player at x 13 with the
        // range 8.328 to 11.672 is landed on at 11.672.
        float fallX = Mathf.Clamp(Hogre.Player.Position.x, FallXMin, FallXMax);

        Parent.Position = new Vector2(fallX, OffScreenY);

        Hogre.FacePlayer();

        // The sprite is hidden while a spawned fire body follows the Hogre down, and it is shown
        // again on impact.
        Parent.CharacterAnimation.SpriteFX.IsVisible = false;
        GameObject fireBodyInst = Instantiate(Hogre.FireBodyObj);
        fireBodyInst.transform.position = Parent.Position;

        // The Hogre drops 7 units per second, so the last frame can pass TargetY.
        while (Parent.Position.y > TargetY)
        {
            Parent.Position -= Vector2.up * 7.0f * Time.deltaTime;

            fireBodyInst.transform.position = Parent.Position;

            yield return null;
        }
        Hogre.ActivateColliders();

        CreateRedFlash();

        // Snaps to TargetY to remove that overshoot before the slam effects.
        Parent.Position = new Vector2(Parent.Position.x, TargetY);
        fireBodyInst.transform.position = Parent.Position;

        Parent.Stage.Cam.ShakeCamera(0.25f, 0.7f);

        Parent.CharacterAnimation.SpriteFX.IsVisible = true;

        // The fire body is killed 0.5 seconds after landing.
        StartCoroutine(RoutineFireBodyLife(fireBodyInst.GetComponent<HogreFireBody>()));

        Hogre.PlayAnim("Fire Slam");
        Hogre.CreateFireLightUp();
        
        Hogre.StopTrail();

        // Hogre.LeapFinished runs 1.65 seconds after touchdown.
        StartCoroutine(ROUTINE_LAND_DELAY);
    }

    private void CreateRedFlash()
    {
        if (Hogre.Player.IsDead == false)
        {
            Fader fader = Parent.Stage.UISystem.CreateFader(Parent.Stage.UISystem.transform);
            fader.AlphaMult = 0.7f;
            fader.SetFaderColour(FaderColourType.RED);
            fader.Fade(1.0f, 0.0f, 0.25f);
        }
    }

    private IEnumerator RoutineFireBodyLife(HogreFireBody fireBody)
    {
        yield return new WaitForSeconds(0.5f);

        fireBody.Kill();
    }

    private IEnumerator RoutineLandDelay()
    {
        yield return new WaitForSeconds(1.65f);

        Hogre.LeapFinished();
    }

    public override void CancelAction()
    {
        // Does nothing unless the action is running; it zeroes the Hogre's ground speed and x
        // input, then stops the stages started by name.
        if(IsActive == true)
        {
            Hogre.Gsp = 0.0f;
            Hogre.ReceiveXInput(0.0f);

            StopCoroutine(ROUTINE_LEAP);
            StopCoroutine(ROUTINE_FIRST_LEAP_DELAY);
            StopCoroutine(ROUTINE_LAND_DELAY);
            StopCoroutine(ROUTINE_SKY_DELAY);

            base.CancelAction();
        }
    }
}
