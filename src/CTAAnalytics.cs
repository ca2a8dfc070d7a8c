/*
 * Reports the result of a call-to-action popup as a GameAnalytics design event whose id includes
 * the popup name and number.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class CTAAnalytics
{
    // Conversion Rate // Creo que no hace falta nada más //
    #region Conversion Rate

    public static void ResetCTAAnalytics()
    {

    }

    public static void Send_ConversionRate(string ctaName, int popupNumber, int value)
    {
        // For ctaName "RateUs" and popupNumber 0 the id is
        // "SessionData:CTAs:RateUs:ConversionRate:0", and value is sent as the event value.
        string designString = string.Concat(new string[]
        {
            "SessionData:CTAs:",
            ctaName,
            ":ConversionRate:",
            popupNumber.ToString()
        });

        GameAnalytics.NewDesignEvent(designString, value);
    }

    #endregion
}
