using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SpawnerParent : MonoBehaviour {

    // Our animator object
    private Animator animator;

	// Use this for initialization
	void Start () {

        // Get the animator component
        animator = GetComponent<Animator>();
	}
	
	// Sets the spawn trigger within the animator object. This is called whenever a mob from our mob group dies.
    void Spawn()
    {
        // "Spawn" must match a trigger parameter in this Animator's controller.
        animator.SetTrigger("Spawn");
    }
}
