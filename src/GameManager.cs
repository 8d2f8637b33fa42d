using UnityEngine;

public class GameManager : MonoBehaviour
{
    // Build index of the scene LoadingPage loads; the highway is 2.
    public static int theme = 2;

    /// <summary>
    /// The play panel's theme button.
    /// </summary>
    public void OnThemeSelected(int selectedTheme)
    {
        theme = selectedTheme;
        Application.LoadLevel("LoadingPage");
    }
}
