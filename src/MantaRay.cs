/*
 * Enemy that swims sideways at speed and bobs on a sine wave around its spawn height. It heads
 * toward the far side from where it spawned and destroys itself past x = ±11.
 */
using UnityEngine;

public class MantaRay : EnemyBase
{
    [SerializeField]
    private float speed = 5f;
    [SerializeField]
    private float amplitude = 2f;
    [SerializeField]
    private float frequency = 1f;
    private bool movingRight = true;

    public int spikeCount = 3;
    public GameObject spikePrefab;

    Vector3 startPos;

    private void Start()
    {
        startPos = transform.position;
    }

    public override void Move()
    {
        // The vertical offset comes from global time, so every manta ray bobs in phase around the
        // height it started at.
        float newY = Mathf.Sin(Time.time * frequency) * amplitude;
        float newX = speed * Time.deltaTime * (movingRight ? 1 : -1);

        // The direction depends only on the spawn side and is reapplied every frame. Spawning at
        // x<0 moves right, with a 180 degree turn on y so it faces that way; spawning at x>=0
        // moves left.
        if (startPos.x < 0)
        {
            movingRight = true;
            transform.localEulerAngles = new Vector3(0f,180f,0f);
        }
            
        else if (startPos.x >= 0) 
        { 
            movingRight = false;
            transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }

        transform.position = new Vector3(transform.position.x + newX, startPos.y + newY, transform.position.z);

        // For example, a ray spawned at x=-11 moving right is removed once it reaches x=11.
        if (movingRight && transform.position.x >= 11)
        {
            Destroy(gameObject);
        }
        else if (!movingRight && transform.position.x <= -11)
        {
            Destroy(gameObject);
        }
    }
}
