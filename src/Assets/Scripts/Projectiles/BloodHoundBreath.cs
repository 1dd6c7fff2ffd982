/// <summary>
/// Lava flamethrower that destroys all in its path
/// </summary>
using UnityEngine;
using System.Collections;

public class BloodHoundBreath : MonoBehaviour
{
    const string ROUTINE_START_COLLISION_DELAY = "RoutineStartCollisionDelay";
    const string ROUTINE_LIFESPAN = "RoutineLifespan";

    [SerializeField] ParticleSystem PTFX;
    [SerializeField] GameObject Collider;

    bool FadingOut { get; set; }

    #region Initiate

    public void Initiate(int dir)
    {
        // Only -1 mirrors the breath, by turning it 180 degrees about Y; any other value keeps the
        // default facing.
        if (dir == -1) transform.localEulerAngles = new Vector3(0, 180.0f, 0);

        // Both routines are started by name so CancelBreath can stop them. The collider switches
        // on at 0.5 s and the lifespan ends at 0.8 s, so by default the breath hits for 0.3 s.
        StartCoroutine(ROUTINE_START_COLLISION_DELAY);
        StartCoroutine(ROUTINE_LIFESPAN);
    }

    IEnumerator RoutineStartCollisionDelay()
    {
        yield return new WaitForSeconds(0.5f);
        Collider.SetActive(true);
    }

    IEnumerator RoutineLifespan()
    {
        yield return new WaitForSeconds(0.8f);
        CancelBreath();
    }

    #endregion

    #region Fade Out

    public void CancelBreath()
    {
        // The flag makes repeated calls harmless. Stopping the delay routine keeps an early cancel
        // from switching the collider on later, and the object lingers 2 s while the emitted
        // particles finish.
        if (!FadingOut)
        {
            FadingOut = true;

            StopCoroutine(ROUTINE_START_COLLISION_DELAY);
            StopCoroutine(ROUTINE_LIFESPAN);

            Collider.SetActive(false);
            PTFX.Stop();
            Destroy(gameObject, 2.0f);
        }
    }

    #endregion
}
