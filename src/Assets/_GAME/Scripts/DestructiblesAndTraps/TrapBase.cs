/*
 * Fires a trap when a player, or an enemy unless IgnoresEnemies is set, stays inside its trigger
 * and passes the Character checks. TriggerTrap sets IsTriggered to block re-firing, then starts a
 * coroutine that waits TriggerDelay and plays "Trap Go". AnimEventResetTrapTrigger clears the flag
 * and DamageCoin's collider list and returns to "Idle", and until it runs the trap cannot fire
 * again. Awake marks the DamageCoin as a trap and activates its collider list.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Animator))]
public class TrapBase : MonoBehaviour
{
    // PUBLIC PARAMETERS
    public float TriggerDelay;
    public GameObject GoreSpawnPoint;
    public GameObject GorePrefab;

    // STATE CONSTANTS
    private const string ROUTINE_TRIGGER_ANIMATION = "TriggerAnimation";

    // COMPONENT REFERENCES
    private Animator Animator;
   
    // RUNTIME VARIABLES
    private DamageCoinData damageCoinData;

    private GameObject playerObject;

    private bool bAnimationTriggered;



    [SerializeField]
    private DamageCoin DamageCoin;

	[SerializeField]
	private bool IgnoresEnemies;
	[SerializeField]
	private bool OnlyAffectsGroundedTargets;

    private bool IsTriggered { get; set;}

    private void Awake()
    {
        Animator = GetComponent<Animator>();

        DamageCoin.IsTrap = true;
        DamageCoin.ActivateColliderList();
    }

    public void AnimEventSpawnGore()
    {
        if (GorePrefab != null)
        {
            GameObject gorePTFX = Instantiate(GorePrefab);
            if (GoreSpawnPoint != null)
            {
                gorePTFX.transform.position = GoreSpawnPoint.transform.position;
            }
            else
            {
                gorePTFX.transform.position = transform.position;
            }
        }
    }

    void TriggerTrap()
    {
        IsTriggered = true;
        // The coroutine is started by name, so renaming TriggerAnimation without updating this
        // constant breaks triggering.
        StartCoroutine(ROUTINE_TRIGGER_ANIMATION);
    }

    public void AnimEventResetTrapTrigger()
    {
        IsTriggered = false;
        // Each new cycle begins with DamageCoin's collider list empty.
        DamageCoin.ColliderList.Clear();
        Animator.Play("Idle");
    }

    private IEnumerator TriggerAnimation()
    {
        if (TriggerDelay > 0)
        {
            // With a zero or negative delay there is no wait, and "Trap Go" plays within the same
            // call.
            yield return new WaitForSeconds(TriggerDelay);
        }
        bAnimationTriggered = true;
        Animator.Play("Trap Go");
    }



    /// <summary>
    /// This runs for every physics step while a collider overlaps, so a target still inside when
    /// the reset happens fires the trap again right away.
    /// </summary>
    private void OnTriggerStay2D(Collider2D thisCollider)
    {
        if (thisCollider.gameObject)
        {
            if (IsTriggered == false)
            {
                if (thisCollider.gameObject.tag == "Player" || (thisCollider.gameObject.tag == "Enemy" && !IgnoresEnemies)) {
					// An object with no Character component passes automatically. A Character must
					// be alive and able to trigger traps, and must be grounded when
					// OnlyAffectsGroundedTargets is set.
					bool bPassCheck = true;
					if(thisCollider.gameObject.GetComponent<Character>()) {
						Character collidingCharacter = thisCollider.gameObject.GetComponent<Character>();
						if(collidingCharacter.IsDead == false) {
							if(collidingCharacter.CanTriggerTraps) {
								if(OnlyAffectsGroundedTargets) {
									if(collidingCharacter.Grounded) {
										bPassCheck = true;
									} else {
										bPassCheck = false;
									}
								}
							} else {
								bPassCheck = false;
							}
						} else {
							bPassCheck = false;
						}
					}

					if(bPassCheck) {
						TriggerTrap();
					}
                }
            }
        }
    }
}
