/*
 * An arena trigger. When the player enters, it spawns a barrier sphere and animates it closed,
 * then spawns enemyCount enemies at random points, one interval apart. It counts living spawned
 * enemies through their death events. Once none are left to spawn or alive, it opens the barrier,
 * fades in the listed environment renderers, and destroys the sphere and itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Zone : MonoBehaviour
{
    public float closingSpeed;

    public float sphereScale;

    public float SpawnInterval;

    public GameObject sphere;

    public GameObject enemyPb;

    public Transform sphereSpawnPoint;

    public int enemyCount;
    public Transform[] enemySpawnPoints;

    public Transform islandCenter;

    public Renderer[] environmentToFade;

    GameObject _sphere;

    private int _spawnedEnemies;
    private int _enemiesToSpawn;

    private void Start()
    {
        _enemiesToSpawn = enemyCount;
    }

    private void Update()
    {
        print(_spawnedEnemies + " | " + _enemiesToSpawn);
        // With enemyCount 3, spawning leaves the counters at 3 and 0, and three deaths bring them
        // to 0 and 0.
        if (_spawnedEnemies == 0 && _enemiesToSpawn == 0 )
        {
            // The -1 marker stops this branch from starting OpenSphere again on later frames.
            _spawnedEnemies = -1;
            StartCoroutine(OpenSphere());
        }
    }


    private void OnTriggerEnter(Collider collider)
    {
        // Entering again while the barrier stands keeps it, so no second one is left behind.
        if (!collider.transform.CompareTag("Player") || _sphere != null) return;

        _sphere = Instantiate(sphere, sphereSpawnPoint.position, Quaternion.identity);
        _sphere.transform.localScale = new Vector3(sphereScale, sphereScale, sphereScale);
        StartCoroutine(CloseSphere());
    }

    IEnumerator CloseSphere()
    {
        float progress = 0f;

        while (progress < 1)
        {
            // MoveTowards never overshoots 1; with closingSpeed 0.5 the sphere takes about two
            // seconds to close.
            progress = Mathf.MoveTowards(progress, 1f, closingSpeed * Time.deltaTime);
            _sphere.GetComponent<Renderer>().material.SetFloat("_Progress", progress);
            yield return null;
        }

        StartCoroutine(SpawnEnemies());
    }

    IEnumerator OpenSphere()
    {
        float progress = 1f;
        while (progress > 0)
        {
            progress = Mathf.MoveTowards(progress, 0f, closingSpeed * Time.deltaTime);
            _sphere.GetComponent<Renderer>().material.SetFloat("_Progress", progress);

            for (int i = 0; i < environmentToFade.Length; i++)
            {
                // Reading the renderer's current block first keeps its other properties when the
                // block is set back.
                environmentToFade[i].GetPropertyBlock(environmentToFade[i].GetComponent<MaterialPropertyBlock>().propBlock);
                // The environment's progress runs opposite to the sphere's, rising from 0 to 1 as
                // the barrier opens.
                environmentToFade[i].GetComponent<MaterialPropertyBlock>().propBlock.SetFloat("_Progress", 1f - progress);
                environmentToFade[i].SetPropertyBlock(environmentToFade[i].GetComponent<MaterialPropertyBlock>().propBlock);
            }

            yield return null;
        }
        Destroy(_sphere);
        Destroy(gameObject);
    }

    IEnumerator SpawnEnemies()
    {
        while (_enemiesToSpawn > 0)
        {
            Vector3 spawnPoint = enemySpawnPoints[Random.Range(0, enemySpawnPoints.Length)].position;

            GameObject enemy = Instantiate(enemyPb, spawnPoint, Quaternion.identity);
            enemy.GetComponent<Health>().death.AddListener(() =>
            {
                _spawnedEnemies--;
            });
            // Each spawned enemy is given this zone's island centre as the target its island-entry
            // state walks toward.
            enemy.GetComponent<EnemyStateManager>().pointToEnterIsland = islandCenter;

            _spawnedEnemies++;
            _enemiesToSpawn--;

            yield return new WaitForSeconds(SpawnInterval);
        }
    }
}
