/*
 * Cycles the views: hides the current one, shows the next, and wraps after the last.
 */
using UnityEngine;

public class CarCamera : MonoBehaviour
{
    public GameObject[] views;

    private int current = 0;

    public void ChangeCamera()
    {
        views[current].SetActive(false);
        current = (current + 1) % views.Length;
        views[current].SetActive(true);
    }
}
