/*
 * Empty component; Start and Update do nothing when it is attached.
 */
using UnityEngine;

public class BeholderSpawner : MonoBehaviour {

    void Start () {
	
	}
	
	void Update () {

	}
}
