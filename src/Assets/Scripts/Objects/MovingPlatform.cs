using UnityEngine;

// A platform that travels back and forth along its points; characters standing on it are carried by its movement
// (Character.UpdateConnectedPlatform follows its transform) and take its Velocity with them when they leave it.
public class MovingPlatform : MonoBehaviour
{
    // The points travelled to after the starting position, in order; the platform then returns along them.
    [SerializeField]
    private Transform[] Nodes;
    [SerializeField]
    private float Speed = 0.5f;
    [SerializeField]
    private float PauseDuration = 0.5f;

    // Units per second.
    public Vector2 Velocity { get; set; }
    // The full movement of the last physics step.
    public Vector2 FullVelocity { get; set; }

    private Vector2[] Points { get; set; }
    private int PointCurrent { get; set; }
    private int PointDir { get; set; }
    private float PauseCounter { get; set; }

    private void Awake()
    {
        // Nodes may be children of the platform, so record where they are before it moves.
        int nodeCount = Nodes != null ? Nodes.Length : 0;
        Points = new Vector2[nodeCount + 1];
        Points[0] = transform.position;
        for (int i = 0; i < nodeCount; i++)
        {
            Points[i + 1] = Nodes[i].position;
        }

        PointCurrent = 0;
        PointDir = 1;
    }

    private void FixedUpdate()
    {
        Vector2 position = transform.position;
        Vector2 newPosition = position;

        if (Points.Length > 1 && Time.deltaTime > 0)
        {
            if (PauseCounter > 0)
            {
                PauseCounter -= Time.deltaTime;
            }
            else
            {
                Vector2 target = Points[PointCurrent + PointDir];
                newPosition = Vector2.MoveTowards(position, target, Speed * Time.deltaTime);

                if (newPosition == target)
                {
                    PointCurrent += PointDir;
                    if (PointCurrent == Points.Length - 1 || PointCurrent == 0)
                    {
                        PointDir = -PointDir;
                    }
                    PauseCounter = PauseDuration;
                }
            }
        }

        FullVelocity = newPosition - position;
        if (Time.deltaTime > 0)
        {
            Velocity = FullVelocity * (1.0f / Time.deltaTime);
        }
        else
        {
            Velocity = Vector2.zero;
        }

        transform.position = new Vector3(newPosition.x, newPosition.y, transform.position.z);
    }
}
