/*
 * Spawns a prefab when an object tagged Player enters this trigger, after an optional delay and
 * subject to a cooldown. The coroutine can keep or replace an earlier spawn, fires an optional
 * animator trigger, and in single-use mode turns off the collider and the component. It then stops
 * a particle emitter after EmitterLifeTime and destroys the spawn after whatever remains of
 * ObjectLifeTime.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class SpawnObjectOnTouch : MonoBehaviour {

    public GameObject GameObjectToSpawnOnTouch;
    public Transform SpawnPoint;
    public float TriggerDelay;

	/// <summary>
	/// A value of 0 or less skips the matching step; both default to -1.
	/// </summary>
	public float EmitterLifeTime = -1;
	public float ObjectLifeTime = -1; 
	public bool LimitToOneObject; 
	public bool DestroyOldToSpawnNew;
	public bool SingleUse = true;
	public float TriggerCoolDown = 1.0f;
	private float LastTriggeredTime;
	private GameObject MySpawnedObj;
	public string AnimationTriggerName;
	private Animator animator;

	
	private void DisableColliderComponent() {
		var MyCollider = GetComponent<BoxCollider2D>();
		MyCollider.enabled = false;
	}
		
	
	IEnumerator TriggerSpawn() {
		// With the one-object limit on and replacement off, an existing spawn blocks any new one.
		if(MySpawnedObj && LimitToOneObject && !DestroyOldToSpawnNew) { yield break; }
		if(TriggerDelay > 0) {yield return new WaitForSeconds(TriggerDelay);}
        if (GameObjectToSpawnOnTouch != null)
        {
            if (DestroyOldToSpawnNew && MySpawnedObj)
            {
                Destroy(MySpawnedObj);
            }
			MySpawnedObj = GameObject.Instantiate(GameObjectToSpawnOnTouch);
			if(SpawnPoint != null) {
				MySpawnedObj.transform.position = SpawnPoint.position;	
			}
			else {
				MySpawnedObj.transform.position = this.transform.position;
			}
			if (MySpawnedObj) MySpawnedObj.SetActive(true);
		}
		if(animator != null && AnimationTriggerName != null) {animator.SetTrigger(AnimationTriggerName);}
        if (SingleUse)
        {
			DisableColliderComponent();
			enabled = false;
        }
		float remainingLifeTime = ObjectLifeTime;
		GameObject spawnedObj = MySpawnedObj;
		if(EmitterLifeTime > 0 && spawnedObj.GetComponent<ParticleSystem>() != null) {
			yield return new WaitForSeconds(EmitterLifeTime);
		    if(spawnedObj != null) spawnedObj.GetComponent<ParticleSystem>().Stop();
			// ObjectLifeTime counts from the spawn, so the time already waited is subtracted. For
			// example, a lifetime of 5 with an emitter time of 2 destroys the object 3 seconds
			// after emission stops.
			remainingLifeTime -= EmitterLifeTime;
		}
		if(spawnedObj != null && remainingLifeTime > 0) {
			Destroy(spawnedObj, remainingLifeTime);	
		}
	}


	private void OnTriggerEnter2D(Collider2D thisCollider)
    {
        // LastTriggeredTime starts at 0, so with the default cooldown nothing fires during the
        // first second of play.
        if (thisCollider.gameObject.tag == "Player" && (Time.time > (LastTriggeredTime + TriggerCoolDown)))
        {
        	LastTriggeredTime = Time.time;
        	StartCoroutine(TriggerSpawn());
        }
    }

    void Start()
    {
        BoxCollider2D MyCollider = GetComponent<BoxCollider2D>();
        // Forces trigger mode so that OnTriggerEnter2D receives the touches.
        MyCollider.isTrigger = true;
		animator = GetComponent<Animator>();
    }

    void Update()
    {

    }
}
