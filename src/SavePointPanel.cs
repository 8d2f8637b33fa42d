/*
 * Counts down a save-point prompt by draining a fill bar each frame and exits when it empties;
 * ContinueGame instead reloads the current scene once a rewarded video reports success.
 */
using UnityEngine;
using UnityEngine.UI;

public class SavePointPanel : MonoBehaviour {
	
	private float countTimer;
	public Image fillBar;
	private bool isShowing;

	// Use this for initialization
	void Start () {
		countTimer = 1.0f;
		isShowing = true;
	}
	
	// Update is called once per frame
	void Update () {
		//count timer 
		if(isShowing) {
			// Fixed step per frame, so from 1.0 the bar empties after 334 frames, regardless of
			// frame time.
			countTimer -= 0.003f;
			fillBar.fillAmount = countTimer;
			
		}
		
		// Clearing isShowing first makes ExitGame run only once.
		if((countTimer <=0) && isShowing) {
			isShowing = false;
			ExitGame();
		}
	}
	
	public void ContinueGame() {
		
		Debug.Log("---- MenuWatchVideo Click");
		
		AdManager.instance.ShowRewardVideoWithCallback(delegate(bool result)
		                                               {
			if (result)
			{
				//reward here!
				Time.timeScale = 1;
				Application.LoadLevel(Application.loadedLevel);
				this.gameObject.SetActive(false);
			}
			
		});
	}
	
	void TestContinueGame() {
		this.gameObject.SetActive(false);
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevelName);
		print("+++continue game ");
	}
	
	public void ExitGame() {
		this.gameObject.SetActive(false);
		Invoke("CallExit", 0.3f);
		
	}
	
	void CallExit() {
	}
}
