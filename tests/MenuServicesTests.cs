/*
 * Drives the main menu's game-services panel, score and achievement reporting, custom popups and
 * the settings panel through the World base class. Each test first calls BootToMenu, which starts
 * the host on a fresh data folder. It then acts through Host clicks, escapes and waits, or by
 * invoking button handlers directly. Results are read back from on-screen text,
 * Button.interactable, SessionData, PlayerPrefs, the mixer snapshot and the CloudOnce.Cloud.Calls
 * log, whose last entry shows the most recent request.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class ServicesTests : World
	{
		/// <summary>
		/// GameObject.Find only sees active objects, so a hidden or missing button gives null here
		/// and the GetComponent call throws rather than returning a button.
		/// </summary>
		static Button ButtonNamed(string name) { return GameObject.Find(name).GetComponent<Button>(); }

		[Fact]
		public void TheConnectButtonCyclesTheConnectionAndTheOtherButtonsFollowIt()
		{
			BootToMenu();
			// Opening the panel after boot is expected to find the services already connected,
			// which is why CONNECTED is asserted before any connect click.
			Host.Click("GameServicesButton");
			Assert.Equal("GOOGLE PLAY GAMES", Host.TextOf("ServicesTitle"));
			Assert.Equal("CONNECTED", Host.TextOf("Text", "ConnectButton"));
			Assert.True(ButtonNamed("AchievementsButton").interactable && ButtonNamed("LeaderboardsButton").interactable);
			// A click while connected disconnects, and both dependent buttons must then go
			// non-interactable while Connect itself stays usable.
			Host.Click("ConnectButton");
			Assert.Equal("DISCONNECTED", Host.TextOf("Text", "ConnectButton"));
			Assert.False(ButtonNamed("AchievementsButton").interactable || ButtonNamed("LeaderboardsButton").interactable);
			Assert.True(ButtonNamed("ConnectButton").interactable);
			ButtonNamed("ConnectButton").onClick.Invoke();
			// Right after the handler runs the label reads CONNECTING and every button is locked,
			// so a second press can't start another attempt; the 0.1 s wait is enough for the
			// attempt to finish here.
			Assert.Equal("CONNECTING", Host.TextOf("Text", "ConnectButton"));
			Assert.False(ButtonNamed("ConnectButton").interactable || ButtonNamed("AchievementsButton").interactable);
			Host.Wait(0.1f);
			Assert.Equal("CONNECTED", Host.TextOf("Text", "ConnectButton"));
			Host.Click("AchievementsButton");
			Assert.Equal("achievements overlay", CloudOnce.Cloud.Calls.Last());
			Host.Click("LeaderboardsButton");
			Assert.Equal("leaderboards overlay", CloudOnce.Cloud.Calls.Last());
		}

		[Fact]
		public void BestScoresAreSubmittedTimesAHundredToTheirLevel()
		{
			BootToMenu();
			SessionData.SaveLevelHighScore(2, 12.5f);
			// The 12.5 s best is sent as 12.5 × 100 = 1250, and level index 2 goes to the
			// leaderboard whose ID ends in LEVEL_3, so IDs count from one.
			Assert.Contains("score 1250 to YOUR_LEADERBOARD_ID_LEVEL_3", CloudOnce.Cloud.Calls);
		}

		[Fact]
		public void UnlockingEverySkinOfALevelUnlocksItsAchievement()
		{
			BootToMenu();
			Skin[] level = SkinManager.GetSkinLevelCollection(0);
			// The first unlock alone must not report the achievement; only after sk002 is the
			// level-one collection complete and the SkinNovice ID sent.
			SkinManager.UnlockSkin(level.First(s => s.SkinID == "sk001"));
			Assert.DoesNotContain("achievement " + CloudOnce.CloudIDs.AchievementIDs.SkinNovice, CloudOnce.Cloud.Calls);
			SkinManager.UnlockSkin(level.First(s => s.SkinID == "sk002"));
			Assert.Contains("achievement " + CloudOnce.CloudIDs.AchievementIDs.SkinNovice, CloudOnce.Cloud.Calls);
			Assert.Equal("YOUR_ACHIEVEMENT_ID_SKIN_NOVICE", CloudOnce.CloudIDs.AchievementIDs.SkinNovice);
		}

		[Fact]
		public void CustomPopupsWithResetButtonCloseAfterTheirCallback()
		{
			BootToMenu();
			int calls = 0;
			PopupSystem.PopupManager.PopUpButton ok = new PopupSystem.PopupManager.PopUpButton("OK");
			// Both callbacks bump the same counter and one button object serves both sides; the
			// final true argument is the reset flag named in the test.
			PopupSystem.PopupManager.ShowCustomPopUp(() => calls++, () => calls++, "TITLE", "TWO BUTTONS", ok, ok, true);
			Host.Click("RightButton");
			Assert.Null(GameObject.Find("PopupPanelBG"));
			PopupSystem.PopupManager.ShowCustomPopUp(() => calls++, "ONE BUTTON", ok, true);
			Host.Click("CenterButton");
			Assert.Null(GameObject.Find("PopupPanelBG"));
			// Two means each click ran exactly one callback, one from each popup, before that
			// popup was removed.
			Assert.Equal(2, calls);
		}

		[Fact]
		public void WithoutANetworkConnectingShowsTheNoInternetPopup()
		{
			BootToMenu();
			Host.Click("GameServicesButton");
			Host.Click("ConnectButton");
			// Reachability is cut only after the first click has disconnected, so the next click
			// is a connect attempt that finds no network and stays DISCONNECTED.
			Application.internetReachability = NetworkReachability.NotReachable;
			Host.Click("ConnectButton");
			Assert.Equal("DISCONNECTED", Host.TextOf("Text", "ConnectButton"));
			Assert.Equal("OOPS!\nIT SEEMS YOU DON'T HAVE INTERNET CONNECTION.", Host.TextOf("BodyText"));
		}
	}

	public class SettingsTests : World
	{
		[Fact]
		public void TurningAudioOffIsSavedAndMutesTheMixer()
		{
			BootToMenu();
			Host.Click("SettingsButton");
			// One toggle must update three places together: SessionData.AudioActive, the
			// AudioActive pref (0 for off) and the mixer snapshot.
			Host.Click("AudioSwitch");
			Assert.False(SessionData.AudioActive);
			Assert.Equal(0, PlayerPrefs.GetInt("AudioActive"));
			Assert.Equal("MutedAudio", Example.Assets.Mixer.CurrentSnapshot);
			Assert.Contains("[AudioSwitch] switch-off", Host.ScreenText());
			// Restart keeps DataPath, so the switch must come back from saved prefs still showing
			// off, and toggling it again restores DefaultSet.
			Restart();
			Host.Click("SettingsButton");
			Assert.Contains("[AudioSwitch] switch-off", Host.ScreenText());
			Host.Click("AudioSwitch");
			Assert.Equal("DefaultSet", Example.Assets.Mixer.CurrentSnapshot);
		}

		[Fact]
		public void TheBackKeyStepsBackThroughTheSkinBrowserThenOpensExit()
		{
			BootToMenu();
			Host.Click("SkinsButton");
			Host.Click("SkinLevel1");
			Assert.True(SkinSelectorManager.Instance.SkinRowPanel.activeInHierarchy);
			// Escape first leaves the skin row for the level grid inside the browser; a second
			// escape closes the browser, which needs the 0.2 s close time.
			Host.Escape();
			Assert.False(SkinSelectorManager.Instance.SkinRowPanel.activeInHierarchy);
			Assert.True(SkinSelectorManager.Instance.SkinSelectorPanel.activeInHierarchy);
			Host.Escape();
			Host.Wait(0.2f);
			Assert.False(SkinSelectorManager.Instance.SkinSelectorPanel.activeInHierarchy);
			// With no panel open, escape brings up the exit panel; Click returns true only when
			// QuitButton was found and clicked.
			Host.Escape();
			Assert.True(Host.Click("QuitButton"));
			Assert.True(UnityEngine.Engine.QuitRequested);
		}

		[Fact]
		public void OpeningAPanelWhileAnotherClosesKeepsItOpen()
		{
			BootToMenu();
			Host.Click("SettingsButton");
			// The second escape arrives while Settings is still closing; after 0.5 s the exit
			// panel it opened must still be shown and the level selector must stay inactive.
			Host.Escape();
			Host.Escape();
			Host.Wait(0.5f);
			Assert.NotNull(GameObject.Find("ExitPanel"));
			Assert.False(LevelSelectorManager.OnLevelSelector);
		}

		[Fact]
		public void PanelsOpenAndCloseAsToggles()
		{
			BootToMenu();
			Host.Click("SettingsButton");
			Assert.NotNull(GameObject.Find("SettingsPanel"));
			Assert.False(LevelSelectorManager.OnLevelSelector);
			// Pressing the same button again closes the panel, and once it is gone the level
			// selector counts as active again.
			Host.Click("SettingsButton");
			Host.Wait(0.2f);
			Assert.Null(GameObject.Find("SettingsPanel"));
			Assert.True(LevelSelectorManager.OnLevelSelector);
		}

		[Fact]
		public void NotificationsOffScheduleNone()
		{
			BootToMenu();
			Host.Click("SettingsButton");
			Host.Click("NotificationsSwitch");
			// Pausing is when reminders get scheduled, so with notifications switched off the
			// pending list must stay empty.
			UnityEngine.Engine.SendPause(true);
			Assert.Empty(Assets.SimpleAndroidNotifications.NotificationManager.Pending);
		}
	}
}
