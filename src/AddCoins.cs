/*
 * On a Player trigger, adds 10 coins through StoreManager and tweens the object up while shrinking
 * it over 3 seconds, then resets it.
 */
using UnityEngine;

public class AddCoins : MonoBehaviour {
	private Vector3 initpos;
	// Use this for initialization
	void Start () {
		// Saved so the reset after collection can return the object here.
		initpos = gameObject.transform.localPosition;
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag=="Player"){
            StoreManager.ADDCOINS(10);
            iTween.MoveTo(gameObject,iTween.Hash("x",transform.localPosition.x + 5f,"y",transform.localPosition.y + 200f,"time",3,"islocal",true,"easetype",iTween.EaseType.easeInOutSine));
			iTween.ScaleTo(gameObject,iTween.Hash("x",0,"y",0,"time",3,"delay",0,"oncomplete","DestroyGameObject","oncompletetarget",gameObject,"islocal",true,"easetype",iTween.EaseType.easeInOutSine));
		}
	}
	
	/// <summary>
	/// Called by the scale tween's oncomplete; the object is kept and restored to full size.
	/// </summary>
	void DestroyGameObject(){
		iTween.Stop(gameObject);
		gameObject.transform.localPosition = initpos;
		gameObject.transform.localScale = new Vector3(1,1,1);
	}
}
