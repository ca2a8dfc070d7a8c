using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Runs every frame from the AdsManager flags to switch between the purchase panel and the no-ads
/// panel, and to show the temporary ad-free countdown.
/// </summary>
public class MenuDisableAdsManager : MonoBehaviour
{
    public static MenuDisableAdsManager Instance { get; set; }

    public GameObject panel;
    public GameObject panelNoAds;
    public Button DisableAdsButton;
    public Button DisableAdsTemporalyButton;
    public Button RestorePurchasesButton; // Legacy. Ahora solo estamos aprovechando que se invoca la función de control de anuncios //

    public GameObject AdsTemporalyDisabled;
    // Animación en el botón No Ads mientras los anuncios están deshabilitados temporalmente //
    [SerializeField]
    private TextMeshProUGUI adsTemporalyDisabledText;
    [SerializeField]
    private Button openNoAdsButton;
    [SerializeField]
    private Sprite noAdsSprite;
    [SerializeField]
    private Sprite noAdsCounterSprite;
    [SerializeField]
    private TextMeshProUGUI outsideAdsTemporalyDisabledText;

    private bool rewardedSeen;
    public bool RewardedSeen
    {
        get
        {
            return rewardedSeen;
        }
        set
        {
            rewardedSeen = value;
        }
    }




    private void Awake()
    {
        // The first instance to wake stays the singleton; later ones neither replace it nor get
        // destroyed.
        Instance = Instance == null ? this : Instance;
    }

    private void Start()
    {

    }


    /// <summary>
    /// Called every frame, so both steps must stay cheap; most SetActive calls are guarded by
    /// activeInHierarchy for that reason.
    /// </summary>
    private void Update()
    {
        CheckAdsStatus();
        SetNoAdsCountdown();
    }

    #region Rewarded Video logic
    public void RewardedVideoPressed()
    {
        // Reset before showing the ad, so a video closed without the reward callback still reads
        // as not seen.
        rewardedSeen = false;
        AdsManager.Instance.RewardedAd_Show(() => RewardedVideoSeen(), () => RewardedVideoClosed());
    }

    private void RewardedVideoSeen()
    {
        // Vídeos vistos por sesión //
        GameAnalizer.AddVideoPerSession();
        GameAnalizer.AddDisableAdsVideoPerSession();
        GameAnalizer.Send_VideoRewardedOrigin("DisableAdsTemporaly");

        AdsManager.DisableAdsTemporaly();


        // Set last; RewardedVideoClosed reads it to choose between the error popup and reopening
        // the panel.
        rewardedSeen = true;
    }

    private void RewardedVideoClosed()
    {
        if (!rewardedSeen)
        {
            PopupSystem.PopupManager.ShowTypePopup(PopupSystem.PopupManager.MessageType.ERROR, "VIDEO CLOSED BEFORE FINISHED.\nREWARD WILL NOT BE GRANTED.");
        }
        else
        {
            MenuUIManager.Instance.PanelOpening("DisableAds");
        }
    }
    #endregion


    private void SetNoAdsCountdown()
    {
        TimeSpan ts = (AdsManager.Instance.AdsReactivationDate - DateTime.Now);
        // Only minutes and seconds are shown, so hours are dropped: 1h 5m 30s left displays as
        // 05:30.
        adsTemporalyDisabledText.text = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");

        // The outside label stays empty unless the temporary ad-free period is active.
        outsideAdsTemporalyDisabledText.text = AdsManager.adsRemovedTemporaly ? ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00") : string.Empty;

        openNoAdsButton.GetComponent<Image>().sprite = AdsManager.adsRemovedTemporaly ? noAdsCounterSprite : noAdsSprite;
    }

    private void CheckAdsStatus()
    {
        // Permanent removal takes precedence over the temporary state and hides the whole purchase
        // panel.
        if (AdsManager.adsRemoved)
        {
            panelNoAds.SetActive(true);
            panel.SetActive(false);
        }
        else
        {
            // Aparece el botón de Desactivar Anuncios reactivado //
            if (!DisableAdsButton.gameObject.activeInHierarchy) DisableAdsButton.gameObject.SetActive(true);

            if (AdsManager.adsRemovedTemporaly)
            {
                // Desactivación de botón Disable Ads Temporaly en caso de estar activa anteriormente //
                if (DisableAdsTemporalyButton.gameObject.activeInHierarchy) DisableAdsTemporalyButton.gameObject.SetActive(false);

                // Activación del aviso de Ads Temporaly Disabled //
                if (!AdsTemporalyDisabled.activeInHierarchy) AdsTemporalyDisabled.SetActive(true);

                //Animación en el botón de No Ads//
                EnableAnimationNoAdsButton(1);
            }
            else
            {
                // Activación de botón Disable Ads Temporaly en caso de no estar activado anteriormente //
                if (!DisableAdsTemporalyButton.gameObject.activeInHierarchy) DisableAdsTemporalyButton.gameObject.SetActive(true);

                // Desactivación del aviso de Ads Temporaly Disabled //
                if (AdsTemporalyDisabled.activeInHierarchy) AdsTemporalyDisabled.SetActive(false);
            }
            panelNoAds.SetActive(false);
            panel.SetActive(true);
        }

        // Esto podría ponerse en un Awake, pero está aquí para tener todo junto //
        if (RestorePurchasesButton.gameObject.activeInHierarchy) RestorePurchasesButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// The Animator on openNoAdsButton must define an integer parameter named DisabledAds.
    /// </summary>
    public void EnableAnimationNoAdsButton(int value)
    {
        // Valores
        // 0 - Normal
        // 1 - Disabled Temporaly
        openNoAdsButton.gameObject.GetComponent<Animator>().SetInteger("DisabledAds", value);
    }
}
