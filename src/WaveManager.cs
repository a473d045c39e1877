/*
 * Runs zombie waves in a repeating cycle. PrepareNextWave spawns the wave's zombies through
 * ZombieSpawner and holds them idle, and Update counts up to waveTimeMax before calling
 * ActivateWave. ActivateWave releases them, spawns a few extra idle zombies and schedules the next
 * preparation after timeBetweenWaves. With the defaults, the first wave is prepared 2 s after
 * start and each later wave 20 s after the previous one.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour
{
    public ZombieSpawner zombieSpawner;

    public int zombiesPerWave = 10;
    public int extraIdleZombiesPerWave = 3;
    public float waveTimeMax = 15f; // Time before automatically activating wave
    public float timeBetweenWaves = 5f;

    public int currentWave = 0;
    public bool waveInProgress = false;

    /// <summary>
    /// Seconds spent preparing the current wave; PrepareNextWave resets it to zero.
    /// </summary>
    private float waveTimer = 0f;
    private bool wavePreparing = false;

    private List<GameObject> activeWaveZombies = new List<GameObject>();

    void Start()
    {
        Invoke(nameof(PrepareNextWave), 2f);
    }

    void Update()
    {
        if (wavePreparing)
        {
            waveTimer += Time.deltaTime;

            if (waveTimer >= waveTimeMax)
            {
                ActivateWave();
            }
        }
    }

    void PrepareNextWave()
    {
        currentWave++;
        waveInProgress = false;
        wavePreparing = true;
        waveTimer = 0f;

        // Each wave adds five zombies: with zombiesPerWave at 10, wave 1 spawns 10 and wave 3
        // spawns 10 + 2 × 5 = 20.
        int zombiesToSpawn = zombiesPerWave + (currentWave - 1) * 5;

        Debug.Log("Preparing Wave " + currentWave + " → Spawning " + zombiesToSpawn + " zombies.");

        // Only the references are cleared; zombies from earlier waves stay in the scene.
        activeWaveZombies.Clear();
        List<GameObject> spawnedZombies = zombieSpawner.SpawnZombies(zombiesToSpawn);

        activeWaveZombies.AddRange(spawnedZombies);

        // Immediately set spawned wave zombies to idle
        foreach (GameObject zombie in spawnedZombies)
        {
            if (zombie != null)
            {
                ZombieAI ai = zombie.GetComponent<ZombieAI>();
                if (ai != null)
                {
                    ai.SetIdle(true);
                }
            }
        }

        Debug.Log("Wave " + currentWave + " is PREPARING → Timer started.");
    }

    public void ActivateWave()
    {
        // ActivateWave is public, so this guard blocks a second activation while the wave is
        // already running.
        if (waveInProgress)
        {
            Debug.LogWarning("Wave already in progress!");
            return;
        }

        Debug.Log("Wave " + currentWave + " ACTIVATED!");

        waveInProgress = true;
        wavePreparing = false;

        foreach (GameObject zombie in activeWaveZombies)
        {
            if (zombie != null)
            {
                ZombieAI ai = zombie.GetComponent<ZombieAI>();
                if (ai != null)
                {
                    ai.SetIdle(false);
                    ai.StartWave();
                }
            }
        }

        // Spawn idle filler zombies (idle, optional)
        Debug.Log("Spawning " + extraIdleZombiesPerWave + " extra idle zombies.");
        // Filler zombies are not added to activeWaveZombies, so this manager never wakes them.
        List<GameObject> fillerZombies = zombieSpawner.SpawnZombies(extraIdleZombiesPerWave);

        // Immediately set filler zombies to idle
        foreach (GameObject filler in fillerZombies)
        {
            if (filler != null)
            {
                ZombieAI ai = filler.GetComponent<ZombieAI>();
                if (ai != null)
                {
                    ai.SetIdle(true);
                }
            }
        }

        // Wait for next wave preparation after activating this wave
        Invoke(nameof(PrepareNextWave), timeBetweenWaves);
    }
}
