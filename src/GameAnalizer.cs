using UnityEngine;

public class GameAnalizer : ILoaderData {

    public static bool _InBackgroundBecauseOfAd;
    public static bool _ManuallyClosing;

    #region singleton

    public static GameAnalizer Instance { get; set; }


    /// <summary>
    /// The first instance survives scene loads and later duplicates are destroyed at once.
    /// </summary>
    void Awake() {
        if (Instance == null) {
            Instance = this as GameAnalizer;
            // The object becomes a root so DontDestroyOnLoad applies to it.
            transform.parent = null;
            DontDestroyOnLoad(gameObject);
        } else {
            DestroyImmediate(gameObject);
        }
    }

    #endregion

    #region initial Setup

    /// <summary>
    /// Each half of the share is reported after its step, so both steps together add up to the full
    /// share before FinishLoad.
    /// </summary>
    public override void LoadInitialData(float totalPercent) {

        GameLoader.UpdateStatus("Resetting analytics data");

        ResetMetricsClasses();

        GameLoader.UpdateStatus(totalPercent * 0.5f);

        InitializeLocalVariables();

        GameLoader.UpdateStatus(totalPercent * 0.5f);
        if (GameLoader.Instance) {
            GameLoader.FinishLoad(GameLoader.Instance.GameAnalizerLoadingPercent);
        }
    }

    /// <summary>
    /// This does the same reset without loader progress, for use outside GameLoader.
    /// </summary>
    public void LoadInitialData() {
        ResetMetricsClasses();
        InitializeLocalVariables();
    }

    void ResetMetricsClasses() {
        AdsAnalytics.ResetAdsAnalytics();
        GameProgressionAnalytics.ResetGameProgressionAnalytics();
        SkinAnalytics.ResetSkinAnalytics();
        EndSessionAnalytics.ResetEndSessionAnalytics();
    }

    /// <summary>
    /// Both flags start false, so the first background after load counts as a real session end.
    /// </summary>
    void InitializeLocalVariables() {
        _InBackgroundBecauseOfAd = false;
        _ManuallyClosing = false;
    }

    #endregion


    # region Updater

    void Update() {
        // Skin time builds up per frame only while IsSkinChanged is true. It is sent with the
        // end-of-session data.
        if (EndSessionAnalytics.IsSkinChanged()) {
            EndSessionAnalytics.UpdateEquippedSkinLength(Time.deltaTime);
        }
    }

    /// <summary>
    /// _ManuallyClosing ignores every pause. During an ad, going to background sends nothing and
    /// returning clears the ad flag. Otherwise background ends the session and returning starts a
    /// fresh one by resetting the counters.
    /// </summary>
    private void OnApplicationPause(bool isInBg) {
        //if the app isn't closing because of an ad being played
        if (!_ManuallyClosing) {
            //if app isn't in background because of an ad, mark end of session and pause all the variables
            if (!_InBackgroundBecauseOfAd) {
                if (isInBg) {
                    SendEndOfSessionInfo();
                } else {
                    // Resetting on return means counters sent at the last background are not
                    // counted again in the next session.
                    ResetMetricsClasses();
                }
            }
            //if it's in background just because of an ad, just return to normal operation,
            //but mark that we are no longer in that bug. The next time the app goes to background we will have to
            //"start a new session" 

            else if (!isInBg) {
                _InBackgroundBecauseOfAd = false;
            }
        }
    }
    #endregion

    #region Sending info

    /// <summary>
    /// This sends regardless of the ad and manual-closing flags.
    /// </summary>
    private void OnApplicationQuit() {
        SendEndOfSessionInfo();
    }

    //Call this before sending info from tutorial to main menu
    public static void SendEndOfSessionInfo() {
        // Order: ads, then progression, then end-of-session metrics.
        SendAdsAnalytics();
        SendGameProgressionAnalytics();
        SendEndSessionAnalytics();
    }


    #region ads
    static void SendAdsAnalytics() {
        Send_TotalVideosPerSession();
        Send_DisableAdsVideosPerSession();
        Send_TotalInterstitialsPerSession();
        Send_CrossPromotionAdsPerSession();
    }

    #region Send data

    public static void Send_TotalVideosPerSession() {
        AdsAnalytics.Send_TotalVideosPerSession();

    }

