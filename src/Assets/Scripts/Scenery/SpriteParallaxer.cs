/*
 * Moves a sprite by a scaled share of each frame's main-camera movement to give a parallax effect.
 * Awake caches the camera and its starting position. LateUpdate applies the scaled movement and
 * then stores the new camera position. Initiate resets that stored position and keeps fSmoothing
 * positive.
 */
using UnityEngine;

public class SpriteParallaxer : MonoBehaviour {

    public float ScaleX = 100.0f;
    public float ScaleY = 100.0f;
    public bool bSmoothing = false;
    public float fSmoothing = 1.0f;

    private Transform cam;
    private Vector3 previousCamPos;
    

    void Awake()
    {        
        cam = Camera.main.transform;
        previousCamPos = cam.position;
    }

    public void Initiate()
    {
        // Re-syncing here stops a camera jump made before this call from being applied as parallax
        // movement.
        previousCamPos = cam.position;
        if (fSmoothing <= 0.0f)
        {
            fSmoothing = 1.0f;
        }
    }
    
    void LateUpdate()
    {
        //Calc Difference
        float DifferenceX = ((cam.position.x - previousCamPos.x) * (ScaleX / 100f));
        // Scale is a percentage of camera movement. With ScaleX = 50, a camera move of 2 units on
        // x moves the sprite by 1 unit.
        float DifferenceY = ((cam.position.y - previousCamPos.y) * (ScaleY / 100f));

        float dwX = transform.position.x + DifferenceX;
        float dwY = transform.position.y + DifferenceY;
        Vector3 newPos = new Vector3(dwX,dwY,transform.position.z);
                
        if (bSmoothing == true)
        {
            transform.position = Vector3.Lerp(transform.position, newPos, 1 + (fSmoothing * Time.deltaTime));
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, newPos, 1 + Time.deltaTime);
        }
        
        //set previous cam post
        previousCamPos = cam.position;
    }
}
