/*
 * Enemy base that calls the subclass's Move once every frame.
 */
using UnityEngine;

//enemy 
public abstract class EnemyBase : MonoBehaviour
{
    public abstract void Move();

    private void Update()
    {
        Move();
    }
}
