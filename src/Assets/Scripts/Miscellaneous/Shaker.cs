/*
 * Computes a shake displacement into ShakeOffset each frame without moving any transform; other
 * code reads ShakeOffset and applies it. Shake and ShakeFreezeFrame run a random two-axis jitter,
 * and SideShake runs a left-right alternation. Every start call stops both routines first, so only
 * one runs and the last call sets the shared Magnitude. Both routines make no progress while
 * Stage.IsPaused and reset the offset to zero once the duration elapses.
 */
using System.Collections;
using UnityEngine;

public class Shaker : MonoBehaviour {

    /// <summary>
    /// The routines are started by name so that StopCoroutine with the same string can end them.
    /// </summary>
    const string ROUTINE_SHAKE = "RoutineShake";
    const string ROUTINE_SIDE_SHAKE = "RoutineSideShake";

    private float Magnitude { get; set; }
    public Vector3 ShakeOffset { get; set; }
    private bool UsingFrameCounter { get; set; }

    public float SideShakeFrequency { get; set; }

    private void Awake()
    {
        SideShakeFrequency = 0.055f;
    }

    public void Shake( float magnitude, float duration )
    {
        UsingFrameCounter = false;
        // Callers pass a peak-to-peak size; halving it gives the maximum offset in each direction.
        Magnitude = magnitude * 0.5f;
        StopCoroutine( ROUTINE_SIDE_SHAKE );
        StopCoroutine( ROUTINE_SHAKE );
        StartCoroutine( ROUTINE_SHAKE, duration );
    }

    public void ShakeFreezeFrame(float magnitude, float duration)
    {
        UsingFrameCounter = true;
        Magnitude = magnitude * 0.5f;
        StopCoroutine(ROUTINE_SIDE_SHAKE);
        StopCoroutine(ROUTINE_SHAKE);
        StartCoroutine(ROUTINE_SHAKE, duration);
    }

    public void SideShake( float magnitude, float duration )
    {
        Magnitude = magnitude * 0.5f;
        StopCoroutine( ROUTINE_SIDE_SHAKE );
        StopCoroutine( ROUTINE_SHAKE );
        StartCoroutine( ROUTINE_SIDE_SHAKE, duration );
    }
    /// <summary>
    /// Stops only the side routine; a running RoutineShake keeps writing ShakeOffset on the next
    /// frame.
    /// </summary>
    public void StopSideShake()
    {
        StopCoroutine( ROUTINE_SIDE_SHAKE );
        ShakeOffset = Vector3.zero;
    }

    private IEnumerator RoutineShake( float _duration )
    {
        float elapsed = 0.0f;
        while (elapsed < _duration) {

            if (!Stage.IsPaused)
            {
                if (!UsingFrameCounter)
                {
                    elapsed += Time.deltaTime;
                }
                else
                {
                    // In freeze-frame mode, elapsed advances by Stage.FrameCounter instead of
                    // deltaTime, so the duration is counted in those units.
                    elapsed += Stage.FrameCounter;
                }
                float percentComplete = elapsed / _duration;
                // Full strength for the first three quarters, then a linear fade: at 0.75 complete
                // the damper is 1, at 0.875 it is 0.5, and at 1 it is 0.
                float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
                float x = Random.value * 2.0f - 1.0f;
                float y = Random.value * 2.0f - 1.0f;
                x *= Magnitude * damper;
                y *= Magnitude * damper;
                ShakeOffset = new Vector3(x, y, 0.0f);
            }
            yield return null;
        }
        ShakeOffset = Vector3.zero;
    }
    private IEnumerator RoutineSideShake( float _duration )
    {
        float elapsed = 0.0f;
        int dir = 1;
        float x = 0;
        float dirChangeCounter = 1;
        while ( elapsed < _duration ) {
            if (!Stage.IsPaused)
            {
                // The side shake always advances by Stage.FrameCounter, whatever UsingFrameCounter
                // holds.
                elapsed += Stage.FrameCounter;
                dirChangeCounter += Stage.FrameCounter;
                float percentComplete = elapsed / _duration;
                float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
                // The counter starts at 1, above the 0.055 default, so x is set on the first
                // unpaused frame and then flips sign each time SideShakeFrequency is reached.
                if ( dirChangeCounter >= SideShakeFrequency ) {
                    dirChangeCounter = 0;
                    x = Magnitude * damper * dir;
                    dir = -dir;
                }
                ShakeOffset = new Vector3( x, 0.0f, 0.0f );
            }
            yield return null;
        }
        ShakeOffset = Vector3.zero;
    }
}
