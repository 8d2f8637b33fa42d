/*
 * Shows the end-of-run results and pays out coins. The coin total text is refreshed from
 * StoreManager on Start, on enable and every frame. DisplayResults opens the mask page once and
 * sets the title, rank and reward texts by theme and multiplayer flag. It then reads stats from an
 * HR_PlayerHandler, shows each stat with its money value (stat times multiplier, floored), and
 * credits the summed coins.
 */
using UnityEngine;
using UnityEngine.UI;
public class HR_Scoreboard : MonoBehaviour {



    [Header ("UI Texts On Scoreboard")]
    public Text totalScore;
    public Text subTotalMoney;
    public Text totalMoney;
    public Text nearmisscars;
    public Text totalDistance;
    public Text totalNearMiss;
    public Text totalOverspeed;
    public Text totalOppositeDirection;
    public Text totalDistanceMoney;
    public Text totalNearMissMoney;
    public Text totalOverspeedMoney;
    public Text totalOppositeDirectionMoney;
    public GameObject WellDone;
    public GameObject YouLoose;
    public GameObject MaskImg;
    public GameObject Tittle_Line;

    public Text Tittle1, Tittle2, Rank,RaceReward;   
    /// <summary>
    /// Set once the mask page has been opened. Nothing here resets it, so later DisplayResults
    /// calls skip opening it again.
    /// </summary>
    private  bool Startmasking;

    /// <summary>
    /// These multipliers are read from the properties singleton on every access, so changes there
    /// apply on the next DisplayResults call.
    /// </summary>
    public int totalDistanceMoneyMP
    {
        get
        {

            return HR_HighwayRacerProperties.Instance._totalDistanceMoneyMP;
        }
    }

    public int totalNearMissMoneyMP
    {
        get
        {
            return HR_HighwayRacerProperties.Instance._totalNearMissMoneyMP;
        }
    }

    public int totalOverspeedMoneyMP
    {
        get
        {
            return HR_HighwayRacerProperties.Instance._totalOverspeedMoneyMP;
        }
    }

    public int totalOppositeDirectionMP
    {
        get
        {
            return HR_HighwayRacerProperties.Instance._totalOppositeDirectionMP;
        }
    }

    void Start()
    {
        totalMoney.text = StoreManager.GET_COINS().ToString();
    }
	
    void CheckCoins()
    {
        totalMoney.text = StoreManager.GET_COINS().ToString();
    }

    void OnEnable()
    {
        CheckCoins();
    }
    /// <summary>
    /// Rewrites the coin text every frame, so it follows balance changes, including the coins
    /// DisplayResults adds.
    /// </summary>
    void Update()
    {
        CheckCoins();
    }

    public void DisplayResults()
    {
        Debug.Log(MaskImg + ">>>>>" + (MaskImg != null ? MaskImg.GetComponent<MaskPage>() : null) + "--------------------------------------------");
        if (MaskImg != null && MaskImg.GetComponent<MaskPage>() && !Startmasking)
        {
            MaskImg.GetComponent<MaskPage>().pageOpen();
            Startmasking = true;
            Debug.Log(MaskImg + ">>>>>" + MaskImg.GetComponent<MaskPage>() + ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>" + Startmasking);
        }

		// Theme 100 is the only branch that credits a race reward. Multiplayer shows first rank
		// and adds RewardAmount. Otherwise it shows second rank with a reward of zero.
		if (GameManager.theme == 100) {
			
			if (HR_PlayerHandler.isMultiplayer) {
				Tittle2.text = "Position";
                Tittle_Line.SetActive(true);
				Rank.text = "1 st Rank";
				RaceReward.text =StoreManager.RewardAmount.ToString();
				StoreManager.ADDCOINS (StoreManager.RewardAmount);
				

			} else {
				Tittle2.text = "Position";
                Tittle_Line.SetActive(true);

                Rank.text = "2 nd Rank";
				RaceReward.text = "0";
				

			}	

		} else {
			// Integer Random.Range excludes its maximum, so the value is 300 to 499. It is only
			// displayed and is not credited here.
			RaceReward.text = UnityEngine.Random.Range(300, 500) + string.Empty;
				Rank.text = string.Empty;
				Tittle1.text = string.Empty;
				Tittle_Line.SetActive(true);
				Tittle2.text ="Game Over";
		}
			

        // Stats come from the first HR_PlayerHandler found in the scene.
        HR_PlayerHandler handler = FindObjectOfType<HR_PlayerHandler>();

        totalScore.text = Mathf.Floor(handler.score).ToString("F0");

        totalDistance.text = handler.distance.ToString("F2");

        totalNearMiss.text = handler.nearMisses.ToString("F0");

        totalOverspeed.text = handler.highSpeedTotal.ToString("F1");

        totalOppositeDirection.text = handler.opposideDirectionTotal.ToString("F1");


		nearmisscars.text = handler.nearMisses.ToString("F0");


        // For example, a distance of 12.5 with a multiplier of 10 gives 125.
        totalDistanceMoney.text = Mathf.Floor(handler.distance * totalDistanceMoneyMP).ToString("F0");

        totalNearMissMoney.text = Mathf.Floor(handler.nearMisses * totalNearMissMoneyMP).ToString("F0");

        totalOverspeedMoney.text = Mathf.Floor(handler.highSpeedTotal * totalOverspeedMoneyMP).ToString("F0");

        totalOppositeDirectionMoney.text = Mathf.Floor(handler.opposideDirectionTotal  * totalOppositeDirectionMP).ToString("F0");
        // This is set before the payout below; the next Update shows the new balance.
        totalMoney.text = StoreManager.GET_COINS().ToString();
        Debug.Log(StoreManager.GET_COINS()+">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");

        // Adds distance, near-miss and overspeed coins to the coin total (StoreManager). Every
        // call adds again.
        StoreManager.ADDCOINS(Mathf.FloorToInt(Mathf.Floor(handler.distance * totalDistanceMoneyMP) + (handler.nearMisses * totalNearMissMoneyMP) + Mathf.Floor(handler.highSpeedTotal * totalOverspeedMoneyMP)));

    }
	
}
