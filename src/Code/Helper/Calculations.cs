/*
 * Static math helpers for angles in degrees, unit directions from angles, centred spacing of items
 * in a row, and a set of easing curves. Every curve shares the EaseFunction signature. Ease maps
 * an EaseType to one curve, and GetEaseValue looks it up and evaluates it in one call. Each curve
 * turns elapsed time within a duration into a value that runs from start toward start + distance,
 * and treats any time past the duration as the end. No state is kept between calls.
 */
using UnityEngine;

public class Calculations : MonoBehaviour 
{
    /// <summary>
    /// Parameter order used by every curve below is (start, distance, elapsedTime, duration), where
    /// start is the value at time 0 and distance is the change reached at the end of the duration.
    /// </summary>
    public delegate float EaseFunction (float a, float b, float c, float d);

    /// <summary>
    /// Gives the direction of (x, y) from the origin in degrees, in the range (-180, 180]. For
    /// example, (0, 1) gives 90 and (-1, 0) gives 180.
    /// </summary>
    public static float GetAngle(float x, float y)
    {
        return (Mathf.Atan2(y, x) * Mathf.Rad2Deg);
    }

    /// <summary>
    /// Gives the angle of the vector pointing from v0 to v1, so the order of the arguments matters:
    /// swapping them adds or removes 180 degrees.
    /// </summary>
    public static float GetAngle (Vector2 v0, Vector2 v1)
    {
        return (Mathf.Atan2((v1.y - v0.y), (v1.x - v0.x)) * Mathf.Rad2Deg);
    }

    /// <summary>
    /// Same as the Vector2 overload; the z components are ignored.
    /// </summary>
    public static float GetAngle (Vector3 v0, Vector3 v1)
    {
        return (Mathf.Atan2((v1.y - v0.y), (v1.x - v0.x)) * Mathf.Rad2Deg);
    }

    /// <summary>
    /// Inverse of GetAngle: returns a unit-length vector for an angle in degrees, so 90 gives
    /// roughly (0, 1).
    /// </summary>
    public static Vector2 ConvertAngleToDirection (float angle)
    {
        Vector2 v;

        float dir = angle * Mathf.Deg2Rad;

        v.x = Mathf.Cos(dir);
        v.y = Mathf.Sin(dir);

        return v;
    }

    public static float GetSpacedPosition (int i, int total, float spacing)
    {
        float x = 0;

        // Centres a row of total items on zero, which is the same as spacing * (i - total / 2 +
        // 0.5). With total 3 and spacing 2, i = 0, 1, 2 gives -2, 0, 2; with total 4 and spacing 1
        // it gives -1.5, -0.5, 0.5, 1.5.
        x = (i * spacing) - (spacing * total * 0.5f) + (spacing * 0.5f);

        return x;
    }

    /// <summary>
    /// Resolves the curve through Ease on every call, so a new delegate is created each time.
    /// </summary>
    public static float GetEaseValue (float start, float distance, float elapsedTime, float duration, EaseType easeType)
    {
        EaseFunction function = Ease(easeType);

        return (function(start, distance, elapsedTime, duration));
    }

    /// <summary>
    /// Any EaseType without a case here leaves ef null, and the caller receives null.
    /// </summary>
    public static EaseFunction Ease(EaseType type)
    {
        EaseFunction ef = null;
        
        switch(type)
        {
        case EaseType.Linear:
            ef = new EaseFunction(Linear);
            break;
        case EaseType.EaseInQuad:
            ef = new EaseFunction(EaseInQuad);
            break;
        case EaseType.EaseOutQuad:
            ef = new EaseFunction(EaseOutQuad);
            break;
        case EaseType.EaseInOutQuad:
            ef = new EaseFunction(EaseInOutQuad);
            break;
        case EaseType.EaseInCubic:
            ef = new EaseFunction(EaseInCubic);
            break;
        case EaseType.EaseOutCubic:
            ef = new EaseFunction(EaseOutCubic);
            break;
        case EaseType.EaseInOutCubic:
            ef = new EaseFunction(EaseInOutCubic);
            break;	
        case EaseType.EaseInQuart:
            ef = new EaseFunction(EaseInQuart);
            break;
        case EaseType.EaseOutQuart:
            ef = new EaseFunction(EaseOutQuart);
            break;
        case EaseType.EaseInOutQuart:
            ef = new EaseFunction(EaseInOutQuart);
            break;
        case EaseType.EaseInQuint:
            ef = new EaseFunction(EaseInQuint);
            break;
        case EaseType.EaseOutQuint:
            ef = new EaseFunction(EaseOutQuint);
            break;
        case EaseType.EaseInOutQuint:
            ef = new EaseFunction(EaseInOutQuint);
            break;
        case EaseType.EaseInSine:
            ef = new EaseFunction(EaseInSine);
            break;
        case EaseType.EaseOutSine:
            ef = new EaseFunction(EaseOutSine);
            break;
        case EaseType.EaseInOutSine:
            ef = new EaseFunction(EaseInOutSine);
            break;
        case EaseType.EaseInExpo:
            ef = new EaseFunction(EaseInExpo);
            break;
        case EaseType.EaseOutExpo:
            ef = new EaseFunction(EaseOutExpo);
            break;
        case EaseType.EaseInOutExpo:
            ef = new EaseFunction(EaseInOutExpo);
            break;
        case EaseType.EaseInCirc:
            ef = new EaseFunction(EaseInCirc);
            break;
        case EaseType.EaseOutCirc:
            ef = new EaseFunction(EaseOutCirc);
            break;
        case EaseType.EaseInOutCirc:
            ef = new EaseFunction(EaseInOutCirc);
            break;
        }
        
        return ef;
    }

