/*
 * A MonoBehaviour whose Start method is empty, so it does nothing.
 */
using UnityEngine;

public class DecapGlow : MonoBehaviour
{
    void Start()
    {
        
    }
	
}
