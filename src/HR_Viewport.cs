/*
 * Each frame after late updates, keeps this object on screen one world unit left or right of the
 * car, depending on leftSide.
 */
using UnityEngine;

public class HR_Viewport : MonoBehaviour {

	private Transform target;
	internal bool leftSide;

	void LateUpdate () {

		// Until a car exists, it searches each frame and skips positioning for that frame.
		if (!target) {

			if (FindObjectOfType<RCC_CarControllerV3> ())
				target = FindObjectOfType<RCC_CarControllerV3> ().transform;

			return;

		}

		transform.position = Camera.main.WorldToScreenPoint (leftSide ? new Vector3 (target.position.x - 1f, target.position.y, target.position.z) : new Vector3 (target.position.x + 1f, target.position.y, target.position.z));

	}

}
