/*
 * Checks the level selector on the main menu: swipes move the selection between level indices 0
 * and 7, and a short tap on an unlocked level loads game_scene. A tap on a locked level, a long
 * press or a dragged finger keeps the menu. The tests read the selection through
 * LevelSelectorManager.SelectedLevel and the TapAnywhereText label, and they give scene loads one
 * to three seconds of simulated time.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests : World
	{
		[Fact]
		public void SwipingToAnUnlockedLevelAndTappingStartsIt()
		{
			BootToMenu();
			// Level index 1 is still locked on a fresh save, so the hint asks to finish level 1
			// and the tap that follows must leave the scene unchanged.
			Host.Swipe(true);
			Host.Wait(1);
			Assert.Equal("COMPLETE LEVEL 1 TO UNLOCK", Host.TextOf("TapAnywhereText"));
			Host.Tap();
			Host.Wait(2);
			Assert.Equal("main_menu", Host.SceneName);
			Host.Swipe(false);
			Host.Wait(1);
			Assert.Equal("TAP ANYWHERE TO PLAY", Host.TextOf("TapAnywhereText"));
			Host.Tap();
			Host.Wait(3);
			Assert.Equal("game_scene", Host.SceneName);
			Assert.Equal(0, SessionData.CurrentLevel);
		}

		[Fact]
		public void SwipesStopAtBothEnds()
		{
			BootToMenu();
			Host.Swipe(false);
			Assert.Equal(0, LevelSelectorManager.SelectedLevel);
			// Nine swipes forward from index 0 stop at 7, so extra swipes are clamped rather than
			// wrapped, as the earlier backward swipe at 0 was.
			for (int i = 0; i < 9; i++) Host.Swipe(true);
			Assert.Equal(7, LevelSelectorManager.SelectedLevel);
		}

		[Fact]
		public void LongOrMovingTouchesDoNotStartALevel()
		{
			BootToMenu();
			// A press held for 0.3 s before release counts as a long touch and must not start the
			// level.
			Host.Touch();
			Host.Wait(0.3f);
			Host.Release();
			Host.Wait(2);
			Assert.Equal("main_menu", Host.SceneName);
			Vector2 centre = new Vector2(960, 540);
			// The finger moves 100 px to the right between two frames before lifting, which makes
			// it a drag rather than a tap.
			UnityEngine.Engine.SetFinger(true, centre);
			UnityEngine.Engine.RunFrames(1);
			UnityEngine.Engine.SetFinger(true, centre + new Vector2(100, 0));
			UnityEngine.Engine.RunFrames(1);
			UnityEngine.Engine.SetFinger(false, centre + new Vector2(100, 0));
			Host.Wait(2);
			Assert.Equal("main_menu", Host.SceneName);
		}

		[Fact]
		public void PressingALevelButtonSelectsIt()
		{
			BootToMenu();
			Host.Swipe(true);
			// After swiping forward, clicking a level button must bring the selection back to
			// index 0 and its play prompt.
			Assert.True(Host.Click("LevelButton(Clone)", 1));
			Assert.Equal(0, LevelSelectorManager.SelectedLevel);
			Assert.Equal("TAP ANYWHERE TO PLAY", Host.TextOf("TapAnywhereText"));
		}
	}
}
