/*
 * Destroys its object once it falls to deathZone (default -6.5) or lower on y.
 */
using UnityEngine;

public class ObjectScript : MonoBehaviour
{
    [SerializeField] float deathZone = -6.5f;
    void Update()
    {
        if (transform.position.y <= deathZone)
        {
            Destroy(gameObject);
        }
    }

}
