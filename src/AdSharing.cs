/*
 * Opens a Facebook or Twitter share page in the browser, with the store link passed as a
 * URL-escaped query value.
 */
using UnityEngine;
using System;

public class AdSharing : MonoBehaviour
{
	
	public static string appStoreLink = "https://play.google.com/store/apps/details?id=com.example.game";
	
	public void ShareFacebook()
	{
		// Escaping stops the link's own "?" and "&" from splitting the outer query string.
		string url = "https://www.facebook.com/sharer/sharer.php?u="+Uri.EscapeDataString(appStoreLink);
		
		Application.OpenURL(url);
	}
	public void ShareTwitter()
	{
		string url = "http://twitter.com/home?status="+ Uri.EscapeDataString(appStoreLink);
		
		Application.OpenURL(url);
	}
	
}
