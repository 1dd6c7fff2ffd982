/*
 * A slow homing projectile that starts at rest after launch. Every physics step it accelerates
 * each axis toward the player's position, aiming 0.2 above it, and then runs the base physics
 * update.
 */
using UnityEngine;

public class BeholderNestShot : Projectile
{
    const float Acc = 1.0f;
    const float PlayerOffsetY = 0.2f;

    // Override
    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Impact_Squishy; } }

    protected override float Speed { get { return 1.5f; } }
    protected override bool CanHitObjects { get { return false; } }
    protected override float Lifespan { get { return 8.5f; } }

    #region Launch

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        // Discards the velocity set from the launch direction, so homing starts from rest.
        Velocity = Vector2.zero;
    }

    protected override void FixedUpdate()
    {
        var xVel = Velocity.x;
        var yVel = Velocity.y;

        if (RB.transform.position.x < Player.Position.x)
        {
            // Each axis moves toward +Speed or -Speed by at most Acc per second. From rest it
            // takes 1.5 s to reach 1.5, and reversing from 1.5 to -1.5 takes 3 s, so the shot
            // swings past the player and loops back.
            xVel = Mathf.MoveTowards(xVel, Speed, Acc * Time.deltaTime);
        }
        else
        {
            xVel = Mathf.MoveTowards(xVel, -Speed, Acc * Time.deltaTime);
        }

        if (RB.transform.position.y < Player.Position.y + PlayerOffsetY)
        {
            yVel = Mathf.MoveTowards(yVel, Speed, Acc * Time.deltaTime);
        }
        else
        {
            yVel = Mathf.MoveTowards(yVel, -Speed, Acc * Time.deltaTime);
        }

        Velocity = new Vector2(xVel, yVel);

        base.FixedUpdate();
    }

    #endregion
}
