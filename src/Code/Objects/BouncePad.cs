/*
 * Keeps a bounce strength and an active flag, set true on Awake and again after a delay.
 */
using UnityEngine;
using System.Collections;

public class BouncePad : MonoBehaviour 
{
    public float BouncePower;

    public bool IsActive { get; set; }

    private void Awake() 
    {
        this.IsActive = true;
    }
    public void Use() 
    {
    }

    private IEnumerator RechargeRoutine() 
    {
        // Waits 0.3 seconds of scaled game time.
        yield return new WaitForSeconds(0.3f);

        this.IsActive = true;
    }

}
