/*
 * Spawns random prefabs at random spots around this object while the game is playing and the score
 * has reached minScore. Update counts a random delay down, spawns when it runs out and draws a new
 * delay; each spawn is moved into this object's scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sets up the spawner for the TP spawns
/// </summary>
public class SpawnerScript : MonoBehaviour
{
    [SerializeField] private GameObject[] prefabs;

    /// <summary>
    /// The delay between spawns, in seconds, is drawn between x and y, so 0.3 to 2.5 by default.
    /// </summary>
    [SerializeField] private Vector2 timerRange = new Vector2(0.3f, 2.5f);
    /// <summary>
    /// These are half-extents of the spawn area; z is unused because spawns always sit at z 0.
    /// </summary>
    [SerializeField] private Vector3 spawnerSize = new Vector3(3f, 2.5f, 0f);
    private float spawnTimer;

    [SerializeField] private int minScore;


    void Start()
    {
        resetTimer();
    }



    private void Update()
    {
        // While not playing or below minScore, the timer pauses rather than resets.
        if (NewGameManager.Instance.gameState == NewGameManager.GameState.Playing && NewGameManager.Instance.score >= minScore)
        {
            spawnTimer -= Time.deltaTime;

            if (spawnTimer <= 0)
            {
                spawnPrefab();
                resetTimer();
            }
        }
           
    }

    private void spawnPrefab()
    {
        Vector3 randSpawnPos = getSpawnPos();
        // The int Range excludes its max, so the index always stays within prefabs.
        int randIndex = UnityEngine.Random.Range(0, prefabs.Length);
        SceneManager.MoveGameObjectToScene(Instantiate(prefabs[randIndex], randSpawnPos, Quaternion.identity), gameObject.scene);
    }

    private Vector3 getSpawnPos()
    {
        Vector3 spawnerPos = transform.position;

        // With the spawner at x 10 and an x half-extent of 3, spawns land between 7 and 13.
        float randX = spawnerPos.x + UnityEngine.Random.Range(-spawnerSize.x, spawnerSize.x);
        float randY = spawnerPos.y + UnityEngine.Random.Range(-spawnerSize.y, spawnerSize.y);

        Vector3 randSpawnPos = new Vector3(randX, randY, 0);
        return randSpawnPos;

    }

    private void resetTimer()
    {
        spawnTimer = UnityEngine.Random.Range(timerRange.x, timerRange.y);
    }
}
