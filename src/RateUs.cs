/*
 * Runs a rate-us prompt on the main menu when the last unlocked level is 1 or 3. For each of those
 * levels, a saved flag records whether the prompt has been shown. The first popup branches to a
 * store popup or an email popup. Each button press sends a conversion event that names the popup
 * and gives 1 or 0 for the choice. popupsList must hold at least three entries: index 0 is the
 * first question, 1 the store prompt and 2 the email prompt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PopupSystem;

public class RateUs : MonoBehaviour
{
    [SerializeField]
    private List<CTA_TwoButtons> popupsList;

    [SerializeField]
    private string bundleIdentifier;
    [SerializeField]
    private string applicationId;


    /// <summary>
    /// Index 0 is the flag for level 1 and index 1 the flag for level 3; 0 means not yet shown.
    /// </summary>
    private int[] isCTASeen;

    public static RateUs Instance { get; set; }

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
    }

    void Start()
    {
        // The flags are loaded in Start, so Update must not run before Start has filled this
        // array.
        isCTASeen = new int[2];
        SessionData.LoadRateUsCTALvl(1, out isCTASeen[0]);
        SessionData.LoadRateUsCTALvl(3, out isCTASeen[1]);
    }

    void Update()
    {
        // Runs on every frame; the seen flags, saved before the popup opens, are what keep it from
        // showing again.
        ShowPopup1();
    }

    public void ShowPopup1()
    {
        if (SceneManager.GetActiveScene().name.Equals("main_menu"))
        {
            // && binds tighter than ||, so this reads as (level 1 and flag 0 unseen) or (level 3
            // and flag 1 unseen).
            if (SessionData.LastLevelUnlocked == 1 &&
                isCTASeen[0] == 0 ||
                (SessionData.LastLevelUnlocked == 3 &&
                isCTASeen[1] == 0))
            {
                UpdateRateUsSeen();
                ShowPopup1Call();

                CTAManager.Instance.ChangePopupTargetCanvas(GameObject.Find("MenuCanvas"));
                CTAManager.Instance.EnableCTAAnimator(true);
            }
        }
    }

    private void UpdateRateUsSeen()
    {
        // The flags are checked in order, so the lowest unseen one is marked, and the pair is
        // saved through SessionData.
        if (isCTASeen[0] == 0)
        {
            isCTASeen[0] = 1;
        }
        else if (isCTASeen[1] == 0)
        {
            isCTASeen[1] = 1;
        }

        SessionData.SaveRateUsCTALevel(isCTASeen[0], isCTASeen[1]);
    }

    private void ShowPopup1Call()
    {
        CTA_TwoButtons popup = popupsList[0];

        // The first callback leads to the email branch and the second to the store branch; both
        // titles and bodies are shown in upper case.
        PopupManager.ShowCustomPopUp(() => ShowPopUp1_2(), () => ShowPopUp1_1(), popup.TitleText.ToUpper(), popup.BodyTextList[0].ToUpper(), popup.RightButton, popup.LeftButton, false);
        CTAManager.Instance.ResizeText(popup.TitleTextSize, popup.BodyTextSize);
    }

    private void ShowPopUp1_1()
    {
        ShowPopup1_1Call();
    }

    private string BuildBodyText(CTA_TwoButtons popup)
    {
        // Needs at least two body entries; the two texts are joined with a blank line between
        // them.
        return popup.BodyTextList[0] + "\n\n" + popup.BodyTextList[1];
    }

    private void ShowPopup1_1Call()
    {
        // Records popup 0 with value 1, meaning the store branch was chosen.
        SendAnalyticInfo(0, 1);

        CTA_TwoButtons popup = popupsList[1];

        string body = BuildBodyText(popup);

        PopupManager.ShowCustomPopUp(() => RepeatCTAOnLevel3(), () => OpenStore(), popup.TitleText.ToUpper(), body.ToUpper(), popup.RightButton, popup.LeftButton, false);
        CTAManager.Instance.ResizeText(popup.TitleTextSize, popup.BodyTextSize);
    }

    private void OpenStore()
    {
        SendAnalyticInfo(1, 1);

        Application.OpenURL("market://details?id=" + bundleIdentifier);
        CTAManager.Instance.CloseCTA();
    }

    private void RepeatCTAOnLevel3()
    {
        SendAnalyticInfo(1, 0);

        // Clearing the level-3 flag lets the prompt return once the player reaches level 3; the
        // flag is left alone if that level is already the current one.
        if (SessionData.LastLevelUnlocked != 3)
        {
            isCTASeen[1] = 0;
        }

        SessionData.SaveRateUsCTALevel(isCTASeen[0], isCTASeen[1]);

        CTAManager.Instance.CloseCTA();
    }

    private void ShowPopUp1_2()
    {
        // Records popup 0 with value 0, meaning the email branch was chosen.
        SendAnalyticInfo(0, 0);

        CTA_TwoButtons popup = popupsList[2];

        PopupManager.ShowCustomPopUp(() => CloseCTA(), () => OpenEmail(), popup.TitleText.ToUpper(), popup.BodyTextList[0].ToUpper(), popup.RightButton, popup.LeftButton, false);
        CTAManager.Instance.ResizeText(popup.TitleTextSize, popup.BodyTextSize);
    }

    private void OpenEmail()
    {
        SendAnalyticInfo(2, 1);

        EmailManager emailManager = new EmailManager();
        emailManager.EmailUs();
        CTAManager.Instance.CloseCTA();
    }

    private void CloseCTA()
    {
        SendAnalyticInfo(2, 0);

        CTAManager.Instance.CloseCTA();
    }

    /// <summary>
    /// For example, popupNumber 2 with value 1 sends the RateUs conversion event for the email
    /// popup with the email option chosen.
    /// </summary>
    private void SendAnalyticInfo(int popupNumber, int value)
    {
        GameAnalizer.Send_ConversionRate("RateUs", popupNumber, value);
    }
}
