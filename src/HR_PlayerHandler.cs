/*
 * Keeps the player's run statistics and ends the run. Awake registers the static Obj, sets a 60
 * fps target and spawns a near-miss popup under the dashboard UI. If there is no dashboard, the
 * component turns itself off. Once the gameplay handler reports a started game, Update adds up
 * score, distance, high-speed and opposite-lane time, the Time Attack clock and Bomb-mode health.
 * FixedUpdate checks for near misses with side raycasts. Timeouts, an exhausted bomb and crashes
 * all end in OnGameOver, which hands off to the gameplay handler's OnGameOver coroutine; crashes
 * can first offer a revive.
 */
#pragma warning disable 0109
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(RCC_CarControllerV3))]
[RequireComponent(typeof(HR_ModApplier))]
public class HR_PlayerHandler : MonoBehaviour
{

    private RCC_CarControllerV3 carController;

    private bool gameOver;

    #region Properties

    /// <summary>
    /// Read from the gameplay handler on every access, so the player starts counting as soon as the
    /// handler flips the flag.
    /// </summary>
    private bool gameStarted
    {
        get
        {
            return HR_GamePlayHandler.Instance.gameStarted;
        }
    }

    private int minimumSpeedForGainScore
    {
        get
        {
            return HR_HighwayRacerProperties.Instance._minimumSpeedForGainScore;
        }
    }

    private int minimumSpeedForHighSpeed
    {
        get
        {
            return HR_HighwayRacerProperties.Instance._minimumSpeedForHighSpeed;
        }
    }

    /// <summary>
    /// Seconds left in Time Attack mode; Update counts it down and ends the run when it passes
    /// zero.
    /// </summary>
    internal float timeLeft = 100f;

    internal float score = 0f;

    /// <summary>
    /// Bomb-mode health, clamped to 0 to 100 in Update; reaching 0 explodes the car.
    /// </summary>
    internal float bombHealth = 100f;

    internal int combo = 0;

    internal int overTakeCount = 0;

    internal int maxCombo = 0;

    public AudioSource points;

    #endregion

    #region Cached Info
    internal float speed = 0f;

    internal float distance = 0f;

    internal float highSpeedCurrent = 0f;

    internal float highSpeedTotal = 0f;

    internal float opposideDirectionCurrent = 0f;

    internal float opposideDirectionTotal = 0f;

    /// <summary>
    /// Set in Awake to the starting position so the first distance step measures real movement
    /// rather than the distance from the origin.
    /// </summary>
    private Vector3 previousPosition = new Vector3();
    /// <summary>
    /// Name of the traffic car last hit by the left or right side ray; a non-null value means a car
    /// is alongside, and when the ray loses it the pass is scored.
    /// </summary>
    private string currentTrafficCarNameLeft;
    private string currentTrafficCarNameRight;
    private GameObject nearMissText;
    internal int nearMisses = 0;

    /// <summary>
    /// Seconds since the last near miss; once it reaches 2 the combo resets.
    /// </summary>
    private float comboTime = 0f;

    public static HR_PlayerHandler Obj;

    public static bool isMultiplayer;
    #endregion

