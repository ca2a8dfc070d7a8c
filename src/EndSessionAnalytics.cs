/*
 * Sends end-of-session design events: the time since startup, whether the free roulette is
 * available, and how long the selected skin has been equipped. The skin time has two sources.
 * Until RestartEquippedSkinVariables is called, the time since startup is used. After that call,
 * only the time added through UpdateEquippedSkinLength counts.
 */
using UnityEngine;
using GameAnalyticsSDK;

public static class EndSessionAnalytics
{
    #region Skin
    private static float equippedSkinLength;
    private static bool isSkinChanged;
    #endregion
    #region Functions
    public static void ResetEndSessionAnalytics()
    {

    }


    public static void Send_SessionLength()
    {
        // Unity's Time.time is the number of seconds since the game started, so this reports the
        // running time rather than a measured interval.
        GameAnalytics.NewDesignEvent("EndSession:SessionLength", Time.time);
    }

    public static void Send_IsFreeGiftAvailable()
    {
        // The bool is sent as a number because design events carry a float value: 1 when
        // available, 0 otherwise.
        float ret = SessionData.FreeRouletteAvailable ? 1 : 0;
        GameAnalytics.NewDesignEvent("EndSession:IsFreeGiftAvailable", ret);
    }

    public static void Send_EquippedSkinLength()
    {
        CheckEquippedSkinChanges();
        GameAnalytics.NewDesignEvent("EndSession:SkinLength:" + SessionData.SelectedSkin, equippedSkinLength);
    }
    private static void CheckEquippedSkinChanges()
    {
        // If no skin change was recorded, the skin has been worn all along, so at 120 seconds of
        // play 120 is sent. After a change only the accumulated total is kept, so 30 seconds of
        // updates sends 30.
        equippedSkinLength = isSkinChanged ? equippedSkinLength : Time.time;
    }

    public static void RestartEquippedSkinVariables()
    {
        equippedSkinLength = 0;
        isSkinChanged = true;
    }
    public static void UpdateEquippedSkinLength(float deltaTime)
    {
        equippedSkinLength += deltaTime;
    }
    public static bool IsSkinChanged()
    {
        return isSkinChanged;
    }

    #endregion
}
