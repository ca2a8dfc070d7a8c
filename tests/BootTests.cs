using System.Linq;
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
		public void SkinsAreSeededWithOnlyTheDefaultUnlocked()
		{
			BootToMenu();
			Assert.False(SessionData.IsSkinLocked["sk000"]);
			Assert.All(SessionData.IsSkinLocked.Where(kv => kv.Key != "sk000"), kv => Assert.True(kv.Value));
			Assert.Equal(24, SessionData.IsSkinLocked.Count);
		}
	}
}
