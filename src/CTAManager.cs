/*
 * Provides helpers that look up popup objects by name when called, to toggle the call-to-action
 * animation, resize popup text and close popups. Closing moves PopupContainer back under
 * PopupCanvas and deactivates the CTA and panel objects. GameObject.Find only returns active
 * objects, so once PopupPanelBG is hidden the close and resize calls do nothing. Instance keeps
 * the first CTAManager to wake.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using PopupSystem;

public class CTAManager : MonoBehaviour
{
    public static CTAManager Instance;
    void Awake()
    {
        Instance = Instance == null ? this : Instance;
    }




    /// <summary>
    /// Rebind resets a running animator to its default pose before it is toggled, so the popup is
    /// not left frozen mid-animation.
    /// </summary>
    public void EnableCTAAnimator(bool enableAnimatorComponent)
    {
        Animator animator = GameObject.Find("PopupContainer").GetComponent<Animator>();

        if (animator.enabled)
        {
            animator.Rebind();
        }

        animator.enabled = enableAnimatorComponent;
    }

    public void ResizeText(float titleTextSize, float bodyTextSize)
    {
        if (GameObject.Find("PopupPanelBG") != null)
        {
            TextMeshProUGUI titleText = GameObject.Find("TitleText").GetComponent<TextMeshProUGUI>();
            TextMeshProUGUI bodyText = GameObject.Find("BodyText").GetComponent<TextMeshProUGUI>();

            titleText.fontSize = titleTextSize;
            bodyText.fontSize = bodyTextSize;
        }
    }


    public void CloseCTA()
    {
        if (GameObject.Find("PopupPanelBG") != null)
        {
            ChangePopupTargetCanvas(GameObject.Find("PopupCanvas"));
            EnableCTAAnimator(false);
            DisableGameObjects();
        }
    }

    public void ClosePopup()
    {
        if (GameObject.Find("PopupPanelBG") != null)
        {
            ChangePopupTargetCanvas(GameObject.Find("PopupCanvas"));
            DisableGameObjects();
        }
    }

    public void ChangePopupTargetCanvas(GameObject canvasTarget)
    {
        GameObject.Find("PopupContainer").transform.SetParent(canvasTarget.transform);
    }

    void DisableGameObjects()
    {
        if (GameObject.Find("CTAAnimation") != null)
        {
            GameObject.Find("CTAAnimation").SetActive(false);
        }
        if (GameObject.Find("PopupPanelBG") != null)
        {
            GameObject.Find("PopupPanelBG").SetActive(false);
        }
    }
}
