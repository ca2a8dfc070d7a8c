// Stand-in for Google Mobile Ads (GoogleMobileAds.Api, the v3 API the game calls): every load
// succeeds, events arrive on a later frame, never inside LoadAd or Show, and Show prints an [ads]
// line. A full-screen ad sends the app to the background and back, as on a device; a rewarded
// video rewards, then closes.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize { public static readonly AdSize Banner = new AdSize(); }
	public enum AdPosition { Top, Bottom }
	public class AdFailedToLoadEventArgs : EventArgs { }
	public class Reward : EventArgs { }

	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request)
		{
			Engine.Later(() => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });
		}
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Ads.Shown.Add("interstitial");
			Console.WriteLine("[ads] interstitial shown");
			Ads.FullScreen(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}
		public void Destroy() { loaded = false; }
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) { Engine.Later(() => OnAdLoaded?.Invoke(this, EventArgs.Empty)); }
		public void Show() { Ads.BannerVisible = true; Console.WriteLine("[ads] banner shown"); }
		public void Hide() { if (Ads.BannerVisible) Console.WriteLine("[ads] banner hidden"); Ads.BannerVisible = false; }
		public void Destroy() { Ads.BannerVisible = false; }
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;
		public void LoadAd(AdRequest request, string adUnitId) { Engine.Later(() => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }); }
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Ads.Shown.Add("rewarded");
			Console.WriteLine("[ads] rewarded video shown");
			bool closeEarly = Ads.CloseNextVideoEarly;
			Ads.CloseNextVideoEarly = false;
			Ads.FullScreen(() =>
			{
				if (!closeEarly) OnAdRewarded?.Invoke(this, new Reward());
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}
		/// <summary>The app goes to the background on the next frame; on the one after, the ad's events, then it comes back.</summary>
		internal static void FullScreen(Action events)
		{
			Engine.Later(() =>
			{
				Engine.SendPause(true);
				Engine.Later(() => { events(); Engine.SendPause(false); });
			});
		}

		internal static void Reset() { Instance = new RewardBasedVideoAd(); }
	}

	/// <summary>What the ad network has shown, for tests.</summary>
	public static class Ads
	{
		public static readonly System.Collections.Generic.List<string> Shown = new System.Collections.Generic.List<string>();
		public static bool BannerVisible { get; internal set; }
		/// <summary>The next rewarded video is closed by the player before its reward.</summary>
		public static bool CloseNextVideoEarly { get; set; }
		/// <summary>The app goes to the background on the next frame; on the one after, the ad's events, then it comes back.</summary>
		internal static void FullScreen(Action events)
		{
			Engine.Later(() =>
			{
				Engine.SendPause(true);
				Engine.Later(() => { events(); Engine.SendPause(false); });
			});
		}

		internal static void Reset() { Shown.Clear(); BannerVisible = false; CloseNextVideoEarly = false; RewardBasedVideoAd.Reset(); }
	}
}
