using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts copies of the zombie prefab into the scene, spread over the spawn points in turn.
/// </summary>
public class ZombieSpawner : MonoBehaviour
{
    public GameObject zombiePrefab;
    public Transform[] spawnPoints;

    public List<GameObject> SpawnZombies(int count)
    {
        List<GameObject> spawned = new List<GameObject>();

        for (int i = 0; i < count; i++)
        {
            Transform spawnPoint = spawnPoints[i % spawnPoints.Length];
            spawned.Add(Instantiate(zombiePrefab, spawnPoint.position, spawnPoint.rotation));
        }

        Debug.Log("Spawned " + count + " zombies.");
        return spawned;
    }
}
