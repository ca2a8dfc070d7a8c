using System;
using System.Linq;
using System.Reflection;
using Example;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
	public class AdsTests : World
	{
		/// <summary>
		/// Writes an ad table into the cached PlayerPrefs keys and restarts, so the boot after it
		/// uses that table; the two comma lists pair by position, so "2,1" with "1,2" gives time 2
		/// from 1 death and time 1 from 2 deaths.
		/// </summary>
		void BootWithCachedTable(string times, string deaths)
		{
			BootToMenu();
			PlayerPrefs.SetString("adsManager-adsTime", times);
			PlayerPrefs.SetString("adsManager-adsDeathCount", deaths);
			Restart();
		}

		[Fact]
		public void AnInterstitialShowsOnPlayAgainOnceTheTimerIsFull()
		{
			BootWithCachedTable("2,1", "1,2");
			PlaySelected();
			Host.Wait(3);
			Host.Click("PlayAgainButton");
			Host.Wait(1);
			Assert.Empty(Ads.Shown);
			// The first Play Again comes before the timer is full; after five more seconds it is,
			// and the next Play Again shows one interstitial and clears the flag.
			Host.Wait(5);
			Assert.True(AdsManager.Instance.CanShowInterstitial);
			Host.Click("PlayAgainButton");
			Host.Wait(1);
			Assert.Equal(new[] { "interstitial" }, Ads.Shown);
			Assert.False(AdsManager.Instance.CanShowInterstitial);
			Assert.Equal("game_scene", Host.SceneName);
		}

		[Fact]
		public void NoInterstitialAfterARewardedVideo()
		{
			BootToMenu();
			PlaySelected();
			Host.Wait(3);
			AdsManager.Instance.CanShowInterstitial = true;
			UIManager.Instance.RewardedVideoSeen = true;
			Host.Click("PlayAgainButton");
			Host.Wait(1);
			Assert.Empty(Ads.Shown);
		}

		[Theory]
		[InlineData(3, 30f)]
		[InlineData(2, 60f)]
		public void TheTimerTakesTheHighestEntryTheDeathsReach(int deaths, float time)
		{
			BootToMenu();
			AdsManager ads = AdsManager.Instance;
			ads.adTimesPerDeaths = new[] { new AdTimePerDeaths { time = 60, minDeaths = 1 }, new AdTimePerDeaths { time = 30, minDeaths = 4 } };
			ads.deaths = deaths;
			// UpdateDeathTimer is private, so it is run through reflection and its result read
			// from the private timeIndicator field.
			typeof(AdsManager).GetMethod("UpdateDeathTimer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ads, null);
			Assert.Equal(time, (float)Build.Get(ads, "timeIndicator"));
		}

		[Fact]
		public void ThePurchaseIsRefusedUnlessTheStorePays()
		{
			BootToMenu();
			Host.Click("NoAdsButton");
			Assert.True(Host.Click("BuyNoAdsButton"));
			Host.Wait(0.1f);
			Assert.False(AdsManager.adsRemoved);
			Assert.Equal(0, PlayerPrefs.GetInt("AdsRemoved"));
			UnityPurchasing.PayNextPurchaseInTest();
			Assert.True(Host.Click("BuyNoAdsButton"));
			Host.Wait(0.1f);
			Assert.True(AdsManager.adsRemoved);
			Assert.Equal(1, PlayerPrefs.GetInt("AdsRemoved"));
			Assert.False(GameObject.Find("NoAdsButton"));
			Assert.Contains(GameAnalyticsSDK.GameAnalytics.Events, e => e.StartsWith("business"));
		}

		[Fact]
		public void AVideoRemovesAdsForAWhile()
		{
			BootToMenu();
			Host.Click("NoAdsButton");
			Assert.True(Host.Click("WatchVideoButton"));
			Host.Wait(0.5f);
			Assert.True(AdsManager.adsRemovedTemporaly);
			Assert.Equal("01:14", Host.TextOf("NoAdsCountdown"));
			// Moving the reactivation date a second into the past ends the temporary removal on
			// the next frame.
			AdsManager.Instance.AdsReactivationDate = DateTime.Now.AddSeconds(-1);
			Host.Wait(0.1f);
			Assert.False(AdsManager.adsRemovedTemporaly);
			Assert.Equal(0, PlayerPrefs.GetInt("AdsRemovedTemporaly"));
		}

		[Fact]
		public void TheCrossPromotionShowsFromTheConfiguredLaunchAndOpensTheStore()
		{
			BootToMenu();
			Assert.False(Host.Click("PromotedGameButton"));
			// At 3 the counter reaches the launch from which the promotion shows; after one click
			// it is expected to be hidden again.
			PlayerPrefs.SetInt("CrossPromotionCounter", 3);
			Restart();
			Assert.True(Host.Click("PromotedGameButton"));
			Assert.Equal("market://details?id=" + Example.Assets.PromotedGame.appIdentifier, Application.OpenedURLs.Last());
			Assert.False(Host.Click("PromotedGameButton"));
		}
	}
}
