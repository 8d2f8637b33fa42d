/*
 * Publishes itself as the static Instance and cycles the patterns, hiding the current one and
 * showing the next, wrapping after the last.
 */
using UnityEngine;

public class PatternManager : MonoBehaviour
{
    public static PatternManager Instance;

    public GameObject[] patterns;

    private int current = 0;

    void Awake()
    {
        Instance = this;
    }

    public void SetToNextPattern()
    {
        patterns[current].SetActive(false);
        current = (current + 1) % patterns.Length;
        patterns[current].SetActive(true);
    }
}
