/*
 * Drives the in-game countdown and score text and the end-of-run panels. While enabled it listens
 * to BeatController events, and Update branches on GameManager.currentState. C_ShowEndGameUI swaps
 * the canvases and opens the panel for Completed or Crashed. After 0.7 s, SetInitialMoney credits
 * the run's coins, and UpdateMoneyOutput animates the counter from the old balance over
 * GoldUpdateTime. Leaving the scene is two-step: PreLoadScene starts an async load with activation
 * held back, then KeepLoadingLevel fades out and lets it activate 0.5 s later, with touchTimes and
 * isChargingOtherLevel guarding repeat presses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections.Generic;
using System.Collections;

using CloudOnce;

using PopupSystem;

/// <summary>
/// Manage all the UI.
/// </summary>
public class UIManager : MonoBehaviour {

    #region InGameUI

    //IN- GAME UI
    [Header("IN GAME UI")]
    [SerializeField] private GameObject inGameCanvas;

    /// <summary>
    /// Must carry an Animator with a "Countdown" trigger, which OnBeat fires on the first beat.
    /// </summary>
    [SerializeField] private TextMeshProUGUI countdownCounter;

    [SerializeField] private TextMeshProUGUI scoreCounter;
    /// <summary>
    /// The refresh interval is 1 divided by this value, so 4 gives 0.25 s.
    /// </summary>
    [SerializeField] private float scoreUpdatesPerSecond;
    private float scoreTimer;
    /// <summary>
    /// Indexes countdownStrings and advances once per countdown beat, starting from 0 for each
    /// scene instance.
    /// </summary>
    private int countdown;

    /// <summary>
    /// OnBeat clamps its index to this array, so beats after the fourth keep showing "GO".
    /// </summary>
    private string[] countdownStrings = new string[]
    {
        "3",
        "2",
        "1",
        "GO"
    };

    #endregion

    #region EndGameUI

    // END-GAME UI
    [Header("END GAME UI")]
    [SerializeField] private GameObject eventSystem;
    [SerializeField] private GameObject endGameCanvas;

    //GAME OVER's
    [Header("Game Over")]
    [SerializeField] private GameObject gameOverPanel;
    [SerializeField] private Button playAgainBtn;
    [SerializeField] private Button mainMenuBtn;

    [SerializeField] private TextMeshProUGUI GOTitle;
    [SerializeField] private TextMeshProUGUI GOScoreOutput;
    [SerializeField] private TextMeshProUGUI GOHighScoreOutput;
    [SerializeField] private TextMeshProUGUI GOMoneyOutput;

    //LEVEL COMPLETED's
    [Header("Level Complete")]
    [SerializeField] private GameObject levelCompletePanel;
    [SerializeField] private Button prizeBtn;

    [SerializeField] private TextMeshProUGUI LCHighScoreOutput;
    [SerializeField] private TextMeshProUGUI LCMoneyOutput;

    /// <summary>
    /// The roulette button tint when the balance reaches the cost. InactiveColor is used otherwise.
    /// </summary>
    [SerializeField] private Color ActiveColor = new Color(102f/255f, 171f/255f, 241f/255f, 1f);
    [SerializeField] private Color InactiveColor = new Color(116f/255f, 116f/255f, 116f/255f, 1.0f);

    [Header("Level Complete Info Texts")]
    [SerializeField] private TextMeshProUGUI endlessLevelOutput;
    [SerializeField] private TextMeshProUGUI nextLevelUnlockedOuput;
    [SerializeField] private TextMeshProUGUI skinsUnlockedOutput;

    [Header("Roulette Button Elements")]
    [SerializeField] private Button RouletteButton;
    [SerializeField] private Image RouletteCostBar;
    [SerializeField] private TextMeshProUGUI RouletteCostOutput;

    //MULTIPLIER CONFIG
    [Header("Multiplier Button Elements")]
    [SerializeField] private Button multiplierButton;
    [SerializeField] private TextMeshProUGUI MultiplierOutput;

    //CoinCounterEffect
    [Header("Gold Count Effect Elements")]
    [SerializeField] private float GoldUpdateTime;
    private float goldTimer;
    /// <summary>
    /// The coin-sound pitch range, interpolated across the count-up.
    /// </summary>
    [SerializeField] private float minPitchSoundFX;
    [SerializeField] private float maxPitchSoundFX;
    [SerializeField] private float SecondsBetweenCoinSounds;
    private float soundTimer;
    /// <summary>
    /// Used once the shown amount reaches SkinManager.MaxSoftCoin.
    /// </summary>
    [SerializeField] private Color NormalGoldColor;
    [SerializeField] private Color MaxGoldColor;

    private float moneyUpdate;

    /// <summary>
    /// The balance before this run's coins are added, and the starting point of the count-up.
    /// </summary>
    private float initialGoldAmount;

    /// <summary>
    /// Set by SetInitialMoney and cleared by SetFinalMoneyOutput. Update animates the counter only
    /// while it is true.
    /// </summary>
    private bool updatingMoneyOutput;

    #endregion

    private int nextHash;

    /// <summary>
    /// Assigned in Awake, and a later instance simply overwrites it.
    /// </summary>
    public static UIManager Instance
    {
        get; set;
    }

    // If the level is being charged
    private bool isChargingOtherLevel = false;

    #region MoneyEarned
    // Money earned in a glance, for multiplier purposes
    public static int MoneyEarned;
    #endregion

    #region Getters

    public GameObject GameOverPanel
    {
        get
        {
            return gameOverPanel;
        }
    }
    public GameObject LevelCompletePanel
    {
        get
        {
            return levelCompletePanel;
        }
    }

    #endregion

    //Skins
    private List<Skin> skinsInOrder;
    /// <summary>
    /// Filled lazily once the run ends and passed to both roulette actions.
    /// </summary>
    private Skin[] skins;

    //Cheap way of preventing multiple touches on buttons.
    private int touchTimes = 0;

    #region CachedVariables

    /// <summary>
    /// Created by the first PreLoadScene call and reused afterwards. If PlayAgain preloads
    /// "game_scene", a later MainMenu press still activates "game_scene".
    /// </summary>
    private AsyncOperation asyncSceneChargeOp;

    #endregion

    /// <summary>
    /// When true, PlayAgain skips the interstitial ad.
    /// </summary>
    private bool rewardedVideoSeen;
    public bool RewardedVideoSeen
    {
        get
        {
            return rewardedVideoSeen;
        }
        set
        {
            rewardedVideoSeen = value;
        }
    }

    /// <summary>
    /// Limits the analytics calls to once per scene instance.
    /// </summary>
    private bool isAnalyticSended = false;

    #region Subscriptions

    private void OnEnable()
    {
        BeatController.OnBeat += OnBeat;
        BeatController.OnCountdownFinisher += OnCountdownFinished;
    }

    private void OnDisable()
    {
        BeatController.OnBeat -= OnBeat;
        BeatController.OnCountdownFinisher -= OnCountdownFinished;
    }

    #endregion

    /// <summary>
    /// Acts only during the countdown. Successive beats show "3", "2", "1", "GO", and the first
    /// beat (countdown 0) also starts the animation.
    /// </summary>
    private void OnBeat()
    {
        if (GameManager.currentState == CurrentGameStatus.OnCountdown)
        {
            if (!countdownCounter.gameObject.activeInHierarchy)
                countdownCounter.gameObject.SetActive(true);

            if (countdown == 0)
                countdownCounter.GetComponent<Animator>().SetTrigger("Countdown");

            countdownCounter.text = countdownStrings[Mathf.Clamp(countdown, 0, countdownStrings.Length - 1)];

            countdown++;
        }
    }

    private void OnCountdownFinished()
    {
        countdownCounter.gameObject.SetActive(false);
    }

    private static UnityEngine.Events.UnityAction ws;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// CollapsePanels must run first so the end-game UI starts hidden. The multiplier button stays
    /// hidden until ShowMultiplierButton reveals it.
    /// </summary>
    private void Start()
    {
        CollapsePanels();

        //Multipliers
        multiplierButton.onClick.AddListener(() => {
            AdsManager.ShowGoldMultiplierAd();
        });
        multiplierButton.gameObject.SetActive(false);

        RouletteButton.onClick.AddListener(RoulettePressed);
        prizeBtn.onClick.AddListener(RoulettePressedLevelCompleted);
        touchTimes = 0;
    }

    /// <summary>
    /// The Crashed and Completed branch runs every frame, so each step inside it is guarded to act
    /// once or only while needed.
    /// </summary>
    private void Update()
    {
        switch (GameManager.currentState)
        {
            case CurrentGameStatus.Playing:
                UpdateInGameUI();
                break;
            case CurrentGameStatus.Crashed:
            case CurrentGameStatus.Completed:
                if (updatingMoneyOutput)
                    UpdateMoneyOutput();
                if (skins == null)
                {
                    // The skin assets are loaded from the "Skins" resources folder only when the
                    // list is empty. A collection for a random skin level is then picked once.
                    if (skinsInOrder == null) skinsInOrder = new List<Skin>();
                    if (skinsInOrder.Count == 0)
                        skinsInOrder.AddRange(Resources.LoadAll<Skin>("Skins"));
                   
                    skins = SkinManager.GetSkinLevelCollection(RouletteController.Instance.RandomSkinLevel(), skinsInOrder);
                }
                SendAnalytics();
                
                break;
        }
    }

    private void SendAnalytics()
    {
        if (!isAnalyticSended)
        {
            isAnalyticSended = true;
            GameAnalizer.Send_FirstSessionPlayLength(SessionData.CurrentLevel, GameManager.Score);
            GameAnalizer.Send_PlayLength(SessionData.CurrentLevel, GameManager.Score);
        }
    }

    private void RoulettePressed()
    {
        // Checks the balance against the current level cost before a paid spin.
        if (SessionData.CurrentSoftCoin >= RouletteController.Instance.CostPerLevel.currentCost)
        {
            RouletteController.Instance.GetRandomSkin(RouletteController.RouletteType.Paid, null, skins);
        }
        else
        {
            PopupManager.ShowTypePopup(PopupManager.MessageType.INFO, "YOU DO NOT HAVE ENOUGH MONEY.", "INFO", "OK");
        }
    }
    /// <summary>
    /// The level-completed spin performs no balance check.
    /// </summary>
    private void RoulettePressedLevelCompleted()
    {
        RouletteController.Instance.GetRandomSkin(RouletteController.RouletteType.LevelCompleted, null, skins);
    }

    //Use this if we want to hide panels in the inspector.
    private void CollapsePanels()
    {
        // Centres both panels, which may sit elsewhere in the editor, before they are hidden.
        gameOverPanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        levelCompletePanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        //Let's try to improve performance for Unity 5.6 with the "SetActive".
        gameOverPanel.SetActive(false);
        levelCompletePanel.SetActive(false);
        endGameCanvas.SetActive(false);
        // Input is turned off during play and re-enabled when the end-game UI opens.
        eventSystem.SetActive(false);
    }

    #region InGameUI

    private void UpdateInGameUI()
    {
        // Throttles text updates. A countdown refreshes the time and rearms it.
        scoreTimer -= Time.deltaTime;
        if (scoreTimer <= 0)
        {
            scoreCounter.text = LevelManager.Instance.PlayTime.ToString("F2");
            scoreTimer = 1f / scoreUpdatesPerSecond;
        }
    }

    /// <summary>
    /// Writes the exact balance with no animation. The level index is clamped to 0..7, so
    /// LastLevelUnlocked 9 reads levels[7]. The fill bar divides by currentCost, so a balance of
    /// 150 against a cost of 300 gives 0.5.
    /// </summary>
    public void UpdateGoldCost()
    {
        GOMoneyOutput.text = LCMoneyOutput.text = SessionData.CurrentSoftCoin + "<sprite=0>";
        GOMoneyOutput.color = LCMoneyOutput.color = (SessionData.CurrentSoftCoin >= SkinManager.MaxSoftCoin) ? MaxGoldColor : NormalGoldColor;

        int levelIndex = Mathf.Clamp(SessionData.LastLevelUnlocked, 0, 7);
        RouletteCostOutput.text = SessionData.CurrentSoftCoin + "/" + RouletteController.Instance.CostPerLevel.levels[levelIndex];

        RouletteCostBar.fillAmount = Mathf.Clamp((float)SessionData.CurrentSoftCoin / (float)(RouletteController.Instance.CostPerLevel.currentCost), 0, 1);

        RouletteButton.GetComponent<Image>().color = RouletteController.CanAffordRoulette ? ActiveColor : InactiveColor;
    }

    /// <summary>
    /// The base earnings were already credited, so only the extra (multiplier − 1) share is added.
    /// With MoneyEarned 40 and multiplier 3, 80 is added.
    /// </summary>
    public void UpdateGoldMultiplier(int multiplier)
    {
        SessionData.AddMoney(MoneyEarned * (multiplier - 1));

        GOMoneyOutput.text = LCMoneyOutput.text = SessionData.CurrentSoftCoin + "<sprite=0>";
        print(LCMoneyOutput.text);
        UpdateGoldCost();
    }

    #endregion

    #region MoneyCountFX

    /// <summary>
    /// Waits before the coins are credited and the count-up begins.
    /// </summary>
    IEnumerator C_StartMoneyCountFX(float score, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SetInitialMoney(score);
    }

    /// <summary>
    /// The balance is snapshotted before AddMoney so the count-up runs from the old balance to the
    /// new one.
    /// </summary>
    private void SetInitialMoney(float score)
    {
        initialGoldAmount = SessionData.CurrentSoftCoin;

        // The cast applies to score alone, so fractions are dropped first. A score of 12.9 at 5
        // coins per second earns 60.
        int scorePerSecond = (int)score * SkinManager.Instance.SoftCoinPerSecondAndLevel[LevelManager.Instance.CurrentLevelIndex];
        MoneyEarned = scorePerSecond;

        SessionData.AddMoney(MoneyEarned);

        StartCoroutine(ShowMultiplierButton());

        soundTimer = 0;
        RouletteButton.GetComponent<Image>().color = (SessionData.CurrentSoftCoin >= RouletteController.Instance.CostPerLevel.currentCost) ? ActiveColor : InactiveColor;

        goldTimer = 0;
        updatingMoneyOutput = true;
    }

    /// <summary>
    /// Lerp clamps its fraction at 1. From 100 to 160 over 2 s, goldTimer 1 shows 130.
    /// </summary>
    private void UpdateMoneyOutput()
    {
        goldTimer += Time.deltaTime;
        soundTimer += Time.deltaTime;

        moneyUpdate = Mathf.Lerp(initialGoldAmount, SessionData.CurrentSoftCoin, goldTimer / GoldUpdateTime);

        int moneyUpdateClamped = (int)moneyUpdate;

        // The pitch offset is recomputed at most once per SecondsBetweenCoinSounds, after which
        // the timer restarts.
        if (soundTimer > SecondsBetweenCoinSounds)
        {
            float currentFormOffet = Mathf.Lerp(minPitchSoundFX, maxPitchSoundFX, goldTimer / GoldUpdateTime);

            soundTimer = 0;
        }

        // The text is capped at MaxSoftCoin, but the colour compares the uncapped value.
        GOMoneyOutput.text = LCMoneyOutput.text = Mathf.Clamp(moneyUpdateClamped, 0, SkinManager.MaxSoftCoin) + "<sprite=0>";
        GOMoneyOutput.color = LCMoneyOutput.color = (moneyUpdateClamped >= SkinManager.MaxSoftCoin) ? MaxGoldColor : NormalGoldColor;

        int levelIndex = Mathf.Clamp(SessionData.LastLevelUnlocked, 0, 7);
        RouletteCostOutput.text = moneyUpdateClamped + "/" + RouletteController.Instance.CostPerLevel.levels[levelIndex];
        RouletteCostBar.fillAmount = Mathf.Clamp((float)moneyUpdateClamped / (float)RouletteController.Instance.CostPerLevel.currentCost, 0, 1);
        RouletteButton.GetComponent<Image>().color = (moneyUpdateClamped >= RouletteController.Instance.CostPerLevel.currentCost) ? ActiveColor : InactiveColor;
        // Once the duration has elapsed, SetFinalMoneyOutput writes the true balance and stops the
        // animation.
        if (goldTimer >= GoldUpdateTime)
            SetFinalMoneyOutput();
    }
    private void SetFinalMoneyOutput() {
        UpdateGoldCost();
        updatingMoneyOutput = false;
        AdsManager._CanShowMultiplierPopup = true;
    }

    /// <summary>
    /// Appears only on the game-over screen and only after a long enough run. The bonus shown
    /// equals what UpdateGoldMultiplier adds when called with GoldMultiplier.
    /// </summary>
    IEnumerator ShowMultiplierButton()
    {
        yield return new WaitForSeconds(0.25f);
        if (!levelCompletePanel.activeInHierarchy && LevelManager.Instance.PlayTime >= AdsManager.Instance.MinimumDurationForMultiplierToAppear)
        {
            multiplierButton.gameObject.SetActive(true);
            MultiplierOutput.text = "+" + (MoneyEarned * (AdsManager.Instance.GoldMultiplier - 1)) + "<sprite=1>";
        }
    }

    #endregion

    /// <summary>
    /// States other than Completed and Crashed show no panel, but the canvases still switch and the
    /// camera still moves.
    /// </summary>
    public IEnumerator C_ShowEndGameUI(float timer)
    {
        yield return new WaitForSeconds(timer);

        AdsManager.Instance.BannerAd_Show();

        eventSystem.SetActive(true);
        inGameCanvas.SetActive(false);
        endGameCanvas.SetActive(true);

        switch (GameManager.currentState)
        {
            case CurrentGameStatus.Completed:
                ShowLevelCompleteUI();
                break;

            case CurrentGameStatus.Crashed:
                ShowGameOverUI();
					break;
        }

        Vector3 camPos = Camera.main.transform.position;
        // Shifts the camera to x = −40 and keeps its y and z.
        Camera.main.transform.position = new Vector3(-40, camPos.y, camPos.z);
    }

    //Display the Game Over panel
    void ShowGameOverUI()
    {
        gameOverPanel.SetActive(true);

        GOScoreOutput.text = GameManager.Score.ToString("F2");
        GOHighScoreOutput.text = SessionData.CurrentHighScore.ToString("F2");

        StartCoroutine(C_StartMoneyCountFX(GameManager.Score, 0.7f));

        // A tie with the stored high score also counts as a new high score.
        GOTitle.text = (GameManager.Score >= SessionData.CurrentHighScore) ? "NEW HIGH SCORE" : "GAME OVER";
    }

    //Display the Level Complete panel
    void ShowLevelCompleteUI()
    {
        levelCompletePanel.SetActive(true);

        LCHighScoreOutput.text = SessionData.CurrentHighScore.ToString("F2");

        StartCoroutine(C_StartMoneyCountFX(GameManager.Score, 0.7f));

        UpdateUnlockedDataOutputs();

    }

    public void ShareScreenshot()
    {
        // Uses the current level's stored high score and shows the level number from one.
        string text = "I survived " + SessionData.GetHighScore(LevelManager.Instance.CurrentLevelIndex) + " seconds at level " + (LevelManager.Instance.CurrentLevelIndex + 1) + " of" + " #DiagonalHell!\nCan you beat me?\n" + "https://game-share.example/dh";
        System.DateTime now = System.DateTime.Now;
        // The name has minute resolution, so two shares within the same minute get the same name.
        string fileName = "dh-screenshot"+"_"+now.Year+"-"+now.Month+"-"+now.Day+"_"+now.Hour+"-"+now.Minute;
        StartCoroutine(DG.Share.ScreenshotAndShare(fileName, text));
    }

    public void GoToLeaderboards()
    {
        if (CloudOnceManager.Instance != null)
        {
            //Leaderboards are made per level.
            CloudOnceManager.Instance.ShowOneLeaderboard(LevelManager.Instance.CurrentLevelIndex);
        }
    }

    public void GoToAchievements()
    {
        if (CloudOnceManager.Instance != null)
        {
            CloudOnceManager.Instance.ShowAchievements();
        }
    }

    /// <summary>
    /// Updates the level complete info texts and unlocks the matching achievements.
    /// </summary>
    public void UpdateUnlockedDataOutputs()
    {
        string endlessLevelStr = string.Empty, nextLevelUnlockedStr = string.Empty, skinsUnlockedStr = string.Empty;

        int lastLevelPlayed = SessionData.LastLevelUnlocked;

        // TotalLevels is the last level's index, so a LastLevelUnlocked up to TotalLevels means a
        // level remains unplayed. The achievements below are tied to values 6 and 7.
        if (lastLevelPlayed <= SessionData.TotalLevels)
        {
            // Both branches show the same endless text. With CurrentLevel 2 this gives "ENDLESS
            // LEVEL 3" and "LEVEL 4 UNLOCKED".
            endlessLevelStr = "ENDLESS LEVEL " + (SessionData.CurrentLevel + 1) + " AVAILABLE";
            nextLevelUnlockedStr = "LEVEL " + (SessionData.CurrentLevel + 2) + " UNLOCKED";
            skinsUnlockedStr = "LEVEL " + (SessionData.CurrentLevel + 2) + " SKINS UNLOCKED";

            switch (lastLevelPlayed)
            {
                case 6:
                    // Uses Unity's object truth test, which also treats a destroyed manager as
                    // absent.
                    if (CloudOnceManager.Instance)
                        CloudOnceManager.Instance.UnlockAchievement(CloudIDs.AchievementIDs.DiagonalHeaven);
                    break;
                case 7:
                    if (CloudOnceManager.Instance)
                        CloudOnceManager.Instance.UnlockAchievement(CloudIDs.AchievementIDs.MasterOfDarkness);
                    break;
            }
        }
        else
        {
            endlessLevelStr = "ENDLESS LEVEL " + (SessionData.CurrentLevel + 1) + " AVAILABLE";
            nextLevelUnlockedStr = "ALL LEVELS COMPLETED!";
            skinsUnlockedStr = "ALL SKINS OBTAINABLE!";

            if (CloudOnceManager.Instance)
                CloudOnceManager.Instance.UnlockAchievement(CloudIDs.AchievementIDs.MasterOfHell);
        }

        endlessLevelOutput.text = endlessLevelStr;
        nextLevelUnlockedOuput.text = nextLevelUnlockedStr;
        skinsUnlockedOutput.text = skinsUnlockedStr;
    }

    public void MainMenu()
    {
        print("MAINMENUUUUUU");
        // Roulette attempts are reset on every press, even a repeated one.
        RouletteController.Instance.ResetRouletteAttempts();
        // Preloading runs on every press; the first press per scene instance (touchTimes is only
        // zeroed in Start) fades out and activates it.
        StartCoroutine(PreLoadScene("main_menu", false));

        if (touchTimes == 0)
        {
            touchTimes++;
            KeepLoadingLevel();
        }
    }

    public void PlayAgain()
    {
        if (touchTimes == 0)
        {
            touchTimes++;
            StartCoroutine(PreLoadScene("game_scene", false));

            // An interstitial is shown only if no rewarded video was seen and the network is
            // reachable. The navigation buttons are disabled while it plays, and loading continues
            // in its callback.
            if (!rewardedVideoSeen && Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (AdsManager.Instance)
                {
                    GameObject panel = GameObject.Find("NavigationBtns");
                    if (panel != null)
                    {
                        Button[] buttons = panel.GetComponentsInChildren<Button>();
                        for (int i = 0; i < buttons.Length; i++)
                        {
                            buttons[i].enabled = false;
                        }
                    }

                    AdsManager.Instance.ShowInterChange(delegate () { KeepLoadingLevel(); });
                }
                else
                {
                    KeepLoadingLevel();
                }
            }
            else
            {
                KeepLoadingLevel();
            }
        }
    }
    
    /// <summary>
    /// Finishes within StartCoroutine because it yields only to end. Both callers pass false and
    /// call KeepLoadingLevel themselves.
    /// </summary>
    private IEnumerator PreLoadScene(string sceneName, bool keepLoading)
    {
        if (asyncSceneChargeOp == null)
        {
            print("PEEEEEEEE");
            AdsManager.Instance.BannerAd_Hide();
            asyncSceneChargeOp = SceneManager.LoadSceneAsync(sceneName);
            asyncSceneChargeOp.allowSceneActivation = false;
        }
        if (keepLoading)
        {
            KeepLoadingLevel();
        }
        yield break;
    }

    public void KeepLoadingLevel()
    {
        // Stops a second fade and load from starting while one is underway.
        if (!isChargingOtherLevel)
        {
            isChargingOtherLevel = true;
            FadeController.FadeOut(delegate () { StartCoroutine(LoadLevel()); });
        }
    }

    /// <summary>
    /// asyncSceneChargeOp must already exist from PreLoadScene, which callers start just before.
    /// </summary>
    private IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(0.5f);
        asyncSceneChargeOp.allowSceneActivation = true;
    }

    /// <summary>
    /// Loads synchronously, bypassing the preload and the fade.
    /// </summary>
    public void RestartLevel()
    {
        SceneManager.LoadScene("game_scene");
    }

    public void GoToMainMenu()
    {
        print("GOTOMAINMENUUUUU");
        SceneManager.LoadScene("main_menu");
    }

    public Button MultiplierButton
    {
        get
        {
            return multiplierButton;
        }
        set
        {
            multiplierButton = value;
        }
    }
}
