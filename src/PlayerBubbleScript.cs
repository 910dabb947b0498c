/*
 * Tracks the player's air, which drains by airMult per second. The bubble's scale follows the fill
 * ratio between minScale and maxScale. After loseTimer seconds at zero air it marks the
 * PlayerController as dead.
 */
using UnityEngine;

public class PlayerBubbleScript : MonoBehaviour
{
    PlayerController pc;

    public float maxAir = 100f;
    public float currAir = 90f;
    public float airMult = 1f;

    public bool hasAir = true;

    public float refillAmount = 10f;
    public float depleteAmount = -10f;

    [SerializeField]
    Vector3 minScale = new Vector3(0f, 0f, 0f);
    [SerializeField]
    Vector3 maxScale = new Vector3(3f, 3f, 3f);

    float loseTimer = 3f;
    float airTimer = 0;


    // Start is called before the first frame update
    void Start()
    {
        pc = GetComponent<PlayerController>();
        // Air starts full here, overriding the currAir value set in the inspector.
        currAir = maxAir;
        changeScale();
    }

    // Update is called once per frame
    void Update()
    {
        // currAir is not clamped here, so it goes negative while empty.
        currAir -= Time.deltaTime * airMult;

        hasAir = currAir > 0;

        if (!hasAir)
        {
            airTimer += Time.deltaTime;
        }
        else
        {
            airTimer = 0;
        }

          // With loseTimer 3 the player dies after three seconds without air, and any refill
          // resets the count.
          if(airTimer >= loseTimer)pc.isAlive = false;

        // A ratio of 0.5 gives half of maxScale with the default zero minScale. Negative air gives
        // a ratio below 0, which Lerp clamps to minScale.
        Vector3 newScale = Vector3.Lerp(minScale, maxScale, currAir / maxAir);

        transform.localScale = newScale;

    }

    public void changeAir(float amount)
    {
        // The result is clamped to 0..maxAir, so a refill of 30 at 90 of 100 stops at 100.
        currAir = Mathf.Clamp(currAir + amount, 0, maxAir);
    }

    void changeScale()
    {
        Vector3 newScale = Vector3.Lerp(minScale, maxScale, currAir / maxAir);

        transform.localScale = newScale;
    }
}
