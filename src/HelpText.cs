/*
 * Shows the help texts only when no ShowHelp preference is stored. Start hides them and schedules
 * ShowHelp after 3 seconds, which reveals and pulses them; StopHelp runs 6 seconds later, halts
 * the tweens and deactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;
public class HelpText : MonoBehaviour {
    public Text[] HelpTxt;
	void Start () 
	{
        for (int i = 0; i < HelpTxt.Length; i++)
        {
            HelpTxt[i].gameObject.SetActive(false);
            // The key is set on the first pass, so ShowHelp is scheduled once; with an empty array
            // nothing is scheduled.
            if (!PlayerPrefs.HasKey("ShowHelp"))
            {
                PlayerPrefs.SetString("ShowHelp","true");
                Invoke("ShowHelp", 3.0f);
            }
        }
	}
    void ShowHelp() 
    {
        for (int i = 0; i < HelpTxt.Length; i++)
        {
            HelpTxt[i].gameObject.SetActive(true);
            iTween.ScaleFrom(HelpTxt[i].gameObject, iTween.Hash("x", 1.2, "y", 1.05, "time", 0.5, "looptype", iTween.LoopType.pingPong,"easetype", iTween.EaseType.easeInSine, "islocal", true));
        }
        Invoke("StopHelp", 6.0f);
    }

    void StopHelp()
    {
        for (int i = 0; i < HelpTxt.Length; i++)
        {
            iTween.Stop(HelpTxt[i].gameObject);
        }
        this.gameObject.SetActive(false);
    }
}
