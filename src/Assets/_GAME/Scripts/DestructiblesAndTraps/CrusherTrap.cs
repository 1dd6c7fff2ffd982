/*
 * When TimeOffset is nonzero, Awake restarts the "sewer crusher" clip at that normalized point, so
 * this crusher's cycle starts shifted.
 */
using UnityEngine;

public class CrusherTrap : MonoBehaviour {
    // INSPECTOR VARIABLES
    [SerializeField]
    private Animator Animator;
    [SerializeField]
    private float TimeOffset;

    private void Awake()
    {
        if(TimeOffset != 0)
        {
            Animator.Play("sewer crusher", -1, TimeOffset);
        }
    }
}
