using UnityEngine;

public class xsExitConfirmDialog : MonoBehaviour {
	
	public void ShareFacebook(){
	 // The link is escaped as data before being appended as the query value of the share page.
	 string url = "https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString(AdSharing.appStoreLink);
		Application.OpenURL(url);
	}
	
	public void ShareTwitter(){
		string url = "http://twitter.com/home?status=" + System.Uri.EscapeDataString(AdSharing.appStoreLink);
		Application.OpenURL(url);
	}
	
	public void exit(){
		AdController.showInterstitialAndExit();
	} 
	
	/// <summary>
	/// This closes the most recently shown menu, which is this dialog when it was opened via
	/// xsMenuManager.
	/// </summary>
	public void cancel(){
		xsMenuManager.removeFirst();
	}
}
