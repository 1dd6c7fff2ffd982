/*
 * Each shot destroys itself Lifespan seconds after Start, or sooner on touching the player, an
 * "Object", or the Collision or Ground layer. Tracking needs both TrackPlayer and a target given
 * through SetPlayerTarget; until then FixedUpdate leaves it where it is.
 */
using UnityEngine;

// A plain shot fired by a TurretBase: either flies with the velocity the turret gives it,
// or, when TrackPlayer is set, keeps moving towards the player.
public class SimpleProjectile : MonoBehaviour
{
    /// <summary>
    /// Aims 0.2 units above the target's pivot rather than at its feet.
    /// </summary>
    const float PlayerOffsetY = 0.2f;

    public bool TrackPlayer;
    public float Lifespan = 6f;

    GameObject PlayerTarget { get; set; }
    float PlayerTrackingSpeed { get; set; }
    bool HorizontalOnly { get; set; }

    #region Setup

    public void SetPlayerTarget(GameObject playerTarget)
    {
        PlayerTarget = playerTarget;
    }

    public void SetPlayerTrackingSpeed(float playerTrackingSpeed)
    {
        PlayerTrackingSpeed = playerTrackingSpeed;
    }

    public void SetHorizontalOnly(bool horizontalOnly)
    {
        HorizontalOnly = horizontalOnly;
    }

    void Start()
    {
        Destroy(gameObject, Lifespan);
    }

    #endregion

    #region Movement

    void FixedUpdate()
    {
        if (TrackPlayer && PlayerTarget != null)
        {
            var target = PlayerTarget.transform.position + Vector3.up * PlayerOffsetY;

            // Keeps its own y and z, so a horizontal-only shot slides along x and never climbs or
            // drops toward the player.
            if (HorizontalOnly)
                target = new Vector3(target.x, transform.position.y, transform.position.z);

            // Face the way it is heading
            if (target.x != transform.position.x)
            {
                // Mathf.Sign gives 1 for zero, so the equal case is skipped above to keep the shot
                // from turning right when it is directly over or under its target.
                var dir = Mathf.Sign(target.x - transform.position.x);
                // Flips only the sign of the x scale, keeping its size.
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * dir, transform.localScale.y, transform.localScale.z);
            }

            // The step is not scaled by deltaTime: a PlayerTrackingSpeed of 0.05 moves 0.05 units
            // every physics step, whatever the step length.
            transform.position = Vector3.MoveTowards(transform.position, target, PlayerTrackingSpeed);
        }
    }

    #endregion

    #region Collisions

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" || col.tag == "Object" || col.gameObject.layer == Constants.Layers.Collision || col.gameObject.layer == Constants.Layers.Ground)
            Destroy(gameObject);
    }

    #endregion
}
