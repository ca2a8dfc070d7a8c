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
			Assert.Empty(UnityEngine.Engine.Errors);
		}
	}
}
