// Clears what the service stand-ins keep, when the world is reset between tests.
namespace UnityEngine
{
	static class Services
	{
		internal static void Reset()
		{
			GoogleMobileAds.Api.Ads.Reset();
			Purchasing.UnityPurchasing.Reset();
			GameAnalyticsSDK.GameAnalytics.Events.Clear();
			CloudOnce.Cloud.Reset();
			Assets.SimpleAndroidNotifications.NotificationManager.Reset();
			AndroidJavaClass.Calls.Clear();
			WWW.HostMap.Clear();
		}
	}
}
