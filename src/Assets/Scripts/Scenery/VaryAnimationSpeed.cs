/*
 * Sets the Animator's playback speed once at start from SpeedFactor. For example, 0.5 plays at
 * half speed.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class VaryAnimationSpeed : MonoBehaviour {

    public float SpeedFactor;
    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
        animator.speed = SpeedFactor;
    }
}
