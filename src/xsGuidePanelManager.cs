using UnityEngine;

public class xsGuidePanelManager : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
		// "Y" is what xsGuideDontShowAtStartup saves when the player chose not to see the guide.
		if ("Y".Equals(PlayerPrefs.GetString(xsGuideDontShowAtStartup.DONT_SHOW_GUIDE_AT_STARTUP))) {
			close();
		}
	}
	
	/// <summary>
	/// Destroys this panel's whole GameObject, including its children.
	/// </summary>
	public void close(){
		Destroy(gameObject);		
	}
}
