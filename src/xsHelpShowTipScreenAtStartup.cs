/*
 * Uses the same key with the opposite meaning: the toggle is on when the guide should show. Start
 * treats a missing value as "N", and OnDestroy writes the inverse back.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsHelpShowTipScreenAtStartup : MonoBehaviour {
	
	private Toggle toggle;
	
	// Use this for initialization
	void Start () {
		toggle = GetComponent<Toggle>();
		if(toggle != null){
			string saved = PlayerPrefs.GetString(xsGuideDontShowAtStartup.DONT_SHOW_GUIDE_AT_STARTUP);
			if(string.IsNullOrEmpty(saved)){
				saved = "N";
			}
			
			toggle.isOn = "N".Equals(saved);
			
		}
	}
	
	public void OnDestroy (){
		if(toggle != null){
			PlayerPrefs.SetString(xsGuideDontShowAtStartup.DONT_SHOW_GUIDE_AT_STARTUP, toggle.isOn ? "N" : "Y");			
		}
	}
}
