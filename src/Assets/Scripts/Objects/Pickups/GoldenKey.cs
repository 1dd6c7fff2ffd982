/*
 * A component whose Start and Update are both empty, so it does nothing.
 */
using UnityEngine;

public class GoldenKey : MonoBehaviour
{
	//---------------------------------
	// Initialisation
	//---------------------------------


	void Start ()
	{
	
	}




	//---------------------------------
	// Helpers
	//---------------------------------

	void Update ()
	{
	}
}
