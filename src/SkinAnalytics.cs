/*
 * Sends GameAnalytics design events when a skin is unlocked and when it is first equipped; the
 * skin id is the last segment of the event id.
 */
using UnityEngine;
using GameAnalyticsSDK;

public static class SkinAnalytics
{
    // Unlocked and equip tracking functions //
    #region Unlocked and equip tracking functions 

    public static void ResetSkinAnalytics()
    {
          
    }

    public static void Send_SkinUnlockedInfo(string skinID)
    {
        GameAnalytics.NewDesignEvent("SkinsData:Unlocked:" + skinID);
    }

    public static void Send_SkinFirstEquippedInfo(string skinID)
    {
        GameAnalytics.NewDesignEvent("SkinsData:FirstEquipped:" + skinID);
    }
    #endregion
}
