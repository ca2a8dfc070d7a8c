/*
 * Runs the game's interstitial, banner and rewarded video ads, the timing of the gold multiplier
 * popup, and a cross-promotion store link. LoadInitialData resets the counters and reads the
 * ads-removed flags. It then has LoadAdsDataFromServer choose the interstitial timing table, and
 * FinishLoad loads a banner and an interstitial before telling GameLoader that loading is done.
 * While the game scene is active, Update advances the interstitial timer, whose limit
 * UpdateDeathTimer picks from the death count, and the multiplier timer. RewardedAd_Show stores
 * two static callbacks that the rewarded-ad event handlers later invoke.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using PopupSystem;
using PopupSystem.PopupEvents;
using UnityEngine;
using UnityEngine.UI;

public class AdsManager : ILoaderData
{
	public delegate void Callback();

	public static AdsManager Instance { get; set; }

	[Header("Ad Timers Data")]
	public AdTimePerDeaths[] adTimesPerDeaths;
	float[] adsTime;
	/// <summary>
	/// Flat copies of the table's two columns. LoadAdsDataFromServer empties them before calling
	/// SetObject on this instance, and its callback reads them afterwards, so whatever lands in
	/// them becomes the new table. They are also what SaveServerCheckData writes to PlayerPrefs.
	/// </summary>
	public float[] AdsTime {
		get {
			return adsTime;
		}
		set {
			adsTime = value;
		}
	}
	int[] adsDeathCount;
	public int[] AdsDeathCount {
		get {
			return adsDeathCount;
		}
		set {
			adsDeathCount = value;
		}
	}
	/// <summary>
	/// Current interval in seconds chosen by UpdateDeathTimer. timer counts up to it while playing.
	/// </summary>
	float timeIndicator;
	float timer = 0;
	[HideInInspector]
	public bool CanShowInterstitial = false;

	[SerializeField]
	float loadRewardedTimeLimit;

	/// <summary>
	/// Set by each RewardedAd_Show call and invoked by the static rewarded handlers, so a later
	/// show replaces the earlier pair.
	/// </summary>
	private static Callback callbackRewarded;
	private static Callback callbackClosed;

	public float minutesWithAdsTemporalyRemoved;
	public DateTime AdsReactivationDate;

	[Header("Gold Multiplier Data")]
	public float TimeBetweenGoldMultiplierPopups;
	public int DeathsBetweenGoldMultiplierPopups;
	public float MinimumDurationForMultiplierToAppear;
	int goldDeaths = 0;
	[Range(1, 10)]
	public int GoldMultiplier;
	float goldMultiplierTimer = 0;
	public static bool _CanShowMultiplierPopup = false;
	public float DelayUntilPopupShowing;
	/// <summary>
	/// Set when a shown interstitial closes with a callback. The next game_scene load then destroys
	/// that interstitial.
	/// </summary>
	bool destroyInterOnSceneLoad = false;

	private static string kApplicationID = string.Empty;
	private static string kBannerID = "YOUR_BANNER_AD_UNIT_ID";
	private static string kInterstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	private static string kRewardedVideoID = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

	private InterstitialAd interstitialAd;
	/// <summary>
	/// Preloaded interstitial. ShowInterChange moves it into interstitialAd and starts loading a
	/// replacement before showing it.
	/// </summary>
	private InterstitialAd interBuffer;
	private BannerView bannerAd;
	private RewardBasedVideoAd rewardedAd;

	[HideInInspector]
	public int deaths = 0;

	public static bool adsRemoved = false;
	public static bool adsRemovedTemporaly = false;

	[HideInInspector]
	public bool CanUpdateTimers = false;

	[Header("Cross-Promotion Data")]
	[SerializeField]
	GameObject crossPromotionCanvas;
	[SerializeField]
	Transform crossPromotionPanel;
	[SerializeField]
	Button crossPromotionInterstitialCloseButton;
	[SerializeField]
	private Image crossPromotionImage;
	[SerializeField]
	private CrossPromotionAd[] ads;
	int adToShow = 0;
	public int adsBetweenCrossPromotion;
	[HideInInspector]
	public int adsCount = 0;

	public GameObject LoadRewardedCanvas;

	void Awake()
	{
		// Keeps the first instance across scene loads and destroys any later copy.
		if (Instance == null)
		{
			Instance = this;
			transform.parent = null;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	void OnEnable()
	{
		SceneManager.sceneLoaded += OnLevelFinishedLoading;

		// The plugin's shared rewarded-video object, so these handlers receive events for every
		// rewarded load and show made through it.
		this.rewardedAd = RewardBasedVideoAd.Instance;

		this.rewardedAd.OnAdRewarded += RewardedAd_OnAdRewarded;
		this.rewardedAd.OnAdClosed += RewardedAd_OnAdClosed;
		this.rewardedAd.OnAdLoaded += RewardedAd_OnAdLoaded;
		this.rewardedAd.OnAdFailedToLoad += RewardedAd_OnAdFailed;
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;

		if(this.rewardedAd != null)
		{
			this.rewardedAd.OnAdRewarded -= RewardedAd_OnAdRewarded;
			this.rewardedAd.OnAdClosed -= RewardedAd_OnAdClosed;
			this.rewardedAd.OnAdLoaded -= RewardedAd_OnAdLoaded;
			this.rewardedAd.OnAdFailedToLoad -= RewardedAd_OnAdFailed;
		}

		
	}

	bool rewardedSeen = false, bannerLoaded = false, rewardLoading = false;
	float rewardingTimer = 0;

	private void RewardedAd_OnAdLoaded(object sender, EventArgs args)
	{

		rewardLoading = false;
		// The load canvas is active only when RewardedAd_Show had to start a load, so the ad is
		// shown as soon as it arrives. A plain preload keeps the ad for later.
		if (LoadRewardedCanvas.activeInHierarchy)
		{
			LoadRewardedCanvas.SetActive(false);

			GameAnalizer._InBackgroundBecauseOfAd = true;
			this.rewardedAd.Show();
		}
	}

	private void RewardedAd_OnAdFailed(object sender, AdFailedToLoadEventArgs e)
	{
		rewardLoading = false;
		rewardingTimer = 0;
		// An error popup appears only if the player was waiting on the load canvas. Its wording
		// depends on the session's internet flag.
		if (LoadRewardedCanvas.activeInHierarchy)
		{
			LoadRewardedCanvas.SetActive(false);

            string message = string.Empty;

            if (SessionData.DoWeHaveInternet)
            {
                message = "ERROR LOADING REWARDED ADS\nTRY AGAIN IN A FEW MINUTES";
            }
            else
            {
                message = "OOPS!\nIT SEEMS YOU DON'T HAVE INTERNET CONNECTION";
            }
			PopupManager.ShowTypePopup(PopupManager.MessageType.ERROR, message, "ERROR", "OK");
		}
	}

	/// <summary>
	/// Each of the three status updates adds a quarter of totalPercent, and FinishLoad adds the
	/// last quarter. For example, totalPercent 20 gives four steps of 5.
	/// </summary>
	public override void LoadInitialData(float totalPercent)
	{
		GameLoader.UpdateStatus("Resetting ads internal controllers");
		adsCount = 0;
		CanShowInterstitial = false;
		goldMultiplierTimer = 0;
		timer = 0;
		rewardingTimer = 0;

		GameLoader.UpdateStatus(totalPercent * 0.25f, "Resetting interstitial counters");
		ResetDeaths();
		UpdateDeathTimer();

		GameLoader.UpdateStatus(totalPercent * 0.25f, "Checking if ads removed");
		CheckIfAdsRemoved();

		GameLoader.UpdateStatus(totalPercent * 0.25f, "Setting cross-promotion features");
		crossPromotionInterstitialCloseButton.onClick.AddListener(() =>
		{
			KeepLoadingLevel();
		});
		LoadRewardedCanvas.SetActive(false);

		LoadAdsDataFromServer(totalPercent);

		// Recomputed because loading may have replaced adTimesPerDeaths. If the server callback
		// finishes after this method returns, AddDeath recomputes it next.
		UpdateDeathTimer();
	}

	/// <summary>
	/// Same reset and load sequence without progress messages. FinishLoad still reports through
	/// GameLoader with a percent of 0.
	/// </summary>
	void LoadInitialData()
	{
		adsCount = 0;
		CanShowInterstitial = false;
		goldMultiplierTimer = 0;
		timer = 0;
		rewardingTimer = 0;

		ResetDeaths();
		UpdateDeathTimer();

		CheckIfAdsRemoved();

		crossPromotionInterstitialCloseButton.onClick.AddListener(() =>
		{
			KeepLoadingLevel();
		});
		LoadRewardedCanvas.SetActive(false);

		LoadAdsDataFromServer();

		UpdateDeathTimer();
	}

	/// <summary>
	/// The source is chosen by the time since the stored check. A missing or unparsable check time
	/// counts as 24 hours, so the server is asked. Otherwise the difference is today minus the
	/// stored time.
	/// </summary>
	private void LoadAdsDataFromServer(float totalPercent = 0)
	{
		adsTime = new float[0];
		adsDeathCount = new int[0];
		DateTime today = DateTime.Now;
		DateTime lastCheckedServerTime;
		TimeSpan difference = TimeSpan.FromHours(0);
		if (!PlayerPrefs.HasKey("adsManager-lastTimeSinceServerChecked"))
		{
			lastCheckedServerTime = today;
			lastCheckedServerTime.Add(new TimeSpan(-24, 0, 0));
			difference = TimeSpan.FromHours(24);
		}
		else
		{
			if(!DateTime.TryParse(PlayerPrefs.GetString("adsManager-lastTimeSinceServerChecked"), out lastCheckedServerTime))
			{
				lastCheckedServerTime = today;
				lastCheckedServerTime.Add(new TimeSpan(-24, 0, 0));
				difference = TimeSpan.FromHours(24);
			}
			else
			{
				difference = today - lastCheckedServerTime;
			}
		}

		// With no JSONClassSeter instance, or under 24 hours since the last check, the serialized
		// table is used unless a cached table exists in PlayerPrefs, in which case the cached one
		// replaces it.
		if (JSONClassSeter.Instance && difference.TotalHours >= 24)
		{
			JSONClassSeter.Instance.SetObject<AdsManager>(this, "http://ads-data.example/dh-onlinedata/adstimer.dh", () =>
			{
				// Non-empty server data rebuilds the table and stamps the check time. Empty data
				// falls back to the cached table, or stores the current one on first run.
				if (adsTime.Length > 0)
				{
					adTimesPerDeaths = new AdTimePerDeaths[adsTime.Length];
					for (int i = 0; i < adsTime.Length; i++)
					{
						adTimesPerDeaths[i].time = adsTime[i];
						adTimesPerDeaths[i].minDeaths = adsDeathCount[i];
					}
					// The "g" format is the culture's short date and time, read back by
					// DateTime.TryParse, so the check time has minute precision.
					PlayerPrefs.SetString("adsManager-lastTimeSinceServerChecked", today.ToString("g"));
				}
                else
				{
					if (PlayerPrefs.HasKey("adsManager-lastTimeSinceServerChecked"))
					{
						LoadServerCheckData();
					}
					else
					{
						PlayerPrefs.SetString("adsManager-lastTimeSinceServerChecked", today.ToString("g"));
						SaveServerCheckData();
					}
				}
				// Persists whichever table adTimesPerDeaths holds now, so the next launch can
				// reuse it.
				SaveServerCheckData();
				FinishLoad(totalPercent);
			});
		}
		else
		{
			adsTime = new float[adTimesPerDeaths.Length];
			adsDeathCount = new int[adTimesPerDeaths.Length];
			for (int i = 0; i < adTimesPerDeaths.Length; i++)
			{
				adsTime[i] = adTimesPerDeaths[i].time;
				adsDeathCount[i] = adTimesPerDeaths[i].minDeaths;
			}
			if (PlayerPrefs.HasKey("adsManager-lastTimeSinceServerChecked"))
			{
				LoadServerCheckData();
			}
			else
			{
				PlayerPrefs.SetString("adsManager-lastTimeSinceServerChecked", today.ToString("g"));
				SaveServerCheckData();
			}
			FinishLoad(totalPercent);
		}
	}

	/// <summary>
	/// Saves the server check data.
	/// </summary>
	private void SaveServerCheckData()
	{
		// Rebuilds the flat arrays from the table, then writes each as a comma-separated string.
		// Times use the invariant culture so the decimal mark is '.' and never clashes with the
		// list separator. For example, times {30, 45.5} and deaths {0, 3} are stored as "30,45.5"
		// and "0,3".
		adsTime = new float[adTimesPerDeaths.Length];
		adsDeathCount = new int[adTimesPerDeaths.Length];
		for (int i = 0; i < adTimesPerDeaths.Length; i++)
		{
			adsTime[i] = adTimesPerDeaths[i].time;
			adsDeathCount[i] = adTimesPerDeaths[i].minDeaths;
		}
		string deathsToSave = string.Empty;
		for (int i = 0; i < adsDeathCount.Length; i++)
		{
			deathsToSave += adsDeathCount[i].ToString();
			if (i < adsDeathCount.Length - 1)
			{
				deathsToSave += ",";
			}
		}
		PlayerPrefs.SetString("adsManager-adsDeathCount", deathsToSave);
		deathsToSave = string.Empty;
		for (int i = 0; i < adsTime.Length; i++)
		{
			deathsToSave += adsTime[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
			if (i < adsTime.Length - 1)
			{
				deathsToSave += ",";
			}
		}
		PlayerPrefs.SetString("adsManager-adsTime", deathsToSave);
	}

	private void LoadServerCheckData()
	{
		// Reverses SaveServerCheckData. The two lists pair up by index, so the stored strings must
		// hold the same number of items.
		System.Collections.Generic.List<int> deaths = new System.Collections.Generic.List<int>();
		string rawData = PlayerPrefs.GetString("adsManager-adsDeathCount");
		string[] values = rawData.Split(',');
		for (int i = 0; i < values.Length; i++)
		{
			deaths.Add(int.Parse(values[i]));
		}
		adsDeathCount = deaths.ToArray();
		System.Collections.Generic.List<float> times = new System.Collections.Generic.List<float>();
		rawData = PlayerPrefs.GetString("adsManager-adsTime");
		values = rawData.Split(',');
		for (int i = 0; i < values.Length; i++)
		{
			times.Add(float.Parse(values[i], System.Globalization.CultureInfo.InvariantCulture));
		}
		adsTime = times.ToArray();
		// The table is replaced only when at least one time was read back.
		if (adsTime.Length > 0)
		{
			adTimesPerDeaths = new AdTimePerDeaths[adsTime.Length];
			for (int i = 0; i < adsTime.Length; i++)
			{
				adTimesPerDeaths[i].time = adsTime[i];
				adTimesPerDeaths[i].minDeaths = adsDeathCount[i];
			}
		}
	}

	/// <summary>
	/// Loading the banner and the interstitial here means they start once the timing table is
	/// settled.
	/// </summary>
	private void FinishLoad(float totalPercent = 0)
	{
		BannerAd_Load();
		InterstitialAd_Load();

		GameLoader.UpdateStatus(totalPercent * 0.25f);
		GameLoader.FinishLoad();
	}

	void Update()
	{
		// Timers run only after a game_scene load enables them. The main menu disables them again.
		if (CanUpdateTimers)
		{
			UpdateAdTimer();
			UpdateMultiplierTimer();
		}
		if (adsRemovedTemporaly)
		{
			CheckTemporalyDisableAdsCountdown();
		}

		if (rewardLoading)
		{
			// While a rewarded load is pending, each frame after 0.2 s makes sure the failure handler
			// is subscribed, once: a later failure event runs RewardedAd_OnAdFailed one time.
			rewardingTimer += Time.deltaTime;

			if (rewardingTimer >= 0.2f)
			{
				rewardedAd.OnAdFailedToLoad -= RewardedAd_OnAdFailed;
				rewardedAd.OnAdFailedToLoad += RewardedAd_OnAdFailed;
			}
		}
	}

	void CheckTemporalyDisableAdsCountdown()
	{
		// the reactivation date has passed
		if ((AdsReactivationDate - DateTime.Now).TotalSeconds <= 0)
		{
			EnableAds();
		}
	}

	/// <summary>
	/// Runs the caller's close callback, then undoes the mute applied by RewardedAd_Show.
	/// </summary>
	public static void RewardedAd_OnAdClosed(object sender, EventArgs e)
	{
		callbackClosed();

		UIAudioManager.Instance.MuteAudio(false);
	}

	/// <summary>
	/// Marks the rewarded video as seen on UIManager when one exists, after the caller's reward
	/// callback.
	/// </summary>
	public static void RewardedAd_OnAdRewarded(object sender, Reward e)
	{
		callbackRewarded();

        if (UIManager.Instance)
        {
            UIManager.Instance.RewardedVideoSeen = true;
        }
	}

	/// <summary>
	/// Each game_scene load first destroys an interstitial flagged on close, then requests a new
	/// buffer if none is pending, and clears the multiplier popup flag.
	/// </summary>
	public void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		if (scene.name.Equals("main_menu"))
		{
			CanUpdateTimers = false;
		}
		else if (scene.name.Equals("game_scene"))
		{
			if (destroyInterOnSceneLoad)
			{
				destroyInterOnSceneLoad = false;
				InterstitialAd_Destroy();
			}
			if (interBuffer == null)
			{
				InterstitialAd_Load();
			}
			CanUpdateTimers = true;
			if (AdsManager._CanShowMultiplierPopup)
			{
				AdsManager._CanShowMultiplierPopup = false;
			}
		}
		// Re-reading the flags here lets a purchase or temporary removal take effect on the next
		// scene.
		CheckIfAdsRemoved();
	}

	/// <summary>
	/// Writes default values on first run so the Get calls below always find a key.
	/// </summary>
	public void CheckIfAdsRemoved()
	{
		if (!PlayerPrefs.HasKey("AdsRemoved"))
		{
			PlayerPrefs.SetInt("AdsRemoved", 0);
		}
		adsRemoved = PlayerPrefs.GetInt("AdsRemoved") > 0;

		if (!PlayerPrefs.HasKey("AdsRemovedTemporaly"))
		{
			PlayerPrefs.SetInt("AdsRemovedTemporaly", 0);
		}
		adsRemovedTemporaly = PlayerPrefs.GetInt("AdsRemovedTemporaly") > 0;

		if (!PlayerPrefs.HasKey("ReactivateAdsDate"))
		{
			PlayerPrefs.SetString("ReactivateAdsDate", System.DateTime.Now.ToString("g"));
		}
		// On a parse failure the out value becomes DateTime.MinValue, which is already past, so an
		// active temporary removal ends on the next Update.
		System.DateTime.TryParse(PlayerPrefs.GetString("ReactivateAdsDate"), out AdsReactivationDate);
	}

	///////////////////////////////// INTERSTITIAL

	public void InterstitialAd_Load()
	{
		// Does nothing while ads are removed or offline. A successful load leaves the ad in
		// interBuffer.
		if (!adsRemoved && !adsRemovedTemporaly)
		{
			try
			{
                if (SessionData.DoWeHaveInternet)
                {
                    this.interBuffer = new InterstitialAd(kInterstitialID);
                    AdRequest request = new AdRequest.Builder().Build();
                    // Load the interstitial with the request.
                    this.interBuffer.LoadAd(request);
                    this.interBuffer.OnAdLoaded += (object sender, EventArgs e) => { };
                    // A failed ad is destroyed; the next game scene load requests a new one.
                    this.interBuffer.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs e) => { this.interBuffer.Destroy(); this.interBuffer = null; };
                }
			}
			catch (Exception e)
			{
				print((e));
			}
		}
	}

	/// <summary>
	/// The caller's callback runs whether or not an ad is shown, so its flow continues either way.
	/// A show needs a loaded buffer and an elapsed interval.
	/// </summary>
	public void ShowInterChange(Callback call)
	{
		if (!adsRemoved && !adsRemovedTemporaly && interBuffer != null && interBuffer.IsLoaded() && CanShowInterstitial)
		{
            if (interBuffer != null && interBuffer.IsLoaded())
            {
                this.interstitialAd = this.interBuffer;
                InterstitialAd_Load();
                InterstitialAd_Show(call);
            }
            else
            {
                call();
            }
        }
        else
        {
            call();
        }
	}

	/// <summary>
	/// Gated again by the interval flag. When it passes, the timer, flag and deaths reset, and call
	/// runs right after Show rather than after the ad closes.
	/// </summary>
	public void InterstitialAd_Show(Callback call)
	{
		if (!adsRemoved && !adsRemovedTemporaly)
		{
			try
			{
				if (interstitialAd.IsLoaded() && CanShowInterstitial)
				{
					GameAnalizer._InBackgroundBecauseOfAd = true;
					this.interstitialAd.OnAdClosed += (object sender, EventArgs e) =>
					{
						if (call != null)
						{
							destroyInterOnSceneLoad = true;
						}
					};

					// In the FirstMenu state nothing is displayed, yet call still runs and the
					// counters still reset.
					if(GameManager.currentState != CurrentGameStatus.FirstMenu)
					{
						this.interstitialAd.Show();
						GameAnalizer.AddInterstitialPerSession();
						adsCount++;
					}
                    call();
					timer = 0;
					CanShowInterstitial = false;
					ResetDeaths();
				}
				else
				{
					call();
				}
			}
			catch (Exception e)
			{
				call();
			}
		}
		else
		{
			call();
		}
	}

	/// <summary>
	/// Resumes the level load held up by the cross-promotion interstitial and hides its close
	/// button.
	/// </summary>
	void KeepLoadingLevel()
	{
		if (UIManager.Instance)
		{
			UIManager.Instance.KeepLoadingLevel();
		}
		crossPromotionInterstitialCloseButton.gameObject.SetActive(false);
	}

	///////////////////////////////// BANNER

	public void BannerAd_Load(bool forceLoad = false)
	{
		if (!adsRemoved && !adsRemovedTemporaly)
		{
			try
			{
                if (SessionData.DoWeHaveInternet)
                {
                    // Each call replaces the BannerView, destroying the previous one. forceLoad true
                    // shows the banner when it loads, and false loads it hidden.
                    BannerAd_Destroy();
                    bannerAd = new BannerView(kBannerID, AdSize.Banner, AdPosition.Bottom);
                    AdRequest request = new AdRequest.Builder().Build();

                    bannerAd.LoadAd(request);
                    // A show request made before loading finished is honoured through forceLoad.
                    // bannerLoaded lets BannerAd_Show reuse this view.
                    bannerAd.OnAdLoaded += (object sender, EventArgs e) =>
                    {
                        if (!forceLoad)
                        {
                            BannerAd_Hide();
                        }
                        else
                        {
                            BannerAd_Show();
                        }
                        bannerLoaded = true;
                    };
                    bannerAd.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs e) =>
                    {
                        bannerLoaded = false;
                    };
                }
			}
			catch (Exception e)
			{
				
			}
		}
	}

	/// <summary>
	/// When no banner has loaded, it reloads with forceLoad so the banner appears once it arrives.
	/// </summary>
	public void BannerAd_Show()
	{
		if (!adsRemoved && !adsRemovedTemporaly)
        {
			try
			{
				if (!bannerLoaded)
				{
					BannerAd_Load(true);
				}
				else
				{
					bannerAd.Show();
				}
			}
			catch (Exception e)
			{
				
			}
		}
	}

	public void BannerAd_Hide()
	{
		if (bannerAd != null)
		{
			bannerAd.Hide();
		}
	}

	public void BannerAd_Destroy()
	{
		try
		{
			if (bannerAd != null)
			{
				bannerAd.Destroy();
			}
		}
		catch (Exception e)
		{

		}
	}
	public void InterstitialAd_Destroy()
	{
		try
		{
			if (interstitialAd != null)
			{
				interstitialAd.Destroy();
			}
		}
		catch (Exception e)
		{

		}
	}

	///////////////////////////////// REWARDED

	public void RewardedAd_Load()
	{
		// only load if no ad is loaded or loading yet.
		if (!IsRewardedAdLoaded && !rewardLoading)
		{
			// The loaded and failed handlers clear rewardLoading. rewardingTimer feeds the 0.2 s
			// check in Update.
			rewardLoading = true;
			rewardingTimer = 0;
			AdRequest request = new AdRequest.Builder().Build();
			this.rewardedAd.LoadAd(request, kRewardedVideoID);
		}
	}

	/// <summary>
	/// Three outcomes: show a loaded ad immediately, start a load behind the load canvas so
	/// OnAdLoaded shows it, or show an offline popup.
	/// </summary>
	public void RewardedAd_Show(Callback callbackRewarded, Callback callbackClosed)
	{
		AdsManager.callbackRewarded = callbackRewarded;
		AdsManager.callbackClosed = callbackClosed;

		// Audio stays muted until OnAdClosed unmutes it.
		UIAudioManager.Instance.MuteAudio(true);

		if (rewardedAd.IsLoaded())
		{
			GameAnalizer._InBackgroundBecauseOfAd = true;
			this.rewardedAd.Show();
		}
        else if (SessionData.DoWeHaveInternet)
		{
			RewardedAd_Load();
			LoadRewardedCanvas.SetActive(true);
		}
        else
        {
            PopupManager.ShowTypePopup(PopupManager.MessageType.ERROR, "OOPS!\nIT SEEMS YOU DON'T HAVE INTERNET CONNECTION.", "ERROR", "OK");
        }
	}

    public bool IsRewardedAdLoaded
    {
        get
        {
            return rewardedAd.IsLoaded();
        }
    }

	/// <summary>
	/// Resets both gold counters, so the next popup again needs the full interval or death count.
	/// </summary>
	public static void ShowGoldMultiplierAd()
	{
        _CanShowMultiplierPopup = false;

		Instance.ShowGoldMultiplierVideo();
		Instance.goldMultiplierTimer = 0;
		Instance.goldDeaths = 0;
	}

	void ShowGoldMultiplierVideo()
	{
		// Cleared before each show so that GoldMultiplierVideoClosed can tell whether the reward
		// fired before the close.
		rewardedSeen = false;
		RewardedAd_Show(() =>
		{
			GoldMultiplierVideoSeen();
		}, () =>
		{
			GoldMultiplierVideoClosed();
		});
	}

	void GoldMultiplierVideoSeen()
	{
        GameAnalizer.AddVideoPerSession();
        GameAnalizer.Send_VideoRewardedOrigin("GoldMultiplier");

        rewardedSeen = true;
        UIManager.Instance.UpdateGoldMultiplier(GoldMultiplier);
        UIManager.Instance.MultiplierButton.gameObject.SetActive(false);
	}

	void GoldMultiplierVideoClosed()
	{
		if (!rewardedSeen)
		{
			PopupSystem.PopupManager.ShowTypePopup(PopupManager.MessageType.ERROR, "VIDEO CLOSED BEFORE FINISHING.\nREWARD WILL NOT BE GRANTED.", "ERROR", "OK");
		}
	}
	
	/// <summary>
	/// More deaths can reach a later table entry, so the interval is recomputed.
	/// </summary>
	public void AddDeath()
	{
		deaths++;
		goldDeaths++;
		UpdateDeathTimer();
	}

	void ResetDeaths()
	{
		deaths = 0;
	}

	public static void DisableAdsForever()
	{
		adsRemoved = true;
		PlayerPrefs.SetInt("AdsRemoved", 1);
	}

	/// <summary>
	/// Stores the flag and a reactivation date. CheckTemporalyDisableAdsCountdown clears the flag
	/// in Update once that date passes.
	/// </summary>
	public static void DisableAdsTemporaly()
	{
		adsRemovedTemporaly = true;
		PlayerPrefs.SetInt("AdsRemovedTemporaly", 1);
		Instance.SetAdsRemovalDate();
		MenuDisableAdsManager.Instance.EnableAnimationNoAdsButton(1);
	}

	public static void EnableAds()
	{
		adsRemovedTemporaly = false;
		PlayerPrefs.SetInt("AdsRemovedTemporaly", 0);
		MenuDisableAdsManager.Instance.EnableAnimationNoAdsButton(0);
	}

	/// <summary>
	/// With 30 minutes, the date becomes now plus 30 min 15 s. The stored "g" string drops the
	/// seconds, so a reloaded date is rounded down to the minute.
	/// </summary>
	public void SetAdsRemovalDate()
	{
		System.DateTime dateCalc = System.DateTime.Now;
		dateCalc = dateCalc.AddMinutes(minutesWithAdsTemporalyRemoved);
		dateCalc = dateCalc.AddSeconds(15); // added some seconds so that we make sure it's enabled. 
		PlayerPrefs.SetString("ReactivateAdsDate", dateCalc.ToString("g"));
		AdsReactivationDate = dateCalc;
	}

	/// <summary>
	/// Entries apply one death early because of the minus one. For example, with table
	/// {60,0},{40,3},{20,6} and 2 deaths, index 2 fails (5 &lt;= 2 is false) and index 1 matches (2
	/// &lt;= 2), so the interval is 40. With no match, timeIndicator stays unchanged.
	/// </summary>
	void UpdateDeathTimer()
	{
		for (int i = adTimesPerDeaths.Length - 1; i >= 0; i--)
		{
			if (adTimesPerDeaths[i].minDeaths - 1 <= deaths)
			{
				timeIndicator = adTimesPerDeaths[i].time;
				i = -1;
			}
		}
	}

	/// <summary>
	/// Counts only in the Playing state. Once the interval is reached the timer stops until a show
	/// resets it, and deaths reset once when the flag turns on.
	/// </summary>
	public void UpdateAdTimer()
	{
		try
		{
			if (GameManager.currentState.Equals(CurrentGameStatus.Playing))
			{
				if (timer < timeIndicator)
				{
					timer += Time.deltaTime;
				}
				else if (!CanShowInterstitial)
				{
					CanShowInterstitial = true;
					ResetDeaths();
				}
			}
		}
		catch (Exception e)
		{

		}
	}

	/// <summary>
	/// Either the elapsed time or the death count enables the popup. Once it is enabled the timer
	/// stops until ShowGoldMultiplierAd resets it.
	/// </summary>
	void UpdateMultiplierTimer()
	{
		if (!_CanShowMultiplierPopup)
		{
			if (goldMultiplierTimer < TimeBetweenGoldMultiplierPopups)
			{
				goldMultiplierTimer += Time.deltaTime;
			}
			else
			{
				_CanShowMultiplierPopup = true;
			}

			if (goldDeaths >= DeathsBetweenGoldMultiplierPopups)
			{
				_CanShowMultiplierPopup = true;
			}
		}
	}

	#region Cross-Promotion
	/// <summary>
	/// Opens the listing for ads[adToShow], using the store app scheme on mobile platforms and the
	/// web page elsewhere, then resumes level loading.
	/// </summary>
	public void CrossPromotionInterstitialPressed()
	{
		// redirect link to play store.
		GameAnalizer.Send_CrossPromotionPressedInfo();

        if (Application.isMobilePlatform)
        {
            Application.OpenURL("market://details?id=" + ads[adToShow].appIdentifier);
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + ads[adToShow].appIdentifier);
        }
        KeepLoadingLevel();
	}
	#endregion
}
