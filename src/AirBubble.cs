/*
 * Pickup that, on contact with the player, adds 30 air to the colliding object's
 * PlayerBubbleScript, adds 5 score when a NewGameManager exists, then destroys itself.
 */
using UnityEngine;

public class AirBubble : Collectible
{
    public override void PickUpEffect(Collision c)
    {

        if (c != null)
        {
            Debug.Log($"{name} has been picked up!");
            c.gameObject.GetComponent<PlayerBubbleScript>().changeAir(30);
            if (NewGameManager.Instance != null) NewGameManager.Instance.AddScore(5);
            Destroy(gameObject);
            return;
        }
        else
            Debug.LogWarning("COLLISION NOT FOUND!!");
    }
}
