/*
 * Checks the island fight: the player's entry closes the barrier and brings a wave of enemies,
 * enemies walk in, roam, chase, shoot and give up, and the end of the wave opens the island again.
 * Each test starts from the menu through Play and advances with Run and RunUntil. It reads each
 * enemy's private currentState by reflection and checks the type of the state object after the
 * frames run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class IslandTests : Play
{
    static EnemyStateManager[] Enemies => Object.FindObjectsOfType<EnemyStateManager>();

    static Projectile[] Shots => Object.FindObjectsOfType<Projectile>();

    /// <summary>
    /// The field is looked up by name, so renaming currentState breaks every state check at run
    /// time, not at compile time.
    /// </summary>
    static object State(EnemyStateManager enemy) => Private(enemy, "currentState");

    [Fact]
    public void PlayerEnteringClosesTheBarrierSpawnsTheWaveAndItsEndOpensIt()
    {
        Run("click Play");
        Zone zone = Find<Zone>("Zone");
        // An enemy standing at the island centre for a frame must not close the barrier; only the
        // player's visit below does.
        Object.Destroy(Spawn(zone.islandCenter.position).gameObject);
        Run("1");
        Assert.Null(GameObject.Find("Barrier(Clone)"));

        Player.position = new Vector3(0, 1, 20);
        Run("1");
        Material barrier = GameObject.Find("Barrier(Clone)").GetComponent<Renderer>().material;
        // Stepping off again does not halt the closing. Over 1 + 30 runs the progress is expected
        // at 31/60 × closingSpeed, about 0.52 for a speed of 1.
        Player.position = Vector3.zero;
        Run("30");
        Assert.Equal(31 / 60f * zone.closingSpeed, barrier.GetFloat("_Progress"), 3);
        Player.position = new Vector3(0, 1, 20);
        Run("1");
        Player.position = Vector3.zero;
        RunUntil(() => Enemies.Length == 1);
        Assert.Equal(1, barrier.GetFloat("_Progress"));
        Assert.Contains(Enemies[0].transform.position, zone.enemySpawnPoints.Select(p => p.position));
        // From the first spawn to a full wave of enemyCount is expected to take SpawnInterval,
        // compared after rounding to one decimal place.
        float firstAt = Time.time;
        RunUntil(() => Enemies.Length == zone.enemyCount);
        Assert.Equal(zone.SpawnInterval, Time.time - firstAt, 1);
        Assert.All(Enemies, e => Assert.Same(zone.islandCenter, e.pointToEnterIsland));

        // Damage 3 defeats a fresh enemy, which starts at 3 as PlayerTests checks. With all of
        // them down, the zone object goes, the barrier reopens to 0 and is removed, and the
        // island's fade block reads 1.
        foreach (EnemyStateManager enemy in Enemies)
        {
            enemy.health.Damage(3);
        }
        RunUntil(() => GameObject.Find("Zone") == null);
        Assert.Equal(0, barrier.GetFloat("_Progress"));
        Assert.Null(GameObject.Find("Barrier(Clone)"));
        var fade = new UnityEngine.MaterialPropertyBlock();
        GameObject.Find("Island").GetComponent<Renderer>().GetPropertyBlock(fade);
        Assert.Equal(1, fade.GetFloat("_Progress"));
    }

    [Fact]
    public void EnemyWalksToTheIslandCentreThenRoamsAPathAndBackToItsStart()
    {
        Run("click Play");
        // Spawned off the island, the enemy first walks to pointToEnterIsland. It must start
        // roaming within newPointThreshold of it, with one frame's move of agent.speed / 60
        // allowed as slack.
        EnemyStateManager enemy = Spawn(new Vector3(5, 1, 29));
        RunUntil(() => State(enemy) is EnemyRoamingState);
        Assert.InRange(Vector3.Distance(enemy.transform.position, enemy.pointToEnterIsland.position), 0, enemy.newPointThreshold + enemy.agent.speed / 60);

        Vector3[] points = enemy.pathList.SelectMany(p => p.points).Select(p => p.position).ToArray();
        var visited = new List<Vector3>();
        // Each frame adds the path points the enemy is near, but not a repeat of the last one, so
        // lingering near a point counts once.
        RunUntil(() =>
        {
            visited.AddRange(points.Where(p => Vector3.Distance(p, enemy.transform.position) < enemy.newPointThreshold && !p.Equals(visited.LastOrDefault())));
            return visited.Count == 5;
        });
        // The route is the path whose first point came first; the enemy must walk its points 0, 1
        // and 2 and then return to 0.
        path route = enemy.pathList.Single(p => p.points[0].position.Equals(visited[0]));
        Assert.Equal(new[] { 0, 1, 2, 0 }.Select(i => route.points[i].position), visited.Take(4));
    }

    [Fact]
    public void EnemyChasesAPlayerCloseByOrAheadInSightFromEitherState()
    {
        Run("click Play");
        bool Chases(float playerX, float playerZ, float enemyX, float enemyZ)
        {
            Player.position = new Vector3(playerX, 1, playerZ);
            EnemyStateManager enemy = Spawn(new Vector3(enemyX, 1, enemyZ));
            Object.Destroy(enemy.gameObject);
            return State(enemy) is EnemyFollowPlayerState;
        }
        // Spawned enemies face +z. At (0,3) the player is 3 away and is chased; at (0,8) he is 8
        // away and is not. Straight ahead at 10 away, at z 18, he is chased; at (7,9) he is about
        // 7.1 away but off to the side, and is not.
        Assert.False(Chases(-8, -2, -8, 1.5f));
        Assert.True(Chases(0, 0, 0, 3));
        Assert.False(Chases(0, 0, 0, 8));
        Assert.True(Chases(0, 18, 0, 8));
        Assert.False(Chases(7, 9, 0, 8));

        Player.position = Vector3.zero;
        EnemyStateManager roamer = Spawn(Find<Zone>("Zone").islandCenter.position);
        Assert.IsType<EnemyRoamingState>(State(roamer));
        Player.position = new Vector3(0, 1, 22);
        Run("1");
        Assert.IsType<EnemyFollowPlayerState>(State(roamer));
    }

    [Fact]
    public void ChasingEnemyShootsWithinRangeEachPeriodAndGivesUpFarAway()
    {
        Run("click Play");
        Player.position = new Vector3(0, 1, 12);
        EnemyStateManager enemy = Spawn(new Vector3(0, 1, 2));
        Run("1");
        Assert.Empty(Shots);
        RunUntil(() => Shots.Length > 0);
        Assert.InRange(enemy.agent.remainingDistance, 0, enemy.enemyShootDistanceThreshold);
        // Waiting for no shots in between keeps one projectile from being timed twice, so the gap
        // between two new shots is compared with shootPeriod.
        float firstAt = Time.time;
        RunUntil(() => Shots.Length == 0);
        RunUntil(() => Shots.Length > 0);
        Assert.Equal(enemy.shootPeriod, Time.time - firstAt, 1);

        Player.position = new Vector3(14, 1, -14);
        Run("1");
        Assert.IsType<EnemyEnterIslandState>(State(enemy));
        Assert.Equal(Vector3.Distance(enemy.transform.position, enemy.pointToEnterIsland.position), enemy.agent.remainingDistance, 3);
    }

    [Fact]
    public void ProjectileHurtsThePlayerOnContactOrVanishesAfterThreeSeconds()
    {
        Run("click Play");
        EnemyStateManager enemy = Spawn(new Vector3(0, 1, -7));
        RunUntil(() => Shots.Length > 0);
        Transform shot = Shots[0].transform;
        Assert.Equal(Vector3.forward, shot.forward);
        RunUntil(() => Shots.Length == 0);
        Assert.Equal(9, PlayerHealth.GetCurrentHealth());
        Assert.NotNull(GameObject.Find("Impact(Clone)"));
        Assert.NotNull(GameObject.Find("One shot audio"));

        // A projectile fired alone, turned to face +x with nothing in its way, must vanish 3
        // seconds later, to one decimal.
        Object.Destroy(enemy.gameObject);
        Object.Instantiate(enemy.projectile, new Vector3(10, 1, 10), Quaternion.Euler(0, 90, 0));
        float firedAt = Time.time;
        RunUntil(() => Shots.Length == 0);
        Assert.Equal(3, Time.time - firedAt, 1);
    }

    [Fact]
    public void DefeatedEnemyTurnsHappyStopsAndGivesAPoint()
    {
        Run("click Play");
        EnemyStateManager enemy = Spawn(new Vector3(0, 1, 3));
        Run("30 Mouse X=0.5");
        Assert.Equal(0, Vector3.Distance(-Camera.main.transform.forward, enemy.healthbar.transform.forward), 3);
        enemy.health.Damage(3);
        Vector3 stoppedAt = enemy.transform.position;
        // Health is read 30 frames after the kill, so a shot already in flight may still land. The
        // next 120 frames must then change neither the player's health nor the enemy's place.
        Run("30");
        float health = PlayerHealth.GetCurrentHealth();
        Run("120");
        Assert.Equal("Happy", enemy.anim.lastTrigger);
        Assert.Same(enemy.happyFaces[1], enemy.rend.materials.Single(m => m.name == "Face (Instance)").GetTexture("_Texture"));
        Assert.False(enemy.healthbar.activeSelf);
        Assert.Equal(stoppedAt, enemy.transform.position);
        Assert.Equal(health, PlayerHealth.GetCurrentHealth());
        Assert.Equal(1, Private(Player.GetComponent<PlayerUltimate>(), "ultPoints"));
    }
}
