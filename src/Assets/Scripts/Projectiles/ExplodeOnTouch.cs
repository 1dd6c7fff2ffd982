/*
 * Destroys this object when it touches, by trigger or by collision, something whose tag matches an
 * enabled flag: Player, Enemy, or, with CanHitObjects, Ground, Projectile or Object.
 */
using UnityEngine;

public class ExplodeOnTouch : MonoBehaviour
{
    public bool CanHitPlayer;
    public bool CanHitEnemies;
    public bool CanHitObjects;

    GameObject ObjectToTest;

    #region Collision

    void DestroyMe()
    {
        // The tag tests run only when a touched object was recorded. The record is cleared
        // afterwards in every case, so each event is tested on its own.
        if (gameObject.transform.parent.gameObject != null &&
            ObjectToTest != null)
        {
            // The checks are independent, so more than one may call Destroy in one event; Unity
            // defers the destruction to the end of the frame.
            if (CanHitPlayer && ObjectToTest.tag == "Player")
            {
                Destroy(gameObject);
            }

            if (CanHitEnemies && ObjectToTest.tag == "Enemy")
            {
                Destroy(gameObject);
            }

            if (CanHitObjects)
            {
                if (ObjectToTest.tag == "Ground")
                {
                    Destroy(gameObject);
                }
                else if (ObjectToTest.tag == "Projectile")
                {
                    Destroy(gameObject);
                }
                else if (ObjectToTest.tag == "Object")
                {
                    Destroy(gameObject);
                }
            }
        }

        ObjectToTest = null;
    }

    // 2D
    void OnTriggerEnter2D(Collider2D thisCollider)
    {
        ObjectToTest = thisCollider.gameObject;

        DestroyMe();
    }

    void OnCollisionEnter2D(Collision2D thisCollision2D)
    {
        ObjectToTest = thisCollision2D.gameObject;

        DestroyMe();
    }

    #endregion
}
