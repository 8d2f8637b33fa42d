using UnityEngine;

public class UIHandler : MonoBehaviour
{
    public static UIHandler Instance;

    public GameObject[] panels;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows panel index and hides every other one.
    /// </summary>
    public void RequestToEnableObject(int index)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i])
                panels[i].SetActive(i == index);
        }
    }
}
