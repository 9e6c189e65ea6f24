// Stand-in for the StartApp ad SDK: an ad service is not rebuilt. Each call prints what it was asked
// (`ad: ...`); no ad is ever shown, so onBackPressed answers false.
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public enum BannerType { AUTOMATIC }

		public enum BannerPosition { BOTTOM, TOP }

		public static void init() => Engine.Print("ad: init");

		public static void loadAd() => Engine.Print("ad: load ad");

		public static void showAd() => Engine.Print("ad: show ad");

		public static void addBanner(BannerType type, BannerPosition position) => Engine.Print("ad: add banner " + type + " " + position);

		public static void removeBanner(BannerPosition position) => Engine.Print("ad: remove banner " + position);

		public static bool onBackPressed(string gameObjectName)
		{
			Engine.Print("ad: back pressed " + gameObjectName + ", no ad shown");
			return false;
		}
	}
}
