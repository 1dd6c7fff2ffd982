/*
 * Uses every Projectile default unchanged; it adds no overrides.
 */
using UnityEngine;

public class BeholderNestShotReflected : Projectile {
}
