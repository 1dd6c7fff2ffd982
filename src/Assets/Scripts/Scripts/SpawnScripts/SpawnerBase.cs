using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Spawns ObjectToSpawn while the player is in range, first after InitialDelay and then every
/// CoolDown seconds. It stops while 7 enemies are tracked.
/// </summary>
public class SpawnerBase : MonoBehaviour
{

    // Public member data
    public GameObject ObjectToSpawn;	// Object assigned to this spawner
    // for the spawner to spawn in the
    // editor must be assigned to a pre-fab
    public GameObject ParentObject;	// Optional parent object to play animation from
    public GameObject PtfxToSpawn;	// Optional sparkles or effect for spawning to play.
    public Transform PtfxSpawnPoint;
    [SerializeField]
    bool PlaysSpawnSound = true;

    public float Range;			// Player must be within this distance witht he y
    // distance between the player and the spawner
    // being less than 1.75, in order for this object
    // to spawn.

    public float InitialDelay = 0;		// Time between the player entering the range and 
    // the spawner beginning to check if it can spawn
    // something.

    public float CoolDown;			// Time between each spawn, after the first spawn.

    [SerializeField]
    bool EnemySpawnsInstantly = false;

    // Private member data
    const int SpawnLimit = 7;
    bool bPassedInitialDelay = false;	// Variable to keep track of if the object has passed its
    // initial delay.
    bool bWaitingForCooldown = false;	// A second variable to keep track of if the object has
    // passed its cooldown time.
    float fStartTime = 0;				// A variable to keep track of the start time for the
    // spawner.
    bool bIsPlayerOnLeft = false;		// A variable to keep track of where the player is
    // relevant to this spawner.

    GameObject PlayerGameObject = null;

    SoundPlayer SoundPlayer { get; set; }

    SpawnManager SpawnManager;

    List<Enemy> SpawnList;

    void Spawn()
    {
        // When SpawnManager refuses, nothing spawns, but Update has already restarted the
        // cooldown.
        if (SpawnManager.CanMakeNewSpawn())
        {
            // Send a message to everything in the ParentObject's subtree to make it spawn
            // so that I don't have to add a spawner script to ParentObject's children
            // every time I want to add more of them.
            if (ParentObject != null)
            {
                ParentObject.SendMessage("Spawn", SendMessageOptions.DontRequireReceiver);
            }

            // Play a visual effect where the spawner is spawning
            if (PtfxToSpawn)
            {
                GameObject newSparkle = Instantiate(PtfxToSpawn);

                if (PtfxSpawnPoint)
                {
                    newSparkle.transform.position = PtfxSpawnPoint.position;
                }
                else
                {
                    newSparkle.transform.position = this.transform.position;
                }
            }

            // Put the object where the spawner is
            GameObject newObject = Instantiate(ObjectToSpawn);
            newObject.transform.position = this.transform.position;

            // Objects without an Enemy component are placed and messaged but not counted toward
            // SpawnLimit.
            if (newObject.GetComponent<Enemy>())
            {
                Enemy enemy = newObject.GetComponent<Enemy>();

                // Directly set the enemy to this spawner position in order to stop them from falling to the ground.
                enemy.SetToPosition(this.transform.position);

                if (enemy.GetComponent<Egg>())
                {
                    enemy.SpawnedByBoss = true;
                    // Instant spawn when an egg hatches.
                    this.EnemySpawnsInstantly = true;
                }
                else
                {
                    // Else case: The enemy should find the ground on spawn.
                    enemy.FindGround();
                }

                if (!EnemySpawnsInstantly)
                {
                    enemy.SpawnerSpawn();
                }

                SpawnList.Add(enemy);
            }

            // Indicate to the object that it has been spawned.
            newObject.SendMessage("SetSpawned", true, SendMessageOptions.DontRequireReceiver);

            // Play Spawning sound
            if (PlaysSpawnSound)
            {
                SoundPlayer.PlaySoundDistance(SoundIdentifier.NPC_Warp_5, this.transform.position);
            }
        }
    }

    void Start()
    {
        var spawnManager = new GameObject("SpawnManager");
        SpawnManager = spawnManager.AddComponent<SpawnManager>();
        PlayerGameObject = GameObject.FindGameObjectWithTag("Player");
        // Needs an object tagged "Player" with a Character component when Start runs.
        SoundPlayer = PlayerGameObject.GetComponent<Character>().SoundPlayer;

        fStartTime = Time.time;
        SpawnList = new List<Enemy>();
    }


    void Update()
    {
        // Dead enemies are only pruned once the list is full. Spawning resumes the frame after
        // pruning brings it below 7.
        if (SpawnList.Count < SpawnLimit)
        {
            // Check to make sure there is actually an object assigned to spawn.
            if (ObjectToSpawn != null)
            {
                // Determine the distance between the player and the spawner.
                float horizontalDistance = Mathf.Abs(PlayerGameObject.transform.position.x - this.transform.position.x);
                // The player's y is raised 0.21 before comparing. The window is strictly under
                // Range horizontally and under 1.75 vertically.
                float verticalDistance = Mathf.Abs((PlayerGameObject.transform.position.y + 0.21f) - this.transform.position.y);

                // Check to see if the player is within the spawning range of this object.
                if (horizontalDistance < Range && verticalDistance < 1.75f)
                {
                    // Checks to see if the object has passed its initial delay.
                    if (!bPassedInitialDelay)
                    {
                        // fStartTime is set in Start, so InitialDelay is measured from Start, not
                        // from when the player enters range.
                        if (Time.time - fStartTime >= InitialDelay)
                        {
                            bPassedInitialDelay = true;
                        }
                    }
                    else
                    {
                        // Checks to see if the object has passed its cooldown time.
                        if (bWaitingForCooldown)
                        {
                            // The cooldown is measured from the last spawn and keeps running while
                            // the player is away. With CoolDown 3 and a 5 s absence, it spawns as
                            // soon as the player returns.
                            if (Time.time - fStartTime >= CoolDown)
                            {
                                bWaitingForCooldown = false;
                            }
                        }
                        else
                        {
                            // The first spawn comes on the in-range frame after InitialDelay has
                            // passed.
                            fStartTime = Time.time;
                            bWaitingForCooldown = true;

                            Spawn();
                        }
                    }
                }
            }
        }
        else
        {
            // Removes dead enemies through a copy, since the list cannot change during its own
            // foreach.
            List<Enemy> EnemySpawnListCopy = new List<Enemy>(SpawnList);
            foreach (Enemy enemy in EnemySpawnListCopy)
            {
                if (enemy.IsDead)
                {
                    SpawnList.Remove(enemy);
                }
            }
        }
    }
}