    public static void Send_DisableAdsVideosPerSession() {
        AdsAnalytics.Send_DisableAdsVideosPerSession();

    }

    public static void Send_TotalInterstitialsPerSession() {
        AdsAnalytics.Send_TotalInterstitialsPerSession();
    }

    public static void Send_CrossPromotionAdsPerSession() {
        AdsAnalytics.Send_CrossPromotionAdsPerSession();
    }

    public static void Send_PurchaseNoAdsInfo(string _receipt) {
        AdsAnalytics.Send_PurchaseNoAdsInfo(_receipt);
    }

    public static void Send_CrossPromotionPressedInfo() {
        AdsAnalytics.Send_CrossPromotionPressedInfo();
    }

    public static void Send_VideoRewardedOrigin(string origin) {
        AdsAnalytics.Send_VideoRewardedOrigin(origin);

    }

    #endregion

    #region Add to variable

    public static void AddVideoPerSession() {
        AdsAnalytics.AddVideoPerSession();
    }

    public static void AddDisableAdsVideoPerSession() {
        AdsAnalytics.AddDisableAdsVideoPerSession();
    }

    public static void AddInterstitialPerSession() {
        AdsAnalytics.AddInterstitialPerSession();
    }

    public static void AddCrossPromotionAdsPerSession() {
        AdsAnalytics.AddCrossPromotionAdsPerSession();
    }
    #endregion

    #endregion

    #region skins

    public static void Send_SkinUnlockedInfo(string skinID) {
        SkinAnalytics.Send_SkinUnlockedInfo(skinID);
    }

    public static void Send_SkinFirstEquippedInfo(string skinID) {
        SkinAnalytics.Send_SkinFirstEquippedInfo(skinID);
    }

    #endregion

    #region GameProgression

    static void SendGameProgressionAnalytics() {
        Send_TotalPlaysPerSession();
    }

    public static void Send_TotalPlaysPerSession() {
        GameProgressionAnalytics.Send_TotalPlaysPerSession();
    }

    public static void Send_LevelCompleteInfo(int _level) {
        GameProgressionAnalytics.Send_LevelCompleteInfo(_level);
    }


    /// <summary>
    /// Send Crash info
    /// </summary>
    /// <param name="_level">level</param>
    /// <param name="_blockName">ID of the block the player died</param>
    /// <param name="_time">Seconds played</param>
    public static void Send_CrashInfo(int _level, string _blockName, float _time) {
        GameProgressionAnalytics.Send_CrashInfo(_level,_blockName,_time);
    }

    public static void Send_FirstSessionPlayLength(int _level, float _time) {
        GameProgressionAnalytics.Send_FirstSessionPlayLength(_level, _time);
    }

    public static void Send_PlayLength(int _level, float _time) {
        GameProgressionAnalytics.Send_PlayLength(_level, _time);
    }
    // add plays per session

    public static void AddPlayPerSession() {
        GameProgressionAnalytics.AddPlayPerSession();
    }

    #endregion

    #region CTA

    /// <summary>
    /// Sends information on the conversion rate of certain CTAs
    /// </summary>
    /// <param name="ctaName">Name of the call to action, if it comes from an error or the UI, UR is for upgrade resources. </param>
    /// <param name="popupNumber">Set only if it comes from the pop up, for which level the UI popup appears</param>
    /// <param name="value">1 if appears, 2 if buy. </param>
    public static void Send_ConversionRate(string ctaName, int popupNumber, int value) {

        CTAAnalytics.Send_ConversionRate(ctaName, popupNumber, value);
    }

    #endregion

    #region End Session

    static void SendEndSessionAnalytics() {
        Send_SessionLength();
        Send_IsFreeGiftAvailable();
        Send_EquippedSkinLength();
    }

    public static void Send_SessionLength() {
        EndSessionAnalytics.Send_SessionLength();

    }
    public static void Send_IsFreeGiftAvailable() {
        EndSessionAnalytics.Send_IsFreeGiftAvailable();

    }
    public static void Send_EquippedSkinLength() {
        EndSessionAnalytics.Send_EquippedSkinLength();
    }

    public static void RestartEquippedSkinVariables() {
        EndSessionAnalytics.RestartEquippedSkinVariables();
    }

    #endregion




    #endregion
}