    void Awake()
    {
        Obj = this;
        previousPosition = transform.position;
        Application.targetFrameRate = 60;

        if (!FindObjectOfType<RCC_UIDashboardDisplay>())
        {
            // Without a dashboard display the component is disabled, so Update and FixedUpdate
            // never run with carController and nearMissText unset.
            enabled = false;
            return;
        }

        carController = GetComponentInParent<RCC_CarControllerV3>();

        nearMissText = (GameObject)Instantiate(Resources.Load("HR_Near Miss", typeof(GameObject)), Vector3.zero, Quaternion.identity);
        nearMissText.transform.SetParent(FindObjectOfType<RCC_UIDashboardDisplay>().transform);
        // As the first sibling the popup is drawn before, and so behind, the rest of the dashboard
        // UI.
        nearMissText.transform.SetAsFirstSibling();
        nearMissText.SetActive(false);
    }
    internal bool bombTriggered = false;
    void Update()
    {
        // Unity ignores targetFrameRate while vSync is on, so turning vSync off every frame keeps
        // the 60 fps target from Awake in force.
        if (QualitySettings.vSyncCount != 0)
        {
            QualitySettings.vSyncCount = 0;
        }
        if (gameOver || !gameStarted)
            return;

        speed = carController.speed;

        // Distance is kept in world units divided by 1000.
        distance += Vector3.Distance(previousPosition, transform.position) / 1000;
        previousPosition = transform.position;

        if (speed >= minimumSpeedForGainScore)
        {
            // At speed 100 for one second this adds 100 × 0.05 = 5 points.
            score += (carController.speed * (Time.deltaTime * .05f));
        }

        if (speed >= minimumSpeedForHighSpeed)
        {
            highSpeedCurrent += Time.deltaTime;
            highSpeedTotal += Time.deltaTime;
        }
        else
        {
            // The current streak resets below the threshold, while the total keeps growing.
            highSpeedCurrent = 0f;
        }
        // The opposite-lane timer needs at least half the high-speed threshold, Two Way mode and a
        // position at x ≤ 0; failing any of these resets the current streak.
        if (speed >= minimumSpeedForHighSpeed / 2f)
        {
            if (transform.position.x <= 0f && HR_GamePlayHandler.Instance.mode == HR_GamePlayHandler.Mode.TwoWay)
            {
                opposideDirectionCurrent += Time.deltaTime;
                opposideDirectionTotal += Time.deltaTime;
            }
            else
            {
                opposideDirectionCurrent = 0f;
            }
        }
        else
        {
            opposideDirectionCurrent = 0f;
        }

        if (HR_GamePlayHandler.Instance.mode == HR_GamePlayHandler.Mode.TimeAttack)
        {
            timeLeft -= Time.deltaTime;

            // OnGameOver sets gameOver, so Update returns early from the next frame on and the
            // timeout fires only once.
            if (timeLeft < 0f)
            {
                timeLeft = 0f;
                OnGameOver(0f);
            }
        }

        comboTime += Time.deltaTime;

        if (HR_GamePlayHandler.Instance.mode == HR_GamePlayHandler.Mode.Bomb)
        {
            // The first frame above 80 only arms the bomb. After that, health rises 5 per second
            // above 80 and falls 10 per second at or below it; for example, from 100 it takes 10
            // seconds below 80 to reach 0.
            if (speed > 80)
            {
                if (!bombTriggered)
                    bombTriggered = true;
                else
                    bombHealth += Time.deltaTime * 5;
            }
            else
            {
                if (bombTriggered)
                    bombHealth -= Time.deltaTime * 10;
            }
            bombHealth = Mathf.Clamp(bombHealth, 0f, 100f);
            if (bombHealth <= 0)
            {
                GameObject explosion = Instantiate(HR_HighwayRacerProperties.Instance.explosionEffect, transform.position, transform.rotation);
                explosion.transform.SetParent(null);
                GetComponent<Rigidbody>().isKinematic = true;
                OnGameOver(2f);
            }
        }
        // Checked after comboTime grows, so two seconds without a near miss drop the combo to 0.
        if (comboTime >= 2f)
        {
            combo = 0;
        }

    }

    void FixedUpdate()
    {
        if (gameOver || !gameStarted)
            return;

        CheckNearMiss();
    }

    public void ShowOverTake()
    {
        overTakeCount += 10;
        FindObjectOfType<RCC_UIDashboardDisplay>().overTakeTxt.enabled = true;
        FindObjectOfType<RCC_UIDashboardDisplay>().overTakeTxt.text = "+10";
        RCC_CreateAudioSource.NewAudioSource(gameObject, HR_HighwayRacerProperties.Instance.nearMissAudioClip.name, 0f, 0, 1f, HR_HighwayRacerProperties.Instance.nearMissAudioClip, false, true, true);
        // Invoke uses scaled time, so the +10 text stays up while the game is paused.
        Invoke("OverTake", 0.5f);
    }

    void OverTake()
    {
        FindObjectOfType<RCC_UIDashboardDisplay>().overTakeTxt.enabled = false;
    }

