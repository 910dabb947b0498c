/*
 * Each late frame eases the camera toward a scaled-down copy of the target's position plus a fixed
 * offset.
 */
using UnityEngine;

public class CameraFollowScript : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private Vector3 offset = new Vector3(0, 0, -10);
    [SerializeField] private float speed = 5f;
    [SerializeField] private int denominator = 2;

    void LateUpdate()
    {
        if (target == null) return;


        // Dividing by denominator damps the follow: with 2, a target at x=4 pulls the camera
        // toward x=2 before the offset is added.
        Vector3 targetPos = target.position / denominator;
        Vector3 newPos = Vector3.Lerp(transform.position, targetPos + offset, speed * Time.deltaTime);
        transform.position = newPos;
    }
}
