using UnityEngine;

public class MenuCityMoment : MonoBehaviour {
	public float speed = 3F;
  	Vector3 diff = new Vector3(0, 0, 3);
	// Use this for initialization
	void Start () {
	    diff.z = speed;
	}
	
	// Update is called once per frame
	void Update () {
        // Copied every frame so speed changes take effect while running.
        diff.z = speed;
        // Moves speed units per frame, not per second.
        transform.position -= diff;
        if(transform.position.z <-650){
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
	}
}
