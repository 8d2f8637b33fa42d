/*
 * Runs the in-race pause and options screens and a four-step countdown played when the scene
 * starts. Start launches Counter, which shows each CountDownNew entry for one second in turn.
 * Start also hides the multiplayer map unless GameManager.theme is 100. While enabled, the
 * component listens to HR_GamePlayHandler's static OnPaused and OnResumed events, which show or
 * hide the pause panels, quiet the scene's audio and set Time.timeScale. The button methods pass
 * resume, restart and main-menu requests on to HR_GamePlayHandler.Instance.
 */
using UnityEngine;
using System.Collections;

public class HR_OptionsHandler : MonoBehaviour
{
    public GameObject pausedMenu;

    public GameObject pausedButtons;

    public GameObject optionsMenu;

    public GameObject MultiplayerMap;

    public GameObject[] CountDown;
    /// <summary>
    /// Countdown steps are shown in index order 0 to 3, and Counter and OffAll index all four
    /// directly, so the array needs at least four elements.
    /// </summary>
    public GameObject[] CountDownNew;
    public AudioClip CountClip;

    void Start()
    {

        StartCoroutine(Counter());
        Debug.Log(GameObject.Find("Mutilpayer_Map") + ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>");

        // Looks up the scene object named Mutilpayer_Map only when no reference was assigned in
        // the inspector.
        if (MultiplayerMap == null && GameObject.Find("Mutilpayer_Map"))
        {
            MultiplayerMap = GameObject.Find("Mutilpayer_Map");
        }

        // Theme 100 keeps the map visible; any other theme hides it, and a missing map is skipped.
        if (GameManager.theme != 100 && !(MultiplayerMap == null))
        {
            MultiplayerMap.SetActive(false);
        }

    }
    /// <summary>
    /// Each wait uses scaled time, so a pause that sets Time.timeScale to 0 holds the countdown on
    /// its current step.
    /// </summary>
    IEnumerator Counter()
    {
        CountDownNew[0].SetActive(true);
        
        yield return new WaitForSeconds(1f);
        OffAll();
       
        CountDownNew[1].SetActive(true);

        yield return new WaitForSeconds(1f);
        OffAll();
        
        CountDownNew[2].SetActive(true);

        yield return new WaitForSeconds(1f);
        OffAll();
        
        CountDownNew[3].SetActive(true);

        yield return new WaitForSeconds(1f);
        OffAll();
       
    }

    void OffAll()
    {
        CountDownNew[1].SetActive(false);
        CountDownNew[0].SetActive(false);
        CountDownNew[2].SetActive(false);
        CountDownNew[3].SetActive(false);
    }
    
    /// <summary>
    /// Subscribed here and removed in OnDisable, so the static events stop calling this component
    /// once it is disabled or destroyed.
    /// </summary>
    void OnEnable()
    {
        HR_GamePlayHandler.OnPaused += OnPaused;
        HR_GamePlayHandler.OnResumed += OnResumed;
    }

    public void ResumeGame()
    {
        HR_GamePlayHandler.Instance.Paused();
    }

    public void RestartGame()
    {
        HR_GamePlayHandler.Instance.RestartGame();
    }

    public void MainMenu()
    {
        HR_GamePlayHandler.Instance.MainMenu();
    }

    /// <summary>
    /// Swaps the options panel with the pause buttons and leaves the pause panel itself as it is.
    /// </summary>
    public void OptionsMenu(bool open)
    {
        if (open)
        {
            optionsMenu.SetActive(true);
            pausedButtons.SetActive(false);

        }
        else
        {
            optionsMenu.SetActive(false);
            pausedButtons.SetActive(true);
        }
    }

    void OnPaused()
    {
        pausedMenu.SetActive(true);
        pausedButtons.SetActive(true);

        AudioSource[] audios = FindObjectsOfType<AudioSource>();

        foreach (AudioSource audio in audios)
        {
            // Sources parented directly under the gameplay handler stay audible at volume 0.1, and
            // every other source is muted.
            if (audio.transform.parent != HR_GamePlayHandler.Instance.transform)
                audio.mute = true;
            else
                audio.volume = .1f;
        }

        // A zero time scale stops physics and scaled timers until OnResumed sets it back to 1.
        Time.timeScale = 0f;
    }

    public void OnResumed()
    {
        pausedMenu.SetActive(false);
        pausedButtons.SetActive(false);
        Time.timeScale = 1f;
        AudioSource[] audios = FindObjectsOfType<AudioSource>();

        foreach (AudioSource audio in audios)
        {
            // Handler-owned sources go back to a fixed 0.35, not to the volume they had before the
            // pause.
            if (audio.transform.parent != HR_GamePlayHandler.Instance.transform)
                audio.mute = false;
            else
                audio.volume = .35f;
        }
    }

    public void ChangeCamera()
    {
        // Does nothing when the scene has no CarCamera.
        if (FindObjectOfType<CarCamera>())
        {
            FindObjectOfType<CarCamera>().ChangeCamera();
        }
    }

    void OnDisable()
    {
        HR_GamePlayHandler.OnPaused -= OnPaused;
        HR_GamePlayHandler.OnResumed -= OnResumed;
    }

    public void ShowMoregames()
    {
        AdManager.instance.ShowMoreGames();
    }
}