    void CheckNearMiss()
    {
        Debug.DrawRay(carController.COM.position, -transform.right * 5f, Color.white);
        Debug.DrawRay(carController.COM.position, transform.right * 5f, Color.white);
        Debug.DrawRay(carController.COM.position, transform.forward * 20f, Color.white);

        RaycastHit hit;

        // Only solid colliders on the traffic layer within 5 units count; triggers are ignored.
        if (Physics.Raycast(carController.COM.position, -transform.right, out hit, 5f, HR_HighwayRacerProperties.Instance.trafficCarsLayer) && !hit.collider.isTrigger)
        {
            currentTrafficCarNameLeft = hit.transform.name;
        }
        else
        {
            // A near miss is the first physics step in which a remembered car is no longer hit,
            // provided speed is above the score threshold. A slower pass just clears the name.
            if (currentTrafficCarNameLeft != null && speed > HR_HighwayRacerProperties.Instance._minimumSpeedForGainScore)
            {
                ShowOverTake();
                print("over take right");
                nearMisses++;
                combo++;
                comboTime = 0f;

                if (maxCombo <= combo)
                {
                    maxCombo = combo;
                }

                RCC_CreateAudioSource.NewAudioSource(gameObject, HR_HighwayRacerProperties.Instance.nearMissAudioClip.name, 0f, 0, 1f, HR_HighwayRacerProperties.Instance.nearMissAudioClip, false, true, true);

                nearMissText.SetActive(true);
                nearMissText.GetComponent<HR_Viewport>().leftSide = true;
                nearMissText.GetComponentInChildren<Animator>().Play(0);
                // combo is raised before scoring, so the first near miss gives 100 × Clamp(1/1.5,
                // 1, 20) = 100. Combo 3 gives 200, and from combo 30 on it stays at 2000.
                score += 100 * Mathf.Clamp((combo / 1.5f), 1, 20);
                nearMissText.GetComponentInChildren<Text>().text = "+ " + (100 * Mathf.Clamp((combo / 1.5f), 1, 20)).ToString("F0");
                currentTrafficCarNameLeft = null;
                StoreManager.ADDCOINS(100);
                Debug.Log("Score:==" + score);
            }
            else
            {
                currentTrafficCarNameLeft = null;
            }
        }

        if (Physics.Raycast(carController.COM.position, transform.right, out hit, 5f, HR_HighwayRacerProperties.Instance.trafficCarsLayer) && !hit.collider.isTrigger)
        {
            currentTrafficCarNameRight = hit.transform.name;
        }
        else
        {
            if (currentTrafficCarNameRight != null && speed > HR_HighwayRacerProperties.Instance._minimumSpeedForGainScore)
            {
                // The right-side branch adds 1 to overTakeCount instead of calling ShowOverTake,
                // and grants no coins.
                overTakeCount++;
                print("over take left");
                nearMisses++;
                combo++;
                comboTime = 0f;

                if (maxCombo <= combo)
                {
                    maxCombo = combo;
                }

                RCC_CreateAudioSource.NewAudioSource(gameObject, HR_HighwayRacerProperties.Instance.nearMissAudioClip.name, 0f, 0, 1f, HR_HighwayRacerProperties.Instance.nearMissAudioClip, false, true, true);

                nearMissText.SetActive(true);
                nearMissText.GetComponent<HR_Viewport>().leftSide = false;
                nearMissText.GetComponentInChildren<Animator>().Play(0);
                score += 100 * Mathf.Clamp((combo / 1.5f), 1, 20);
                nearMissText.GetComponentInChildren<Text>().text = "+ " + (100 * Mathf.Clamp((combo / 1.5f), 1, 20)).ToString("F0");
                currentTrafficCarNameRight = null;
            }
            else
            {
                currentTrafficCarNameRight = null;
            }
        }

        if (Physics.Raycast(carController.COM.position, transform.forward, out hit, 40f, HR_HighwayRacerProperties.Instance.trafficCarsLayer) && !hit.collider.isTrigger)
        {
            // The forward ray reaches 40 units and only acts when high beams are on, messaging the
            // car ahead to change lanes.
            if (carController.highBeamHeadLightsOn)
                hit.transform.SendMessage("ChangeLines");
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (canShowReview)
        {
            // Any collision clears the combo, even one too weak or off the traffic layer to count
            // as a crash.
            combo = 0;
            Debug.Log(col.gameObject.name + ":===COl");
            // The layer test compares the single-layer bit with the whole mask, so it only passes
            // when trafficCarsLayer holds exactly that one layer.
            if (col.relativeVelocity.magnitude < HR_HighwayRacerProperties.Instance._minimumCollisionForGameOver || 1 << col.gameObject.layer != HR_HighwayRacerProperties.Instance.trafficCarsLayer.value)
                return;
            if (HR_GamePlayHandler.Instance.mode == HR_GamePlayHandler.Mode.Bomb)
            {
                // In Bomb mode a crash costs half the impact speed in health; an impact of 30
                // removes 15.
                bombHealth -= col.relativeVelocity.magnitude / 2;
            }
            else
            {
                GetComponent<Rigidbody>().isKinematic = true;
                // Theme 100 continues the game at once; other themes go to the revive flow.
                if (GameManager.theme == 100)
                {
                    HR_GamePlayHandler.Instance.ContinueTheGame();
                }
                else
                {
                    SHowRevivePage(0.0f);
                }
            }
        }
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Booster")
        {
            if (col.gameObject.GetComponent<BoosterHandler>())
                col.gameObject.GetComponent<BoosterHandler>().AddBoosterCount();
            HR_GamePlayHandler.BoosterCount += 1;
            // The static booster count is capped at 3.
            if (HR_GamePlayHandler.BoosterCount >= 3)
            {
                HR_GamePlayHandler.BoosterCount = 3;
            }
            Debug.Log(HR_GamePlayHandler.BoosterCount + ":===BoosterCount");
        }
    }

    int videoCount = 3;
    void SHowRevivePage(float delayTime = 0.0f)
    {
        // Decremented before the check: the first two crashes show the revive page (3→2, 2→1), and
        // the third (1→0) hides the revive canvas and ends the run.
        videoCount--;
        if (videoCount > 0)
        {
            HR_GamePlayHandler.Instance.StartCoroutine("ShowRevivePage", delayTime);
        }
        else
        {
            HR_GamePlayHandler.Instance.ReviveCanvas.enabled = false;
            HR_GamePlayHandler.Instance.player.GetComponent<HR_PlayerHandler>().OnGameOver(0.0f);
        }
    }
    public bool canShowReview = true;
    public void OnGameOver(float delayTime = 0.0f)
    {
        // The time scale goes back to 1 before the handler's OnGameOver coroutine is started by
        // name with the given delay.
        Time.timeScale = 1f;
        gameOver = true;
        HR_GamePlayHandler.Instance.StartCoroutine("OnGameOver", delayTime);
    }



}
