/*
 * Runs a touch button that spends one booster charge per press and ramps an input value. A press
 * with charges left sets pressing, decrements the shared HR_GamePlayHandler.BoosterCount, updates
 * the fill image and schedules a release three seconds later. FixedUpdate then moves input toward
 * 1 while pressing and toward 0 otherwise, at rates read from RCC_Settings.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI Controller - Button type used for TURBO/NOS button.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/UI/Mobile/Button")]
public class RCC_UIController_NOS : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler {

    /// <summary>
    /// Read from settings on every access, so a change to the settings takes effect on the next
    /// physics step.
    /// </summary>
    float sensitivity { get { return RCC_Settings.Instance.UIButtonSensitivity; } }       //  Sensitivity of buttons.
    float gravity { get { return RCC_Settings.Instance.UIButtonGravity; } }       //  Gravity of buttons.

    internal float input = 0f;
    public bool pressing = false;       //  Holding pressing.

	public UnityEngine.UI.Image BoosterImg;

	public void OnPointerDown (UnityEngine.EventSystems.PointerEventData eventData) {
		if (HR_GamePlayHandler.BoosterCount > 0) {
			pressing = true;
			updateBoosterImg ();

			// Cancelling first restarts the three-second window, so a new press extends the boost
			// instead of ending on the earlier timer.
			CancelInvoke ("StopBooster");
			Invoke ("StopBooster", 3.0f);
			Debug.Log ("booster press...");
		}
	}

	void StopBooster () {
		pressing = false;
	}

	void updateBoosterImg () {
		// This guard keeps the count from going below zero.
		if (HR_GamePlayHandler.BoosterCount > 0) {
			HR_GamePlayHandler.BoosterCount--;
		}

		if (BoosterImg != null) {
			if (HR_GamePlayHandler.BoosterCount == 0) {
				BoosterImg.fillAmount = 1f;
			} else if (HR_GamePlayHandler.BoosterCount == 1) {
				BoosterImg.fillAmount = 0.57f;
			} else if (HR_GamePlayHandler.BoosterCount == 2) {
				BoosterImg.fillAmount = 0.48f;
			}
		}
	}

    public void OnPointerUp (UnityEngine.EventSystems.PointerEventData eventData) {
    }

    void OnPress (bool isPressed) {

        if (isPressed)
            pressing = true;
        else
            pressing = false;

    }

    void FixedUpdate () {

		if (BoosterImg != null) {
			
			if (HR_GamePlayHandler.BoosterCount == 1) {
				BoosterImg.fillAmount = 0.57f;
			} else if (HR_GamePlayHandler.BoosterCount == 2) {
				BoosterImg.fillAmount = 0.48f;
			} else if (HR_GamePlayHandler.BoosterCount == 3) {
				BoosterImg.fillAmount = 0;
			}
		}


        // For example, with sensitivity 2 and a 0.02 fixed step, input gains 0.04 per step and
        // reaches 1 after 25 steps.
        if (pressing)
            input += Time.fixedDeltaTime * sensitivity;
        else
            input -= Time.fixedDeltaTime * gravity;

        if (input < 0f)
            input = 0f;

        if (input > 1f)
            input = 1f;

    }

    /// <summary>
    /// A re-enabled button starts released with zero input.
    /// </summary>
    void OnDisable () {
        input = 0f;
        pressing = false;
    }

}
