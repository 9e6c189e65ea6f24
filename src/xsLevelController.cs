using UnityEngine;

public class xsLevelController : MonoBehaviour {
	
	/// <summary>
	/// Shared flag used by level buttons to block overlapping scene loads.
	/// </summary>
	bool levelLoading = false;
	// Use this for initialization
	void Start () {
		// never sleep!
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// The saved drag spacing is loaded at start, so the options compare new values with it.
		xsIni.init ();
		
		stopLoading ();
	}
	
	// STATUS
	public void startLoading() {
		levelLoading = true;
	}
	
	public void stopLoading() {
		levelLoading = false;
	}
	
	public bool isLoading() {
		return levelLoading;
	}
}
