/*
 * Destroys its own object Lifetime seconds after Start; the default is 2.
 */
using UnityEngine;

public class ParticleLife : MonoBehaviour {
    public float Lifetime = 2;

    void Start()
    {
        Destroy (gameObject, Lifetime);
    }
}
