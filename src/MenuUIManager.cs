/*
 * Drives the main menu's named panels. A panel opens by name, and a second call with the same name
 * closes it through its animator and then hides every panel. The Escape key closes the open panel
 * or opens the Exit panel. The class also starts a level if it is unlocked, shares a screenshot
 * with the player's high score, and triggers popup animations. currentPanel and onDesplegable
 * record which panel is open, and closingPanel holds the pending hide so that a new opening can
 * cancel it.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using PopupSystem;


public class MenuUIManager : MonoBehaviour {

    /// <summary>
    /// Set only by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static MenuUIManager Instance { get; set; }

    [SerializeField]
    private GameObject popupMenu;

    // Free Prize Button
    [SerializeField]
    private GameObject freePrizeBtn;

    [System.Serializable]
    public struct Panel
    {
        public string name;
        public GameObject panelObj;
    }

    [SerializeField]
    private Panel[] panels;

    /// <summary>
    /// "Main" or null when no panel is open; otherwise the name last passed to PanelOpening.
    /// </summary>
    private string currentPanel;
    private Coroutine closingPanel;
    /// <summary>
    /// True while a panel opened by PanelOpening is showing.
    /// </summary>
    bool onDesplegable;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start ()
    {
        CollapsePanels();

        FadeController.FadeIn(null);
    }

    void Update()
    {
        BackButtonFunctions();
    }

    void BackButtonFunctions()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(currentPanel != "Main" && onDesplegable == true)
            {
                // In the skin selector, Escape first returns from a level's skin row to the level
                // grid instead of closing the whole panel.
                if(currentPanel.Equals("SkinSelector") && SkinSelectorManager.Instance.SkinRowPanel.activeInHierarchy == true)
                {
                    SkinSelectorManager.Instance.BackToSkinLevelSelector();
                }
                else
                {
                    // Calling with the open panel's own name toggles it closed.
                    PanelOpening(currentPanel);
                }
            }
            else
            {
                PanelOpening("Exit");
            }
        }
    }

    void CollapsePanels()
    {
		for(int i = 0; i < panels.Length; i++)
        {
            // Resets any offset the panels carry so they all open at the same place.
            panels[i].panelObj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            panels[i].panelObj.SetActive(false);
        }
    }

    public void PlayGame(int lev)
    {
        // The level is stored even when it is locked, but the scene loads only for unlocked
        // levels.
        SessionData.CurrentLevel = lev;
        if(lev <= SessionData.LastLevelUnlocked)
        {
            FadeController.FadeOut(delegate
            {
                SceneManager.LoadScene("game_scene");
            });
        }
    }

	public void ShareScreenshot()
	{
        string shareSubject = "I survived " + SessionData.GetHighScore(LevelSelectorManager.SelectedLevel) +
        " seconds at level " + (LevelSelectorManager.SelectedLevel + 1) + " of #DiagonalHell!\n" +
        "Can you beat me?\n" +
        "https://diagonalhell.example/share";

        string _screenshotName = "dh-screenshot";
        System.DateTime now = System.DateTime.Now;
        // The date and time fields are not zero-padded, so minute 5 appears as "5".
        _screenshotName = _screenshotName + "_" + now.Year + "-" + now.Month + "-" + now.Day + "_" + now.Hour + "-" + now.Minute;

        StartCoroutine(DG.Share.ScreenshotAndShare(_screenshotName, shareSubject));
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void PopUpMenu()
    {
        popupMenu.GetComponent<Animator>().SetTrigger("Open");
        AnimateFreePrizeBtn();
    }

    void AnimateFreePrizeBtn()
    {
        freePrizeBtn.GetComponent<Animator>().SetTrigger("Close");
    }

    public void PanelOpening(string name)
    {
        if(FindPanel(name).activeInHierarchy)
        {
            currentPanel = "Main";
            onDesplegable = false;
            // The same "Open" trigger also drives closing; the coroutine hides all panels 0.11 s
            // later, after the animation has had time to play.
            FindPanel(name).GetComponent<Animator>().SetTrigger("Open");
            closingPanel = StartCoroutine(C_ClosePanel(name, 0.11f));
        }
        else
        {
            // Cancels a pending hide left by a just-closed panel, which would otherwise deactivate
            // the panel being shown.
            if (closingPanel != null) StopCoroutine(closingPanel);
            currentPanel = name;
            onDesplegable = true;
            ShowPanel(name);
            FindPanel(name).GetComponent<Animator>().SetTrigger("Open");
            LevelSelectorManager.OnLevelSelector = false;
        }
    }

    IEnumerator C_ClosePanel(string name, float time)
    {
        yield return new WaitForSeconds(time);
        HideAllPanels();
        LevelSelectorManager.OnLevelSelector = true;
    }

    GameObject FindPanel(string _name)
    {
        // Returns the first panel whose name matches exactly, or null when none does, so callers
        // of PanelOpening must pass a listed name.
        foreach(Panel pnl in panels)
        {
            if(pnl.name.Equals(_name))
            {
                return pnl.panelObj;
            }
        }

        return null;
    }

    void ShowPanel(string _name)
    {
        foreach(Panel pnl in panels)
        {
            if(pnl.name.Equals(_name))
            {
                pnl.panelObj.SetActive(true);
            }
            else
            {
                pnl.panelObj.SetActive(false);
            }
        }
    }

    void HideAllPanels()
    {
        foreach(Panel pnl in panels)
        {
            pnl.panelObj.SetActive(false);
        }
    }
}
