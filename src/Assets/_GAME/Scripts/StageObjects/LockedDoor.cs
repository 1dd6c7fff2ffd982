using UnityEngine;

public class LockedDoor : MonoBehaviour {
	void Start () {
	        
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
