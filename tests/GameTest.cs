using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine is static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a freshly built Game scene through the example's own commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest() => Program.Load("Game");

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    /// <summary>What the game logs while the commands run.</summary>
    protected static string Log(params string[] commands)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { Run(commands); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    protected static T Get<T>(string name) => Program.Find(name).GetComponent<T>();

    protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    protected static GameObject Zombie(float x, float z) =>
        UnityEngine.Object.Instantiate(Get<ZombieSpawner>("ZombieSpawner").zombiePrefab, new Vector3(x, 0f, z), Quaternion.identity);
}
