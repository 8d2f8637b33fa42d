using UnityEngine;

public class BoosterHandler : MonoBehaviour
{
    /// <summary>
    /// The player's handler counts the booster; the pickup is taken off the road.
    /// </summary>
    public void AddBoosterCount()
    {
        gameObject.SetActive(false);
    }
}
