/*
 * Spawns a copy of each listed gore prefab at one position, then pushes each copy that has a
 * Rigidbody2D with one impulse.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplodeGore : MonoBehaviour {

	[System.Serializable]
	public struct GoreBit
	{
		public GameObject GoreObject;
		public Vector2 Direction;
		public float Force;
	}

	public List<GoreBit> ExplodeGoreBits;

	public void Explode(Vector3 pos)
	{
		foreach(var goreBit in ExplodeGoreBits)
		{
			var tempDirVector = Vector2.zero;
			var tempForce = 0f;

			var tempGoreObject = Instantiate(goreBit.GoreObject);
			tempGoreObject.transform.position = pos;

			var tempRigidbody = tempGoreObject.GetComponent<Rigidbody2D>();

			if(tempRigidbody)
			{
				// A Force of zero picks a random strength from 3 to 15.
				if(goreBit.Force != 0)
				{
					tempForce = goreBit.Force;
				}
				else
				{
					tempForce = Random.Range(3f, 15f);
				}

				// A zero Direction picks random x and y from -1 to 1, so the length of the push
				// varies too.
				if(goreBit.Direction != Vector2.zero)
				{
					tempDirVector = goreBit.Direction;
				}
				else
				{
					tempDirVector = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
				}

				tempRigidbody.AddForce(tempDirVector * tempForce, ForceMode2D.Impulse);
			}
		}
	}
}
