/*
 * Does nothing: Start and FixedUpdate are empty.
 */
using UnityEngine;
using UnityEngine.UI;
public class OverTakeRayCast : MonoBehaviour
{

    private void Start()
    {

    }
    void FixedUpdate()
    {
    }
}
