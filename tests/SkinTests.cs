/*
 * Tests equipping, unlocking and counting skins, and the prize wheel that awards them. Skin assets
 * come from Resources/Skins. Skin buttons are found among active SkinButton(Clone) objects by
 * their SkinName text. Private RouletteController members are reached through Build.Get and
 * Build.Set, or through reflection for the draw methods. State is checked in SessionData,
 * PlayerPrefs and analytics events, and often again after a Restart on the same saved data.
 */
using System.Linq;
using System.Reflection;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class SkinTests : World
	{
		/// <summary>
		/// Every call reloads all Skin assets and returns the one with the given ID; First throws
		/// if there is none.
		/// </summary>
		static Skin SkinOf(string id) { return Resources.LoadAll<Skin>("Skins").First(s => s.SkinID == id); }

		static Button SkinButtonNamed(string name)
		{
			// Only active cloned skin buttons are searched, so the row for the chosen level must
			// already be open, and First throws when no label matches.
			return UnityEngine.Engine.Objects.Where(go => go.activeInHierarchy && go.name == "SkinButton(Clone)")
				.First(go => go.transform.Find("SkinName").GetComponent<TextMeshProUGUI>().text == name).GetComponent<Button>();
		}

		[Fact]
		public void EquippingAnUnlockedSkinSavesItAndTheRunUsesIt()
		{
			BootToMenu();
			SkinManager.UnlockSkin(SkinOf("sk001"));
			Host.Click("SkinsButton");
			Host.Click("SkinLevel1");
			Button button = SkinButtonNamed("CRAFT 1");
			button.onClick.Invoke();
			Assert.Equal("sk001", SessionData.SelectedSkin);
			// Equipping writes the choice to current_skin, which lets it survive a restart.
			Assert.Equal("sk001", PlayerPrefs.GetString("current_skin"));
			Assert.True(button.transform.Find("Equipped").gameObject.activeInHierarchy);
			Assert.Equal("CRAFT 1", SkinSelectorManager.Instance.SkinPreviewName.text);
			Assert.Contains("SkinsData:FirstEquipped:sk001", GameAnalyticsSDK.GameAnalytics.Events);
			Host.Click("PlayBtn");
			Host.Wait(1);
			Assert.Equal("game_scene", Host.SceneName);
			// Assert.Same checks the run's player renderer uses the skin's own sprite object, not
			// just an equal one.
			Assert.Same(SkinOf("sk001").SkinSprite, ColorChanger.Instance.playerRend.sprite);
		}

		[Fact]
		public void ALockedSkinIsNotEquipped()
		{
			BootToMenu();
			// An equip request for a locked skin leaves the default sk000 selected and shows the
			// locked message instead.
			SkinManager.EquipSkin("sk004");
			Assert.Equal("sk000", SessionData.SelectedSkin);
			Assert.Equal("THIS SKIN IS LOCKED.", Host.TextOf("BodyText"));
		}

		[Fact]
		public void EquippedOnceSurvivesASaveAndAReload()
		{
			BootToMenu();
			SkinManager.UnlockSkin(SkinOf("sk001"));
			SkinManager.EquipUnlockedSkin(SkinOf("sk001"));
			Restart();
			Assert.True(SkinOf("sk001").EquippedOnce);
			// sk000 counts as equipped once because it is the skin a fresh save starts with; only
			// skins actually equipped get the flag.
			Assert.True(SkinOf("sk000").EquippedOnce);
			Assert.False(SkinOf("sk002").EquippedOnce);
		}

		[Fact]
		public void TheBrowserCountsUnlockedSkinsPerLevel()
		{
			BootToMenu();
			SkinManager.UnlockSkin(SkinOf("sk002"));
			Restart();
			Host.Click("SkinsButton");
			// Level one shows 2/3, the default skin plus sk002, out of 24 in total; level two's
			// button still shows its lock.
			Assert.Equal("2/3", Host.TextOf("countOutput"));
			Assert.Equal("2/24", Host.TextOf("TotalSkinCounter"));
			Assert.True(SkinSelectorManager.Instance.LevelBtns[1].GetComponent<SkinLevelButton>().lockSprite.activeInHierarchy);
		}

		[Fact]
		public void GetSkinFallsBackToTheDefaultAndEquipsIt()
		{
			BootToMenu();
			// Selecting a locked skin makes GetSkin return sk000 and also rewrite the saved
			// selection to it.
			SessionData.SelectedSkin = "sk005";
			Skin skin = SkinManager.GetSkin("sk005");
			Assert.Equal("sk000", skin.SkinID);
			Assert.Equal("sk000", SessionData.SelectedSkin);
		}
	}

	public class WheelTests : World
	{
		static RouletteController Wheel { get { return RouletteController.Instance; } }

		[Fact]
		public void APaidSpinPaysAndGivesALevelSkin()
		{
			BootToMenu();
			SessionData.CurrentSoftCoin = 500;
			Host.Click("SkinsButton");
			Host.Click("WheelButton");
			// A paid spin at level index 0 costs 50 (500 to 450) as soon as the button is pressed,
			// before the four-second spin.
			Assert.Equal(450, SessionData.CurrentSoftCoin);
			Host.Wait(4);
			Assert.Equal("LEVEL 1 SKIN", Host.TextOf("LevelSkinOutput"));
			Skin won = (Skin)Build.Get(Wheel, "wonSkin");
			Assert.Equal(0, won.SkinLevel);
			Assert.False(SessionData.IsSkinLocked[won.SkinID]);
			// Winning unlocks the skin in SessionData and in the _desbloqueada pref for its ID.
			Assert.Equal(1, PlayerPrefs.GetInt(won.SkinID + "_desbloqueada"));
			Host.Click("EquipAndExitRouletteBtn");
			Assert.Equal(won.SkinID, SessionData.SelectedSkin);
			Assert.False(Wheel.ExitRouletteBtn.gameObject.activeInHierarchy);
		}

		[Fact]
		public void NewerLevelsAreMoreLikelyAndNoneAboveTheNewest()
		{
			BootToMenu();
			SessionData.LastLevelUnlocked = 3;
			int[] counts = new int[8];
			for (int i = 0; i < 2000; i++) counts[Wheel.RandomSkinLevel()]++;
			// With the newest index at 3, draws must rise from level 1 to 3 and never go above it;
			// level 0 has no asserted share.
			Assert.True(counts[3] > counts[2] && counts[2] > counts[1] && counts[1] > 0);
			Assert.Equal(0, counts.Skip(4).Sum());
			SessionData.LastLevelUnlocked = 8;
			// An unlocked index of 8, past the top index 7, must still draw within 0 to 7.
			for (int i = 0; i < 2000; i++) Assert.InRange(Wheel.RandomSkinLevel(), 0, 7);
			SessionData.CurrentSoftCoin = 700;
			Host.Click("SkinsButton");
			Host.Click("WheelButton");
			Host.Wait(4);
			// The spin at index 8 costs 700 - 100 = 600, the level-seven price that the cap test
			// expects.
			Assert.Equal(100, SessionData.CurrentSoftCoin);
			Assert.Matches("^LEVEL [1-8] SKIN$", Host.TextOf("LevelSkinOutput"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void CommonerRaritiesAreMoreLikely()
		{
			BootToMenu();
			Build.Set(Wheel, "skinLevelCollection", SkinManager.GetSkinLevelCollection(0));
			MethodInfo draw = typeof(RouletteController).GetMethod("GetRandomWonSkin", BindingFlags.Instance | BindingFlags.NonPublic);
			int[] counts = new int[3];
			// The private draw is called over level 0's collection; the rarity enum's value is
			// used as the index, so its order sets the expected frequencies.
			for (int i = 0; i < 2000; i++) counts[(int)((Skin)draw.Invoke(Wheel, null)).SkinType]++;
			Assert.True(counts[0] > counts[1] && counts[1] > counts[2] && counts[2] > 0);
		}

		[Theory]
		[InlineData(1, Skin.SkinTypeEnum.Legendary)]
		[InlineData(3, Skin.SkinTypeEnum.Superior)]
		[InlineData(5, Skin.SkinTypeEnum.Superior)]
		public void TheLevelCompletePrizeGivesItsSpecialSkin(int newestLevel, Skin.SkinTypeEnum type)
		{
			BootToMenu();
			SessionData.LastLevelUnlocked = newestLevel;
			Build.Set(Wheel, "skinLevelCollection", SkinManager.GetSkinLevelCollection(newestLevel));
			object[] args = { RouletteController.RouletteType.LevelCompleted, null };
			// GetWonSkin returns the skin through its second parameter, so reflection writes it
			// back into args[1].
			typeof(RouletteController).GetMethod("GetWonSkin", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Wheel, args);
			Assert.Equal(type, ((Skin)args[1]).SkinType);
		}

		[Fact]
		public void LevelsAboveSevenPayTheLevelSevenCost()
		{
			BootToMenu();
			SessionData.LastLevelUnlocked = 9;
			Wheel.CostPerLevel.SetCurrentCost();
			// SetCurrentCost caps the level used for the price at 7, so index 9 pays levels[7].
			Assert.Equal(Wheel.CostPerLevel.levels[7], Wheel.CostPerLevel.currentCost);
		}

		[Fact]
		public void TheFreeSpinComesWhenItsDatePasses()
		{
			BootToMenu();
			Assert.False(SessionData.FreeRouletteAvailable);
			Host.Click("FreePrizeButton");
			Assert.Equal("FREE PRIZE NOT AVAILABLE YET.", Host.TextOf("BodyText"));
			Host.Click("CenterButton");
			// Moving the next free date a minute into the past makes the free spin available
			// within 0.1 s of simulated time.
			SessionData.NextRouletteDate = System.DateTime.Now.AddMinutes(-1);
			Host.Wait(0.1f);
			Assert.True(SessionData.FreeRouletteAvailable);
			Host.Click("FreePrizeButton");
			Assert.False(SessionData.FreeRouletteAvailable);
			// Using the free spin sets the next date at least the configured number of hours
			// ahead, with a 0.1 h margin.
			Assert.True(SessionData.NextRouletteDate > System.DateTime.Now.AddHours(Wheel.HoursBetweenFreeRoulettes - 0.1));
			Host.Wait(4);
			Assert.Equal("LEVEL 1 SKIN", Host.TextOf("LevelSkinOutput"));
		}

		[Fact]
		public void TheNewsIndicatorShowsAgainWhenTheWheelBecomesAffordable()
		{
			BootToMenu();
			Image indicator = GameObject.Find("SkinsButton").transform.Find("NewsIndicator").GetComponent<Image>();
			Assert.False(indicator.enabled && indicator.gameObject.activeInHierarchy);
			SessionData.CurrentSoftCoin = 500;
			Host.Wait(0.1f);
			// The indicator stays hidden until coins cover a spin, then appears again within 0.1
			// s.
			Assert.True(indicator.enabled && indicator.gameObject.activeInHierarchy);
		}

		[Fact]
		public void TheRetryChainEndsAfterTheThirdSpin()
		{
			BootToMenu();
			// Reminders scheduled while a video is up draw from the same random numbers, as many as the
			// hour of the day leaves; without them the spins are the same at any hour.
			SessionData.NotificationsActive = false;
			SessionData.CurrentSoftCoin = 500;
			Host.Click("SkinsButton");
			Host.Click("WheelButton");
			Host.Wait(4);
			Assert.Equal("EXTRA SKIN", Host.TextOf("Text", "RetryRouletteBtn"));
			// The first retry is offered as EXTRA SKIN and the second as TRY AGAIN; after the
			// third spin the retry button hides and the wheel button returns, with tryNumber back
			// at 1.
			Assert.True(Host.Click("RetryRouletteBtn"));
			Host.Wait(4);
			Assert.Equal("TRY AGAIN", Host.TextOf("Text", "RetryRouletteBtn"));
			Assert.True(Host.Click("RetryRouletteBtn"));
			Host.Wait(4);
			Assert.False(Wheel.RetryRouletteBtn.gameObject.activeInHierarchy);
			Assert.True(Wheel.RouletteBtn.gameObject.activeInHierarchy);
			Assert.Equal(1, Wheel.tryNumber);
		}
	}
}
