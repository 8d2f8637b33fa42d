/*
 * Shows its object and scales it up from zero x and y over 0.5 s.
 */
using UnityEngine;

public class MaskPage : MonoBehaviour
{
    public void pageOpen()
    {
        gameObject.SetActive(true);
        iTween.ScaleFrom(gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.5, "islocal", true));
    }
}
