using UnityEngine;

public class NoNoAir : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Objects that fall below -6.5 on y are off screen, so they get destroyed instead of
        // piling up.
        if(transform.position.y < -6.5f)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject otherObject = collision.gameObject;

        if (otherObject.GetComponent<PlayerBubbleScript>() != null)
        {
            // A hit adds 30 air, and changeAir clamps the total to maxAir.
            collision.gameObject.GetComponent<PlayerBubbleScript>().changeAir(30f);
            Debug.Log("bubbled");
            Destroy(gameObject);
        }
    }

}
