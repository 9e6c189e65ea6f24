/*
 * Saves the attached Toggle under DONT_SHOW_GUIDE_AT_STARTUP, "Y" when on; xsGuidePanelManager
 * then destroys the guide at startup.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsGuideDontShowAtStartup : MonoBehaviour {
	
	public static string DONT_SHOW_GUIDE_AT_STARTUP = "DONT_SHOW_GUIDE_AT_STARTUP";
	
	
	public void action(){
		Toggle toggle = GetComponent<Toggle>();
		if(toggle != null){
			PlayerPrefs.SetString(DONT_SHOW_GUIDE_AT_STARTUP, toggle.isOn ? "Y" : "N");			
		}
	}
}
