/*
 * Empty component; Start and Update do nothing when it is attached.
 */
using UnityEngine;

public class DplasSpawner : MonoBehaviour {

    void Start () {
	
	}
	
	void Update () {

	}
}
