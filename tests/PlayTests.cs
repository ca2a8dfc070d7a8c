/*
 * Runs levels in game_scene and checks in-run behaviour: score, block placement, phase connectors,
 * the countdown beat, screen shake, input ripples and the high-score mark. Most tests boot to the
 * menu and call PlaySelected, then drive LevelManager directly. Build.Get and Build.Set read and
 * write its private fields by name, such as lastBlockPositioned, timeCounter and PhaseCount.
 * UnityEngine.Engine.Errors is checked where a run could log errors.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlayTests : World
	{
		[Fact]
		public void TouchesKeepTheCraftFlyingWhileScoreRisesAndBlocksArePlacedAhead()
		{
			BootToMenu();
			PlaySelected();
			// Fly alternates half-second touches and releases, so ten seconds of input should keep
			// the run going and lift the score above 9.
			Fly(10);
			Assert.Equal(CurrentGameStatus.Playing, GameManager.currentState);
			Assert.True(float.Parse(Host.TextOf("scoreCounter")) > 9);
			float x = GameObject.FindGameObjectWithTag("Player").transform.position.x;
			Assert.Contains(LevelManager.Instance.visibleModules, b => b.transform.position.x > x);
			Assert.Empty(UnityEngine.Engine.Errors);
		}

		[Fact]
		public void ARippleStillGrowingWhenPlayStartsIsEnded()
		{
			BootToMenu();
			Host.Tap();
			Host.Wait(1);
			// Up to 100 taps are sent until play begins, so some ripple is likely still growing at
			// the switch; its alpha must then be exactly zero.
			for (int i = 0; i < 100 && GameManager.currentState != CurrentGameStatus.Playing; i++) Host.Tap();
			Host.Wait(0.3f);
			Assert.Equal(CurrentGameStatus.Playing, GameManager.currentState);
			Assert.Equal(0f, GameObject.Find("InputFeedback").GetComponent<SpriteRenderer>().color.a);
		}

		[Fact]
		public void AShakeWithoutAForceProgressionEndsAfterItsTime()
		{
			BootToMenu();
			Host.Tap();
			Host.Wait(1);
			ScreenShaker2D shaker = Object.FindObjectOfType<ScreenShaker2D>();
			// Waiting 0.4 s outlasts the 0.3 s passed first, so the shake must have ended on its
			// own without logging errors.
			shaker.StartScreenShake(0.3f, 0.2f, 0.1f);
			Host.Wait(0.4f);
			Assert.False(shaker.Shaking);
			Assert.Empty(UnityEngine.Engine.Errors);
		}

		static GameObject LastPlaced() { return (GameObject)Build.Get(LevelManager.Instance, "lastBlockPositioned"); }

		[Fact]
		public void PhaseChangesByTimePlaceAConnectorButNotWhenEnteringPhaseZero()
		{
			BootToMenu();
			PlaySelected();
			LevelManager level = LevelManager.Instance;
			float phase1 = level.CurrentDifLvl.phaseStartTimes[1];
			// Build.Set takes name and value pairs. One second before phase 1 starts, with
			// PhaseCount 0, the update places an ordinary Module.
			Build.Set(level, "timeCounter", phase1 - 1f, "PhaseCount", 0);
			level.UpdateDifficulty();
			Assert.Equal("Module", LastPlaced().tag);
			Build.Set(level, "timeCounter", phase1 + 0.1f);
			level.UpdateDifficulty();
			Assert.Equal("ConnectorModule", LastPlaced().tag);
			Assert.Equal(1, level.PhaseCount);
			// A second update at the same time places a Module again, so a connector goes in only
			// on the update that moves the phase.
			level.UpdateDifficulty();
			Assert.Equal("Module", LastPlaced().tag);
			// With the clock back at 0.5 s from phase 2, the phase drops to 0, and that change
			// must place no connector.
			Build.Set(level, "timeCounter", 0.5f, "PhaseCount", 2);
			level.UpdateDifficulty();
			Assert.Equal(0, level.PhaseCount);
			Assert.Equal("Module", LastPlaced().tag);
		}

		[Fact]
		public void BlocksArePlacedEdgeToEdgeAndFlipped()
		{
			BootToMenu();
			PlaySelected();
			for (int i = 0; i < 6; i++)
			{
				GameObject last = LastPlaced();
				float lastX = last.transform.position.x, lastHalf = last.GetComponent<BoxCollider2D>().size.x / 2;
				LevelManager.Instance.GetBlock(NextModule.Normal);
				GameObject placed = LastPlaced();
				// Each block's centre sits half of each collider width past the last one. For
				// example, last x 10 with width 4 and new width 6 gives 10 + 2 + 3 = 15, checked
				// to three decimals.
				Assert.Equal(lastX + lastHalf + placed.GetComponent<BoxCollider2D>().size.x / 2, placed.transform.position.x, 3);
				// The scale magnitude stays 1, so any flip shows only in the sign of x or y.
				Assert.Equal(1f, Mathf.Abs(placed.transform.localScale.x));
				Assert.Equal(1f, Mathf.Abs(placed.transform.localScale.y));
			}
		}

		[Fact]
		public void CountdownFinishesOnTheBeatAfterItReachesZero()
		{
			// Host.Start is called directly, skipping BootToMenu's store reset and scene check,
			// and five seconds are allowed for the menu to come up.
			Host.Start(DataPath, 1);
			Host.Wait(5);
			int beats = 0, beatsAtFinish = -1;
			BeatController.OnBeatEvent onBeat = () => beats++;
			BeatController.OnBeatEvent onFinish = () => beatsAtFinish = beats;
			BeatController.OnBeat += onBeat;
			BeatController.OnCountdownFinisher += onFinish;
			try
			{
				Host.Tap();
				Host.Wait(3);
			}
			finally
			{
				// OnBeat and OnCountdownFinisher are static events, so the handlers are removed in
				// finally to keep them out of later tests even if the wait throws.
				BeatController.OnBeat -= onBeat;
				BeatController.OnCountdownFinisher -= onFinish;
			}
			// The finisher records the beat count at that moment; 4 means it fired after the
			// fourth beat, not on the beat that reached zero.
			Assert.Equal(4, beatsAtFinish);
			Assert.Equal(CurrentGameStatus.Playing, GameManager.currentState);
		}

		[Fact]
		public void AHighScoreMarkStandsWhereTheBestRunEndedAndPassingItRemovesIt()
		{
			BootToMenu();
			PlaySelected();
			// Four seconds without touches end the run, and the position where it ended becomes
			// the high-score mark for the next try.
			Host.Wait(4);
			float markX = SessionData.CurrentHighScoreMarkPosition;
			Host.Click("PlayAgainButton");
			Host.Wait(1);
			GameObject mark = GameObject.FindGameObjectWithTag("HighScoreMark");
			Assert.NotNull(mark);
			Assert.Equal(markX, mark.transform.position.x, 3);
			Host.Wait(2);
			// Flying past the mark must remove it and play newHighScoreClip on the sfx source.
			Fly(3);
			Assert.Null(GameObject.FindGameObjectWithTag("HighScoreMark"));
			Assert.Equal("newHighScoreClip", AudioManager.Instance.sfx.source.LastPlayed.name);
		}
	}
}
