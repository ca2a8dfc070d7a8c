/*
 * Builds the level-selection menu from the LevelMenuData assets under Resources: one scrolling
 * page and one button per level. A swipe moves between pages, and a short tap starts the selected
 * level. Start first finds scene objects by name, then loads the levels and hands their colors,
 * speeds and music clips to the color and music changers, which ChangeLevel then drives by index.
 * Swipe events from MobileSwipeController drag the page strip while swiping is true. Once the flag
 * clears, Update eases the strip and the selector highlight back toward the selected page.
 * selectedLevel is static and is shared through SelectedLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using TMPro;

public class LevelSelectorManager : MonoBehaviour {

    #region Debug

    #region Variables

    private enum DebugLock { Standard, AllLocked, AllUnlocked}
    [SerializeField]
    private DebugLock lockMode;

    #endregion

    #endregion

    #region Level Generation

    #region Variables

    [SerializeField]
    private GameObject menuLevelPrefab;
    /// <summary>
    /// Parent whose anchored x is moved to scroll between level pages.
    /// </summary>
    private RectTransform levelContentRect;
    /// <summary>
    /// Width of one level page, taken from the scroller viewport; each page step is this many
    /// units.
    /// </summary>
    private float menuLevelWidth;
    /// <summary>
    /// Anchored x that centers page 0; page n sits at this value minus n * menuLevelWidth.
    /// </summary>
    private float levelContentInitialPos;
    [SerializeField]
    private GameObject levelButtonPrefab;
    private RectTransform buttonContentRect;
    private RectTransform selectorButtonRect;
    /// <summary>
    /// Buttons in level order, so ChangeLevel can reparent the selector onto
    /// levelButtons[selectedLevel].
    /// </summary>
    private List<Transform> levelButtons = new List<Transform>();

    [SerializeField]
    private TextMeshProUGUI tapAnywhereText;

    #endregion

    #endregion

    #region Touch Controller

    #region Variables

    [Header("Touch Data")]
    [SerializeField]
    private float validTouchTime = 0.1f;
    [SerializeField]
    private float validTouchDistance = 50f;

    /// <summary>
    /// True while a finger drags the strip; while it is true, ControlSnap leaves the strip and the
    /// selector alone.
    /// </summary>
    private bool swiping;
    private float startSwipeTime;
    private float endSwipeTime;

    private Vector2 startSwipePos;
    private Vector2 endSwipePos;

    /// <summary>
    /// Strip x captured at touch start; drag offsets are added to it.
    /// </summary>
    private float startContentPos;

    #endregion

    #endregion

    #region Content Controller

    #region Variables    

    private float swipeDistance;

    [SerializeField]
    private float snapTime = 0.1f;

    public static int levelsCount;

    static int selectedLevel;

    /// <summary>
    /// A tap launches a level only while this is true; Start sets it.
    /// </summary>
    public static bool OnLevelSelector;

    /// <summary>
    /// Counts taps that launched a level; once it is non-zero, later taps are ignored, so PlayGame
    /// runs at most once after each Start.
    /// </summary>
    private int touchTimes = 0;

    private MenuColorChanger colorChanger;
    private MenuMusicChanger musicChanger;

    #region Snap

    /// <summary>
    /// SmoothDamp velocity state; it must persist between frames for the easing to be smooth.
    /// </summary>
    Vector2 snapVelReference;
    Vector2 buttonSnapVelReference;

    #endregion

    #endregion

    #endregion

    private void Start()
    {
        // Must run before LoadLevelsFromResources, which uses the rects found here.
        SetContentData();

        colorChanger = FindObjectOfType<MenuColorChanger>();
        musicChanger = FindObjectOfType<MenuMusicChanger>();

        // Needs colorChanger and musicChanger already set, because it ends with GoToLevel, which
        // calls both.
        LoadLevelsFromResources();

        OnLevelSelector = true;
        touchTimes = 0;
    }

    /// <summary>
    /// Each subscription to the static events is paired with a removal in OnDisable, so a disabled
    /// or destroyed selector stops receiving them.
    /// </summary>
    private void OnEnable()
    {
        MobileSwipeController.OnTouchConfirmed += OnSwipeStarted;
        MobileSwipeController.OnSwipeMoving += OnSwipeMoving;
        MobileSwipeController.OnTouchEnded += OnTouchEnded;
        MobileSwipeController.OnSwipeConfirmed += OnSwipeConfirmed;
        MobileSwipeController.OnSwipeFailed += OnSwipeFailed;
    }

    private void OnDisable()
    {
        MobileSwipeController.OnTouchConfirmed -= OnSwipeStarted;
        MobileSwipeController.OnSwipeMoving -= OnSwipeMoving;
        MobileSwipeController.OnTouchEnded -= OnTouchEnded;
        MobileSwipeController.OnSwipeConfirmed -= OnSwipeConfirmed;
        MobileSwipeController.OnSwipeFailed -= OnSwipeFailed;
    }

    private void SetContentData()
    {
        // GameObject.Find returns only active objects, so these four named objects must exist and
        // be active when Start runs.
        levelContentRect = GameObject.Find("LevelsGroup").GetComponent<RectTransform>();
        menuLevelWidth = GameObject.Find("LevelScroller").GetComponent<RectTransform>().rect.size.x;
        buttonContentRect = GameObject.Find("LevelBtnGroup").GetComponent<RectTransform>();
        selectorButtonRect = GameObject.Find("SelectorBtn").GetComponent<RectTransform>();
    }

    private void LoadLevelsFromResources()
    {
        Resources.UnloadUnusedAssets();
        var levels = Resources.LoadAll<LevelMenuData>("MenuLevels");
        levelsCount = levels.Length;
        AudioClip[] musicClips = new AudioClip[levels.Length];
        Color[] colorPalette = new Color[levels.Length];
        float[] speeds = new float[levels.Length];
        var refRect = GameObject.Find("LevelScroller").GetComponent<RectTransform>();
        // Accumulates one page width per level and is turned into the centering offset after the
        // loop.
        float initialPos = 0;

        for (int i = 0; i < levels.Length; i++)
        {
            musicClips[i] = levels[i].MusicClip;
            colorPalette[i] = levels[i].BackgroundColor;
            speeds[i] = levels[i].BackgroundVelocity;

            RectTransform t = Instantiate(menuLevelPrefab, Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();
            t.transform.SetParent(levelContentRect.transform);
            t.transform.localScale = Vector3.one;
            // Each page is sized to the scroller viewport.
            t.sizeDelta = new Vector2(refRect.rect.size.x, refRect.rect.size.y);

            var lck = t.transform.Find("Lock").gameObject;
            // Levels past LastLevelUnlocked show the lock and hide the text; with
            // LastLevelUnlocked = 2, indices 0 to 2 are open and 3 onward are locked.
            lck.gameObject.SetActive(i > SessionData.LastLevelUnlocked);
            var txt = t.transform.Find("LevelText").gameObject;
            txt.SetActive(i <= SessionData.LastLevelUnlocked);

            // The text's template placeholders are replaced with the uppercased level name and the
            // high score formatted with two decimals.
            if(txt.activeInHierarchy)
            {
                var textFormat = txt.GetComponent<TextMeshProUGUI>().text;
                txt.GetComponent<TextMeshProUGUI>().text = textFormat.Replace("[LEVELNAME]", levels[i].Name.ToUpper()).Replace("[LEVELSCORE]", SessionData.GetHighScore(i).ToString("F2"));
            }

            Transform bt = Instantiate(levelButtonPrefab, Vector3.zero, Quaternion.identity).transform;
            bt.Find("LevelNumber").gameObject.SetActive(i <= SessionData.LastLevelUnlocked);
            bt.Find("LevelLock").gameObject.SetActive(i > SessionData.LastLevelUnlocked);

            if (i <= SessionData.LastLevelUnlocked)
            {
                // Button labels are 1-based, so index 0 shows "1".
                bt.Find("LevelNumber").GetComponent<TextMeshProUGUI>().text = "" + (i + 1);
            }
            
            levelButtons.Add(bt);

            // Copy of the loop index, so each click listener captures its own level rather than
            // the shared loop variable.
            int lev = i;
            // Locked levels get no click listener.
            if (i <= SessionData.LastLevelUnlocked)
            {
                bt.GetComponent<Button>().onClick.AddListener(delegate { GoToLevel(lev); });
            }

            bt.SetParent(buttonContentRect.transform);
            bt.localScale = Vector3.one;

            initialPos += menuLevelWidth;
        }

        // For 3 levels of width 800: initialPos goes 2400, then 1600, then 800, so page 0 is at x
        // 800 and page 2 at 800 - 1600 = -800.
        initialPos -= menuLevelWidth;
        initialPos /= 2;
        levelContentRect.anchoredPosition = new Vector2(initialPos, levelContentRect.anchoredPosition.y);
        levelContentInitialPos = initialPos;
        // Starts on the furthest unlocked level, clamped to the last index when LastLevelUnlocked
        // is at or beyond levelsCount.
        selectedLevel = SessionData.LastLevelUnlocked;
        if(selectedLevel >= levelsCount)
        {
            selectedLevel = levelsCount - 1;
        }

        // The changers keep these arrays and index them by level number in ChangeLevel.
        colorChanger.SetColorPaletteAndSpeed(colorPalette, speeds);
        musicChanger.SetMusicSources(musicClips);

        // Dropping these references before UnloadUnusedAssets lets it free assets that nothing
        // else references.
        levels = null;
        musicClips = null;
        colorPalette = null;

        Resources.UnloadUnusedAssets();

        GoToLevel(selectedLevel);
        // Puts the selector at once on its new parent's center; ControlSnap keeps easing it toward
        // zero afterward.
        selectorButtonRect.anchoredPosition = Vector2.zero;
    }

    private void Update()
    {
        ControlSnap();
    }

    private void ControlSnap()
    {
        if (!swiping)
        {
            // Target x is levelContentInitialPos - menuLevelWidth * selectedLevel; with both
            // values at 800, level 1 targets 0 and level 2 targets -800.
            Vector2 pos = new Vector2(levelContentInitialPos - menuLevelWidth * selectedLevel, levelContentRect.anchoredPosition.y);
            levelContentRect.anchoredPosition = Vector2.SmoothDamp(levelContentRect.anchoredPosition, pos, ref snapVelReference, snapTime);

            // Eases the selector toward the center of its parent button, which ChangeLevel may
            // just have changed.
            selectorButtonRect.anchoredPosition = 
                Vector2.SmoothDamp(selectorButtonRect.anchoredPosition, Vector2.zero, ref buttonSnapVelReference, snapTime);
        }
    }

    bool onUI;
    /// <summary>
    /// Raycasts the MenuCanvas GraphicRaycaster at the touch point; any hit marks the touch as on
    /// UI, and OnTouchEnded then won't start a level from it.
    /// </summary>
    bool CheckIfOnUI(Vector2 touchPos)
    {
        PointerEventData pointerData = new PointerEventData(null);
        pointerData.position = touchPos;
        var raycast = GameObject.Find("MenuCanvas").GetComponent<GraphicRaycaster>();
        List<RaycastResult> hits = new List<RaycastResult>();

        raycast.Raycast(pointerData, hits);
        return hits.Count > 0;
    }

    #region Swipe Controller Methods

    void OnSwipeStarted(Vector2 touchPos)
    {
        swiping = true;
        startSwipePos = touchPos;
        startSwipeTime = Time.time;

        swipeDistance = 0;

        // Stored so OnSwipeMoving can offset the strip from where it was when the touch began.
        startContentPos = levelContentRect.anchoredPosition.x;

        onUI = CheckIfOnUI(touchPos);
    }

    void OnTouchEnded(Vector2 touchPos)
    {
        endSwipeTime = Time.time;

        // A tap means the touch lasted at most validTouchTime and moved at most
        // validTouchDistance; with the defaults, 0.08 s and 30 px is a tap, while 0.2 s is not.
        if (endSwipeTime - startSwipeTime <= validTouchTime)
        {
            swipeDistance = Vector2.Distance(startSwipePos, touchPos);

            if (swipeDistance <= validTouchDistance)
            {
                // For integers, selectedLevel - 1 < LastLevelUnlocked is the same as selectedLevel
                // <= LastLevelUnlocked, so only unlocked levels launch.
                if (OnLevelSelector && !onUI && touchTimes == 0 && selectedLevel - 1 < SessionData.LastLevelUnlocked)
                {
                    touchTimes++;
                    MenuUIManager.Instance.PlayGame(selectedLevel);
                    onUI = false;
                }
            }
        }

        // Clearing the flag lets ControlSnap resume easing the strip to the selected page.
        swiping = false;
    }

    void OnSwipeMoving(Vector2 currentPosition, Vector2 lastPosition)
    {
        if (swiping)
        {
            // Only the horizontal offset from the touch start is applied, so the strip follows the
            // finger along x.
            var currentSwipeXDistance = currentPosition.x - startSwipePos.x;
            levelContentRect.anchoredPosition = new Vector2(startContentPos + currentSwipeXDistance, levelContentRect.anchoredPosition.y);
        }
    }

    void OnSwipeConfirmed(SwipeDirection direction)
    {
        // Swipes are ignored while SkinSelectorManager reports that skins are being viewed; left
        // advances, right goes back, and any other direction just ends the swipe.
        if (swiping && !SkinSelectorManager.Instance.LookingSkins)
        {
            switch (direction)
            {
                case SwipeDirection.Left:
                    NextLevel();
                    break;
                case SwipeDirection.Right:
                    PreviousLevel();
                    break;
                default:
                    OnSwipeFailed();
                    break;
            }
        }
    }

    void OnSwipeFailed()
    {
        swiping = false;
    }

    #endregion

    private void NextLevel()
    {
        // Clamped at the last level, but ChangeLevel still runs, which clears swiping so the strip
        // snaps back.
        if (selectedLevel < levelsCount - 1)
        {
            selectedLevel++;
        }

        ChangeLevel();
    }

    private void PreviousLevel()
    {
        if (selectedLevel > 0)
        {
            selectedLevel--;
        }
        ChangeLevel();
    }

    /// <summary>
    /// No bounds check: lev must be a valid index into levelButtons and into the changers' arrays.
    /// </summary>
    public void GoToLevel(int lev)
    {
        selectedLevel = lev;
        ChangeLevel();
    }

    private void ChangeLevel()
    {
        colorChanger.ChangeColorAndSpeed(selectedLevel);
        musicChanger.ChangeMusic(selectedLevel);

        // The locked message shows the 0-based index, which matches the 1-based label of the level
        // before it; selectedLevel 3 shows "COMPLETE LEVEL 3", the level labeled 3 being index 2.
        tapAnywhereText.text = selectedLevel <= SessionData.LastLevelUnlocked ? "TAP ANYWHERE TO PLAY" : "COMPLETE LEVEL " + selectedLevel + " TO UNLOCK";
        tapAnywhereText.GetComponent<Animator>().SetTrigger(selectedLevel <= SessionData.LastLevelUnlocked ? "Palpitate" : "Stop");

        // Reparents the highlight onto the chosen button and zeroes its size offset; ControlSnap
        // then eases its position to the new parent's center.
        selectorButtonRect.transform.SetParent(levelButtons[selectedLevel]);
        selectorButtonRect.sizeDelta = Vector2.zero;

        // Clearing swiping here lets Update snap the strip at once, even before the touch ends.
        swiping = false;
    }

    /// <summary>
    /// Setting this moves the snap target at once but does not run ChangeLevel, so colors, music,
    /// text and the selector stay as they are until the next level change.
    /// </summary>
    public static int SelectedLevel { get { return selectedLevel; } set { selectedLevel = value;  } }
}
