/*
 * Pushes this object's 2D rigidbody with two stacked impulses each time ApplyDamage runs.
 */
using UnityEngine;

public class DamageCoinPhysics : MonoBehaviour
{
	private void ApplyDamage(DamageCoinData thisDamageCoinData)
	{
		// A fixed (20, 20) up-right kick, added on top of the hit's own push.
		GetComponent<Rigidbody2D>().AddForce(new Vector2(20f, 20f), ForceMode2D.Impulse);
		// The hit's direction times its magnitude; a zero magnitude leaves only the fixed kick.
		GetComponent<Rigidbody2D>().AddForce(thisDamageCoinData.vForceDir * thisDamageCoinData.fForceMag, ForceMode2D.Impulse);
	}
}
