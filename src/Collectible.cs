/*
 * Base for pickups: when anything carrying PlayerEffects collides with it, the subclass's
 * PickUpEffect runs with that collision.
 */
using UnityEngine;

public abstract class Collectible : MonoBehaviour
{

    public abstract void PickUpEffect(Collision c);

    private void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.GetComponent<PlayerEffects>() != null)
        {
            PickUpEffect(c);
        }
    }
}
