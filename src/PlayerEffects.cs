using UnityEngine;

public class PlayerEffects : MonoBehaviour
{
    /// <summary>
    /// Hidden in the inspector. Collectible uses this component only as a marker for the player.
    /// </summary>
    [HideInInspector]
    public Effect[] effects;

    [HideInInspector]
    public int maxEffects = 2;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
