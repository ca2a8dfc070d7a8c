/*
 * Keeps static per-session counters for rewarded videos, rewarded videos watched to disable ads,
 * interstitials and cross-promotion ads, and reports them to GameAnalytics. Callers raise a
 * counter with its Add method, read it through the matching property, and report its current value
 * with the matching Send method. Nothing here clears the counters except ResetAdsAnalytics, so a
 * session's totals should be sent before it is called. The purchase, cross-promotion press and
 * video-origin events report that something happened and do not use the counters.
 */
using UnityEngine;
using GameAnalyticsSDK;

public static class AdsAnalytics
{
	#region Total videos per session
	private static int totalVideosPerSession;
    /***
     * Se ha restrucurado para que solo se envíen Rewarded Vídeos y por ello por el momento es necesario que se separen los vídeos rewareded normales de los del disable ads //
     * ***/
    private static int disableAdsVideosPerSession;
	#endregion

	#region Total Interstitials per sesssion
	private static int totalInterstitialsPerSession;
    #endregion

    #region CrossPromotion
    private static int crossPromotionAdsPerSession;



    #endregion

    #region Functions
    /// <summary>
    /// Zeroes all four counters at once, including the cross-promotion one.
    /// </summary>
    public static void ResetAdsAnalytics()
    {
        totalVideosPerSession = 0;
        disableAdsVideosPerSession = 0;
        totalInterstitialsPerSession = 0;
        crossPromotionAdsPerSession = 0;
    }

	public static void Send_TotalVideosPerSession()
    {
        // The design event id is a colon-separated hierarchy and the counter is sent as the event
        // value, so a session with three videos reports 3 under this id.
        GameAnalytics.NewDesignEvent("SessionData:AdsPerSession:RewardedVideosSeen:Total", totalVideosPerSession);
    }

    public static void Send_DisableAdsVideosPerSession()
    {
        GameAnalytics.NewDesignEvent("SessionData:AdsPerSession:RewardedVideosSeen:DisableAds", disableAdsVideosPerSession);
    }

    public static void Send_TotalInterstitialsPerSession()
    {
        GameAnalytics.NewDesignEvent("SessionData:AdsPerSession:InterstitialsSeen:Total", totalInterstitialsPerSession);
    }

    public static void Send_CrossPromotionAdsPerSession()
    {
        // Cross-promotion ads are reported under the InterstitialsSeen branch, beside the
        // interstitial total.
        GameAnalytics.NewDesignEvent("SessionData:AdsPerSession:InterstitialsSeen:CrossPromotion", crossPromotionAdsPerSession);
    }


    public static void Send_PurchaseNoAdsInfo(string _receipt)
    {
        // Reports the purchase as a Google Play business event that passes the caller's receipt
        // along with fixed currency, amount, item and cart values.
        GameAnalytics.NewBusinessEventGooglePlay("EUR", 199, "DisableAds", "DisableAds", "Shop", _receipt, "YOUR_RECEIPT_SIGNATURE");
    }

    public static void Send_CrossPromotionPressedInfo()
    {
        GameAnalytics.NewDesignEvent("CustomEvt:CrossPromotionPressed");
    }

#endregion

    public static void Send_VideoRewardedOrigin(string origin)
    {
        // The origin is appended to the id, so "DisableAdsTemporaly" produces
        // "SessionData:RewardedVideo_DisableAdsTemporaly"; an empty origin leaves the id ending in
        // an underscore.
        GameAnalytics.NewDesignEvent("SessionData:RewardedVideo_" + origin);
    }

    #region Variables
    public static int TotalVideosPerSession { get { return totalVideosPerSession; } }
    public static void AddVideoPerSession()
    {
        totalVideosPerSession++;
    }

    public static int DisableAdsVideosPerSession { get { return disableAdsVideosPerSession; } }
    public static void AddDisableAdsVideoPerSession()
    {
        disableAdsVideosPerSession++;
    }


    public static int TotalInterstitialsPerSession { get { return totalInterstitialsPerSession; } }
    public static void AddInterstitialPerSession()
    {
        totalInterstitialsPerSession++;
    }

    public static int CrossPromotionAdsPerSession { get { return crossPromotionAdsPerSession; } }
    public static void AddCrossPromotionAdsPerSession()
    {
        crossPromotionAdsPerSession++;
    }
    #endregion
}
