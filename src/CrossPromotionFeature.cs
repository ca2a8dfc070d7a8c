/*
 * Shows a full-screen cross-promotion panel on launch once a launch count stored in PlayerPrefs
 * reaches a threshold. Awake keeps one persistent instance. Start hides the UI and uses the
 * counter to decide: it either waits adDelay seconds and then shows a random ad, or closes right
 * away. The static AdShowing flag is true from that decision until CloseAd runs, and ClickOnAd
 * also calls CloseAd after opening the store page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CrossPromotionFeature : MonoBehaviour
{
    public enum Orientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Example with 3: launches read the counter as 0, 1 and 2 and show nothing; the fourth launch
    /// reads 3 and shows the ad, as does every later launch, since the counter only grows.
    /// </summary>
    public int timesToOpenAppBeforeCrossPromotion;

    public CrossPromotionAd[] ads;
    public GameObject adCanvas;
    public GameObject adPanel;

    public GameObject adLandscape;

    public Image adDisplayLandscape;
    private int adToShow;

    public static CrossPromotionFeature Instance { get; set; }

    public static bool AdShowing;
    private bool adShown;

    [SerializeField]
    private float adDelay;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            adShown = false;
            adPanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }
        else
        {
            // A second copy, such as one in a reloaded scene, is destroyed so the persistent
            // instance keeps handling the ad.
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        adCanvas.SetActive(false);
        adPanel.SetActive(false);

        if (!adShown)
        {
            if (CheckIfShouldShowAd())
            {
                AdShowing = true;
                StartCoroutine(C_ShowCrossPromotion());
            }
            else
            {
                CloseAd();
            }
            adShown = true;
        }
    }

    bool CheckIfShouldShowAd()
    {
        bool shouldShowAd = false;
        if (!PlayerPrefs.HasKey("CrossPromotionCounter"))
        {
            PlayerPrefs.SetInt("CrossPromotionCounter", 0);
        }

        if (PlayerPrefs.GetInt("CrossPromotionCounter") >= timesToOpenAppBeforeCrossPromotion)
        {
            shouldShowAd = true;
        }

        int counter = PlayerPrefs.GetInt("CrossPromotionCounter");
        counter++;
        PlayerPrefs.SetInt("CrossPromotionCounter", counter);
        return shouldShowAd;
    }

    IEnumerator C_ShowCrossPromotion()
    {
        yield return new WaitForSeconds(adDelay);
        ShowCrossPromotion();
    }

    void ShowCrossPromotion()
    {
        // The integer overload of Range excludes its upper bound, so any index of ads can be
        // picked; ads must not be empty.
        adToShow = UnityEngine.Random.Range(0, ads.Length);
        adCanvas.SetActive(true);
        adPanel.SetActive(true);

        adLandscape.gameObject.SetActive(true);
        adDisplayLandscape.sprite = ads[adToShow].adImageLandscape;
    }

    public void ClickOnAd()
    {
        GameAnalizer.Send_CrossPromotionPressedInfo();

        if (Application.isMobilePlatform)
            Application.OpenURL("market://details?id=" + ads[adToShow].appIdentifier);
        else
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + ads[adToShow].appIdentifier);

        CloseAd();
    }

    public void CloseAd()
    {
        adCanvas.SetActive(false);
        adPanel.SetActive(false);
        AdShowing = false;
    }

    public void OpenGameStore(string apkIdentifier)
    {
        if (Application.isMobilePlatform)
            Application.OpenURL("market://details?id=" + apkIdentifier);
        else
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + apkIdentifier);
    }
}
