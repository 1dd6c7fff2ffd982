using UnityEngine;

// A warp, door or tunnel: when the player touches it, the Stage fades out and then brings the player
// through to the Destination (Stage.WarpToNewLocation -> CompleteWarp -> Character.Warp).
[RequireComponent(typeof(BoxCollider2D))]
public class PortalWarp : MonoBehaviour
{
    [SerializeField]
    private PortalType PortalType;
    [SerializeField]
    private Transform Destination;

    private Stage Stage { get; set; }
    private Character PlayerRef { get; set; }
    private bool IsWarping { get; set; }

    private void Awake()
    {
        Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
        GetComponent<BoxCollider2D>().isTrigger = true;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Collision(col);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        Collision(col);
    }

    private void Collision(Collider2D col)
    {
        if (IsWarping || Stage.IsPaused || col.gameObject.tag != "Player")
        {
            return;
        }

        if (Stage.UISystem.MenuActive || Stage.UISystem.MenuBusy)
        {
            return;
        }

        Character character = col.gameObject.GetComponent<Character>();
        if (character == null || character.IsDead)
        {
            return;
        }

        PlayerRef = character;
        IsWarping = true;
        Stage.WarpToNewLocation(this, PortalType);
    }

    // Called by the Stage once the screen has faded out.
    public void CompleteWarp()
    {
        PlayerRef.Warp(Destination.position, PortalType);
        PlayerRef = null;
        IsWarping = false;
    }
}
