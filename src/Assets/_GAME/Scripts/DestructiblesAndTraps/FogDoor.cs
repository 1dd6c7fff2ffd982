/*
 * Vanish stops the fog particles, disables the door's 2D collider 1.5 seconds later, and destroys
 * the object 3.5 seconds after that.
 */
using UnityEngine;
using System.Collections;

public class FogDoor : MonoBehaviour {
    // INTERNALS
    private ParticleSystem PTFX{ get; set; }
    

    private void Awake()
    {
        // Needs a child named "PTFX" that has a ParticleSystem.
        PTFX = transform.Find("PTFX").GetComponent<ParticleSystem>();
    }

    public void Vanish()
    {
        PTFX.Stop();
        StartCoroutine(RoutineRemoveCollider());
    }

    private IEnumerator RoutineRemoveCollider()
    {
        yield return new WaitForSeconds(1.5f);
        GetComponent<Collider2D>().enabled = false;
        Destroy(gameObject, 3.5f);
    }
}
