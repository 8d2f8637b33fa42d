/*
 * Spawns ten clones of the coin-particle prefab at the Coin object's position and tweens each one
 * toward a point taken from the main camera, shrinking it to 0.3 scale.
 */
using UnityEngine;

public class ClaimCoins : MonoBehaviour {

	public GameObject CoinParticlesPrefab;
	public GameObject Coin;
	public Camera MainCamera;
	// Use this for initialization
	void Start () {
	
	}
	
	public void Claim ()
	{
		for(int i = 0;i<10;i++)
		{		 
			GameObject CoinClone = Instantiate(CoinParticlesPrefab);
			Vector3 Coinpos = Coin.transform.position;
			CoinClone.transform.position = Coinpos;
		
			Vector3 pos =MainCamera.WorldToScreenPoint(MainCamera.transform.position);
			Vector3 newpos = MainCamera.ScreenToWorldPoint(pos);
		    newpos.z = -30;
			
			// The delay of i*0.1f staggers the clones: clone 0 moves at once and clone 9 waits 0.9
			// s.
			iTween.MoveTo(CoinClone ,iTween.Hash("position" ,newpos ,"time" ,2.3f ,"easetype" ,iTween.EaseType.linear ,"delay" ,i*0.1f));
			iTween.ScaleTo (CoinClone , iTween.Hash("scale" ,Vector3.one*0.3f ,"time" ,2.3f ,"easetype" ,iTween.EaseType.linear ,"delay" ,i*0.1f));

			// Each clone is destroyed one second after it spawns, whatever its tween delay.
			Destroy(CoinClone ,1f);
		}
	}
	
	
}
