/*
 * Empty component; Start and Update do nothing when it is attached.
 */
using UnityEngine;

public class LakeHorrorSpawner : MonoBehaviour {

    void Start () {
	
	}
	
	void Update () {

	}
}
