/*
 * Fires at the player on a timer. Start finds the player by tag and gets the stage's sound player.
 * While the turret is active and the player is within ActivationRange, Update waits InitialDelay
 * once and then alternates a CoolDown wait with a firing attempt. Shoot spawns an optional effect,
 * triggers the parent animator and plays a type-specific sound. It then launches a Projectile
 * along FacingDir, gives a tracking SimpleProjectile the player as its target, or sets a
 * rigidbody's velocity straight at the player.
 */
using UnityEngine;

public class TurretBase : MonoBehaviour {

	public bool ControlParentAnimation;
	public bool isActive = true;

	public GameObject ProjectileToSpawn;

  public GameObject PtfxToSpawn = null;

  public float ProjectileSpeed = 1f;
  public float InitialDelay;
  public float CoolDown;
  public Vector2 PlayerRange = new Vector2(1f, 1f); // The range that the player needs to be within for the turret to shoot.
  public float ActivationRange = 5f; // The range that the player needs to be within for the turret to enable.
  public bool HorizontalOnly;
  public bool FacePlayer;

	/// <summary>
	/// Firing-cycle state: the first flag is set once InitialDelay has passed. The second turns
	/// true after each attempt and false when CoolDown has passed; both delays are measured from
	/// fStartTime.
	/// </summary>
	private bool bPassedInitialDelay;
	private bool bWaitingForCooldown;

  private Animator parentAnimator;
  private float fStartTime;
  private Vector3 playerOffset;
  private GameObject playerGameObject;
  private GameObject currentProjectile;
  private float distFromPlayer;
  private SoundPlayer SoundPlayer { get; set; }

  [SerializeField]
  private int FacingDir;

  public EnemyType EnemyType;

  void Start() {
    fStartTime = Time.time;
    playerGameObject = GameObject.FindGameObjectWithTag("Player");
    playerOffset = new Vector3(0.225f,-0.4f,0);

    if (ControlParentAnimation) {
      parentAnimator = gameObject.GetComponentInParent<Animator>();
    }

    SoundPlayer = GameObject.FindWithTag("GameController").GetComponent<Stage>().SoundPlayer;
  }

  private bool IsFacingPlayer() {
    // Facing comes from the parent's x scale: -1 needs the player to the left and 1 needs the
    // player to the right. Any other scale never counts as facing.
    if (transform.parent.localScale.x == -1) {
      if (transform.parent.transform.position.x > playerGameObject.transform.position.x) {
        return true;
      }
    }

    if (transform.parent.localScale.x == 1) {
      if (transform.parent.transform.position.x < playerGameObject.transform.position.x) {
        return true;
      }
    }
    return false;
  }

  private bool IsPlayerInRange() {
    // The range is a box, not a circle: the gap from the parent on each axis is compared with
    // PlayerRange separately.
    if (FacePlayer && !IsFacingPlayer()) {
      return false;
    }

    // Is the player close enough vertically?
    if (Mathf.Abs(transform.parent.position.y - playerGameObject.transform.position.y) > PlayerRange.y) {
      return false;
    }
    if (Mathf.Abs(transform.parent.position.x - playerGameObject.transform.position.x) > PlayerRange.x) {
      return false;
    }
    return true;
  }

  public void Shoot() {
    if (PtfxToSpawn != null) {
      GameObject ptfx = Instantiate(PtfxToSpawn);
      ptfx.transform.position = transform.position;
    }

    if (ControlParentAnimation) {
      parentAnimator.SetTrigger("Shoot");
    }

    switch (EnemyType) {
      case EnemyType.Beholder:
        SoundPlayer.PlaySoundDistance(SoundIdentifier.E_BeholderShoot, transform.position);
        break;
    }

    if (ProjectileToSpawn != null) {
      currentProjectile = Instantiate(ProjectileToSpawn);

      if (currentProjectile.GetComponent<Projectile>()) {
        Projectile projectile = currentProjectile.GetComponent<Projectile>();
        // A Projectile moves on its own and gets only the fixed horizontal direction FacingDir,
        // not the player's position.
        projectile.Launch(new Vector2(FacingDir, 0f), transform.position, SoundPlayer);
      } else {
        currentProjectile.SetActive(true);
        currentProjectile.transform.position = transform.position;

        // Does the projectile track the player? If so set the target:
        bool bInitiated = false;
        SimpleProjectile simpleProjectile = currentProjectile.GetComponent<SimpleProjectile>();
        if (simpleProjectile && simpleProjectile.TrackPlayer) {
          bInitiated = true;
          simpleProjectile.SetPlayerTarget(playerGameObject);
          simpleProjectile.SetPlayerTrackingSpeed(ProjectileSpeed / 75f);
          simpleProjectile.SetHorizontalOnly(HorizontalOnly);
        }

        if (!bInitiated) {

        Vector3 direction;
        if (HorizontalOnly) {
          direction = Vector3.left * (transform.position.x - playerGameObject.transform.position.x);
        } else {
          direction = playerGameObject.transform.position - (transform.position - playerOffset);
        }
        Vector3 dirScale = currentProjectile.transform.localScale;
        // Mirrors the projectile's x scale toward the player: the factor is -1 when the player is
        // to the left and +1 when the player is to the right.
        dirScale.x = currentProjectile.transform.localScale.x * -((transform.position.x - playerGameObject.transform.position.x) / Mathf.Abs(transform.position.x - playerGameObject.transform.position.x));
        currentProjectile.transform.localScale = dirScale;

        float mag = direction.magnitude;
        // Normalising and then multiplying makes the speed equal to ProjectileSpeed at any
        // distance. For example, a (3, 4) gap becomes (0.6, 0.8) times the speed.
        direction /= mag;

        direction *= ProjectileSpeed;

        if (currentProjectile.GetComponent<Rigidbody2D>()) {
          currentProjectile.GetComponent<Rigidbody2D>().velocity = new Vector2(direction.x, direction.y);
        }
        }
      }
    }
  }

  void Update () {
    if (isActive && ProjectileToSpawn != null) {
      Vector3 distance = (gameObject.transform.position - playerGameObject.transform.position);
      distFromPlayer = distance.magnitude;

      if (distFromPlayer < ActivationRange) {

        if (!bPassedInitialDelay) {
          if (Time.time - fStartTime >= InitialDelay) {
            bPassedInitialDelay = true;
          }
        } else if (bWaitingForCooldown) {
          // Just wait for the cooldown to finish
          if (Time.time - fStartTime >= CoolDown) {
            bWaitingForCooldown = false;
          }
        } else {
          // The cooldown restarts and the attempt is spent even when the player is outside
          // PlayerRange, so the next shot waits a full CoolDown.
          fStartTime = Time.time;
          bWaitingForCooldown = true;

          // Only shoot if the player is in Range!
          if (IsPlayerInRange()) {
            Shoot();
          }
        }
      }
    }
  }
}
