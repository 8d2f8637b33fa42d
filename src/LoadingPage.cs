/*
 * Waits two seconds after start, then asynchronously loads the scene named by GameManager.theme,
 * unless GlobalVariables.sSceneToBeLoaded is empty.
 */
using System.Collections;
using UnityEngine;

using UnityEngine.SceneManagement;

public class LoadingPage : MonoBehaviour
{
    private AsyncOperation _async;

    void Start()
    {
        // Invoke finds the method by its string name, so renaming the method stops the load.
        Invoke("RequestToLoadNextScene", 2);
    }

    void RequestToLoadNextScene()
    {
        StartCoroutine(ieRequestToLoadNextScene());
    }

    IEnumerator ieRequestToLoadNextScene()
    {
        if (GlobalVariables.sSceneToBeLoaded == string.Empty)
            yield break;
        _async = SceneManager.LoadSceneAsync(GameManager.theme);
        yield return _async;
    }

    void Update()
    {
    }
}
