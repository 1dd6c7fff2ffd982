/*
 * An orb that eases its launch velocity down to zero over SpreadDuration, waits a delay that
 * shortens with its shot number, then heads for a point just above the player at a speed that
 * grows with the phase. SetupOrb has to come before Launch, because the coroutine that Launch
 * starts reads ShotNumber and Phase.
 */
using System.Collections;
using UnityEngine;

public class SoulOrb : Projectile
{
    const float SpreadDuration = 0.5f;
    const float AimDelay = 0.45f;
    const float AimDelayPerShot = 0.1f;
    const float AimSpeed = 2.25f;
    const float AimSpeedPerPhase = 0.5f;
    const float PlayerOffsetY = 0.21f;

    // Override
    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Plasma_0; } }

    protected override float Speed { get { return 1.5f; } }
    protected override float Lifespan { get { return 8.0f; } }

    // Which shot of Soul Vroll's volley this orb belongs to, and the battle phase.
    int ShotNumber { get; set; }
    int Phase { get; set; }

    #region Launch

    public void SetupOrb(int shotNumber, int phase)
    {
        ShotNumber = shotNumber;
        Phase = phase;
    }

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        StartCoroutine(RoutineAim());
    }

    #endregion

    #region Flight

    // The orbs fan out and slow to a halt, then each one flies at the player.
    IEnumerator RoutineAim()
    {
        var startVelocity = Velocity;
        var timer = 0.0f;

        while (timer < 1.0f)
        {
            // timer runs from 0 to 1 over SpreadDuration, so the slowdown is linear: 0.25 s in,
            // the orb moves at half its launch velocity.
            timer += Time.deltaTime / SpreadDuration;
            timer = Mathf.Clamp(timer, 0.0f, 1.0f);

            if (IsActive)
                Velocity = Vector2.Lerp(startVelocity, Vector2.zero, timer);

            yield return null;
        }

        // Later shots set off sooner: shot 0 waits 0.45 s and shot 2 waits 0.25 s.
        yield return new WaitForSeconds(AimDelay - AimDelayPerShot * ShotNumber);

        if (IsActive)
        {
            Vector2 position = transform.position;
            var dir = (Player.Position + Vector2.up * PlayerOffsetY - position).normalized;

            // Phase 0 gives 2.25 units per second and phase 2 gives 3.25.
            Velocity = dir * (AimSpeed + AimSpeedPerPhase * Phase);
        }
    }

    #endregion
}
