/*
 * Pulls the pendulum body toward its joint's connected body every physics step. The pull is
 * skipped while the game is paused.
 */
using UnityEngine;

public class SwingingPendulum : MonoBehaviour {
	// Use this for initialization
	void Start () {
        
	}
	
	void FixedUpdate () {
        if (Time.timeScale > 0)
        {
            // The force equals the offset vector, so it grows with distance from the connected
            // body.
            Vector2 Dir = GetComponent<DistanceJoint2D>().connectedBody.transform.position - transform.position;
            GetComponent<Rigidbody2D>().AddForce(Dir);
        }
	}
}
