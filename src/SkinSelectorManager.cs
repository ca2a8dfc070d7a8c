/*
 * Runs the skin screen. It loads every Skin asset, sorts the skins by level, and counts total and
 * unlocked skins per level. It then shows a grid of level buttons with those counts, plus a
 * preview of the equipped skin. Choosing a level builds a row of skin buttons from a template;
 * choosing an unlocked skin equips it through SkinManager and refreshes the preview and buttons.
 * It also shows the paid roulette price and opens the roulette. Start's order matters: the sorted
 * list must exist before the counters, and the counters before any level row, because
 * GetLevelSkins slices the sorted list using totalSkinsPerLevel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using PopupSystem;

public class SkinSelectorManager : MonoBehaviour
{
    public static SkinSelectorManager Instance { get; set; }

    [HideInInspector]
    public List<GameObject> InstantiatedSkinButtons = new List<GameObject>();

    [HideInInspector]
    public int CurrentSkinLevel;

    [Header("Common Elements")]

    public GameObject SkinSelectorPanel;
    public Button BackBtn;
    public Button PlayBtn;
    public Button EquipBtn;
    public TextMeshProUGUI SoftCoinOutput;

    public TextMeshProUGUI TotalSkinCounter;
    [SerializeField]
    private Image lockSkinCounter;

    [Header("Skin Level Selector Elements")]
    // Selector
    public GameObject LevelSelectorPanel;
    public Image SkinPreviewImg;
    public Image SkinPreviewCard;
    public TextMeshProUGUI SkinPreviewName;
    public Button[] LevelBtns;

    [Header("Skin Selector Elements")]
    // Page
    public GameObject SkinRowPanel;
    public GameObject SkinButtonTemplate;
    public Transform SkinSelector;
    [HideInInspector]
    public string SelectedSkinID;
    /// <summary>
    /// Square button size taken from the selector's height in SetNormalButtonSize.
    /// </summary>
    Vector2 normalButtonSize = Vector2.zero;
    float sizeMultiplier = 1.3f;

    [Header("Rank Marker Data")]
    public TextMeshProUGUI RankMarker;
    public GameObject RankViewer;

    /// <summary>
    /// lastSelectedBtn holds the highlighted button; nextSelectedBtn holds a pending selection that
    /// UpdateButtonScale applies on the next Update.
    /// </summary>
    RectTransform lastSelectedBtn;
    RectTransform nextSelectedBtn;
    float scaleTime = 0.1f;
    float scaleTimer;
    /// <summary>
    /// Stays false until SetNormalButtonSize runs, so SelectedSkin ignores clicks before
    /// CollapsePanels.
    /// </summary>
    bool canSelectButton = false;

    [Header("Paid Roulette Btn")]
    public Button RouletteBtn;
    public Color ActiveColor;
    public Color InactiveColor;
    public TextMeshProUGUI RoulettePriceOutput;
    public Image RoulettePriceBar;
    public Image RouletteCoinImg;

    [Header("Free Roulette Btn")]
    public Button FreePrizeBtn;
    public GameObject AvailablePrize;
    public GameObject NextPrizeCounter;
    public TextMeshProUGUI NextPrizeCounterOutput;
    public GameObject FreeRouletteNew;

    /// <summary>
    /// Set together with nextSelectedBtn in UpdateSkinButtons, and cleared once UpdateButtonScale
    /// consumes the selection.
    /// </summary>
    bool updateShit;

    /// <summary>
    /// All skins sorted by ascending SkinLevel, so each level's skins form one contiguous block.
    /// </summary>
    List<Skin> skinsInOrder;

    bool lookingSkins;

    /// <summary>
    /// Indexed by SkinLevel and sized to LevelSelectorManager.levelsCount, so every skin's level
    /// must be below that count.
    /// </summary>
    int[] totalSkinsPerLevel, unlockedSkinsPerLevel;
    int unlockedSkins;

    /// <summary>
    /// Counts Play taps since CollapsePanels; only the first tap starts the game.
    /// </summary>
    int touchTimes;

     void Awake()
    {
        // Unlike MenuUIManager, this always overwrites Instance with the newest object.
        Instance = this;
    }

	void Start()
    {
        InitializeSkinList();

        UpdateUnlockedSkinCounters();

        SetCommonButtons();
        SetLevelButtons();

        CollapsePanels();

        GetSelectedSkin();

        UpdateSoftCoinOutput();
	}

    void Update()
    {
        UpdateButtonScale();
        // Mirrors whether the skin panel is shown, readable through LookingSkins.
        lookingSkins = SkinSelectorPanel.activeInHierarchy ? true : false;
    }

    public void InitializeSkinList()
    {
        if(skinsInOrder == null)
        {
            skinsInOrder = new List<Skin>();
        }
        else
        {
            skinsInOrder.Clear();
        }

        // Both branches above leave the list empty, so loading always runs here.
        if(skinsInOrder.Count == 0)
        {
            skinsInOrder.AddRange(Resources.LoadAll<Skin>("Skins"));
        }
        Resources.UnloadUnusedAssets();

        // Sorting by level is what lets GetLevelSkins take each level as a slice.
        skinsInOrder = OrderSkins(skinsInOrder);
    }

    void UpdateUnlockedSkinCounters()
    {
        totalSkinsPerLevel = new int[LevelSelectorManager.levelsCount];
        unlockedSkinsPerLevel= new int[LevelSelectorManager.levelsCount];

        // Both arrays are recreated and this total restarts at zero, so repeated calls do not
        // accumulate.
        UnlockedSkins = 0;

        for(int i = 0; i < skinsInOrder.Count; i++)
        {
            Skin sk = skinsInOrder[i];

            // For example, an unlocked skin at level 2 raises totalSkinsPerLevel[2],
            // unlockedSkinsPerLevel[2] and UnlockedSkins by one each.
            totalSkinsPerLevel[sk.SkinLevel]++;

            if(!SessionData.IsSkinLocked.ContainsKey(sk.SkinID))
            {
                // A skin missing from the lock table triggers a reload of the stored skin data
                // before its lock state is read.
                SkinManager.Instance.LoadDataFromPlayerPrefs();
            }

            if(!SessionData.IsSkinLocked[sk.SkinID])
            {
                UnlockedSkins++;
                UnlockedSkinsPerLevel[sk.SkinLevel]++;
            }
        }
    }

    void SetCommonButtons()
    {
        RouletteBtn.onClick.AddListener(() => { OpenRoulette(); });
        PlayBtn.onClick.AddListener(() => { PlaySelectedLevel(); });
    }

    void SetNormalButtonSize()
    {
        // Width and height both use the selector's height, which gives square buttons.
        normalButtonSize = new Vector2(SkinSelector.GetComponent<RectTransform>().rect.size.y,
        SkinSelector.GetComponent<RectTransform>().rect.size.y);

        canSelectButton = true;
    }

    void SetLevelButtons()
    {
        for(int i = 0; i < LevelBtns.Length; i++)
        {
            // Copies i so each listener keeps its own level. A C# for-loop variable is shared, so
            // capturing i would give every listener the final value.
            int levelNum = i;
            LevelBtns[i].onClick.AddListener(() => { SetCurrentSkinLevel(levelNum); } );
        }

    }

    void CollapsePanels()
    {
        touchTimes = 0;

        SetNormalButtonSize();

        SkinSelectorPanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        LevelSelectorPanel.SetActive(true);

        SkinRowPanel.SetActive(false);

        SkinSelectorPanel.SetActive(false);
    }

    void UpdateCounters()
    {
        for(int i = 0; i < LevelBtns.Length; i++)
        {
            // Assumes every level button has a SkinLevelButton component and that there are no
            // more buttons than levels.
            LevelBtns[i].GetComponent<SkinLevelButton>().UpdateData(IsUnlockedLevel(i), totalSkinsPerLevel[i], unlockedSkinsPerLevel[i]);
        }
        Resources.UnloadUnusedAssets();

        UpdateTotalSkinCounter();
    }

    void UpdateTotalSkinCounter()
    {
        // Shows the overall unlocked/total for all levels, replacing any per-level lock icon left
        // by EnableSkinCounterLock.
        lockSkinCounter.gameObject.SetActive(false);
        TotalSkinCounter.gameObject.SetActive(true);
        TotalSkinCounter.text = UnlockedSkins + "/" + skinsInOrder.Count;
    }

    void UpdateButtonScale()
    {
        // Clicking the highlighted button again clears the highlight; clicking another button
        // moves it there.
        if(nextSelectedBtn && updateShit)
        {
            canSelectButton = false;
            if(lastSelectedBtn != nextSelectedBtn)
            {
                lastSelectedBtn = nextSelectedBtn;
            }
            else
            {
                lastSelectedBtn = null;
            }
            nextSelectedBtn = null;
            canSelectButton = true;
            updateShit = false;
        }
    }

    public void CheckIfSomethingNewInternal()
    {
        UpdateRoulettePrice();
        UpdateCounters();
        ChangePreviewImage();
        CheckIfCanAffordRoulette();
    }

    void OpenRoulette()
    {
        if(RouletteController.CanAffordRoulette)
        {
            // Passes CloseRoulette as the finish callback, so prices, counts and the preview
            // refresh after a spin.
            RouletteController.Instance.GetRandomSkin(RouletteController.RouletteType.Paid, new RouletteController.Callback(CloseRoulette), null);
            CheckIfCanAffordRoulette();
        }
    }

    public void CloseRoulette()
    {
        // GameObject.Find only returns active objects, so both objects must still be active when
        // this runs.
        GameObject.Find("RoulettePanel").SetActive(false);
        GameObject.Find("RouletteCanvas").SetActive(false);
        if(Instance)
        {
            Instance.CheckIfSomethingNewInternal();
        }
    }

    void UpdateRoulettePrice()
    {
        RoulettePriceOutput.text = SessionData.CurrentSoftCoin + "/" + RouletteController.Instance.CostPerLevel.currentCost;
        // For example, 30 coins against a cost of 120 shows "30/120" and a bar filled to 0.25;
        // once the spin is affordable, the bar shows full.
        RoulettePriceBar.fillAmount = RouletteController.CanAffordRoulette ? 1f : ((float) SessionData.CurrentSoftCoin / (float) RouletteController.Instance.CostPerLevel.currentCost);
    }

    void CheckIfCanAffordRoulette()
    {
        RouletteBtn.GetComponent<Image>().color = RouletteController.CanAffordRoulette ? ActiveColor : InactiveColor;
    }

    public void UpdateSoftCoinOutput()
    {
        SoftCoinOutput.text = "" + SessionData.CurrentSoftCoin;
    }

    void GetSelectedSkin()
    {
        ChangePreviewImage();
    }

    void ChangePreviewImage()
    {
        // SessionData.SelectedSkin must name a skin that SkinManager can resolve.
        Skin sk = SkinManager.GetSkin(SessionData.SelectedSkin);
        SkinPreviewImg.sprite = sk.SkinSprite;
        SkinPreviewName.text = sk.SkinName.ToUpper();
        SkinPreviewCard.sprite = RouletteController.Instance.SkinCards.GetCard(sk);
        OpenSkinLevelPanel(sk);
    }

    void OpenSkinLevelPanel(Skin sk)
    {
        // The previous skin's listener is replaced, so a click sets the level once.
        SkinPreviewCard.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        SkinPreviewCard.gameObject.GetComponent<Button>().onClick.AddListener(() => { SetCurrentSkinLevel(sk.SkinLevel); });
    }

    public void SetCurrentSkinLevel(int i)
    {
        CurrentSkinLevel = i;
        // The row is built first, and then Back is rewired to return to the level grid rather than
        // close the panel.
        UpdateSkinSelectorUI();
        BackBtn.onClick.RemoveAllListeners();
        BackBtn.onClick.AddListener(() => { BackToSkinLevelSelector(); } );

        // Index 0 shows as "Level 1".
        RankMarker.text = "Level " + (i + 1);

        EnableSkinCounterLock(i);
    }

    void EnableSkinCounterLock(int levelIndex)
    {
        // A locked level hides its count behind a lock icon; an unlocked level shows its own
        // unlocked/total.
        if(!IsUnlockedLevel(levelIndex))
        {
            lockSkinCounter.gameObject.SetActive(true);
            TotalSkinCounter.gameObject.SetActive(false);
        }
        else
        {
            lockSkinCounter.gameObject.SetActive(false);
            TotalSkinCounter.gameObject.SetActive(true);
            TotalSkinCounter.text = unlockedSkinsPerLevel[levelIndex] + "/" + totalSkinsPerLevel[levelIndex];
        }
    }

    bool IsUnlockedLevel(int levelIndex)
    {
        // Levels up to and including LastLevelUnlocked count as unlocked.
        return levelIndex <= SessionData.LastLevelUnlocked;
    }

    public void UpdateSkinSelectorUI()
    {
        LevelSelectorPanel.SetActive(false);

        // Old buttons are destroyed first so the row holds only this level's skins.
        DeleteSkinButtons();

        SkinRowPanel.SetActive(true);
        SkinSelector.gameObject.SetActive(true);
        RectTransform selectRect = SkinSelector.GetComponent<RectTransform>();

        Skin[] levelSkins = GetLevelSkins();

        for(int i = 0; i < levelSkins.Length; i++)
        {
            Skin sk = levelSkins[i];
            string skinID = sk.SkinID;
            GameObject go = Instantiate(SkinButtonTemplate, SkinSelector.position, SkinButtonTemplate.transform.rotation);
            go.transform.SetParent(SkinSelector);
            RectTransform rTransform = go.GetComponent<RectTransform>();
            rTransform.localScale = Vector3.one;
            go.GetComponent<Button>().onClick.RemoveAllListeners();
            // Lock state is read at click time, not build time, so a skin unlocked later acts
            // unlocked without a rebuild.
            go.GetComponent<Button>().onClick.AddListener(() => { SelectedSkin(skinID, SessionData.IsSkinLocked[sk.SkinID]); } );
            go.GetComponent<Image>().sprite = RouletteController.Instance.SkinCards.GetCard(sk);
            go.transform.Find("SkinIcon").GetComponent<Image>().sprite = sk.SkinSprite;
            go.transform.Find("SkinIcon").GetComponent<RectTransform>().localScale = new Vector3(1.1f, 1.1f, 1.1f);
            go.transform.Find("Equipped").gameObject.SetActive(SessionData.SelectedSkin.Equals(skinID) ? true : false);
            // Locked skins are dimmed to 40% grey and their names show as "???".
            go.transform.Find("SkinIcon").GetComponent<Image>().color = SessionData.IsSkinLocked[sk.SkinID] ? new Color(0.4f, 0.4f, 0.4f, 1f) : Color.white;
            go.transform.Find("SkinName").GetComponent<TextMeshProUGUI>().text = SessionData.IsSkinLocked[sk.SkinID] ? "???" : sk.SkinName.ToUpper();
            // Each button is a square at the selector's height, made 15% larger for the selected
            // skin.
            rTransform.sizeDelta = new Vector2(selectRect.rect.size.y, selectRect.rect.size.y) * (SelectedSkinID.Equals(skinID) ? 1.15f : 1f);
            if(SelectedSkinID.Equals(skinID))
            {
                lastSelectedBtn = rTransform;
            }
            InstantiatedSkinButtons.Add(go);
        }
        // Sets the row's x position to half its own width.
        selectRect.anchoredPosition = new Vector2(selectRect.rect.size.x / 2, selectRect.anchoredPosition.y);

        SkinRowPanel.SetActive(true);
    }

    public void UpdateSkinButtons()
    {
        // Refreshes the existing buttons in place, so CurrentSkinLevel must not have changed since
        // UpdateSkinSelectorUI built them, or the counts would not match.
        Skin[] levelSkins = GetLevelSkins();

        for(int i = 0; i < levelSkins.Length; i++)
        {
            GameObject go = InstantiatedSkinButtons[i];
            Skin sk = levelSkins[i];
            string skinID = sk.SkinID;
            go.GetComponent<Button>().onClick.RemoveAllListeners();
            go.GetComponent<Button>().onClick.AddListener(() => { SelectedSkin(skinID, SessionData.IsSkinLocked[sk.SkinID]); } );
            go.transform.Find("Equipped").gameObject.SetActive(SessionData.SelectedSkin.Equals(skinID) ? true : false);
            go.transform.Find("SkinIcon").GetComponent<Image>().color = SessionData.IsSkinLocked[sk.SkinID] ? new Color(0.4f, 0.4f, 0.4f, 1f) : Color.white;
            go.transform.Find("SkinIcon").GetComponent<RectTransform>().localScale = new Vector3(1.1f, 1.1f, 1.1f);
            go.transform.Find("SkinName").GetComponent<TextMeshProUGUI>().text = SessionData.IsSkinLocked[sk.SkinID] ? "???" : sk.SkinName.ToUpper();
            go.GetComponent<Image>().sprite = RouletteController.Instance.SkinCards.GetCard(sk);
            RectTransform rt = go.GetComponent<RectTransform>();
            if(SelectedSkinID.Equals(skinID))
            {
                // Hands the selected button to UpdateButtonScale for the next frame.
                nextSelectedBtn = rt;
                updateShit = true;
            }
        }
    }

    void PlaySelectedLevel()
    {
        // Stops repeated taps during the fade from loading the scene more than once;
        // CollapsePanels resets the count.
        if(touchTimes == 0)
        {
            touchTimes++;
            // Plays the last unlocked level rather than the level being browsed. For example, 9
            // becomes 7 and a negative value becomes 0.
            int level = Mathf.Clamp(SessionData.LastLevelUnlocked, 0, 7);
            LevelSelectorManager.SelectedLevel = level;
            SessionData.CurrentLevel = level;
            Debug.LogWarning("Selected level: " + level);
            FadeController.FadeOut(delegate
            {
                SceneManager.LoadScene("game_scene");
            });
        }
    }

    public void BackToSkinLevelSelector()
    {
        LevelSelectorPanelOpened();
    }

    public void SelectedSkin(string skinID, bool locked)
    {
        // Clicks are ignored until SetNormalButtonSize has enabled selection.
        if(canSelectButton)
        {
            if(locked)
            {
                PopupManager.ShowTypePopup(PopupManager.MessageType.INFO, "THIS SKIN IS LOCKED.", "INFO", "OK");
            }
            else
            {
                SelectedSkinID = skinID;

                UpdateSkinButtons();
                EquipSkin();
            }
        }
    }

    public bool LookingSkins
    {
        get { return lookingSkins; }
        set { lookingSkins = value; }
    }

    public List<Skin> SkinsInOrder
    {
        get { return skinsInOrder; }
        set { skinsInOrder = value; }
    }

    public int[] UnlockedSkinsPerLevel
    {
        get { return unlockedSkinsPerLevel; }
        set { unlockedSkinsPerLevel = value; }
    }

    public int UnlockedSkins
    {
        get { return unlockedSkins; }
        set { unlockedSkins = value; }
    }

    public void EquipSkin()
    {
        // The preview and buttons refresh after equipping so they reflect the new SelectedSkin.
        SkinManager.EquipSkin(SelectedSkinID);
        ChangePreviewImage();
        UpdateSoftCoinOutput();
        UpdateSkinButtons();
    }

    void DeleteSkinButtons()
    {
        // Each button is removed from the list as it is destroyed, so the list ends empty.
        while(InstantiatedSkinButtons.Count > 0)
        {
            GameObject lastBtn = InstantiatedSkinButtons[0];
            InstantiatedSkinButtons.Remove(lastBtn);
            Destroy(lastBtn);
        }
    }

    public void SelectorPanelOpening(bool open)
    {
        // Only true reopens the level grid; false does nothing.
        if(open == true)
        {
            LevelSelectorPanelOpened();
        }
        else
        {
            return;
        }
    }

    void LevelSelectorPanelOpened()
    {
        SkinRowPanel.SetActive(false);
        RankMarker.text = "SKINS";
        LevelSelectorPanel.SetActive(true);
        for(int i = 0; i < skinsInOrder.Count; i++)
        {
            if(skinsInOrder[i].SkinID.Equals(SessionData.SelectedSkin))
            {
                SkinPreviewImg.sprite = skinsInOrder[i].SkinSprite;

                // Setting i past the end stops the loop at the first match.
                i = skinsInOrder.Count;
            }
        }

        UpdateCounters();

        BackBtn.onClick.RemoveAllListeners();
        BackBtn.onClick.AddListener(() => { SelectorPanelOpening(false); } );
        // Back now toggles the SkinSelector panel in MenuUIManager, which closes it because it is
        // open.
        BackBtn.onClick.AddListener(() => { MenuUIManager.Instance.PanelOpening("SkinSelector");});
        EquipBtn.gameObject.SetActive(false);

        // Paid roulette setup
        RoulettePriceOutput.text = SessionData.CurrentSoftCoin + "/" + RouletteController.Instance.CostPerLevel.currentCost;
        // Same price display as UpdateRoulettePrice.
        RoulettePriceBar.fillAmount = RouletteController.CanAffordRoulette ? 1f : ((float) SessionData.CurrentSoftCoin / (float) RouletteController.Instance.CostPerLevel.currentCost);
        CheckIfCanAffordRoulette();
    }

    Skin[] GetLevelSkins()
    {
        // Example: with totals {4, 6, 5} and level 2, the slice starts at 4 + 6 = 10 and copies
        // indices 10 to 14.
        int amountOfSkins = totalSkinsPerLevel[CurrentSkinLevel];

        Skin[] sks = new Skin[amountOfSkins];

        int referenceSkin = 0, iteration = 0;

        if(CurrentSkinLevel != 0)
        {
            for(int i = 0; i < CurrentSkinLevel; i++)
            {
                referenceSkin += totalSkinsPerLevel[i];
            }
        }

        for(int i = referenceSkin; i < referenceSkin + amountOfSkins; i++)
        {
            sks[iteration] = skinsInOrder[i];
            iteration++;
        }

        // Within a level, rarer types are placed first.
        sks = OrderSkins(sks);

        return sks;
    }

    Skin[] OrderSkins(Skin[] listToOrder)
    {
        // Each pass leaves the highest rank among the remaining items at slot i, where Normal
        // ranks 0, Superior 1 and any other type 2. Ranks {0, 2, 1} become {2, 0, 1} after i = 0,
        // then {2, 1, 0}. Equal ranks also swap, so their original order is not kept.
        for(int i = 0; i < listToOrder.Length; i++)
        {
            for(int j = i + 1; j < listToOrder.Length; j++)
            {
                int a = listToOrder[i].SkinType == Skin.SkinTypeEnum.Normal ? 0 : listToOrder[i].SkinType == Skin.SkinTypeEnum.Superior ? 1 : 2;
                int b = listToOrder[j].SkinType == Skin.SkinTypeEnum.Normal ? 0 : listToOrder[j].SkinType == Skin.SkinTypeEnum.Superior ? 1 : 2;

                if(a <= b)
                {
                    Skin s = listToOrder[i];
                    listToOrder[i] = listToOrder[j];
                    listToOrder[j] = s;
                }
            }
        }

        return listToOrder;
    }

    List<Skin> OrderSkins(List<Skin> listToOrder)
    {
        // Sorts ascending by SkinLevel in place and returns the same list: each pass moves the
        // lowest remaining level to slot i, so levels {1, 0, 1} become {0, 1, 1}.
        for(int i = 0; i < listToOrder.Count; i++)
        {
            for(int j = i + 1; j < listToOrder.Count; j++)
            {
                int a = listToOrder[i].SkinLevel;
                int b = listToOrder[j].SkinLevel;

                if(a >= b)
                {
                    Skin s = listToOrder[i];
                    listToOrder[i] = listToOrder[j];
                    listToOrder[j] = s;
                }
            }
        }

        return listToOrder;
    }
}
