/*
 * Deactivates this object at start unless the saved highest level is 7 or more.
 */
using UnityEngine;

public class XsLastMissionMsg : MonoBehaviour {
	// Use this for initialization
	void Start () {
		int high = Level.getHighLevel();
		
		if (high <= 0) {
			high = 1;
		}
		
		if (high <= 6) {
			gameObject.SetActive (false);
		}
	}
}
