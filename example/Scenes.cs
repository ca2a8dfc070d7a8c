// The objects each of the game's three scenes holds, built in code (no scene files): every script
// of src/ that belongs in a scene, its references and the named children the scripts look up, and
// the buttons wired to the public methods the scene calls.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	public static class Scenes
	{
		public static void Register()
		{
			UnityEngine.Engine.RegisterScene("loader", Loader);
			UnityEngine.Engine.RegisterScene("main_menu", MainMenu);
			UnityEngine.Engine.RegisterScene("game_scene", GameScene);
		}

		static Camera MainCamera(float size)
		{
			GameObject cam = Obj("Main Camera", null, typeof(Camera));
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			cam.GetComponent<Camera>().orthographicSize = size;
			return cam.GetComponent<Camera>();
		}

		static void Fade(Transform canvas)
		{
			FadeController fade = Add<FadeController>(Obj("Fade", canvas, typeof(RectTransform)));
			Image image = UI("FadeImage", fade.transform).GetComponent<Image>();
			image.color = new Color(0, 0, 0, 0);
			Set(fade, "fadeImage", image, "fadeTime", 0.3f);
		}

		static void InputFeedback(Camera cam)
		{
			InputFeedback feedback = Add<InputFeedback>(Obj("InputFeedback", cam.transform, typeof(SpriteRenderer)));
			feedback.MaxScale = 2; feedback.ExpandTime = 0.3f; feedback.MaxAlpha = 0.5f;
			feedback.ScaleBehaviour = AnimationCurve.Linear(0, 0, 1, 1);
			feedback.AlphaBehaviour = AnimationCurve.Linear(0, 0, 1, 1);
		}

		#region loader
		static void Loader()
		{
			MainCamera(5);
			GameObject canvas = Obj("LoaderCanvas", null, typeof(RectTransform));
			GameLoader loader = Wire(Add<GameLoader>(canvas));
			Set(loader, "AdsManagerLoadingPercent", 15f, "NotificationsManagerLoadingPercent", 25f, "PopupManagerLoadingPercent", 35f,
				"GameAnalizerLoadingPercent", 45f, "CloudManagerLoadingPercent", 60f, "SkinManagerLoadingPercent", 80f);
			FakeLoadingBar fake = Wire(Add<FakeLoadingBar>(Obj("FakeLoadingBar", canvas.transform, typeof(RectTransform))));
			fake.MinFillTime = 0.5f; fake.MaxFillTime = 1f;

			AdsManager ads = Wire(Add<AdsManager>(Obj("AdsManager", canvas.transform, typeof(RectTransform))),
				"crossPromotionPanel>crossPromotionCanvas", "crossPromotionInterstitialCloseButton>crossPromotionCanvas", "crossPromotionImage>crossPromotionCanvas");
			Set(ads, "adTimesPerDeaths", new[] { new AdTimePerDeaths { time = 120, minDeaths = 1 }, new AdTimePerDeaths { time = 90, minDeaths = 3 }, new AdTimePerDeaths { time = 60, minDeaths = 6 } },
				"loadRewardedTimeLimit", 5f, "minutesWithAdsTemporalyRemoved", 1f, "TimeBetweenGoldMultiplierPopups", 60f, "DeathsBetweenGoldMultiplierPopups", 3,
				"MinimumDurationForMultiplierToAppear", 1f, "GoldMultiplier", 2, "DelayUntilPopupShowing", 0.5f, "ads", new[] { Assets.PromotedGame }, "adsBetweenCrossPromotion", 3);
			((Button)Get(ads, "crossPromotionInterstitialCloseButton")).onClick.AddListener(ads.CrossPromotionInterstitialPressed);
			((GameObject)Get(ads, "crossPromotionCanvas")).SetActive(false);

			NotificationsManager notifications = Add<NotificationsManager>(Obj("NotificationsManager", canvas.transform));
			notifications.messages = new[] { "Can you reach level [RANK]? The craft is waiting.", "The corridors miss you. Come back and fly!" };
			notifications.freeGiftMessages = new[] { "Your free prize is ready!", "Spin the wheel: a free skin awaits." };
			notifications.dailyNotifications = new[] { new NotificationHour { daysFromClosingApp = 0, hour = 20, minutes = 30 }, new NotificationHour { daysFromClosingApp = 1, hour = 19, minutes = 0 } };
			notifications.delayedNotifications = new[] { new DelayedNotification { hours = 4 }, new DelayedNotification { days = 3 } };
			notifications.freeGiftNotification = new DelayedNotification { minutes = 30 };

			Popups(canvas.transform);
			Add<GameAnalizer>(Obj("GameAnalizer", canvas.transform));
			Add<CloudOnceManager>(Obj("CloudOnceManager", canvas.transform));
			SkinManager skins = Add<SkinManager>(Obj("SkinManager", canvas.transform));
			Set(skins, "SoftCoinPerSecondAndLevel", new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, "maxSoftCoin", 9999);
			Roulette(canvas.transform);
			UIAudioManager audio = Wire(Add<UIAudioManager>(Obj("UIAudioManager", canvas.transform)));
			WireStruct(audio, "SFX");
			Add<JSONClassSeter>(Obj("JSONClassSeter", canvas.transform));
			Add<FPSDisplay>(Obj("FPSDisplay"));
		}

		static void Popups(Transform parent)
		{
			PopupSystem.PopupManager popups = Add<PopupSystem.PopupManager>(Obj("PopupManager", parent, typeof(RectTransform)));
			GameObject popupCanvas = Obj("PopupCanvas", popups.transform, typeof(RectTransform));
			GameObject container = Obj("PopupContainer", popupCanvas.transform, typeof(RectTransform), typeof(Animator));
			GameObject bg = UI("PopupPanelBG", container.transform);
			GameObject panel = UI("PopupPanel", bg.transform);
			Text("TitleText", panel.transform);
			Text("BodyText", panel.transform);
			Button("RightButton", panel.transform);
			Button("LeftButton", panel.transform);
			Button("CenterButton", panel.transform);
			UI("CTAAnimation", container.transform);
			PopupSystem.PopupManager.PopUpButton ok = new PopupSystem.PopupManager.PopUpButton { Text = "OK", ButtonColor = Color.white, TextColor = Color.black };
			popups.DefaultPopUp = new PopupSystem.PopupManager.PopUpConstructor { TitleText = "INFO", BodyText = "", CenterButton = ok, RightButton = ok, LeftButton = ok };
		}

		static void Roulette(Transform parent)
		{
			RouletteController roulette = Add<RouletteController>(Obj("RouletteController", parent, typeof(RectTransform)));
			GameObject canvas = UI("RouletteCanvas", roulette.transform);
			GameObject panel = UI("RoulettePanel", canvas.transform);
			Set(roulette, "rouletteCanvas", canvas, "roulettePanel", panel);
			Wire(roulette, "buttonsPanel>RoulettePanel", "ExitRouletteBtn>buttonsPanel", "EquipAndExitRouletteBtn>buttonsPanel", "RetryRouletteBtn>buttonsPanel",
				"RetryBtnFiller>RetryRouletteBtn", "SkinRoulettePreview>RoulettePanel", "SkinStarsPreview>RoulettePanel", "SkinStatusPreview>RoulettePanel",
				"LevelSkinOutput>RoulettePanel", "Background>RoulettePanel", "EffectsAnimator>RoulettePanel", "RouletteBtn>RoulettePanel",
				"RoulettePriceOutput>RoulettePanel", "RoulettePriceBar>RoulettePanel", "RouletteCoinImg>RoulettePanel");
			roulette.EquipAndExitRouletteBtn.onClick.AddListener(() => roulette.ExitRouletteBtn.onClick.Invoke());
			roulette.CostPerLevel = new RouletteController.RouletteCost { levels = new[] { 50, 100, 150, 200, 300, 400, 500, 600 } };
			roulette.SkinCards = new RouletteController.SkinCardData
			{
				NormalCard = new Sprite { name = "card-normal" }, SuperiorCard = new Sprite { name = "card-superior" }, EliteCard = new Sprite { name = "card-legendary" },
				NormalCardLocked = new Sprite { name = "card-normal-locked" }, SuperiorCardLocked = new Sprite { name = "card-superior-locked" }, EliteCardLocked = new Sprite { name = "card-legendary-locked" },
				NormalCardStars = new Sprite { name = "stars-1" }, SuperiorCardStars = new Sprite { name = "stars-2" }, EliteCardStars = new Sprite { name = "stars-3" }
			};
			roulette.NormalSkinProbability = 70; roulette.SuperiorSkinProbability = 25; roulette.EliteSkinProbability = 5;
			roulette.LastUnlockedLevelMultiplier = 3; roulette.SecondLastUnlockedLevelMultiplier = 2;
			roulette.HoursBetweenFreeRoulettes = 6;
			roulette.ExtraSkinColor = new Color(0.2f, 0.8f, 0.2f, 1); roulette.TryAgainColor = new Color(0.9f, 0.6f, 0.1f, 1);
			roulette.TimerBeforeBlockingButton = 5;
			Set(roulette, "timerBeforeBlockingButtonMinLvl", 5f, "timerBeforeBlockingButtonMaxLvl", 3f);
			roulette.ActiveColor = Color.white; roulette.InactiveColor = Color.grey;
			roulette.TotalSpinTime = 3; roulette.SpinVelocity = 10;
			roulette.VelocityCurve = AnimationCurve.Linear(0, 1, 1, 0);
		}

		/// <summary>Fills a [Serializable] struct field's sources and clips with new ones named after its fields.</summary>
		static void WireStruct(Component owner, string field)
		{
			object boxed = Get(owner, field);
			foreach (System.Reflection.FieldInfo f in boxed.GetType().GetFields())
			{
				if (f.FieldType == typeof(AudioSource)) f.SetValue(boxed, Obj(f.Name, owner.transform, typeof(AudioSource)).GetComponent<AudioSource>());
				else if (f.FieldType == typeof(AudioClip)) f.SetValue(boxed, new AudioClip { name = f.Name });
				else if (f.FieldType == typeof(AudioClip[])) f.SetValue(boxed, new[] { new AudioClip { name = f.Name + "1" }, new AudioClip { name = f.Name + "2" }, new AudioClip { name = f.Name + "3" }, new AudioClip { name = f.Name + "4" } });
			}
			Set(owner, field, boxed);
		}
		#endregion

		#region main_menu
		static void MainMenu()
		{
			Camera cam = MainCamera(5);
			InputFeedback(cam);
			GameObject canvas = Obj("MenuCanvas", null, typeof(RectTransform), typeof(GraphicRaycaster));
			Transform c = canvas.transform;

			MeshRenderer background = Renderer<MeshRenderer>("Background", null);
			background.sharedMaterial.SetColor("_EmisColor", Color.black);
			Add<BackgroundParallax>(Renderer<MeshRenderer>("Parallax", null).gameObject).scrollSpeedX = 0.1f;

			// Level selector
			LevelSelectorManager selector = Add<LevelSelectorManager>(Obj("LevelSelector", c, typeof(RectTransform)));
			GameObject scroller = Obj("LevelScroller", selector.transform, typeof(RectTransform));
			scroller.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
			Obj("LevelsGroup", scroller.transform, typeof(RectTransform));
			GameObject buttonGroup = Obj("LevelBtnGroup", selector.transform, typeof(RectTransform));
			GameObject selectorBtn = UI("SelectorBtn", buttonGroup.transform);
			GameObject page = Obj("LevelPage", null, typeof(RectTransform));
			UI("Lock", page.transform);
			Text("LevelText", page.transform, "[LEVELNAME]\nBEST [LEVELSCORE]");
			GameObject levelButton = UI("LevelButton", null, typeof(Button));
			Text("LevelNumber", levelButton.transform);
			UI("LevelLock", levelButton.transform);
			TextMeshProUGUI tap = Text("TapAnywhereText", c);
			Set(selector, "menuLevelPrefab", UnityEngine.Engine.MakePrefab(page), "levelButtonPrefab", UnityEngine.Engine.MakePrefab(levelButton), "tapAnywhereText", tap,
				"validTouchTime", 0.1f, "validTouchDistance", 50f, "snapTime", 0.1f);

			Set(Add<MenuColorChanger>(background.gameObject), "background", background, "selector", selectorBtn.GetComponent<Image>(), "lockedColor", Color.grey, "scrollSpeedX", 0.6f);
			Set(Add<MenuMusicChanger>(Obj("MenuMusicChanger")), "mixer", Assets.Mixer);
			Add<MobileSwipeController>(Obj("SwipeController"));

			// Main view buttons
			GameObject freePrize = UI("FreePrizeButton", c, typeof(Button));
			UI("FreePrizeImg", freePrize.transform);
			Button skinsButton = Button("SkinsButton", c);
			Button settingsButton = Button("SettingsButton", c);
			Button noAdsButton = Button("NoAdsButton", c);
			Button servicesButton = Button("GameServicesButton", c);
			Button shareButton = Button("ShareButton", c);
			Button menuButton = Button("MenuButton", c);
			GameObject popupMenu = UI("PopupMenu", c);

			// Skin browser
			SkinSelectorManager skins = Add<SkinSelectorManager>(Obj("SkinSelectorManager", c, typeof(RectTransform)));
			GameObject skinPanel = UI("SkinSelectorPanel", c);
			GameObject levelPanel = UI("LevelSelectorPanel", skinPanel.transform);
			List<Button> levelButtons = new List<Button>();
			for (int i = 0; i < 8; i++)
			{
				Button b = Button("SkinLevel" + (i + 1), levelPanel.transform);
				Wire(Add<SkinLevelButton>(b.gameObject));
				levelButtons.Add(b);
			}
			GameObject skinButton = UI("SkinButton", null, typeof(Button));
			UI("SkinIcon", skinButton.transform);
			UI("Equipped", skinButton.transform);
			Text("SkinName", skinButton.transform);
			Set(skins, "SkinSelectorPanel", skinPanel, "LevelSelectorPanel", levelPanel, "SkinPreviewCard", UI("SkinPreviewCard", levelPanel.transform, typeof(Button)).GetComponent<Image>(),
				"LevelBtns", levelButtons.ToArray(), "SkinButtonTemplate", UnityEngine.Engine.MakePrefab(skinButton), "FreePrizeBtn", freePrize.GetComponent<Button>(),
				"ActiveColor", Color.white, "InactiveColor", Color.grey);
			Wire(skins, "BackBtn>SkinSelectorPanel", "PlayBtn>SkinSelectorPanel", "EquipBtn>SkinSelectorPanel", "SoftCoinOutput>SkinSelectorPanel",
				"TotalSkinCounter>SkinSelectorPanel", "lockSkinCounter>SkinSelectorPanel", "SkinPreviewImg>LevelSelectorPanel", "SkinPreviewName>LevelSelectorPanel",
				"SkinRowPanel>SkinSelectorPanel", "SkinSelector>SkinRowPanel", "RankMarker>SkinSelectorPanel", "RankViewer>SkinSelectorPanel",
				"RouletteBtn>SkinSelectorPanel", "RoulettePriceOutput>RouletteBtn", "RoulettePriceBar>RouletteBtn", "RouletteCoinImg>RouletteBtn",
				"AvailablePrize>FreePrizeButton", "NextPrizeCounter>FreePrizeButton", "NextPrizeCounterOutput>NextPrizeCounter", "FreeRouletteNew>FreePrizeButton");
			skins.SkinSelector.GetComponent<RectTransform>().sizeDelta = new Vector2(1500, 200);
			RenameButton(skins.RouletteBtn, "WheelButton");

			FreeRouletteButton free = Add<FreeRouletteButton>(freePrize);
			Set(free, "availablePrize", skins.AvailablePrize, "nextPrizeCounter", skins.NextPrizeCounter, "nextPrizeCounterOutput", skins.NextPrizeCounterOutput,
				"freeRouletteNew", skins.FreeRouletteNew, "activeColor", Color.white, "inactiveColor", Color.grey, "levelSelectorPanel", selector.gameObject);

			// Panels
			GameObject settingsPanel = UI("SettingsPanel", c);
			Image[] switches = new Image[3];
			string[] switchNames = { "EffectsSwitch", "AudioSwitch", "NotificationsSwitch" };
			MenuSettingsManager settings = Add<MenuSettingsManager>(settingsPanel);
			for (int i = 0; i < 3; i++)
			{
				int setting = i;
				switches[i] = Button(switchNames[i], settingsPanel.transform, () => settings.ChangeSettings(setting)).GetComponent<Image>();
			}
			Set(settings, "settingButtons", switches, "switchButtonSprites", new[] { new Sprite { name = "switch-off" }, new Sprite { name = "switch-on" } });

			GameObject adsPanel = UI("DisableAdsPanel", c);
			GameObject buyPanel = UI("NoAdsOptions", adsPanel.transform);
			Button buy = Button("BuyNoAdsButton", buyPanel.transform);
			GameObject iosPanel = UI("IOSOptions", adsPanel.transform);
			Button buyIos = Button("BuyNoAdsButtonIOS", iosPanel.transform);
			MenuDisableAdsManager disableAds = Add<MenuDisableAdsManager>(Obj("DisableAdsManager", c, typeof(RectTransform)));
			Set(disableAds, "panel", buyPanel, "DisableAdsButton", buy, "openNoAdsButton", noAdsButton, "noAdsSprite", new Sprite { name = "no-ads" }, "noAdsCounterSprite", new Sprite { name = "no-ads-countdown" });
			Set(disableAds, "outsideAdsTemporalyDisabledText", Text("NoAdsCountdown", noAdsButton.transform));
			Wire(disableAds, "panelNoAds>DisableAdsPanel", "DisableAdsTemporalyButton>NoAdsOptions", "RestorePurchasesButton>NoAdsOptions",
				"AdsTemporalyDisabled>NoAdsOptions", "adsTemporalyDisabledText>AdsTemporalyDisabled");
			RenameButton(disableAds.DisableAdsTemporalyButton, "WatchVideoButton");
			disableAds.DisableAdsTemporalyButton.onClick.AddListener(disableAds.RewardedVideoPressed);
			IAPManager iap = Add<IAPManager>(Obj("IAPManager", c, typeof(RectTransform)));
			Set(iap, "noAdsButtonAndroid", buy, "noAdsButtonIOS", buyIos, "restorePurchasesButton", disableAds.RestorePurchasesButton, "openAdsPanelButton", noAdsButton, "noAdsPanel", disableAds.panelNoAds);
			disableAds.RestorePurchasesButton.onClick.AddListener(iap.RestorePurchases);

			GameObject servicesPanel = UI("GameServicesPanel", c);
			MenuGameCenterManager services = Add<MenuGameCenterManager>(Obj("GameServicesManager", c, typeof(RectTransform)));
			Button connect = Button("ConnectButton", servicesPanel.transform, services.ConnectToGameServices);
			Set(services, "Panel", servicesPanel, "connectionButton", connect, "connectionButtonText", connect.transform.Find("Text").GetComponent<TextMeshProUGUI>(),
				"connectionButtonLogo", connect.transform.Find("Logo").GetComponent<Image>(),
				"panelTitle", Text("ServicesTitle", servicesPanel.transform, "[PLATFORM]"), "panelBody", Text("ServicesBody", servicesPanel.transform, "CONNECT TO [PLATFORM] TO SHARE YOUR SCORES AND ACHIEVEMENTS."),
				"achievementsButton", Button("AchievementsButton", servicesPanel.transform, services.AchievementsPressed),
				"leaderboardsButton", Button("LeaderboardsButton", servicesPanel.transform, services.LeaderboardsPressed),
				"PopupButtonImage", servicesButton.GetComponent<Image>(),
				"connectingColor", new Color(0.9f, 0.8f, 0.2f, 1), "connectedColor", new Color(0.2f, 0.8f, 0.3f, 1), "disconnectedColor", new Color(0.8f, 0.2f, 0.2f, 1));
			Wire(services);

			GameObject exitPanel = UI("ExitPanel", c);
			MenuUIManager menu = Add<MenuUIManager>(Obj("MenuUIManager", c, typeof(RectTransform)));
			Button("QuitButton", exitPanel.transform, menu.QuitGame);
			Button("StayButton", exitPanel.transform, () => menu.PanelOpening("Exit"));
			Button("CloseSettingsButton", settingsPanel.transform, () => menu.PanelOpening("Settings"));
			Button("CloseNoAdsButton", adsPanel.transform, () => menu.PanelOpening("DisableAds"));
			Button("CloseServicesButton", servicesPanel.transform, () => menu.PanelOpening("GameServices"));
			Set(menu, "popupMenu", popupMenu, "freePrizeBtn", freePrize, "panels", new[]
			{
				new MenuUIManager.Panel { name = "SkinSelector", panelObj = skinPanel }, new MenuUIManager.Panel { name = "Settings", panelObj = settingsPanel },
				new MenuUIManager.Panel { name = "DisableAds", panelObj = adsPanel }, new MenuUIManager.Panel { name = "GameServices", panelObj = servicesPanel },
				new MenuUIManager.Panel { name = "Exit", panelObj = exitPanel }
			});
			skinsButton.onClick.AddListener(() => { menu.PanelOpening("SkinSelector"); skins.SelectorPanelOpening(true); });
			settingsButton.onClick.AddListener(() => menu.PanelOpening("Settings"));
			noAdsButton.onClick.AddListener(() => menu.PanelOpening("DisableAds"));
			servicesButton.onClick.AddListener(() => { menu.PanelOpening("GameServices"); services.OpeningGameServicesPanel(); });
			shareButton.onClick.AddListener(menu.ShareScreenshot);
			menuButton.onClick.AddListener(menu.PopUpMenu);

			// Popups, promotion, featuring and the rest
			Set(Add<RateUs>(Obj("RateUs", c, typeof(RectTransform))), "popupsList", Assets.RateUsPopups, "bundleIdentifier", "com.studio.example.flyer", "applicationId", "0000000000");
			Add<CTAManager>(Obj("CTAManager", c, typeof(RectTransform)));
			CrossPromotionFeature promo = Add<CrossPromotionFeature>(Obj("CrossPromotionFeature", null, typeof(RectTransform)));
			Set(promo, "timesToOpenAppBeforeCrossPromotion", 3, "ads", new[] { Assets.PromotedGame }, "adDelay", 2f);
			Wire(promo, "adPanel>adCanvas", "adLandscape>adPanel", "adDisplayLandscape>adLandscape");
			GameObject adLandscape = (GameObject)Get(promo, "adLandscape");
			adLandscape.AddComponent<Button>().onClick.AddListener(promo.ClickOnAd);
			RenameButton(adLandscape.GetComponent<Button>(), "PromotedGameButton");
			Button("ClosePromotionButton", ((GameObject)Get(promo, "adPanel")).transform, promo.CloseAd);
			MenuFeaturingManager featuring = Add<MenuFeaturingManager>(Obj("MenuFeaturingManager", c, typeof(RectTransform)));
			FeaturingButtons(featuring, c);
			Add<NewsIndicator>(UI("NewsIndicator", skinsButton.transform));
			Set(Add<DisableInputBlocker>(UI("InputBlocker", c)), "destructionTimer", 0.5f);
			PyschedelicButton psy = Add<PyschedelicButton>(freePrize);
			psy.Colors = new[] { Color.white, new Color(1, 0.84f, 0, 1) };
			Add<AtlasManager>(Obj("AtlasManager", c));
			Fade(c);
		}

		static void FeaturingButtons(MenuFeaturingManager featuring, Transform parent)
		{
			Button("GoToTwitterButton", parent, () => featuring.GoToTwitter("ExampleStudio"));
			Button("GoToPlayStoreButton", parent, () => featuring.GoToPlayStore("com.studio.example.flyer"));
			Button("GoToAppleStoreButton", parent, () => featuring.GoToAppleStore("1234567890"));
		}

		static void RenameButton(Button b, string name) { b.gameObject.name = name; }
		#endregion

		#region game_scene
		static GameObject Effect(string name)
		{
			return UnityEngine.Engine.MakePrefab(Obj(name, null, typeof(ParticleSystem)));
		}

		static void GameScene()
		{
			// The player: a root that carries it, and Player with its body, box and skin sprite
			GameObject root = Obj("PlayerRoot");
			root.transform.position = new Vector3(-8, 0, 0);
			GameObject player = Obj("Player", root.transform, typeof(Rigidbody2D), typeof(BoxCollider2D));
			player.tag = "Player";
			player.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			Set(Add<PlayerController>(player), "velocityBaseMultiplier", 3f, "playerPivotSpeed", 8f);
			SpriteRenderer skin = Obj("skin_sprite", player.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();

			Camera cam = MainCamera(8);
			MultipurposeCamera2D follow = Add<MultipurposeCamera2D>(cam.gameObject);
			follow.Target = player.transform;
			Add<ScreenShaker2D>(cam.gameObject);
			InputFeedback(cam);
			GameObject fxHolder = Obj("Effects", cam.transform);
			GameObject bars = Obj("HorizontalBars", fxHolder.transform, typeof(ParticleSystem));

			GameObject managers = Obj("GameManagers");
			Transform m = managers.transform;
			Set(Add<GameManager>(Obj("GameManager", m)), "LevelCompleteUIDelay", 2.5f, "GameOverUIDelay", 1f);
			Add<LevelManager>(Obj("LevelManager", m)).LevelResourceNameTemplate = "Level[XX]";
			Add<ObjectPool>(Obj("ObjectPool", m));
			Set(Add<BeatController>(Obj("BeatController", m)), "countdown", 3);
			GameObject scoreMark = Obj("HighScoreMark", null, typeof(BoxCollider2D), typeof(SpriteRenderer));
			scoreMark.tag = "HighScoreMark";
			scoreMark.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, Assets.BlockHeight);
			scoreMark.GetComponent<BoxCollider2D>().isTrigger = true;
			Set(Add<ScoreController>(Obj("ScoreController", m)), "highScoreMark", UnityEngine.Engine.MakePrefab(scoreMark));
			AudioManager audio = Wire(Add<AudioManager>(Obj("AudioManager", m)));
			WireStruct(audio, "voiceSFX");
			WireStruct(audio, "sfx");
			Add<MobileTapController>(Obj("MobileTapController", m));

			MeshRenderer background = Renderer<MeshRenderer>("Background", null);
			background.sharedMaterial.SetColor("_EmisColor", Color.black);
			Set(Add<PlayerFollow>(background.gameObject), "target", root.transform);
			ColorChanger colors = Add<ColorChanger>(Obj("ColorChanger", m));
			colors.playerRend = skin;
			colors.background = background.gameObject;
			colors.colorLerpTime = 0.5f;
			colors.colorIlluminationEffect = new ColorIlluminationEffect { additiveLerpTime = 0.1f, maxAdditive = 0.2f };

			GameObject trail = Obj("Trail", null, typeof(LineRenderer));
			Add<CustomLineRenderer>(trail).maxDistanceFromPlayer = 30;
			Add<TrailLineFollower>(trail);
			EffectsManager effects = Add<EffectsManager>(Obj("EffectsManager", m));
			Set(effects, "trail", trail, "highScoreEffect", Effect("HighScoreEffect"), "customBackground", background, "defaultFx", new[] { bars },
				"gameOverEffects", new GameOverEffect { particlesPrefab = Effect("CrashParticles") },
				"levelUpEffects", new LevelUpEffects { zoomedCamSize = 6.5f, zoomInTime = 0.3f, zoomOutTime = 0.5f, startConnectorParticles = Effect("ConnectorStart"), endConnectorParticles = Effect("ConnectorEnd") },
				"levelCompleteEffect", new LevelCompleteEffect { prefabCharge = Effect("LevelCharge"), prefabExplosion = Effect("LevelExplosion") });
			CustomEffectsController custom = Add<CustomEffectsController>(Obj("CustomEffectsController", m));
			custom.effectsEnabled = true;
			custom.defaultTrail = trail;
			custom.background = background;

			// The interface
			GameObject canvas = Obj("GameCanvas", null, typeof(RectTransform));
			UIManager ui = Add<UIManager>(canvas);
			GameObject endCanvas = UI("EndGameCanvas", canvas.transform);
			GameObject navigation = UI("NavigationBtns", endCanvas.transform);
			Set(ui, "endGameCanvas", endCanvas, "playAgainBtn", Button("PlayAgainButton", navigation.transform, ui.PlayAgain), "mainMenuBtn", Button("MainMenuButton", navigation.transform, ui.MainMenu));
			Set(ui, "levelCompletePanel", UI("YouWinPanel", endCanvas.transform));
			Button("ShareButton", navigation.transform, ui.ShareScreenshot);
			Button("LeaderboardButton", navigation.transform, ui.GoToLeaderboards);
			Button("AchievementsButton", navigation.transform, ui.GoToAchievements);
			Wire(ui, "countdownCounter>inGameCanvas", "scoreCounter>inGameCanvas", "gameOverPanel>EndGameCanvas", "levelCompletePanel>EndGameCanvas",
				"GOTitle>gameOverPanel", "GOScoreOutput>gameOverPanel", "GOHighScoreOutput>gameOverPanel", "GOMoneyOutput>gameOverPanel",
				"prizeBtn>levelCompletePanel", "LCHighScoreOutput>levelCompletePanel", "LCMoneyOutput>levelCompletePanel",
				"endlessLevelOutput>levelCompletePanel", "nextLevelUnlockedOuput>levelCompletePanel", "skinsUnlockedOutput>levelCompletePanel",
				"RouletteButton>EndGameCanvas", "RouletteCostBar>RouletteButton", "RouletteCostOutput>RouletteButton", "multiplierButton>EndGameCanvas", "MultiplierOutput>multiplierButton");
			Set(ui, "scoreUpdatesPerSecond", 10f, "GoldUpdateTime", 1.5f, "minPitchSoundFX", 1f, "maxPitchSoundFX", 1.5f, "SecondsBetweenCoinSounds", 0.2f,
				"NormalGoldColor", Color.white, "MaxGoldColor", new Color(1, 0.84f, 0, 1));
			Add<EndGameUIEvents>(endCanvas);
			GameObject youWin = (GameObject)Get(ui, "levelCompletePanel");
			Add<LevelCompleteAutoNextManager>(youWin);
			youWin.GetComponent<Animator>().StateBehaviours.Add(new LevelCompleteAutoNext());
			Transform inGame = ((GameObject)Get(ui, "inGameCanvas")).transform;
			for (int i = 0; i < 3; i++)
			{
				SoundWave wave = Add<SoundWave>(Renderer<MeshRenderer>("SoundWave" + (i + 1), inGame).gameObject);
				wave.ScaleBehaviour = AnimationCurve.Linear(0, 0, 1, 1);
				wave.MinYScale = 0.1f;
			}
			Fade(canvas.transform);
		}
		#endregion
	}
}
