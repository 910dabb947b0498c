/*
 * Singleton player movement. Each frame it reads Horizontal and Vertical input, moves at
 * _movementSpeed and clamps the position to ±posClamp. Once isAlive is false, set here on hitting
 * an Obstacle or by PlayerBubbleScript, it puts NewGameManager into GameOver every frame, disables
 * its collider and stops moving. Trigger contacts switch the collider off or on around the shield.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private float _movementSpeed = 5f;
    [SerializeField] private Vector2 posClamp = new Vector2(3f, 3.5f);
    public bool isAlive = true;
    [SerializeField]
    Rigidbody _rbPlayerCollision;
    public Collider coll;


    public static PlayerController Instance { get; private set; }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        coll = GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isAlive)
        {
            if (NewGameManager.Instance != null)
            {
                NewGameManager.Instance.gameState = NewGameManager.GameState.GameOver;
            }
            if (coll != null)
            {
                coll.enabled = false;
            }

            return;
        }
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");

        Vector3 move = new Vector3(x, y, 0) * _movementSpeed * Time.deltaTime;
        Vector3 newPos = transform.position + move;


        // With the default posClamp the player stays within x -3..3 and y -3.5..3.5.
        newPos.x = Mathf.Clamp(newPos.x, -posClamp.x, posClamp.x);
        newPos.y = Mathf.Clamp(newPos.y, -posClamp.y, posClamp.y);

        transform.position = newPos;

    }

    #region NewCollisions and trigger
    void OnCollisionEnter(Collision c)
    {

        if (c.gameObject.tag == "Obstacle")
        {
            // The obstacle is destroyed at once. Clearing isAlive lets the next Update start game
            // over.
            Destroy(c.gameObject);
            isAlive = false;
            coll.enabled = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Shield")
        {
            // A Shield-tagged trigger spends shield through Shield.HandleShieldHit and disables
            // the collider, which also stops Obstacle collisions while it stays off. Any other
            // trigger turns the collider back on.
            Shield.Instance.HandleShieldHit();
            coll.enabled = false;
        }
        else
        {
            coll.enabled = true;
        }
    }
    #endregion
}
