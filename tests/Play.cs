using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as a player does, from the main menu, after what the engine would
// reset: no saved settings, time running, no quit.
public abstract class Play
{
    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Application.quitRequested = false;
        Program.Start();
    }

    protected static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;
    protected static Health PlayerHealth => Player.GetComponent<Health>();

    protected static void Run(params string[] commands)
    {
        Array.ForEach(commands, c => Program.Run(c));
    }

    protected static void RunUntil(Func<bool> done, string command = "1")
    {
        for (int i = 0; i < 1200 && !done(); i++)
        {
            Program.Run(command);
        }
        Assert.True(done());
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static object Private(object owner, string field)
    {
        return owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    // An enemy as the zone spawns it, given a frame to start.
    protected static EnemyStateManager Spawn(Vector3 position)
    {
        Zone zone = Find<Zone>("Zone");
        var enemy = UnityEngine.Object.Instantiate(zone.enemyPb, position, Quaternion.identity).GetComponent<EnemyStateManager>();
        enemy.pointToEnterIsland = zone.islandCenter;
        Run("1");
        return enemy;
    }
}
