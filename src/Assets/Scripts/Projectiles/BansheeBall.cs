/*
 * A projectile whose only change from the base is a speed of 2.5.
 */
using UnityEngine;

public class BansheeBall : Projectile
{
    protected override float Speed
    {
        get { return 2.5f; }
    }
}
