/*
 * Drives the free-roulette menu button. A click either spins the free roulette or shows a
 * not-available popup. Every frame while the level selector panel is visible, it sets the
 * availability badge, the countdown text and the button tint from
 * SessionData.FreeRouletteAvailable. Start has to cache the Button before registering the click
 * listener, because the listener is added through that cached reference.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PopupSystem;
using UnityEngine.SceneManagement;

public class FreeRouletteButton : MonoBehaviour
{
    Button freePrizeBtn;
    [SerializeField] private GameObject availablePrize;
    [SerializeField] private GameObject nextPrizeCounter;
    [SerializeField] private TextMeshProUGUI nextPrizeCounterOutput;
    [SerializeField] private GameObject freeRouletteNew;

    [SerializeField] private Color activeColor;
    [SerializeField] private Color inactiveColor;

    [SerializeField] private GameObject levelSelectorPanel;

    #region Initialization
    public static FreeRouletteButton Instance { get; set; }

    void Awake()
    {
        // Keeps the first instance that wakes; any later instance leaves Instance pointing at the
        // earlier one.
        Instance = Instance == null ? this : Instance;
    }
    #endregion

    void Start()
    {
        // Order matters: OpenFreeRouletteListener uses freePrizeBtn, so the Button must be fetched
        // first.
        FindButton();
        OpenFreeRouletteListener();
    }

    void FindButton()
    {
        freePrizeBtn = GetComponent<Button>();
        if (freePrizeBtn == null)
        {
            Debug.LogError("ERROR: Button component not found in Free Roulette Button.");
        }
    }

    void Update()
    {
        // Polling every frame keeps the countdown text and the visibility of the indicators
        // current.
        UpdateFreePrizeBtn();
    }

    void OpenFreeRouletteListener()
    {
        freePrizeBtn.onClick.AddListener(OpenFreeRoulette);
    }

    void OpenFreeRoulette()
    {
        if (SessionData.FreeRouletteAvailable)
        {
            // When the free spin completes, the callback hides the roulette panel and canvas
            // through CloseFreeRoulette.
            RouletteController.Instance.GetRandomSkin(RouletteController.RouletteType.Free,
                () => {CloseFreeRoulette();},
                null);

        } else
        {
            PopupManager.ShowCustomPopUp(CTAManager.Instance.CloseCTA,
                    "ERROR",
                    "FREE PRIZE NOT AVAILABLE YET.",
                    new PopupManager.PopUpButton("OK"),
                    true);
            // Runs after the popup is requested and points CTAManager's popup target at the scene
            // object named MenuCanvas.
            CTAManager.Instance.ChangePopupTargetCanvas(GameObject.Find("MenuCanvas"));
        }
    }

    public void CloseFreeRoulette()
    {
        // Only in the main_menu scene, the panel is moved back under RouletteCanvas before both
        // are deactivated.
        if (SceneManager.GetActiveScene().name == "main_menu")
        {
            GameObject.Find("RoulettePanel").transform.SetParent(GameObject.Find("RouletteCanvas").transform);
            GameObject.Find("RoulettePanel").gameObject.SetActive(false);
            GameObject.Find("RouletteCanvas").gameObject.SetActive(false);
        }
    }

    public void CheckFreeRouletteAvailable()
    {
        freeRouletteNew.SetActive(SessionData.FreeRouletteAvailable);
    }

    void UpdateFreePrizeBtn()
    {
        // While the level selector panel is hidden, nothing is refreshed, so the indicators keep
        // their last state.
        if (levelSelectorPanel.activeInHierarchy)
        {
            // Exactly one of the countdown and the available-prize indicator is shown at a time.
            nextPrizeCounter.SetActive(!SessionData.FreeRouletteAvailable);
            availablePrize.SetActive(SessionData.FreeRouletteAvailable);
            CheckFreeRouletteAvailable();
            UpdateRouletteTimeButton();
            UpdateRouletteColorButton();
        }
    }

    void UpdateRouletteTimeButton()
    {
        if (!SessionData.FreeRouletteAvailable)
        {
            // Each part is padded to two digits, so 1 hour, 5 minutes and 9 seconds becomes
            // "01:05:09".
            string timeText = RouletteController._TimeForNextRoulette.Hours.ToString("00") + ":" +
                    RouletteController._TimeForNextRoulette.Minutes.ToString("00") + ":" +
                    RouletteController._TimeForNextRoulette.Seconds.ToString("00");
            nextPrizeCounterOutput.text = timeText;
        }
    }

    void UpdateRouletteColorButton()
    {
        // Looks up the FreePrizeImg child on every call, which means every frame while the panel
        // is active.
        freePrizeBtn.gameObject.transform.Find("FreePrizeImg").GetComponent<Image>().color = SessionData.FreeRouletteAvailable ? activeColor : inactiveColor;
    }
}
