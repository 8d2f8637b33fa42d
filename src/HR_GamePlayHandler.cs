/*
 * Keeps one session's shared state. Awake publishes the object as the static Instance, and Start
 * begins a countdown that sets gameStarted after four seconds. Paused flips a private flag and
 * raises OnPaused or OnResumed to static subscribers. ShowRevivePage and OnGameOver wait their
 * delay, then show the revive canvas or activate the results panel and have its scoreboard display
 * results, while ContinueTheGame hides the canvas and makes the player's Rigidbody non-kinematic.
 * RestartGame and MainMenu set the static timeScale back to 1 before loading.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the highway scene: mode, countdown, pause, revive page, results and scene changes.
/// </summary>
public class HR_GamePlayHandler : MonoBehaviour
{
    public static HR_GamePlayHandler Instance;

    public enum Mode { OneWay, TwoWay, TimeAttack, Bomb }
    public Mode mode;

    public GameObject player;
    public Canvas ReviveCanvas;
    public GameObject resultsPanel;

    public bool gameStarted;

    /// <summary>
    /// Static, so the count is kept across scene loads.
    /// </summary>
    public static int BoosterCount;
    public static bool isvideos;

    public static event System.Action OnPaused, OnResumed;

    private bool paused;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(CountDown());
    }

    /// <summary>
    /// Scaled time, so a pause holds the four-second countdown.
    /// </summary>
    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(4f);
        gameStarted = true;
    }

    public void Paused()
    {
        // A toggle: two calls in a row raise OnPaused and then OnResumed.
        paused = !paused;

        if (paused)
        {
            if (OnPaused != null)
                OnPaused();
        }
        else
        {
            if (OnResumed != null)
                OnResumed();
        }
    }

    public void RestartGame()
    {
        Time.timeScale = 1f;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void MainMenu()
    {
        Time.timeScale = 1f;
        Application.LoadLevel("MenuPage");
    }

    public void ContinueTheGame()
    {
        ReviveCanvas.enabled = false;
        player.GetComponent<Rigidbody>().isKinematic = false;
    }

    // Both coroutines are started by name from HR_PlayerHandler.
    IEnumerator ShowRevivePage(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        ReviveCanvas.enabled = true;
    }

    IEnumerator OnGameOver(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        resultsPanel.SetActive(true);
        resultsPanel.GetComponentInChildren<HR_Scoreboard>().DisplayResults();
    }
}
