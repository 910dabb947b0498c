/*
 * Enemy that rises along its local up axis at speed units per second.
 */
using UnityEngine;

public class Jellyfish : EnemyBase
{
    [SerializeField]
    private float speed;

    public override void Move()
    {
        //jelly go up!
        transform.Translate(Vector3.up * speed * Time.deltaTime);
    }
}
