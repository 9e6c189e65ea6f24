/*
 * Resume button that closes the top menu, hides the ad banner if hideAdsBanner is set, and
 * unpauses the game unless ignoreGamePause is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsBtnResume : MonoBehaviour {
	public bool ignoreGamePause;
	public bool hideAdsBanner = true;
	
	void Start() {
		Button btn = GetComponent<Button> ();
		btn.onClick.AddListener (() => resume ());
	}
	
	public void resume() {
		if (hideAdsBanner) {
			AdController.hideBanner ();
		}
		
		xsMenuManager.removeFirst ();
		
		xsGameController gc = xsGameController.GetController ();
		if (gc != null && !ignoreGamePause) {
			gc.setPause (false); // ungame pause
		}
	}
}
