/*
 * Stationary enemy that spawns one spike from spikePrefab below itself every spawnTimer seconds,
 * rotated 90 degrees on z, until it has spawned spikeCount spikes. Each spike is moved into the
 * urchin's own scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Urchin : EnemyBase
{
    public GameObject spikePrefab;
    public int spikeCount = 3;

    [SerializeField]
    private float spawnTimer;
    float spawnCD;
    int spawnedSpikeCount;

    void Start()
    {
        spawnCD = spawnTimer;
    }

    public override void Move()
    {
        spawnCD -= Time.deltaTime;

        if( spawnCD <= 0 && spawnedSpikeCount < spikeCount )
        {
            spawnPrefab();
            spawnCD = spawnTimer;
        }
    }

    void spawnPrefab()
    {
        Vector3 spPos = getSpawnPos();
        GameObject spikeSpawned = Instantiate(spikePrefab, spPos, Quaternion.identity);
        spikeSpawned.transform.rotation = Quaternion.Euler(0,0,90);

        // This places the spike in the urchin's scene rather than the active one, which differ
        // when scenes are loaded additively.
        SceneManager.MoveGameObjectToScene(spikeSpawned, gameObject.scene);
        spawnedSpikeCount++;
    }

    Vector3 getSpawnPos()
    {
        // spikeCount / 2 is integer division: with 3 spikes it is 1, so the x offsets are -1, 0
        // and 1, each 2 units below the urchin.
        float pos = spawnedSpikeCount - spikeCount / 2;
        Vector3 urchinPos = transform.position;
        return new Vector3(urchinPos.x + pos, urchinPos.y - 2f, urchinPos.z);
    }
}
