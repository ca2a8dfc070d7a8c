/*
 * Covers the rating prompt, feedback mail, link and share buttons, and the session work done on
 * pause and quit. Prompt tests set SessionData.LastLevelUnlocked and restart, so the boot logic
 * sees the new value. The results are read from Application.OpenedURLs, GameAnalytics.Events,
 * AndroidJavaClass calls and NotificationManager.Pending. Notifications are scheduled by
 * UnityEngine.Engine.SendPause(true), cleared on resume and scheduled again on quit.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Example;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RateUsAndShareTests : World
	{
		/// <summary>
		/// The newest level must be saved before the restart, because the prompt is decided during
		/// the next boot to the menu.
		/// </summary>
		void BootWithNewestLevel(int level)
		{
			BootToMenu();
			SessionData.LastLevelUnlocked = level;
			Restart();
		}

		[Fact]
		public void UnlockingLevelTwoAsksForARatingThatLeadsToTheStore()
		{
			BootWithNewestLevel(1);
			Assert.Equal("ENJOYING THE GAME?", Host.TextOf("TitleText"));
			Host.Click("LeftButton");
			Assert.Equal("RATE US", Host.TextOf("TitleText"));
			Host.Click("LeftButton");
			Assert.Equal("market://details?id=com.studio.example.flyer", Application.OpenedURLs.Last());
			Assert.Contains("SessionData:CTAs:RateUs:ConversionRate:0 1", GameAnalytics.Events);
			// The number after ConversionRate names the prompt step (0 for the first question, 1
			// for the rating step), and the value after the space is the answer.
			Assert.Contains("SessionData:CTAs:RateUs:ConversionRate:1 1", GameAnalytics.Events);
			Assert.Null(GameObject.Find("PopupPanelBG"));
			// After a rating, a later launch must not ask again.
			Restart();
			Assert.Null(GameObject.Find("PopupPanelBG"));
		}

		[Fact]
		public void LaterAsksAgainAtLevelFourOnly()
		{
			BootWithNewestLevel(1);
			Host.Click("LeftButton");
			// Choosing later logs step 1 with value 0; the prompt then skips index 2 and returns
			// at index 3, which the test calls level four.
			Host.Click("RightButton");
			Assert.Contains("SessionData:CTAs:RateUs:ConversionRate:1 0", GameAnalytics.Events);
			SessionData.LastLevelUnlocked = 2;
			Restart();
			Assert.Null(GameObject.Find("PopupPanelBG"));
			SessionData.LastLevelUnlocked = 3;
			Restart();
			Assert.Equal("ENJOYING THE GAME?", Host.TextOf("TitleText"));
		}

		[Fact]
		public void TheFeedbackAnswerOpensAnEscapedMail()
		{
			BootWithNewestLevel(1);
			Host.Click("RightButton");
			Assert.Equal("FEEDBACK", Host.TextOf("TitleText"));
			Host.Click("LeftButton");
			string mail = Application.OpenedURLs.Last();
			// The mail is percent-encoded: spaces become %20 and never +, and ":" becomes %3A, as
			// in the encoded "Last level unlocked: 2".
			Assert.StartsWith("mailto:feedback@studio.example?subject=Feedback%2FSuggestion&body=", mail);
			Assert.DoesNotContain(" ", mail);
			Assert.DoesNotContain("+", mail);
			Assert.Contains("Last%20level%20unlocked%3A%202", mail);
			Assert.Contains("SessionData:CTAs:RateUs:ConversionRate:2 1", GameAnalytics.Events);
		}

		[Fact]
		public void TheFeaturingButtonsOpenTheirPages()
		{
			BootToMenu();
			Host.Click("GoToTwitterButton");
			Assert.Equal("http://twitter.com/ExampleStudio", Application.OpenedURLs.Last());
			Host.Click("GoToPlayStoreButton");
			Assert.Equal("market://details?id=com.studio.example.flyer", Application.OpenedURLs.Last());
			Host.Click("GoToAppleStoreButton");
			Assert.Equal("itms-apps://itunes.apple.com/app/id1234567890", Application.OpenedURLs.Last());
		}

		[Fact]
		public void ShareHandsTheScreenshotAndMessageToThePlugIn()
		{
			BootToMenu();
			SessionData.SaveLevelHighScore(0, 7.5f);
			DateTime before = DateTime.Now;
			Host.Click("ShareButton");
			DateTime after = DateTime.Now;
			object[] args = AndroidJavaClass.LastArgs;
			Assert.Equal("ShareImage", AndroidJavaClass.Calls.Last());
			// The shared bytes must start with a fixed four-byte image header, which shows a real
			// encoded screenshot was passed to the plug-in.
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, ((byte[])args[0]).Take(4));
			// The file name is built from the local minute, so times taken before and after the
			// click both count, in case a minute boundary passes during it.
			Assert.Contains(args[1], new[] { before, after }.Select(t => "dh-screenshot_" + t.Year + "-" + t.Month + "-" + t.Day + "_" + t.Hour + "-" + t.Minute + ".png"));
			// Level index 0 appears as level 1 in the message, with the 7.5 s best saved just
			// above.
			Assert.StartsWith("I survived 7.5 seconds at level 1 of #DiagonalHell!", (string)args[2]);
		}
	}

	public class SessionTests : World
	{
		[Fact]
		public void GoingToTheBackgroundSchedulesNotificationsAndSendsTheSession()
		{
			BootToMenu();
			PlaySelected();
			Host.Wait(3);
			Host.Click("MainMenuButton");
			Host.Wait(2);
			// Replacing the daily list with one entry keeps the total fixed at four pending
			// notifications, each with a positive delay.
			NotificationsManager.Instance.dailyNotifications = new[] { new NotificationHour { daysFromClosingApp = 1, hour = 10 } };
			UnityEngine.Engine.SendPause(true);
			Assert.Equal(4, NotificationManager.Pending.Count);
			Assert.All(NotificationManager.Pending, n => Assert.True(n.delay > TimeSpan.Zero));
			Assert.Contains("SessionData:TotalPlays 1", GameAnalytics.Events);
			Assert.Contains(GameAnalytics.Events, e => e.StartsWith("EndSession:SessionLength"));
			// Returning from the background clears the pending notifications, and quitting
			// schedules the same four again.
			UnityEngine.Engine.SendPause(false);
			Assert.Empty(NotificationManager.Pending);
			UnityEngine.Engine.SendQuit();
			Assert.Equal(4, NotificationManager.Pending.Count);
		}

		[Fact]
		public void DailyNotificationsAreOnlyScheduledAheadOfNow()
		{
			BootToMenu();
			int hour = DateTime.Now.Hour;
			NotificationsManager.Instance.dailyNotifications = new[]
			{
				new NotificationHour { daysFromClosingApp = 0, hour = hour, minutes = 59 },
				new NotificationHour { daysFromClosingApp = 0, hour = hour - 1 },
				new NotificationHour { daysFromClosingApp = 2, hour = hour }
			};
			NotificationsManager.Instance.delayedNotifications = new DelayedNotification[0];
			UnityEngine.Engine.SendPause(true);
			Assert.Equal(2, NotificationManager.Pending.Count);
			Assert.True(NotificationManager.Pending[0].delay > TimeSpan.FromDays(1.9));
		}

		[Fact]
		public void RankBecomesTheNextLevel()
		{
			BootToMenu();
			SessionData.LastLevelUnlocked = 2;
			NotificationsManager.Instance.messages = new[] { "Reach level [RANK]!" };
			UnityEngine.Engine.SendPause(true);
			// [RANK] becomes the newest level index plus one, so 2 gives "Reach level 3!".
			Assert.Contains(NotificationManager.Pending, n => n.message == "Reach level 3!");
		}

		[Fact]
		public void APauseCausedByAnAdDoesNotEndTheSession()
		{
			BootToMenu();
			Host.Click("NoAdsButton");
			// The video's pause must not end the session, and the ad flag is cleared once it is
			// over; only the later real pause sends the per-session ad count.
			Host.Click("WatchVideoButton");
			Host.Wait(0.5f);
			Assert.DoesNotContain(GameAnalytics.Events, e => e.StartsWith("EndSession:SessionLength"));
			Assert.False(GameAnalizer._InBackgroundBecauseOfAd);
			UnityEngine.Engine.SendPause(true);
			Assert.Contains("SessionData:AdsPerSession:RewardedVideosSeen:DisableAds 1", GameAnalytics.Events);
		}
	}
}
