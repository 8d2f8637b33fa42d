/*
 * Runs the main menu screen. Awake writes default PlayerPrefs values for the control scheme and a
 * resume flag. Start then runs menu ad actions, keeps the screen awake, plays menu audio, animates
 * the title, and after a short delay starts an endless loop that shakes the exhaust and toggles
 * the nitro effects. The coin label is refreshed from StoreManager on enable and every frame.
 * Button presses arrive through OnClick, wait GlobalVariables.navigationTime, then dispatch by
 * button name to UIHandler or AdManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MenuPageHandler : MonoBehaviour
{
    #region EVENT_DELEGATES

    #endregion

    #region PUBLIC_VARIABLES
    public GameObject Tittle;
    public GameObject silencerR, silencerL;
    public GameObject NitroEffect_R, NitroEffect_L;
    public Text Total_Coins_TXT;

    #endregion

    #region SERIALIZE_VARIABLES
    [SerializeField] Image                GSignInOut;
    [SerializeField] Sprite[]            GOOGLE;
    bool isNitro = false;
    static Dictionary<string, int> ud;

    #endregion

    #region PRIVATE_VARIABLES
    static MenuPageHandler	_instance	= null;

    #endregion

    #region PROPERTIES_METHODS
    /// <summary>
    /// Returns the cached instance, or searches the scene with FindObjectOfType when none is
    /// cached; stays null if no MenuPageHandler exists. The setter replaces the cache directly.
    /// </summary>
    public static MenuPageHandler Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType(typeof(MenuPageHandler)) as MenuPageHandler;
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    #endregion

    #region DELAGATE_CALLBACKS

    #endregion

    #region INBUILT_CALLBACKS
    // Use this for initialization
    void	Awake()
    {
        // Both branches read ControlIndex back from PlayerPrefs, so a missing key ends up stored
        // and used as 0.
        if (PlayerPrefs.HasKey("IngameControl"))
        {
            GlobalVariables.ControlIndex = PlayerPrefs.GetInt("IngameControl");
        }
        else
        {
            PlayerPrefs.SetInt("IngameControl", 0);
            GlobalVariables.ControlIndex = PlayerPrefs.GetInt("IngameControl");
        }

        // Written only when absent, so an existing value is preserved.
        if (!(PlayerPrefs.HasKey("purchaseunlockfreeresumes")))
        {
            PlayerPrefs.SetInt("purchaseunlockfreeresumes", 0);
        }
    }

    void	Start()
    {
        AdManager.instance.RunActions(AdManager.PageType.Menu, 1, 0);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The flag is only set to 1 when the testing option is on and the key is missing; the next
        // block then moves it to 2 on that same launch, so later launches skip both blocks.
        if ((HR_HighwayRacerProperties.Instance._1MMoneyForTesting && !PlayerPrefs.HasKey(GlobalVariables.addCoinsFirstTime)))
        {
            PlayerPrefs.SetInt(GlobalVariables.addCoinsFirstTime, 1);
            Debug.Log("adcoins");
        }
        if (PlayerPrefs.GetInt(GlobalVariables.addCoinsFirstTime) == 1)
        {
            Debug.Log("first time coins");
            PlayerPrefs.SetInt(GlobalVariables.addCoinsFirstTime, 2);
        }
        HR_GamePlayHandler.isvideos = true;
        StartCoroutine("PlaySounds");
        // The Update call to CoinsStatus overwrites this text on the next frame without the "F0"
        // format.
        Total_Coins_TXT.text = StoreManager.GET_COINS().ToString("F0");
        Debug.Log("total coins have:::" + PlayerPrefs.GetInt("totalCoins"));
        // Scales the title from 20 on x and y down to its current local scale over 0.5 seconds.
        iTween.ScaleFrom(Tittle, iTween.Hash("x", 20, "y", 20, "time", 0.5, "easetype", iTween.EaseType.easeInBounce, "islocal", true));
        // The 0.6 second delay starts the shake just after the 0.5 second title animation ends.
        Invoke("vibrateSilencer", 0.6f);
    }

    /// <summary>
    /// Called from OnEnable and every Update, so coin changes made anywhere show up within one
    /// frame.
    /// </summary>
    void CoinsStatus()
    {
        Total_Coins_TXT.text = StoreManager.GET_COINS().ToString();
    }

    public void AddCoinsM(int amount)
    {
        Debug.Log("amount" + amount);
        StoreManager.ADDCOINS(amount);
        Total_Coins_TXT.text = StoreManager.GET_COINS().ToString();
    }

    void OnEnable()
    {
        CoinsStatus();
    }

    /// <summary>
    /// Guarded on gameplayClips being non-empty, then creates two audio sources on this object from
    /// mainMenuClips entries 1 and 2, with differing flag arguments.
    /// </summary>
    IEnumerator PlaySounds()
    {
        yield return new WaitForSeconds(0.0f);
        if (HR_HighwayRacerProperties.Instance.gameplayClips != null && HR_HighwayRacerProperties.Instance.gameplayClips.Length > 0)
        {
            RCC_CreateAudioSource.NewAudioSource(this.gameObject, "GamePlay Soundtrack", 0f, 0f, 0.35f, HR_HighwayRacerProperties.Instance.mainMenuClips[1], false, true, true);
        }

        yield return new WaitForSeconds(0.0f);
        if (HR_HighwayRacerProperties.Instance.gameplayClips != null && HR_HighwayRacerProperties.Instance.gameplayClips.Length > 0)
        {
            RCC_CreateAudioSource.NewAudioSource(this.gameObject, "GamePlay Soundtrack", 0f, 0f, 0.35f, HR_HighwayRacerProperties.Instance.mainMenuClips[2], true, true, false);
        }
    }
    /// <summary>
    /// Moves each silencer 0.02 up in local y and back every 0.05 seconds, looping with no end,
    /// then starts the nitro cycle.
    /// </summary>
    void vibrateSilencer()
    {
        iTween.MoveTo(silencerL, iTween.Hash("y", silencerL.transform.localPosition.y + 0.02f, "time", 0.05f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(silencerR, iTween.Hash("y", silencerR.transform.localPosition.y + 0.02f, "time", 0.05f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
        StartCoroutine(NitroEnable());
    }

    /// <summary>
    /// Flips isNitro on each call and restarts itself, so the cycle never ends while the object
    /// runs. First call: isNitro becomes true, the shake pauses, and after one second the effects
    /// turn on. Second call: isNitro becomes false, the shake resumes, clip 3 plays, and after one
    /// second the effects turn off.
    /// </summary>
    IEnumerator NitroEnable()
    {
        isNitro = !isNitro;
        if (!isNitro)
        {
            iTween.Resume(silencerL);
            iTween.Resume(silencerR);
            if (HR_HighwayRacerProperties.Instance.gameplayClips != null && HR_HighwayRacerProperties.Instance.gameplayClips.Length > 0)
            {
                RCC_CreateAudioSource.NewAudioSource(this.gameObject, "GamePlay Soundtrack", 0f, 0f, 0.35f, HR_HighwayRacerProperties.Instance.mainMenuClips[3], false, true, true);
            }
        }
        else
        {	
            iTween.Pause(silencerL);
            iTween.Pause(silencerR);
        }

        // The effects change only after this wait, so they trail the shake state by one second.
        yield return new WaitForSeconds(1.0f);
        NitroEffect_R.SetActive(isNitro);
        NitroEffect_L.SetActive(isNitro);
        StartCoroutine(NitroEnable());
    }

    void	Update()
    {
        CoinsStatus();
    }
    #endregion

    #region PUBLIC_METHODS
    /// <summary>
    /// Returns at once; the action runs after the navigation delay.
    /// </summary>
    public void		OnClick(string _click)
    {
        StartCoroutine(ieOnClick(_click));
    }

    IEnumerator	ieOnClick(string _click)
    {
        yield return new WaitForSeconds(GlobalVariables.navigationTime);
        OnClickComplete(_click);
    }

    /// <summary>
    /// Names with no matching case do nothing. Several cases only log. UIHandler receives indices
    /// 1, 2, 3 or 6.
    /// </summary>
    void	OnClickComplete(string _click)
    {
        switch(_click)
        {
        case "BTN_Subscribe":
            Debug.Log("BTN_Subscribe");
            break;
        case "BTN_SETTING":
            Debug.Log("BTN_SETTING");
            UIHandler.Instance.RequestToEnableObject(1);
            break;
        case "BTN_MOREGAMES":
            Debug.Log("BTN_MOREGAMES");
            AdManager.instance.ShowMoreGames();
            break;
        case "BTN_ACHIEVEMENT":
            Debug.Log("BTN_ACHIEVEMENT");
            AdManager.instance.ShowAchievements();
            break;
        case "BTN_LEADERBOARD":
            Debug.Log("BTN_LEADERBOARD");
            AdManager.instance.ShowLeaderBoards();
            break;
        case "BTN_Rate":
            Debug.Log("BTN_Rate");
            break;
        case "BTN_SIGN_IN":
            Debug.Log("BTN_SIGN_IN");
            break;
        case "BTN_PLAY":
            Debug.Log("BTN_PLAY");
            UIHandler.Instance.RequestToEnableObject(2);
            break;
        case "BTN_STORE":
            UIHandler.Instance.RequestToEnableObject(3);
            break;
        case "BTN_FB":
            Debug.Log("BTN_FB");
            break;
        case "BTN_Follow":
            Debug.Log("BTN_Follow");
            break;
        case "BTN_UnlockAutos":
            Debug.Log("BTN_UnlockAutos");
            UIHandler.Instance.RequestToEnableObject(6);
            break;
        }
    }

    /// <summary>
    /// Waits lTime seconds, then loads levelName with Application.LoadLevel.
    /// </summary>
    IEnumerator	RequestToLoadNextScene(float lTime, string levelName, string nextLevelLoad)
    {
        yield return new WaitForSeconds(lTime);
        Application.LoadLevel(levelName);
    }

    void OnButtonActiveEffect(string _btnName)
    {
        // Punches only when the object has no iTween component, so repeated presses don't stack
        // animations. The object is looked up by name twice.
        if(!GameObject.Find(_btnName).GetComponent<iTween>())
        {
            iTween.PunchScale(GameObject.Find(_btnName).gameObject, iTween.Hash("x",0.25,"y",0.25,"time",0.55f));
        }
    }

    /// <summary>
    /// Removes one iTween component if present, which lets OnButtonActiveEffect punch that object
    /// again.
    /// </summary>
    void OnRemoveiTween(GameObject _object)
    {
        if(_object.GetComponent<iTween>())
        {
            Destroy(_object.GetComponent<iTween>());
        }
    }

    public void		WatchVideo()
    {

    }
    #endregion
    #region PRIVATE_METHODS

    #endregion
}
