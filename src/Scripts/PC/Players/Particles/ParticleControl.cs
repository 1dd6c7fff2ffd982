/*
 * Caches the ParticleSystem on the same GameObject during Awake and exposes methods that start and
 * stop it.
 */
using UnityEngine;

public class ParticleControl : MonoBehaviour {
    ParticleSystem ParticleSystem { get; set; }

    void Awake() {
        ParticleSystem = gameObject.GetComponent<ParticleSystem>();
    }

    public void PlayParticles() {
        ParticleSystem.Play();
    }

    public void StopParticles() {
        ParticleSystem.Stop();
    }
}
