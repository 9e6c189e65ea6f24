using UnityEngine;

public class xsLevelSelection : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// show ads banner
		AdController.showBanner ();
	}
}
