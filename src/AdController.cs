using UnityEngine;
using UnityEngine.UI;
using StartApp;
using UnityEngine.SceneManagement;
/// <summary>
/// AdController
/// used for controling StartApp adds easily.
/// Call it when you want in any place in your game with AdController.showInterstitial()
/// </summary>
public class AdController : MonoBehaviour
{

	/// <summary>
	/// Tracks banner state so repeated show or hide calls do nothing. It is set even in the editor,
	/// where no banner exists.
	/// </summary>
	public static bool banner_showing;
	
	private void Start()
	{
		//configure and ads ready to show 
		if (!Application.isEditor)
		{
			StartAppWrapper.init();
			StartAppWrapper.loadAd();
		}
	}
	//called when you want to show ads  FULL SCREEN 
	public static void showInterstitial()
	{
		if (!Application.isEditor)
		{
			StartAppWrapper.showAd();
			// Loads the next ad right after showing one, so a later call has one ready.
			StartAppWrapper.loadAd();
		}
	}
	public static void showBanner()
	{
		if (banner_showing) {
			return;
		}
		banner_showing = true;

		if (!Application.isEditor)
		{
			StartAppWrapper.addBanner(StartAppWrapper.BannerType.AUTOMATIC, StartAppWrapper.BannerPosition.BOTTOM);
		}
	}
	public static void hideBanner()
	{
		if (!banner_showing) {
			return;
		}
		banner_showing = false;
		if (!Application.isEditor)
		{
			StartAppWrapper.removeBanner(StartAppWrapper.BannerPosition.BOTTOM);
		}
	}

	public static void showInterstitialAndExit()
	{
		// Quits only when onBackPressed returns false. In the editor nothing happens.
		if (!Application.isEditor && !StartAppWrapper.onBackPressed("ExitGame"))
		{
			Application.Quit();
		}
	}
}
