/*
 * Runs the dragon Vroll's flying fire pass. RunAction plays "Take Off", and Launch then starts an
 * eased hop backwards. After the hop, an endless forward flight and a delayed flame breath run
 * side by side, and the breath spawns fiery-death objects across the arena as the dragon passes
 * them. Once every flame is spawned, the dragon rises 3 units and the forward flight is stopped.
 * After a pause it glides back in from beyond the far node to land facing the other way. FirstTime
 * makes the first pass slower and is cleared in RoutineLand; Landed restores the sprite layer that
 * Launch changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonVrollFlyAL : ActionLogic
{
    private const string ROUTINE_FLY_FORWARD = "RoutineFlyForward";

    private DragonVroll DragonVroll { get; set; }

    /// <summary>
    /// Facing direction (1 or -1) saved in RunAction; every later stage uses it, even though the
    /// dragon is turned with ForceDir while landing.
    /// </summary>
    private int DirFacing { get; set; }

    private ParticleSystem FlameBreath { get; set; }
    /// <summary>
    /// True until the first RoutineLand, which makes the first flight and landing slower.
    /// </summary>
    private bool FirstTime { get; set; }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        DragonVroll = parent.GetComponent<DragonVroll>();

        FlameBreath = transform.Find("Flame Breath").GetComponent<ParticleSystem>();
        FirstTime = true;
    }

    public override void RunAction()
    {
        if (Parent.IsDead == false)
        {
            base.RunAction();

            Parent.SetState(new DragonFlyCS());

            Parent.PlayAnim("Take Off");

            DirFacing = Parent.CharacterAnimation.FacingDir;
        }
    }

    public void Launch()
    {
        StartCoroutine(RoutineMoveBack());

        // Draws the dragon on the foreground layer until Landed puts it back on "Player".
        Parent.CharacterAnimation.SpriteFX.SetLayer("Foreground");

        Parent.Stage.Cam.ShakeCamera(0.125f, 0.5f);
    }

    private IEnumerator RoutineMoveBack()
    {
        float timer = 0.0f;
        float duration = 0.7f;

        Vector2 startingPos = Parent.Position;
        // The hop goes 1.7 units against the facing direction and 0.35 down; facing right from (0,
        // 1) it ends at (-1.7, 0.65), eased out over 0.7 seconds.
        Vector2 targetPos = Parent.Position + (Vector2.right * 1.7f * -DirFacing) + (Vector2.up * -0.35f);

        while (timer < 1.0f)
        {
            timer += Time.deltaTime / duration;
            timer = Mathf.Clamp(timer, 0.0f, 1.0f);
            float progress = Calculations.GetEaseValue(0.0f, 1.0f, timer, 1.0f, EaseType.EaseOutSine);

            Parent.Position = Vector2.Lerp(startingPos, targetPos, progress);

            yield return null;
        }

        StartCoroutine(ROUTINE_FLY_FORWARD);
        StartCoroutine(RoutineFireBreathDelay());
    }

    private IEnumerator RoutineFlyForward()
    {
        float speedX = 0.0f;
        float speedXTarget = 2.05f;

        // Base top speed is 2.05, phase 1 raises it to 2.43, and the first pass sets it to 1.65
        // whatever the phase.
        if (DragonVroll.Phase == 1)
        {
            speedXTarget = 2.43f;
        }

        if (FirstTime == true)
        {
            speedXTarget = 1.65f;
        }

        float acc = 1.75f;

        bool flying = true;
        // This loop never ends by itself; RoutineRise stops it by name once the rise is done, so
        // it must keep being started by its name string.
        while (flying == true)
        {
            // Speed builds toward the signed target at 1.75 units per second per second, so
            // reaching 2.05 takes about 1.17 seconds.
            speedX = Mathf.MoveTowards(speedX, speedXTarget * DirFacing, Time.deltaTime * acc);

            Parent.Position += Vector2.right * speedX * Time.deltaTime;

            yield return null;
        }
    }

    private IEnumerator RoutineFireBreathDelay()
    {
        yield return new WaitForSeconds(0.4f);

        Parent.Stage.AmbientController.ChangeAmbientColour(Color.red, 1.0f);
        
        // Tilts the breath particles to 60 degrees when facing right and 120 when facing left, so
        // they point the way the dragon flies.
        if(DirFacing == 1)
        {
            FlameBreath.transform.localEulerAngles = new Vector3(60.0f, 90.0f, 270.0f);
        }
        else
        {
            FlameBreath.transform.localEulerAngles = new Vector3(120.0f, 90.0f, 270.0f);
        }

        FlameBreath.Play();

        Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Dragon_Fire_Breath);
        Parent.SoundPlayer.FadeInSound(SoundIdentifier.B_Vroll_Dragon_Fire_Breath_Loop, 0.5f);

        StartCoroutine(RoutineStartFlamesDelay());
    }

    private IEnumerator RoutineStartFlamesDelay()
    {
        yield return new WaitForSeconds(0.25f);

        StartCoroutine(RoutineFlames());
    }

    private IEnumerator RoutineFlames()
    {
        float flameSpacing = 0.4f;

        float flameX = 0.0f;
        float flameXEnd = 0.0f;
        float noFlameZoneSize = 0.2f;

        List<float> flameXList = new List<float>();
        int flameCurrent = 0;

        // Flame points are set 0.4 apart from the start node toward the far node, stopping 0.2
        // short of it. With nodes at -4 and 4 and the dragon facing right, that gives -4, -3.6 and
        // so on up to 3.6, which is 20 points.
        if(DirFacing == 1)
        {
            flameX = DragonVroll.Ending.DragonNodeLeft.transform.position.x;
            flameXEnd = DragonVroll.Ending.DragonNodeRight.transform.position.x - noFlameZoneSize;

            while(flameX < flameXEnd)
            {
                flameXList.Add(flameX);
                flameX += flameSpacing;
            }
        }
        else
        {
            flameX = DragonVroll.Ending.DragonNodeRight.transform.position.x;
            flameXEnd = DragonVroll.Ending.DragonNodeLeft.transform.position.x + noFlameZoneSize;

            while (flameX > flameXEnd)
            {
                flameXList.Add(flameX);
                flameX -= flameSpacing;
            }
        }


        while(flameCurrent < flameXList.Count)
        {
            // A flame is spawned when a point 2.5 units ahead of the dragon passes the next flame
            // x. At most one is spawned per frame, so the list is used in order.
            float testX = Parent.Position.x + DirFacing * 2.5f;
            bool passedFlamePoint = false;

            if(DirFacing == 1)
            {
                if(testX > flameXList[flameCurrent])
                {
                    passedFlamePoint = true;
                }
            }
            else
            {
                if (testX < flameXList[flameCurrent])
                {
                    passedFlamePoint = true;
                }
            }

            if (passedFlamePoint == true)
            {
                CreateFieryDeath(flameXList[flameCurrent]);

                flameCurrent++;
            }

            yield return null;
        }

        FlameBreath.Stop();

        StartCoroutine(RoutineRise());
    }

    private void CreateFieryDeath(float x)
    {
        GameObject fieryDeath = Instantiate(DragonVroll.FieryDeathObj);

        // Flames always spawn at y 0.1, the same height the landing ends at.
        fieryDeath.transform.position = new Vector2(x, 0.1f);
    }

    private IEnumerator RoutineRise()
    {
        float timer = 0.0f;
        float duration = 1.4f;

        float startingY = Parent.Position.y;
        float targetY = Parent.Position.y + 3.0f;

        while (timer < 1.0f)
        {
            timer += Time.deltaTime / duration;
            timer = Mathf.Clamp(timer, 0.0f, 1.0f);
            float progress = Calculations.GetEaseValue(0.0f, 1.0f, timer, 1.0f, EaseType.EaseInSine);

            // Only y is eased here, rising 3 units over 1.4 seconds with an ease-in. The forward
            // flight keeps moving x until the rise ends.
            Parent.Position = new Vector2(
                Parent.Position.x, 
                Mathf.Lerp(startingY, targetY, progress));

            yield return null;
        }
        
        StopCoroutine(ROUTINE_FLY_FORWARD);
        StartCoroutine(RoutineReturnDelay());
    }

    private IEnumerator RoutineReturnDelay()
    {
        yield return new WaitForSeconds(0.65f);

        // The breath loop sound and the red ambient colour both fade out before the landing
        // starts.
        Parent.SoundPlayer.FadeOutSound(SoundIdentifier.B_Vroll_Dragon_Fire_Breath_Loop, 1.1f);

        Parent.Stage.AmbientController.ChangeBackToDefaultAmbientColour(2.0f);

        StartCoroutine(RoutineLand());
    }

    private IEnumerator RoutineLand()
    {
        float timer = 0.0f;
        float duration = 1.3f;
        // Landing takes 1.3 seconds, or 1.0 in phase 1. The first landing takes 1.5 seconds
        // whatever the phase, and it clears FirstTime.
        if(DragonVroll.Phase == 1)
        {
            duration = 1.0f;
        }
        if(FirstTime == true)
        {
            duration = 1.5f;
            FirstTime = false;
        }

        float startingX = 0.0f;
        float targetX = 0.0f;

        float startNodeOffset = 1.75f;

        // The dragon reappears 1.75 units past the node on the side it flew toward and glides back
        // onto it, facing the opposite way. With the right node at 4 it moves from (5.75, current
        // y) to (4, 0.1).
        if (DirFacing == 1)
        {
            startingX = DragonVroll.Ending.DragonNodeRight.transform.position.x + startNodeOffset;
            targetX = DragonVroll.Ending.DragonNodeRight.transform.position.x;

            Parent.ForceDir(-1);
        }
        else
        {
            startingX = DragonVroll.Ending.DragonNodeLeft.transform.position.x - startNodeOffset;
            targetX = DragonVroll.Ending.DragonNodeLeft.transform.position.x;

            Parent.ForceDir(1);
        }

        Vector2 startingPos = new Vector2(startingX, Parent.Position.y);
        Vector2 targetPos = new Vector2(targetX, 0.1f);

        while (timer < 1.0f)
        {
            timer += Time.deltaTime / duration;
            timer = Mathf.Clamp(timer, 0.0f, 1.0f);
            float progress = Calculations.GetEaseValue(0.0f, 1.0f, timer, 1.0f, EaseType.EaseOutSine);

            Parent.Position = Vector2.Lerp(startingPos, targetPos, progress);

            yield return null;
        }

        Parent.PlayAnim("Land");
    }

    public void Landed()
    {
        // Undoes the foreground layer that Launch set.
        Parent.CharacterAnimation.SpriteFX.SetLayer("Player");
    }
}
