using UnityEngine;

public class SetpowerupsCost : MonoBehaviour {

	/*TransLevel Powerups*/
	public int[] NitroCost = new int[10]{50,75,100,125,150,175,200,225,250,275};
	/// <summary>
	/// Nitro lists ten prices; this and the lists below hold nine, so valid level indexes here run
	/// 0 to 8.
	/// </summary>
	public int[] InvisibeCost = new int[9]{100,150,200,250,300,350,400,450,500};
	
	/*Going Forward, Right, Left Powerups*/
	public int[] ShieldCost = new int[9]{150,225,300,375,425,500,575,625,700};
	public int[] MagnetCost = new int[9]{50,75,100,125,150,175,200,250,300};
	
	public int[] TwoxCost = new int[9]{150,225,300,375,425,500,575,625,700};
	
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
