/*
 * Keeps two lists, one of spawners and one of spawned objects, which callers fill and empty
 * through the Add and Remove methods; null arguments are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour 
{
    public List<GameObject> ActiveSpawners;
    public List<GameObject> ActiveSpawns;

    public int SpawnHardLimit = 30;

    // Called by Spawner objects.
    public bool CanMakeNewSpawn()
    {
        // Always grants permission, without checking SpawnHardLimit or either list's count.
        return true;
    }

    // Called by spawn.
    public void MarkSpawnAsDead(GameObject thisObject)
    {

    }


    public void AddSpawner(GameObject thisObject)
    {
        if(thisObject != null)
        {
            // Duplicates are not checked, so adding an object twice stores it twice, and Remove
            // takes out only one copy.
            ActiveSpawners.Add(thisObject);
        }
    }


    public void RemoveSpawner(GameObject thisObject)
    {
        if(thisObject != null)
        {
            ActiveSpawners.Remove(thisObject);
        }
    }


    public void AddSpawn(GameObject thisObject)
    {
        if(thisObject != null)
        {
            ActiveSpawns.Add(thisObject);
        }
    }
    

    public void RemoveSpawn(GameObject thisObject)
    {
        if(thisObject != null)
        {
            ActiveSpawns.Remove(thisObject);
        }
    }
}
