/*
 * Checks single rules by calling the scene's own objects directly rather than playing through
 * them, with Engine.Run or Play.Until advancing frames where a rule works over time. Scoring goes
 * through the Drag helper, which fills TongueControl's catch counts and settles one drag. Within a
 * test, state such as the score, stats, combo chain and speed carries from one step to the next,
 * so the order of the steps sets each expected value.
 */
using System;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rules the jobs rest on, through the scene's own objects.</summary>
	public class RuleTests
	{
		/// <summary>One finished drag with these catches, as TongueControl counts them.</summary>
		static int Drag(TongueControl t, int normal = 0, int normalTwo = 0, int fast = 0, int spiders = 0, int badTimeBugs = 0, int goodTimeBugs = 0)
		{
			// The score is read first, so the return is what this drag alone adds.
			int before = t.frogControl.GetScore();
			// Clears the counts of the previous drag so only the catches given here count.
			t.ResetComboData();
			t.numNormalFlyCaptured = normal; t.numNormalFlyTwoCaptured = normalTwo; t.numFastFlyCaptured = fast;
			t.numComboBonusBugCaptured = spiders; t.numBadFlyCaptured = badTimeBugs; t.numTimeBugCaptured = goodTimeBugs;
			// A drag with any fly records one fly position at the origin; drags of only time bugs
			// or spiders record none.
			if (normal + normalTwo + fast > 0) { t.flyPositions[0] = Vector3.zero; t.numFlyPositions = 1; }
			t.DoComboRewards();
			return t.frogControl.GetScore() - before;
		}

		[Fact]
		public void CombosScorePerCatchColourAndSpiderMultiplyChainsPayEveryThirdMissesSlowDown()
		{
			GameControl gc = Play.Round();
			TongueControl t = gc.tongueControl;
			// Two flies of different kinds make no combo and pay nothing.
			Assert.Equal(0, Drag(t, normal: 1, normalTwo: 1));
			Assert.Equal(100, Drag(t, normal: 2, normalTwo: 2));
			// Three of one kind pay 15 and count as a same-fly combo.
			Assert.Equal(15, Drag(t, normal: 3));
			Assert.Equal(1, gc.sm.GetGameStat("SameFlyCombos"));
			// The third combo in a row also pays the chain bonus, 3 x 3 + 1.
			Assert.Equal(4 * 25 * 5 + 10, Drag(t, normal: 2, fast: 2, spiders: 1));
			Assert.Equal(1, gc.sm.GetGameStat("SpiderCombo"));
			// The four-fly, three-fly and spider drags are combos in a row, which makes three.
			Assert.Equal(3, t.numCombosInARow);
			// The bad time bug cancels the three normal flies. Nothing is paid and the normal
			// chain resets, yet the drag is not a miss.
			Assert.Equal(0, Drag(t, normal: 3, badTimeBugs: 1));
			Assert.Equal(0, t.numNormalCombosInARow);
			Assert.True(t.noMissedDrags);
			// Each combo adds 1 to the speed, a colour combo 2 more and a spider 3 more; a miss takes 5.
			Assert.Equal(8, t.speedLevel, 2);
			// An empty drag is a miss: it ends the chain and takes 5 from 8, leaving 3.
			Drag(t);
			Assert.False(t.noMissedDrags);
			Assert.Equal(0, t.numCombosInARow);
			Assert.Equal(3, t.speedLevel, 2);
			// Good time bugs make a combo too, with no fly caught for its text to stand at.
			Assert.Equal(75, Drag(t, goodTimeBugs: 3));
		}

		[Fact]
		public void SpeedClockLevelsRaiseTheMultiplierTimeScaleAndTempoUpToThePlayersMaximum()
		{
			GameControl gc = Play.Round();
			SpeedClock clock = gc.speedClock;
			Assert.Equal(3, clock.maxLevel);
			// SetTargetSpeed(130) returns 30 at level 1, which doubles the score multiplier and
			// sets time scale 1.1 and audio layer 1.
			Assert.Equal(30, clock.SetTargetSpeed(130));
			Assert.Equal(1, clock.level);
			Assert.Equal(2, gc.frogControl.GetScoreMultiplier());
			Assert.Equal(1.1f, Time.timeScale, 3);
			Assert.Equal(1, gc.audioMan.currentLayer);
			clock.SetTargetSpeed(150);
			Assert.Equal(2, clock.level);
			Assert.Equal(2, gc.audioMan.currentLayer);
			// At 160 the level stays at 2 and the call returns 100.
			Assert.Equal(100, clock.SetTargetSpeed(160));
			Assert.Equal(2, clock.level);
			// A negative value brings the level down, with the time scale and layer following it.
			Assert.Equal(80, clock.SetTargetSpeed(-20));
			Assert.Equal(1, clock.level);
			Assert.Equal(1, gc.audioMan.currentLayer);
			Assert.Equal(1.1f, Time.timeScale, 3);
			// A second call with -10 reaches level 0, where the call returns 0 and the multiplier
			// falls back to 1.
			clock.SetTargetSpeed(-10);
			Assert.Equal(0, clock.SetTargetSpeed(-10));
			Assert.Equal(0, clock.level);
			Assert.Equal(0, gc.audioMan.currentLayer);
			Assert.Equal(1, gc.frogControl.GetScoreMultiplier());
		}

		[Fact]
		public void FreezeSlowsToSevenTenthsThenRampsBackAndABadBugFreezesTouchForTwoSeconds()
		{
			GameControl gc = Play.Round();
			// Within 1.5 s of a freeze, the time scale eases to 0.7 and the level timer stops.
			gc.DoFreezeEffect();
			Engine.Run(1.5f);
			Assert.Equal(0.7f, Time.timeScale, 3);
			Assert.False(gc.levelTimer.timerRunning);
			// Setting the base scale to 1.2 during the freeze gives 0.6; once the freeze ends, the
			// full 1.2 stands and the timer runs again.
			gc.UpdateTimeScale(1.2f);
			Assert.Equal(0.6f, Time.timeScale, 3);
			Assert.True(Play.Until(() => !gc.doFreezeEffect, 6));
			Assert.Equal(1.2f, Time.timeScale, 3);
			Assert.True(gc.levelTimer.timerRunning);
			// A clock caught while the overlay fades out brings it back in full.
			gc.DoFreezeEffect();
			Engine.Run(1);
			Assert.Equal(1, gc.freezeImage.sprite.color.a);
			Assert.True(Play.Until(() => !gc.doFreezeEffect, 6));

			// While the frog is frozen, a drag from it draws no tongue; two seconds later the frog
			// is free.
			gc.Freeze();
			Player.Drag(0.1f, Play.Frog, new Vector3(0, 10, 0));
			Assert.Equal(0, gc.tongueControl.GetTongueLength());
			Engine.Run(2);
			Assert.False(gc.bIsFrozen);
			// The black frog fades over the last half second of its own three.
			Assert.InRange(gc.frogBlack.body.color.a, 0.5f, 1f);
		}

		[Fact]
		public void TimerRunsInRealTimeWhenFastAddsFiveSecondsAndShowsMinutesAndSeconds()
		{
			GameControl gc = Play.Round();
			GUITimeControl timer = gc.levelTimer;
			float left = timer.levelTimer;
			// At time scale 2, one second still takes one second off, so the timer counts real
			// time.
			Time.timeScale = 2;
			Engine.Run(1);
			Assert.Equal(left - 1, timer.levelTimer, 1);
			// Worked: AddTime adds 5, so left - 1 + 5 = left + 4.
			gc.AddTime();
			Assert.Equal(left + 4, timer.levelTimer, 1);
			Assert.Equal("01:04", timer.getFormattedTime(64));
			// 3725 s is 62 min 5 s; only the minutes within the hour are shown, giving 02:05.
			Assert.Equal("02:05", timer.getFormattedTime(3725));
			// One step from 0.01 s reaches zero, and the display then reads 00:00.
			timer.levelTimer = 0.01f;
			Engine.Step();
			Assert.True(timer.isTimeUp());
			Assert.Equal("00:00", timer.display.text);
		}

		[Fact]
		public void GameOverChecksTheEndOfGameObjectives()
		{
			GameControl gc = Play.Round();
			Objective exact = Play.Activate("ScoreExactly42Points");
			gc.sm.Add("Points", 42);
			// No frame runs before the asserts, so the game-over checks take effect as the
			// coroutine is started.
			gc.StartCoroutine(gc.setState("gameover"));
			Assert.True(exact.Earned);
			Assert.Equal("gameover", gc.getState());
			// The played count and the best points are kept in PlayerPrefs.
			Assert.Equal(1, PlayerPrefs.GetInt("mrfrog-played-count"));
			Assert.Equal(42, PlayerPrefs.GetFloat("stat_bestgamePoints"));
		}

		[Fact]
		public void ObjectivesAreDrawnEasiestFirstNeverTwiceAndTheLastEntryWhenNoneAreLeft()
		{
			GameControl gc = Play.Start();
			ObjectivesManager om = gc.om;
			// At start there are three distinct active objectives, all of difficulty 1.
			Assert.Equal(3, om.activeObjectives.Distinct().Count());
			Assert.All(om.activeObjectives, i => Assert.Equal(1, om.Objectives[i].Difficulty));
			foreach (Objective o in om.Objectives.Where(o => o.Difficulty == 1)) o.Earned = true;
			om.StartCoroutine(om.CheckForCompletedObjectives());
			// Eight seconds let the check finish replacing the earned objectives with harder ones.
			Engine.Run(8);
			Assert.Equal(3, om.activeObjectives.Distinct().Count());
			Assert.All(om.activeObjectives, i => Assert.Equal(2, om.Objectives[i].Difficulty));
			// Earning all but the last leaves only the last entry, which then fills every slot.
			foreach (Objective o in om.Objectives.Take(om.Objectives.Length - 1)) o.Earned = true;
			om.StartCoroutine(om.CheckForCompletedObjectives());
			Engine.Run(8);
			Assert.All(om.activeObjectives, i => Assert.Equal(om.Objectives.Length - 1, i));
			// With the list used up, the third slot's second text is empty.
			Assert.Equal(string.Empty, GameObject.Find("_ObjectiveBackground_2").GetComponentsInChildren<exSpriteFont>()[1].text);
		}

		[Fact]
		public void StarsCompleteAPlayerLevelRaiseTheMultiplierAndStopAtTheTop()
		{
			GameControl gc = Play.Start();
			PlayerLevelManager levels = Play.Get<PlayerLevelManager>("_PlayerLevelManager");
			// Four stars do not finish level 0. The fifth does, which moves the player to level 1
			// with max multiplier 3, and the speed clock takes that as its max level.
			levels.RewardStarsToPlayer(4);
			Assert.Equal(0, levels.GetCurrentPlayerLevel());
			Assert.Equal(4, levels.CurrentLevel().currentStars);
			levels.RewardStarsToPlayer(1);
			Assert.Equal(1, levels.GetCurrentPlayerLevel());
			Assert.True(levels.playerLevels[0].IsComplete());
			Assert.Equal(3, levels.GetMaxMultiplier());
			Assert.Equal(3, gc.speedClock.maxLevel);
			// Saving and starting again from the same data path keeps level 1.
			levels.SaveLevels();
			Play.Start(Application.persistentDataPath);
			levels = Play.Get<PlayerLevelManager>("_PlayerLevelManager");
			Assert.Equal(1, levels.GetCurrentPlayerLevel());
			// At the top level, a further star leaves the level where it is.
			levels.playerLevel = levels.maxPlayerLevel;
			levels.RewardStarsToPlayer(1);
			Assert.Equal(levels.maxPlayerLevel, levels.GetCurrentPlayerLevel());
		}

		[Fact]
		public void RankBoardMovesUpAMultiplierOnTheFifthFlower()
		{
			Play.Start();
			ObjectivesMenuControl board = Play.Get<ObjectivesMenuControl>("_Objectives_Container");
			NextRankBoard rank = Play.Get<NextRankBoard>("_NextRankBoard");
			// Five completions spread over the three slots (0, 1, 2, 0, 1), 0.1 s apart.
			for (int i = 0; i < 5; i++)
			{
				board.ObjectiveCompleted(i % 3);
				Engine.Run(0.1f);
			}
			// The fifth flower moves the board to rank 2 with the x3 multiplier and resets the
			// flower count.
			Assert.True(Play.Until(() => rank.level == 2 && rank.currentMultiplier != null, 5));
			Assert.Equal("Multiplier x3(Clone)", rank.currentMultiplier.name);
			Assert.Equal(0, board.currentFlowerCount);
		}

		[Fact]
		public void LevelFileSavesAndLoadsTheSameTokensAndAShortFileFails()
		{
			GameControl gc = Play.Start();
			GameSaveLoad save = gc.gameSaveLoad;
			// Slot 2 is saved, cleared, loaded and saved again as slot 3; equal files show that
			// load and save keep the same tokens.
			save.SaveLevelData(2);
			string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "WaveData2.xml"));
			BattleList bl = gc.levelEditor.battleList;
			bl.RemoveAllBlocks();
			Assert.True(save.LoadLevelData(2));
			save.SaveLevelData(3);
			Assert.Equal(saved, File.ReadAllText(Path.Combine(Application.persistentDataPath, "WaveData3.xml")));
			Assert.Equal(new Vector3(-50, 20, 0), bl.GetBlock(0).GetSequence(0).GetSquadron(0).GetFormation(0).GetPath().GetPoint(0));

			// The file is cut at the first <anyType after its midpoint and closed with the end
			// tags, and loading that shorter file must throw.
			string cut = saved.Substring(0, saved.IndexOf("<anyType", saved.Length / 2)) + "</myData></_iUser></UserData>";
			save.SaveString(cut, 4);
			bl.RemoveAllBlocks();
			Assert.ThrowsAny<Exception>(() => save.LoadLevelData(4));
			// Slot 5 was never written, so loading it returns false.
			Assert.False(save.LoadLevelData(5));
		}

		[Fact]
		public void BattleProcessingStopsQuietlyOnceTheLastEntryHasFinished()
		{
			// Each level of the battle gets an active index one past its last entry and is
			// processed, as is a new block with nothing in it; the test passes if none of these
			// throws.
			BattleList bl = Play.Start().levelEditor.battleList;
			Sequence sequence = bl.GetBlock(0).GetSequence(0);
			sequence.SetActiveSquadron(sequence.GetNumSquadrons());
			sequence.Process();
			bl.GetBlock(0).SetActiveSequence(bl.GetBlock(0).GetNumSequences());
			bl.GetBlock(0).Process();
			bl.activeBattleBlock = bl.GetNumBlocks();
			bl.Process();
			BattleBlock empty = new GameObject("Empty", typeof(BattleBlock)).GetComponent<BattleBlock>();
			empty.Start();
			empty.Process();
		}
	}
}
