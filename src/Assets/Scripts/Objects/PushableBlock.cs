using UnityEngine;

// A block the player pushes along by walking into it (Character.UpdateWallCollision): it slides until a wall stops it
// and drops when there is no ground beneath it.
[RequireComponent(typeof(BoxCollider2D))]
public class PushableBlock : MonoBehaviour
{
    private const float Skin = 0.01f;

    [SerializeField]
    private float PushSpeed = 0.5f;
    [SerializeField]
    private float Gravity = 10.0f;

    private BoxCollider2D BoxCollider { get; set; }
    private int LayerMaskGround { get; set; }
    private float FallSpeed { get; set; }

    private void Awake()
    {
        BoxCollider = GetComponent<BoxCollider2D>();

        int groundMask = 1 << 11;
        int interactableMask = 1 << 15;
        int platformMask = 1 << 23;
        LayerMaskGround = groundMask | interactableMask | platformMask;
    }

    private Vector2 Centre
    {
        get
        {
            Vector2 offset = BoxCollider.offset;
            return (Vector2)transform.position + new Vector2(offset.x * transform.localScale.x, offset.y * transform.localScale.y);
        }
    }

    private float HalfWidth
    {
        get { return BoxCollider.size.x * 0.5f * Mathf.Abs(transform.localScale.x); }
    }

    private float HalfHeight
    {
        get { return BoxCollider.size.y * 0.5f * Mathf.Abs(transform.localScale.y); }
    }

    // Moves the block in the direction given for this step, as far as the walls beyond it allow.
    // Returns the signed distance it moved, which the pushing character moves with it.
    public float Push(int dir)
    {
        if (FallSpeed > 0)
        {
            return 0.0f;
        }

        float amount = PushSpeed * Time.deltaTime;
        float[] heights = new[] { -HalfHeight + Skin, HalfHeight - Skin };

        BoxCollider.enabled = false;
        for (int i = 0; i < heights.Length; i++)
        {
            Vector2 rayOrigin = Centre + Vector2.right * (dir * (HalfWidth - Skin)) + Vector2.up * heights[i];
            RaycastHit2D wallHit = Physics2D.Raycast(rayOrigin, Vector2.right * dir, Skin + amount, LayerMaskGround);
            if (wallHit.collider)
            {
                amount = Mathf.Clamp(wallHit.distance - Skin, 0.0f, amount);
            }
        }
        BoxCollider.enabled = true;

        transform.position = transform.position + Vector3.right * (dir * amount);

        return dir * amount;
    }

    private void FixedUpdate()
    {
        if (Time.deltaTime <= 0)
        {
            return;
        }

        FallSpeed += Gravity * Time.deltaTime;
        float drop = FallSpeed * Time.deltaTime;
        float[] offsetXs = new[] { -HalfWidth + Skin, HalfWidth - Skin };

        BoxCollider.enabled = false;
        for (int i = 0; i < offsetXs.Length; i++)
        {
            Vector2 rayOrigin = Centre + Vector2.right * offsetXs[i] + Vector2.up * (-HalfHeight + Skin);
            RaycastHit2D groundHit = Physics2D.Raycast(rayOrigin, -Vector2.up, Skin + drop, LayerMaskGround);
            if (groundHit.collider)
            {
                drop = Mathf.Clamp(groundHit.distance - Skin, 0.0f, drop);
                FallSpeed = 0.0f;
            }
        }
        BoxCollider.enabled = true;

        if (drop > 0)
        {
            transform.position = transform.position + Vector3.up * -drop;
        }
    }
}
