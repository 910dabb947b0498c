/*
 * Serializable effect base. Its default Ping only logs, and subclasses can override it.
 */
using UnityEngine;

[System.Serializable]
public class Effect
{
    public virtual void Ping()
    {
        Debug.Log("An Effect!");
    }
}
