/*
 * Go creates the wolf list and starts two coroutines. One spawns 32 eggs at random X positions
 * between the two nodes, with shrinking gaps between spawns. The other polls every frame, dropping
 * dead wolves from the list, and enables FinishTrigger once spawning has finished and the list is
 * empty. Wolves enter the list only through AddWolf, so Go must run before AddWolf is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GhostWolfGenerator : MonoBehaviour {

    [SerializeField]
    private GameObject GhostWolfEggObj, FinishTrigger, NodeLeft, NodeRight;

    [SerializeField]
    private float SkinWidth;

    private Stage Stage{ get; set; }

	private List<GhostWolf> GhostWolfList { get; set;}


    private bool FinishedSpawning { get; set;}


    public void Go()
    {
        Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
		GhostWolfList = new List<GhostWolf>();
        
		StartCoroutine(RoutineGenerateWolves());
		StartCoroutine(RoutineCheckForAllWolvesDead());
    }

    private IEnumerator RoutineGenerateWolves()
    {
        int wolfCurrent = 0;
        int wolfLimit = 32;
        float durationMax = 1.8f;
        float durationMin = 0.3f;

        while(wolfCurrent < wolfLimit)
        {
            GenerateWolf();

            wolfCurrent++;
            float totalProgress = (float)wolfCurrent / wolfLimit;
            // Example: after the first wolf, progress is 1/32 and the delay is about 1.753 s;
            // after the 32nd, progress is 1 and the delay is 0.3 s.
            float duration = Mathf.Lerp(durationMax, durationMin, totalProgress);
            yield return new WaitForSeconds(duration);
        }

        StartCoroutine(RoutineFinalWait());
    }

    private IEnumerator RoutineFinalWait()
    {
        yield return new WaitForSeconds(0.8f);
        // Until this flag is set, the checker keeps looping even when the list is empty.
        FinishedSpawning = true;
    }

	public void AddWolf(GhostWolf wolf) {
		GhostWolfList.Add(wolf);
	}

    private void GenerateWolf()
    {
		// SkinWidth pulls both edges inward, so wolves never spawn closer than that distance to
		// either node.
		float wolfX = Random.Range(NodeLeft.transform.position.x + SkinWidth, NodeRight.transform.position.x - SkinWidth);

        GameObject ghostWolfEgg = Instantiate(GhostWolfEggObj);
		ghostWolfEgg.transform.position = new Vector2(wolfX, transform.position.y);
  
        WolfGardBomb wolfEgg = ghostWolfEgg.GetComponent<WolfGardBomb>();
        // The egg is given this generator, which links the spawned egg back to this object.
        wolfEgg.Initiate(Stage, null);
        wolfEgg.InitiateEgg(this);
    }

    private IEnumerator RoutineCheckForAllWolvesDead()
    {
		while(GhostWolfList.Count > 0 || FinishedSpawning == false) {
			// The loop iterates over a copy so that removing dead wolves does not change the list
			// while it is being enumerated.
			List<GhostWolf> ghostWolfListCopy = new List<GhostWolf>(GhostWolfList);

			foreach(GhostWolf wolf in ghostWolfListCopy) {
				if(wolf.IsDead) {
					GhostWolfList.Remove(wolf);
				}
			}

			yield return null;
		}

		FinishTrigger.SetActive(true);
    }
}
