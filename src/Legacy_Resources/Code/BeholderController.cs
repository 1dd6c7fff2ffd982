/*
 * A legacy bouncing enemy driven by Rigidbody2D physics. It starts moving in a random direction at
 * a fixed speed and reflects off anything not tagged Player, keeping that speed. FixedUpdate
 * records per-step displacement as velocity and closes a 0.3 s damage window. Spawn templates get
 * no initial velocity and skip FixedUpdate until Spawn clears the flag. A hit that HP cannot
 * absorb plays the death sound, spawns death gore and destroys the object.
 */
using UnityEngine;

[RequireComponent (typeof(CircleCollider2D)) ]
public class BeholderController : MonoBehaviour 
{	
	// exposed
	public int MaxHP = 1;
	public float ActivationRange = 5f;
	
	[Header ("Sounds")]
	public AudioClip SoundAmbient;
	public AudioClip SoundShoot;
	public AudioClip SoundDeath;
	
	// components
	public bool IsASpawnTemplate = false;
	/// <summary>
	/// The position change over one fixed step, not units per second. Only its direction is used on
	/// bounce.
	/// </summary>
	public Vector2 velocity;
	private Vector2 lastPosition;
	public float speed;
	public GameObject GoreSpawnPoint;
	public GameObject GorePTFX;
	public GameObject DeathPTFX;
	
	// internal
	public int HP;
	private float fHitStartTime;
	private float fHitDuration;
	private bool bIsTakingDamage;
	private GameObject playerGameObject;
	private bool isDead;
	
	// utility
	public bool IsDead ()
	{
		return isDead;
	}
	
	public void SetIsDead (bool thisBool)
	{
		isDead = thisBool;
	}
	
	
	// init
	private SoundPlayer SoundPlayer { get; set; }

	void Start ()
	{
		// Looks up the Stage on the object tagged GameController.
		SoundPlayer = GameObject.FindWithTag ("GameController").GetComponent<Stage> ().SoundPlayer;
		
		// Disables collisions between objects on layer 18.
		Physics2D.IgnoreLayerCollision (18, 18, true);
		// An unset speed defaults to 1.5.
		if (speed == 0) {
			speed = 1.5f;
		}
		if (!IsASpawnTemplate) {
			GetComponent<Rigidbody2D> ().velocity = Random.insideUnitCircle.normalized * speed;
		}

		HP = MaxHP;
		fHitDuration = 0.3f;
	}

	void Spawn (SpawnManager thisSpawnManager)
	{
		IsASpawnTemplate = false;
		GetComponentInChildren<TurretBase> ().isActive = true;
	}

	void SpawnGore ()
	{
		if (GorePTFX) {
			GameObject newGore = Instantiate (GorePTFX);
			if (GoreSpawnPoint != null) {
				newGore.transform.position = GoreSpawnPoint.transform.position;
			} else {
				newGore.transform.position = transform.position;
			}
		}
	}

	void SpawnDeathGore ()
	{
		if (DeathPTFX) {
			GameObject newGore = Instantiate (DeathPTFX);
			if (GoreSpawnPoint != null) {
				newGore.transform.position = GoreSpawnPoint.transform.position;
			} else {
				newGore.transform.position = transform.position;
			}
		}
	}

	public bool ApplyDamage (DamageCoinData thisDamageCoinData)
	{
		bool bResult = false;
		// Hits are ignored while dead, during the 0.3 s window after a hit, or at HP 0. The
		// beholder survives only if HP > 1 and HP > damage. For example, HP 3 taking 2 drops to 1;
		// HP 3 taking 3, or any hit at HP 1, destroys it. Returns true whenever a hit registers.
		if (!IsDead () && !bIsTakingDamage && HP > 0) {
			if (HP > 1 && HP > thisDamageCoinData.iDamageAmount) {
				SpawnGore ();
				HP -= thisDamageCoinData.iDamageAmount;
				bIsTakingDamage = true;
			} else {
				SoundPlayer.PlaySoundDistance (SoundIdentifier.E_Beholder_Death, transform.position);
				SpawnDeathGore ();
				Destroy (gameObject);
			}
			fHitStartTime = Time.time;
			bResult = true;
		}
		return bResult;
	}

	void UpdateMovement ()
	{
		Vector3 currentPos3 = transform.position;
		Vector2 currentPosition = new Vector2 (currentPos3.x, currentPos3.y);
		velocity = currentPosition - lastPosition;
		lastPosition = currentPosition;
	}
		
	/// <summary>
	/// True when HP &gt; 0 and the player is within ActivationRange. The player lookup is cached
	/// after the first call.
	/// </summary>
	public bool IsActive ()
	{
		if (!playerGameObject) {
			playerGameObject = GameObject.FindGameObjectWithTag ("Player");
		}

		if (HP > 0) {
			Vector3 displacementVector = transform.position - playerGameObject.transform.position;
			float distance = displacementVector.magnitude;
			
			if (distance <= ActivationRange) {
				return true;
			}
		}
		return false;
	}
	

	void FixedUpdate ()
	{
		if (!IsDead () && !IsASpawnTemplate) {
			// The damage window only clears while IsActive is true, so it stays open while the
			// player is out of range.
			if (IsActive () && bIsTakingDamage && (Time.time - fHitStartTime > fHitDuration)) {
				bIsTakingDamage = false;
			}
			UpdateMovement ();
		} 
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		if (coll.gameObject.tag == "Player") {

		} else {
			// Reflects the last motion direction about the first contact normal, then rescales to
			// speed.
			Vector3 newVelocity = Vector3.Reflect ((Vector3)velocity.normalized, (Vector3)coll.contacts [ 0 ].normal).normalized; 
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (newVelocity.x, newVelocity.y) * speed;	
																					
		}
	}

	void UpdateAmbientSound ()
	{
		// Loops SoundAmbient on the attached AudioSource whenever it is not already playing.
		if (GetComponent<AudioSource> () && SoundAmbient && !GetComponent<AudioSource>().isPlaying) {

			GetComponent<AudioSource> ().loop = true;
			GetComponent<AudioSource> ().clip = SoundAmbient;
			GetComponent<AudioSource> ().Play ();
		}
	}

	protected void PlaySoundAmbient ()
	{
		if (GetComponent<AudioSource> () != null && SoundAmbient != null) {
			GetComponent<AudioSource> ().PlayOneShot (SoundAmbient);
		}

	}
}
