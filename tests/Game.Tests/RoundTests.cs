/*
 * Drives whole rounds through the scene as a player would. Play.Start or Play.Round sets up a
 * game, Player presses, taps and drags, and Engine.Run or Play.Until advances time before the
 * asserts read GameControl and its parts. Play.Until polls a condition for at most the given
 * seconds and returns whether it came true, so every wait is bounded and its result can be
 * asserted. Most tests end by asserting that Play.Errors is empty, so an error logged during the
 * round fails them.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RoundTests
	{
		[Fact]
		public void G2_PlayWelcomesThenFliesComeAlongTheLevelPathsAgainstASixtySecondClock()
		{
			GameControl gc = Play.Start();
			Assert.True(Player.Press("PlayButton"));
			Assert.Equal("startgame", gc.getState());
			Assert.True(gc.frogAnim.animation.IsPlaying("Welcome"));
			// The welcome must hand over to playgame within three seconds.
			Assert.True(Play.Until(() => gc.getState() == "playgame", 3));
			Assert.True(Play.Until(() => Play.Bugs().Count > 0, 10));
			Vector3 before = Play.Bugs()[0].transform.position;
			// Half a second of play must move the first fly, so flies travel and do not sit where
			// they spawned.
			Engine.Run(0.5f);
			Assert.NotEqual(before, Play.Bugs()[0].transform.position);
			// The flies face the way they fly along their paths, as when they are spawned (ShieldFly art faces the other way).
			Assert.All(Play.Bugs().Select(b => b.GetComponent<FlyControl>()), f => Assert.Equal(f.flyRight != (f.name == "ShieldFly"), f.transform.localScale.x < 0));
			// The clock starts at sixty, and up to about 3 + 10 + 0.5 seconds have passed in the
			// waits above, so 53 to 59 seconds remain.
			Assert.InRange(gc.levelTimer.levelTimer, 53, 59);
			Assert.False(Play.Buttons("PlayButton").OnScreen);
			Assert.Empty(Play.Errors());
		}

		[Fact]
		public void G3_TongueDraggedFromTheFrogCatchesFliesThatAreSwallowedForPoints()
		{
			GameControl gc = Play.Round();
			Play.Until(() => Play.Bugs().Count >= 2, 10);
			// The nearest fly is picked so that the short 0.1 s drag from the frog reaches it.
			GameObject fly = Play.Bugs().OrderBy(f => Vector3.Distance(f.transform.position, Play.Frog)).First();
			Player.Drag(0.1f, Play.Frog, fly.transform.position);
			Assert.True(fly.GetComponent<FlyControl>().isCapturedByTongue());
			// A caught fly is swallowed within three seconds, after which it is inactive and has
			// scored 1.
			Assert.True(Play.Until(() => !fly.GetComponent<FlyControl>().IsActive(), 3));
			Assert.Equal(1, gc.frogControl.GetScore());
			Assert.Equal(1, gc.sm.GetGameStat("TotalBugsEaten"));

			// A drag that does not begin on the frog draws no tongue.
			GameObject other = Play.Bugs()[0];
			// The point (20, -20) lies well away from the frog, so this drag starts off it.
			Player.Drag(0.1f, new Vector3(20, -20, 0), other.transform.position);
			Assert.False(other.GetComponent<FlyControl>().isCapturedByTongue());
			Assert.Equal(0, gc.tongueControl.GetTongueLength());
		}

		[Fact]
		public void G4_ThreeCatchesInOneDragScoreACombo()
		{
			GameControl gc = Play.Round();
			int combos = 0;
			// Runs at most 60 half-second steps, which is 30 seconds of play. Each step sweeps
			// three flies once three are present, and the loop stops at the first combo of either
			// kind.
			for (int i = 0; i < 60 && combos == 0; i++)
			{
				if (Play.Bugs().Count >= 3) Play.Sweep(3);
				Engine.Run(0.5f);
				combos = (int)(gc.sm.GetGameStat("Combos") + gc.sm.GetGameStat("SameFlyCombos"));
			}
			// Exactly one combo shows the loop stopped in time; three flies in one drag pay at
			// least 15.
			Assert.Equal(1, combos);
			Assert.True(gc.frogControl.GetScore() >= 15);
			Assert.Equal(1, gc.tongueControl.totalComboCount);
			Assert.Empty(Play.Errors());
		}

		[Fact]
		public void G5_GoodTimeBugAddsFiveSecondsAndBadOneFreezesTheFrog()
		{
			GameControl gc = Play.Round();
			// Waits up to a minute for a light bug flagged good.
			Assert.True(Play.Until(() => Play.Bugs("Bug").Any(b => b.GetComponent<FlyControl>().lightBugGood), 60));
			GameObject good = Play.Bugs("Bug").First(b => b.GetComponent<FlyControl>().lightBugGood);
			Player.Drag(0.2f, Play.Frog, good.transform.position);
			float left = gc.levelTimer.levelTimer;
			// The timer is read right after the drag and must pass that value plus 4 within 3 s;
			// the five added seconds leave room for the time the wait takes.
			Assert.True(Play.Until(() => gc.levelTimer.levelTimer > left + 4, 3));

			Assert.True(Play.Until(() => Play.Bugs("Bug").Any(b => !b.GetComponent<FlyControl>().lightBugGood), 60));
			GameObject bad = Play.Bugs("Bug").First(b => !b.GetComponent<FlyControl>().lightBugGood);
			Player.Drag(0.2f, Play.Frog, bad.transform.position);
			// The bad bug freezes the frog as soon as the drag ends.
			Assert.True(gc.bIsFrozen);
			Assert.Empty(Play.Errors());
		}

		[Fact]
		public void G5_ACaughtComboSpiderCountsOnceForItsMultiplierAndTheSpiderStat()
		{
			GameControl gc = Play.Round();
			BonusBugControl spider = null;
			// Only a spider within 20 units of the centre on both axes is taken, so the drag can
			// reach it; the lambda stores it in spider.
			Assert.True(Play.Until(() => (spider = GameObject.FindGameObjectsWithTag("BonusBug").Select(g => g.GetComponentInChildren<BonusBugControl>())
				.FirstOrDefault(s => s != null && Mathf.Abs(s.transform.position.x) < 20 && Mathf.Abs(s.transform.position.y) < 20)) != null, 60));
			int caught = 0;
			Player.Drag(0.1f, Play.Frog, spider.transform.position);
			GameObject shot = GameObject.Find("One shot audio");
			// The catch starts its one-shot SpiderCaught sound at once.
			Assert.True(shot != null && shot.GetComponent<AudioSource>().clip.name == "SpiderCaught" && shot.GetComponent<AudioSource>().isPlaying);
			// caught keeps the highest count seen, and the wait ends once the count has been
			// positive and is back to zero, so the asserts below see the whole spider tally of
			// this drag.
			Assert.True(Play.Until(() => (caught = Mathf.Max(caught, gc.tongueControl.numComboBonusBugCaptured)) > 0 && gc.tongueControl.numComboBonusBugCaptured == 0, 3));
			Assert.Equal(1, caught);
			Assert.Equal(1, gc.sm.GetGameStat("Spider"));
			Assert.Empty(Play.Errors());
		}

		[Fact]
		public void G5_FreezeClockSlowsTimeAndStopsTheClock()
		{
			GameControl gc = Play.Round();
			// A clock waits at its start point before it flies; the tongue meets it where it will be.
			Assert.True(Play.Until(() => Play.Bugs("FreezeClock").Any(c => !c.GetComponent<FreezeClockControl>().doStartDelay && Mathf.Abs(c.transform.position.x) < 18), 60));
			FreezeClockControl clock = Play.Bugs("FreezeClock").First(c => !c.GetComponent<FreezeClockControl>().doStartDelay).GetComponent<FreezeClockControl>();
			// The drag lasts 0.1 s, and aiming 0.12 s of the clock's velocity ahead puts the
			// tongue where the flying clock will be.
			Player.Drag(0.1f, Play.Frog, clock.transform.position + clock.velocity * 0.12f);
			Assert.True(gc.doFreezeEffect);
			float left = gc.levelTimer.levelTimer;
			Engine.Run(1);
			Assert.True(Time.timeScale < 1);
			// The level timer stands still through a second of freeze.
			Assert.Equal(left, gc.levelTimer.levelTimer);
			Assert.True(Play.Until(() => !gc.doFreezeEffect, 5));
			Assert.Empty(Play.Errors());
		}

		[Fact]
		public void G5_TimeUpFlushesTheFliesWithAHappyEndingThenGameOver()
		{
			GameControl gc = Play.Round();
			// A 70 s bound covers the 60 s clock.
			Assert.True(Play.Until(() => gc.levelTimer.isTimeUp(), 70));
			// Time up alone does not end the round; the state stays playgame until the happy
			// ending has shown.
			Assert.Equal("playgame", gc.getState());
			Assert.True(Play.Until(() => gc.levelEditor.battleList.happyEnding.IsActive(), 60));
			Assert.True(Play.Until(() => gc.getState() != "playgame", 60));
			Assert.Empty(Play.Errors());
		}
	
		[Fact]
		public void G8_FirstPlayRunsTheTutorialThenTheRoundAndOnlyTheTutorialButtonRepeatsIt()
		{
			// With tutorialDone false, the first Play runs the tutorial.
			GameControl gc = Play.Start(tutorialDone: false);
			BattleList bl = gc.levelEditor.battleList;
			Assert.True(Player.Press("PlayButton"));
			Assert.True(gc.playTutorial);
			Assert.True(Play.Until(() => bl.tutPaused, 10));
			// Three flies are caught while the tutorial is paused.
			Assert.Equal(3, Play.Sweep(3));
			Assert.True(Play.Until(() => bl.tutorialState == TutorialState.ShowInstructions, 3));
			// Each tap moves the tutorial on: from instructions to objectives, then into the
			// round.
			Player.Tap(Vector3.zero);
			Assert.True(Play.Until(() => bl.tutorialState == TutorialState.ShowObjectives, 2));
			Player.Tap(Vector3.zero);
			Assert.True(Play.Until(() => !gc.playTutorial && gc.getState() == "playgame", 10));
			Assert.Equal(0, PlayerPrefs.GetInt("Tutorial_Mode"));
			Assert.True(gc.levelTimer.timerRunning);

			// Each press is retried until it succeeds within the limit.
			Assert.True(Play.Until(() => Player.Press("Pause"), 2));
			Assert.True(Play.Until(() => Player.Press("PauseHome"), 2));
			Assert.True(Play.Until(() => Player.Press("PlayButton"), 3));
			// A second Play skips the tutorial; only the Tutorial button turns it back on.
			Assert.False(gc.playTutorial);
			Assert.True(Play.Until(() => Player.Press("Pause"), 5));
			Assert.True(Play.Until(() => Player.Press("PauseHome"), 2));
			Assert.True(Play.Until(() => Player.Press("Tutorial"), 3));
			Assert.True(gc.playTutorial);
			Assert.Empty(Play.Errors());
		}
	}
}
