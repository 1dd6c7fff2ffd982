using UnityEngine;

// A block the player pushes along by walking into it (Character.UpdateWallCollision): it slides until a wall stops it.
[RequireComponent(typeof(BoxCollider2D))]
public class PushableBlock : MonoBehaviour
{
    private const float Skin = 0.01f;

    [SerializeField]
    private float PushSpeed = 0.5f;

    private BoxCollider2D BoxCollider { get; set; }
    private int LayerMaskGround { get; set; }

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
}
