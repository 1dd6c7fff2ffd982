/*
 * Times a damage effect from inspector values. All timers start together in Awake, so every value
 * counts from spawn, not from the previous step: each particle system stops after its matching
 * ParticleLife entry, the colliders are optionally enabled after ColliderStartTime, disabled after
 * ColliderLife, and the object is destroyed after OverallLife. EnableCollider and DisableCollider
 * are virtual and toggle any BoxCollider2D and CircleCollider2D on the object.
 */
using UnityEngine;
using System.Collections;

public class ParticleDamage : MonoBehaviour {
    protected SoundPlayer SoundPlayer { get; set; }

    // Inspector Variables
    [SerializeField] ParticleSystem[] Particles;
    /// <summary>
    /// Read in parallel with Particles by index, so it must be at least as long or Awake throws
    /// IndexOutOfRangeException.
    /// </summary>
    [SerializeField] float[] ParticleLife;
    [SerializeField] float OverallLife;
    [SerializeField] float ColliderStartTime;
    [SerializeField] float ColliderLife;

    protected virtual void Awake()
    {
        if (Particles != null)
            for (int i = 0; i < Particles.Length; i++)
                StartCoroutine(RoutineParticleLife(Particles[i], ParticleLife[i]));
        // At zero or below no enable step runs, so colliders keep whatever enabled state the
        // prefab had.
        if (ColliderStartTime > 0)
            StartCoroutine(RoutineColliderStart());
        // Counts from Awake like the start timer: with ColliderStartTime 0.2 and ColliderLife 0.5
        // the colliders are on from 0.2 to 0.5 seconds; if ColliderLife is shorter than
        // ColliderStartTime, the later enable leaves them on.
        StartCoroutine(RoutineColliderLife());
        StartCoroutine(RoutineOverallLife());
    }
    IEnumerator RoutineParticleLife(ParticleSystem ptfx, float lifespan)
    {
        yield return new WaitForSeconds(lifespan);
        ptfx.Stop();
    }
    IEnumerator RoutineColliderStart()
    {
        yield return new WaitForSeconds(ColliderStartTime);
        EnableCollider();
    }
    IEnumerator RoutineColliderLife()
    {
        yield return new WaitForSeconds(ColliderLife);
        DisableCollider();
    }

    protected virtual void EnableCollider()
    {
        if (GetComponent<BoxCollider2D>())
            GetComponent<BoxCollider2D>().enabled = true;
        if (GetComponent<CircleCollider2D>())
            GetComponent<CircleCollider2D>().enabled = true;
    }
    protected virtual void DisableCollider()
    {
        if (GetComponent<BoxCollider2D>())
            GetComponent<BoxCollider2D>().enabled = false;
        if (GetComponent<CircleCollider2D>())
            GetComponent<CircleCollider2D>().enabled = false;
    }

    IEnumerator RoutineOverallLife()
    {
        yield return new WaitForSeconds(OverallLife);
        Destroy(gameObject);
    }
}