    /// <summary>
    /// Moves at a constant rate. duration must be above zero: at zero the ratio becomes 0/0. For
    /// example, start 10, distance 20, elapsedTime 0.5 and duration 2 give 15, and any elapsedTime
    /// over 2 gives 30. Negative times are not clamped.
    /// </summary>
    public static float Linear(float start, float distance, float elapsedTime, float duration)
    {
        if (elapsedTime > duration)
        {
            elapsedTime = duration;
        }

        return (distance * (elapsedTime / duration)) + start;
    }

    public static float EaseInQuad(float start, float distance, float elapsedTime, float duration)
    {
        // Normalises time to 0..1, snapping to 1 once past the duration, so the result at the end
        // is exactly start + distance. Halfway through gives a quarter of distance.
        elapsedTime = (elapsedTime > duration ? 1f : elapsedTime / duration);
        
        return (distance * elapsedTime * elapsedTime) + start;
    }
    
    public static float EaseOutQuad(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 1f : elapsedTime / duration);
        
        // Equals distance * (2t - t²), so it starts fast and slows down: t = 0.5 gives 0.75 of
        // distance.
        return (-distance * elapsedTime * (elapsedTime - 2f)) + start;
    }
    
    public static float EaseInOutQuad(float start, float distance, float elapsedTime, float duration)
    {
        // Time is scaled to 0..2 across the duration, and 2 means finished. Below 1 is the
        // accelerating first half, which covers half the distance.
        elapsedTime = (elapsedTime > duration ? 2f : elapsedTime / (duration / 2f));
        
        if (elapsedTime < 1f)
        {
            return (distance / 2f * elapsedTime * elapsedTime) + start;
        }
        
        elapsedTime--;
        
        // After the decrement, t runs 0..1. At t = 0 this gives distance / 2, which meets the
        // first half, and at t = 1 it gives the full distance. For example, 75% of the duration
        // gives 0.875 of distance.
        return (-distance / 2f * ((elapsedTime) * (elapsedTime - 2f) - 1f)) + start;
    }
    
    public static float EaseInCubic(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 1f : elapsedTime / duration);
        
        return (distance * elapsedTime * elapsedTime * elapsedTime) + start;
    }
    
    public static float EaseOutCubic(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 1f : elapsedTime / duration);
        
        // Shifting t into -1..0 makes (t³ + 1) rise from 0 to 1; t = 0.5 gives 0.875 of distance.
        elapsedTime--;
        
        return (distance * (elapsedTime * elapsedTime * elapsedTime + 1f)) + start;
    }
    
    public static float EaseInOutCubic(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 2f : elapsedTime / (duration / 2f));
        
        if (elapsedTime < 1f)
        {
            return ((distance / 2f) * elapsedTime * elapsedTime * elapsedTime) + start;
        }
        
        // Shifting into -1..0 makes t³ + 2 run from 1 to 2, so this half goes from distance / 2 to
        // distance.
        elapsedTime -= 2f;
        
        return (distance / 2f * (elapsedTime * elapsedTime * elapsedTime + 2f)) + start;
    }

    public static float EaseInQuart(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 1f : elapsedTime / duration);
        
        return (distance * elapsedTime * elapsedTime * elapsedTime * elapsedTime) + start;
    }
    
    public static float EaseOutQuart(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 1f : elapsedTime / duration);
        
        // Result equals distance * (1 - (t - 1)^4); halfway gives 0.9375 of distance.
        elapsedTime--;
        
        return (-distance * ((elapsedTime) * elapsedTime * elapsedTime * elapsedTime - 1f)) + start;
    }
    
    public static float EaseInOutQuart(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 2f : elapsedTime / (duration / 2f));
        
        if (elapsedTime < 1f)
        {
            return (distance / 2f * elapsedTime * elapsedTime * elapsedTime * elapsedTime) + start;
        }
        
        // In -1..0, t^4 - 2 runs from -1 to -2, so the negated half-distance goes from distance /
        // 2 up to distance.
        elapsedTime -= 2f;
        
        return -distance / 2 * ((elapsedTime) * elapsedTime * elapsedTime * elapsedTime - 2) + start;
    }

    public static float EaseInQuint(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 1f : elapsedTime / duration);
        
        return distance * elapsedTime * elapsedTime * elapsedTime * elapsedTime * elapsedTime + start;
    }
    
    public static float EaseOutQuint(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 1f : elapsedTime / duration);
        
        // Result equals distance * ((t - 1)^5 + 1); halfway gives 0.96875 of distance.
        elapsedTime--;
        
        return distance * ((elapsedTime) * elapsedTime * elapsedTime * elapsedTime * elapsedTime + 1) + start;
    }
    
    public static float EaseInOutQuint(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 2f : elapsedTime / (duration / 2f));
        
        if (elapsedTime < 1f)
        {
            return distance / 2 * elapsedTime * elapsedTime * elapsedTime * elapsedTime * elapsedTime + start;
        }
        
        // Same shift as the cubic version: t^5 + 2 runs from 1 to 2 over the second half.
        elapsedTime -= 2f;
        
        return distance / 2 * ((elapsedTime) * elapsedTime * elapsedTime * elapsedTime * elapsedTime + 2) + start;
    }

    public static float EaseInSine(float start, float distance, float elapsedTime, float duration)
    {
        if (elapsedTime > duration)
        {
            elapsedTime = duration;
        }
        
        // Equals distance * (1 - cos(t·π/2)). It uses the clamped raw time instead of a normalised
        // t, and the ratio is taken inside the cosine.
        return (-distance * Mathf.Cos(elapsedTime / duration * (Mathf.PI / 2f)) + distance + start);
    }
    
    public static float EaseOutSine(float start, float distance, float elapsedTime, float duration)
    {
        if (elapsedTime > duration)
        {
            elapsedTime = duration;
        }
        
        // Quarter sine wave: halfway gives about 0.707 of distance.
        return (distance * Mathf.Sin(elapsedTime / duration * (Mathf.PI / 2f)) + start);
    }
    
    public static float EaseInOutSine(float start, float distance, float elapsedTime, float duration)
    {
        if (elapsedTime > duration)
        {
            elapsedTime = duration;
        }
        
        // Half cosine wave over the whole duration: halfway gives exactly distance / 2.
        return (-distance / 2f * (Mathf.Cos(Mathf.PI * elapsedTime / duration) - 1f) + start);
    }
    
    public static float EaseInExpo(float start, float distance, float elapsedTime, float duration)
    {
        if (elapsedTime > duration)
        {
            elapsedTime = duration;
        }
        
        // Never returns exactly start: at time 0 the power is 2^-10, so the result is start +
        // distance / 1024. It reaches start + distance at the end.
        return (distance * Mathf.Pow(2, 10 * (elapsedTime / duration - 1)) + start);
    }
    
    public static float EaseOutExpo(float start, float distance, float elapsedTime, float duration)
    {
        if (elapsedTime > duration)
        {
            elapsedTime = duration;
        }
        
        // Mirror of EaseInExpo: at time 0 it gives start, and at the end it gives distance * (1 -
        // 1/1024) + start.
        return (distance * (-Mathf.Pow(2, -10 * elapsedTime / duration) + 1) + start);
    }
    
    public static float EaseInOutExpo(float start, float distance, float elapsedTime, float duration)
    {
        // Uses the same 0..2 scaling as the other in/out curves. The first half starts at distance
        // / 2048 above start, and the second half ends distance / 2048 short of start + distance.
        elapsedTime = (elapsedTime > duration ? 2f : elapsedTime / (duration / 2f));
        
        if (elapsedTime < 1f)
        {
            return (distance / 2 * Mathf.Pow(2, 10 * (elapsedTime - 1)) + start);
        }
        
        elapsedTime--;
        
        return (distance / 2 * (-Mathf.Pow(2, -10 * elapsedTime) + 2) + start);
    }

    public static float EaseInCirc(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 1f : elapsedTime / duration);
        
        // Equals distance * (1 - sqrt(1 - t²)); halfway gives about 0.134 of distance.
        return -distance * (Mathf.Sqrt(1 - elapsedTime * elapsedTime) - 1) + start;
    }
    
    public static float EaseOutCirc(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 1f : elapsedTime / duration);
        
        elapsedTime--;
        
        // After the shift, sqrt(1 - (t - 1)²) traces a quarter circle; halfway gives about 0.866
        // of distance.
        return (distance * Mathf.Sqrt(1 - elapsedTime * elapsedTime) + start);
    }
    
    public static float EaseInOutCirc(float start, float distance, float elapsedTime, float duration)
    {
        elapsedTime = (elapsedTime > duration ? 2f : elapsedTime / (duration / 2f));
        
        if (elapsedTime < 1f)
        {
            return -distance / 2 * (Mathf.Sqrt(1 - elapsedTime * elapsedTime) - 1) + start;
        }
        
        elapsedTime -= 2f;
        
        // With t in -1..0, the sqrt term runs 0..1, so this half goes from distance / 2 to
        // distance.
        return distance / 2 * (Mathf.Sqrt(1 - elapsedTime * elapsedTime) + 1) + start;
    }

    public static float Radians (float angle)
    {
        // Converts degrees to radians, so 180 gives π.
        return (angle * Mathf.Deg2Rad);
    }
}
