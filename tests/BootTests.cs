/*
 * Checks what a boot through the loader leaves behind: the ad table from the ads data server
 * cached in PlayerPrefs as comma lists, the default skin, the menu text and the cloud sign-in.
 * Other tests cover a restart that reuses the cached table without a new request, a boot whose
 * server cannot be reached, a round trip of the cache under a culture that writes decimals with a
 * comma, and the seeded skin locks.
 */
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BootTests : World
	{
		[Fact]
		public void LoaderBootsIntoTheMenuAndCachesTheAdTable()
		{
			BootToMenu();
			Assert.Equal("90,60,45", PlayerPrefs.GetString("adsManager-adsTime"));
			Assert.Equal("1,3,6", PlayerPrefs.GetString("adsManager-adsDeathCount"));
			Assert.Equal("sk000", PlayerPrefs.GetString("current_skin"));
			Assert.Equal("TAP ANYWHERE TO PLAY", Host.TextOf("TapAnywhereText"));
			Assert.Contains("signed in", CloudOnce.Cloud.Calls);
			Assert.Empty(UnityEngine.Engine.Errors);
		}

		[Fact]
		public void FetchedTableReplacesTheInspectorTablePairByPair()
		{
			BootToMenu();
			AdTimePerDeaths[] table = AdsManager.Instance.adTimesPerDeaths;
			Assert.Equal(new[] { 90f, 60f, 45f }, table.Select(e => e.time));
			Assert.Equal(new[] { 1, 3, 6 }, table.Select(e => e.minDeaths));
		}

		[Fact]
		public void SecondRunWithinADayReadsTheCachedTableWithoutAFetch()
		{
			BootToMenu();
			PlayerPrefs.SetString("adsManager-adsTime", "30,20");
			PlayerPrefs.SetString("adsManager-adsDeathCount", "2,4");
			int requests = AdsData.AdsDataServer.Requests;
			Restart();
			Assert.Equal(requests, AdsData.AdsDataServer.Requests);
			Assert.Equal(new[] { 30f, 20f }, AdsManager.Instance.adTimesPerDeaths.Select(e => e.time));
			Assert.Equal(new[] { 2, 4 }, AdsManager.Instance.adTimesPerDeaths.Select(e => e.minDeaths));
		}

		[Fact]
		public void AnUnreachableAdsDataServerLeavesTheInspectorTableAndStillReachesTheMenu()
		{
			// Binding to port 0 gets a free loopback port; stopping the listener at once leaves
			// nothing there, so the mapped request fails.
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int port = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			Host.Start(DataPath, 1);
			WWW.HostMap[Host.AdsDataHost] = "127.0.0.1:" + port;
			Host.Wait(5);
			Assert.Equal("main_menu", Host.SceneName);
			// With no fetched table, the inspector table is the one expected in the cache.
			Assert.Equal("120,90,60", PlayerPrefs.GetString("adsManager-adsTime"));
		}

		[Fact]
		public void TheCachedTableKeepsFractionalTimesWhereTheDecimalSeparatorIsAComma()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				// Under de-DE, 30.5 formats as "30,5" by default, and the cache must still read it
				// back as 30.5 after the restart.
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				BootToMenu();
				AdsManager.Instance.adTimesPerDeaths[0].time = 30.5f;
				// SaveServerCheckData is private, so it is called through reflection to write the
				// changed table before restarting.
				typeof(AdsManager).GetMethod("SaveServerCheckData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(AdsManager.Instance, null);
				Restart();
				Assert.Equal(new[] { 30.5f, 60f, 45f }, AdsManager.Instance.adTimesPerDeaths.Select(e => e.time));
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void SkinsAreSeededWithOnlyTheDefaultUnlocked()
		{
			BootToMenu();
			Assert.False(SessionData.IsSkinLocked["sk000"]);
			Assert.All(SessionData.IsSkinLocked.Where(kv => kv.Key != "sk000"), kv => Assert.True(kv.Value));
			Assert.Equal(24, SessionData.IsSkinLocked.Count);
		}
	}
}
