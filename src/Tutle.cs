using UnityEngine;

public class Tutle : EnemyBase
{
    [SerializeField]
    private float speed;

    public GameObject spikePrefab;
    public int spikeCount = 3;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    public override void Move()
    {
        //turtle go side!
        transform.Translate(Vector3.right * speed * Time.deltaTime);  
    }

}
