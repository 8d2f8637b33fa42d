/*
 * Runs a revive panel with a countdown. While its Canvas is enabled, a timer falls from 1 each
 * frame and drives a fill bar. When the timer reaches zero, the panel hides and ExitGame ends the
 * run. A successful rewarded video or the continue button resets the timer and resumes play
 * through HR_GamePlayHandler, while cancel ends the run at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HR_ReviveCanvasPage : MonoBehaviour
{
    public GameObject watchVideoToContinue, freeResumesAlways, continueToGame, Ohnoo;
    int videoCount = 2;
    float countTimer;
    public Image fillBar;
    public static HR_ReviveCanvasPage instance;
   
    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1.0f;
        countTimer = 1;
        instance = this;
    }

    bool isShowing;
    // Update is called once per frame
    void Update()
    {
        if (GetComponent<Canvas>().enabled)
        {
            // The step is per frame, not per second: from 1 it takes about 334 frames to reach
            // zero, roughly 5.6 seconds at 60 fps.
            countTimer -= 0.003f;

            fillBar.fillAmount = countTimer;
        }

        if (countTimer <= 0 && GetComponent<Canvas>().enabled)
        {
            // Disabling the canvas first makes both checks above false on later frames, so
            // ExitGame runs once per countdown.
            GetComponent<Canvas>().enabled = false;
            ExitGame();
        }
    }

    

    public void OnWatchVideoBtn()
    {
        Debug.Log("Watch Video");
        Debug.Log("---- MenuWatchVideo Click");
        videoCount--;
        AdManager.instance.ShowRewardVideoWithCallback((result) =>
        {
            if (result)
            {
                Time.timeScale = 1.0f;
                // The countdown resets only when the video reports success; otherwise the timer
                // keeps draining while the canvas stays enabled.
                countTimer = 1;
                HR_GamePlayHandler.Instance.ContinueTheGame();
            }
        });
    }
   

    public void OnCancelBtn()
    {
        Debug.Log("Cancel_Clicked");
        HR_GamePlayHandler.isvideos = true;
        Time.timeScale = 1.0f;
        HR_GamePlayHandler.Instance.ReviveCanvas.enabled = false;
        HR_GamePlayHandler.Instance.player.GetComponent<HR_PlayerHandler>().OnGameOver();
    }

    public void FreeResumesAlways()
    {
        Debug.Log("freeResumesAlways_Clicked");
    }

    public void OnContinue()
    {
        Debug.Log("Continue_Clicked");
        countTimer = 1;
        HR_GamePlayHandler.Instance.ContinueTheGame();
    }


    

public void onContinue()
    {
        Time.timeScale = 0;
    }
    public void ExitGame()
    {

        HR_GamePlayHandler.Instance.ReviveCanvas.enabled = false;
       
        HR_GamePlayHandler.Instance.player.GetComponent<HR_PlayerHandler>().OnGameOver();
        AdManager.instance.RunActions(AdManager.PageType.LF, 1, 0);
		
    }
}
