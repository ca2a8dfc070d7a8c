/*
 * Plays runs to their end through the test world and checks what the game shows and stores
 * afterwards. CrashTests wait until a run crashes, then read the game-over panel, coins, high
 * scores, banner, background colour and the coin-multiplier video. FinishTests fly level 1 to its
 * end, or set the level manager's private counters through Build, to check unlocks, endless mode,
 * the final block and the last-level texts.
 */
using System.Linq;
using Example;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class CrashTests : World
	{
		[Fact]
		public void CrashingShowsTheGameOverPanelAndAddsTheCoins()
		{
			BootToMenu();
			PlaySelected();
			Host.Wait(3);
			Assert.Equal(CurrentGameStatus.Crashed, GameManager.currentState);
			float score = GameManager.Score;
			Assert.Equal("NEW HIGH SCORE", Host.TextOf("GOTitle"));
			Assert.Equal(score.ToString("F2"), Host.TextOf("GOScoreOutput"));
			Assert.Equal(score.ToString("F2"), Host.TextOf("GOHighScoreOutput"));
			Host.Wait(3);
			// The score is cut to whole seconds before the rate applies: a score of 2.75 with a
			// rate of 10 earns 2 * 10 = 20 coins.
			int earned = (int)score * SkinManager.Instance.SoftCoinPerSecondAndLevel[0];
			Assert.Equal(earned, SessionData.CurrentSoftCoin);
			Assert.Equal(earned + "<sprite=0>", Host.TextOf("GOMoneyOutput"));
			Assert.Equal(score, SessionData.GetHighScore(0));
			Assert.True(Ads.BannerVisible);
		}

		[Fact]
		public void AfterACrashTheBeatFlashesStayWithinOneFlashOfThePaletteColour()
		{
			BootToMenu();
			PlaySelected();
			Host.Wait(5);
			ColorChanger colours = ColorChanger.Instance;
			Color background = ((Material)Build.Get(colours, "backgroundMat")).GetColor("_EmisColor");
			// Beat flashes may only add to the palette's base red, by at most maxAdditive, so the
			// colour after the crash must lie in that range.
			Assert.InRange(background.r, colours.normalColors.baseColor.r, colours.normalColors.baseColor.r + colours.colorIlluminationEffect.maxAdditive);
		}

		[Fact]
		public void ALowerScoreShowsGameOverAndKeepsTheBest()
		{
			BootToMenu();
			PlaySelected();
			Fly(2);
			Host.Wait(4);
			float best = SessionData.GetHighScore(0);
			Host.Click("PlayAgainButton");
			// The second run, played without Fly, is expected to score lower, so its title is GAME
			// OVER and the best stays.
			Host.Wait(6);
			Assert.Equal("GAME OVER", Host.TextOf("GOTitle"));
			Assert.Equal(best, SessionData.GetHighScore(0));
			// A lower score given to SaveHighScore must leave the current best unchanged.
			ScoreController.Instance.SaveHighScore(best - 1, 0);
			Assert.Equal(best, SessionData.CurrentHighScore);
		}

		[Fact]
		public void CoinsAreCappedAtTheMaximum()
		{
			BootToMenu();
			SessionData.AddMoney(SkinManager.MaxSoftCoin + 50);
			Assert.Equal(SkinManager.MaxSoftCoin, SessionData.CurrentSoftCoin);
		}

		[Fact]
		public void TheMultiplierVideoAddsTheExtraSharesAndAnEarlyCloseGivesNothing()
		{
			BootToMenu();
			PlaySelected();
			Host.Wait(4);
			int before = SessionData.CurrentSoftCoin;
			// The button offers only the extra shares: with 20 coins earned and a multiplier of 3
			// it reads "+40<sprite=1>".
			Assert.Equal("+" + UIManager.MoneyEarned * (AdsManager.Instance.GoldMultiplier - 1) + "<sprite=1>", Host.TextOf("MultiplierOutput"));
			Ads.CloseNextVideoEarly = true;
			Host.Click("multiplierButton");
			Host.Wait(1);
			Assert.Equal(before, SessionData.CurrentSoftCoin);
			Assert.StartsWith("VIDEO CLOSED BEFORE FINISHING.", Host.TextOf("BodyText"));
			Host.Click("CenterButton");
			Host.Click("multiplierButton");
			Host.Wait(1);
			Assert.Equal(before + UIManager.MoneyEarned * (AdsManager.Instance.GoldMultiplier - 1), SessionData.CurrentSoftCoin);
			Assert.Null(Host.TextOf("MultiplierOutput"));
		}

		[Fact]
		public void MainMenuShowsTheNewBestOnTheLevelPage()
		{
			BootToMenu();
			PlaySelected();
			Host.Wait(4);
			string best = SessionData.GetHighScore(0).ToString("F2");
			Host.Click("MainMenuButton");
			Host.Wait(2);
			Assert.Equal("main_menu", Host.SceneName);
			Assert.Equal("GENESIS\nBEST " + best, Host.TextOf("LevelText"));
		}
	}

	public class FinishTests : World
	{
		/// <summary>Flies level 1 to its end (the ending block) and waits for the panel.</summary>
		protected void FinishLevelOne()
		{
			PlaySelected();
			// At most 40 one-step flights, stopping as soon as the run leaves Playing; the run
			// must then be Completed.
			for (int i = 0; i < 40 && GameManager.currentState == CurrentGameStatus.Playing; i++) Fly(1);
			Assert.Equal(CurrentGameStatus.Completed, GameManager.currentState);
			Host.Wait(4);
		}

		[Fact]
		public void FinishingLevelOneUnlocksLevelTwo()
		{
			BootToMenu();
			FinishLevelOne();
			Assert.Equal("ENDLESS LEVEL 1 AVAILABLE", Host.TextOf("endlessLevelOutput"));
			Assert.Equal("LEVEL 2 UNLOCKED", Host.TextOf("nextLevelUnlockedOuput"));
			Assert.Equal("LEVEL 2 SKINS UNLOCKED", Host.TextOf("skinsUnlockedOutput"));
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
			Assert.Contains("Next", GameObject.Find("YouWinPanel").GetComponent<Animator>().Triggers);
			Host.Click("MainMenuButton");
			Host.Wait(2);
			Host.Click("RightButton");
			// Two clicks to the right are expected to select level index 1.
			Host.Click("RightButton");
			Assert.Equal(1, LevelSelectorManager.SelectedLevel);
			Assert.Equal("TAP ANYWHERE TO PLAY", Host.TextOf("TapAnywhereText"));
			Host.Tap();
			Host.Wait(3);
			Assert.Equal(1, SessionData.CurrentLevel);
			Assert.Equal("game_scene", Host.SceneName);
		}

		[Fact]
		public void AnOlderLevelGoesEndlessAlternatingTheLastTwoPhases()
		{
			BootToMenu();
			// With level 2 unlocked, level 1 is no longer the newest, so it is expected to run
			// endless instead of ending.
			SessionData.LastLevelUnlocked = 1;
			PlaySelected();
			LevelManager level = LevelManager.Instance;
			var placed = new System.Collections.Generic.HashSet<GameObject>();
			int swaps = 0, phase = level.PhaseCount;
			// Flies past the total time plus one loop of phases with 6 spare steps; a phase change
			// counts as a swap only while endless mode is on.
			for (int t = 0; t < level.CurrentDifLvl.TotalTime + level.CurrentDifLvl.loopPhasesTime + 6; t++)
			{
				Fly(1);
				Assert.Equal(CurrentGameStatus.Playing, GameManager.currentState);
				if (level.EndlessMode && level.PhaseCount != phase) swaps++;
				phase = level.PhaseCount;
				float x = GameObject.FindGameObjectWithTag("Player").transform.position.x;
				placed.UnionWith(level.visibleModules);
				Assert.Contains(level.visibleModules, b => b.transform.position.x > x);
				// A deactivated module must lie wholly behind the player: one at x 10 with width 4
				// reaches 12, so it may only be off once the player is past 12.
				Assert.DoesNotContain(placed, b => !b.activeInHierarchy && b.transform.position.x + b.GetComponent<BoxCollider2D>().size.x / 2 > x);
			}
			Assert.Equal(2, swaps);
			Assert.Equal(level.CurrentDifLvl.phases.Length - 1, level.PhaseCount);
		}

		[Fact]
		public void TheNewestLevelEndsWithTheFinalBlock()
		{
			BootToMenu();
			PlaySelected();
			LevelManager level = LevelManager.Instance;
			// Puts the time counter past the level's total and the phase on the last one, so a
			// single UpdateDifficulty call must place the final block.
			Build.Set(level, "timeCounter", level.CurrentDifLvl.TotalTime + 1, "PhaseCount", level.CurrentDifLvl.phases.Length - 1);
			level.UpdateDifficulty();
			Assert.Equal("FinalModule", ((GameObject)Build.Get(level, "lastBlockPositioned")).tag);
			Assert.True(level.instantiationEnded);
			Assert.False(level.EndlessMode);
		}

		[Fact]
		public void TheLastLevelShowsAllLevelsCompleted()
		{
			BootToMenu();
			PlaySelected();
			// At exactly TotalLevels the text still names a level unlocked and only
			// MasterOfDarkness is granted; one more gives the all-completed texts and
			// MasterOfHell.
			SessionData.LastLevelUnlocked = SessionData.TotalLevels;
			UIManager.Instance.UpdateUnlockedDataOutputs();
			Assert.EndsWith(" UNLOCKED", ((TMPro.TextMeshProUGUI)Build.Get(UIManager.Instance, "nextLevelUnlockedOuput")).text);
			Assert.Contains("achievement " + CloudOnce.CloudIDs.AchievementIDs.MasterOfDarkness, CloudOnce.Cloud.Calls);
			Assert.DoesNotContain("achievement " + CloudOnce.CloudIDs.AchievementIDs.MasterOfHell, CloudOnce.Cloud.Calls);
			SessionData.LastLevelUnlocked = SessionData.TotalLevels + 1;
			UIManager.Instance.UpdateUnlockedDataOutputs();
			Assert.Equal("ALL LEVELS COMPLETED!", ((TMPro.TextMeshProUGUI)Build.Get(UIManager.Instance, "nextLevelUnlockedOuput")).text);
			Assert.Equal("ALL SKINS OBTAINABLE!", ((TMPro.TextMeshProUGUI)Build.Get(UIManager.Instance, "skinsUnlockedOutput")).text);
			Assert.Contains("achievement " + CloudOnce.CloudIDs.AchievementIDs.MasterOfHell, CloudOnce.Cloud.Calls);
		}
	}
}
