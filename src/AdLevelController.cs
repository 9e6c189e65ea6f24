using UnityEngine;

public class AdLevelController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Each level starts with the banner hidden. Does nothing if it is already hidden.
		AdController.hideBanner ();
	}
}
