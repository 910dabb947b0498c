/*
 * Moves its object along y by speed per second. Once it is at -maxY or below, it lifts it by
 * |minY|+maxY so that downward scrolling repeats.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParallaxScript : MonoBehaviour
{
    [SerializeField] private float speed = 1f;
    [SerializeField] private float maxY = 5f;
    [SerializeField] private float minY = -6f;

    void Update()
    {
        float move = speed * Time.deltaTime;
        transform.position = new Vector3(transform.position.x, transform.position.y + move, transform.position.z);

        // With the defaults the wrap point is y=-5 and the jump is 6+5=11, so an object at -5
        // lands at 6.
        if (transform.position.y <= -maxY)
        {
            transform.position = new Vector3(transform.position.x, 
                transform.position.y + (Mathf.Abs(minY) + maxY), transform.position.z);
        }
    }
}
