/*
 * Checks objectives and score achievements. Play must earn them, pay stars, refill earned slots
 * and keep progress across a restart. Add, SaveProgress and LoadProgress must count, earn and roll
 * back progress. NoMissedDrags is checked with and without a drag into empty air, and the last
 * test follows the tongue's Bezier points through simulated touches.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ObjectiveTests
	{
		[Fact]
		public void G9_ObjectivesEarnedInPlayPayStarsAndAreReplaced()
		{
			GameControl gc = Play.Round();
			ObjectivesManager om = gc.om;
			// The array is cloned because earned slots are refilled in this same array at game
			// over.
			int[] before = (int[])om.activeObjectives.Clone();
			// The app goes to the background on the results, before the earned objectives are replaced.
			Play.PlayOut(atGameOver: () => { Player.AppPause(true); Player.AppPause(false); });
			int[] earned = before.Where(i => om.Objectives[i].Earned).ToArray();
			Assert.NotEmpty(earned);
			PlayerLevelManager levels = Play.Get<PlayerLevelManager>("_PlayerLevelManager");
			// Stars equal the summed rewards: earning two objectives worth 1 and 2 stars leaves 3.
			Assert.Equal(earned.Sum(i => om.Objectives[i].StarsRewardedOnCompletion), levels.CurrentLevel().currentStars);
			// Each of the 3 slots whose old objective was earned must now hold an unearned one.
			foreach (int slot in Enumerable.Range(0, 3).Where(s => om.Objectives[before[s]].Earned))
				Assert.False(om.Objectives[om.activeObjectives[slot]].Earned);
			Assert.Equal(earned.Length, Play.Get<ObjectivesMenuControl>("_Objectives_Container").currentFlowerCount);

			Assert.True(Play.Until(() => !gc.newBestText.IsActive() && Player.Press("Home"), 10));
			// The objectives screen is not showing on the main menu until Objectives is pressed.
			Assert.False(Play.Buttons("ObjectivesBack").OnScreen);
			Assert.True(Play.Until(() => Play.Buttons("Objectives").OnScreen && Player.Press("Objectives"), 5));
			Assert.Equal("showobjectives", gc.getState());
			Assert.True(Play.Until(() => Player.Press("ObjectivesBack"), 2));
			Assert.Equal("mainmenu", gc.getState());
			Assert.Empty(Play.Errors());

			// The app closes; the next run finds the same objectives, their progress and the stars.
			int[] active = (int[])om.activeObjectives.Clone();
			float[] progress = active.Select(i => om.Objectives[i].CurrentProgress).ToArray();
			int stars = levels.CurrentLevel().currentStars;
			// The scene is closed before restarting in the same folder, so the checks read what
			// was saved.
			Scenes.Close();
			om = Play.Start(Application.persistentDataPath).om;
			Assert.Equal(active, om.activeObjectives);
			Assert.Equal(progress, active.Select(i => om.Objectives[i].CurrentProgress));
			Assert.Equal(stars, Play.Get<PlayerLevelManager>("_PlayerLevelManager").CurrentLevel().currentStars);
		}

		[Fact]
		public void NoMissedDragsIsEarnedWhenEveryDragCatchesAndNotAfterADragIntoEmptyAir()
		{
			// Runs twice in fresh rounds: once with one catching drag, and once adding a drag to
			// (8, -16), below the y > -12 band that Play.Bugs picks flies from.
			foreach (bool miss in new[] { false, true })
			{
				GameControl gc = Play.Round();
				Objective noMissed = Play.Activate("NoMissedDrags");
				Assert.True(Play.Until(() => Play.Bugs().Count > 0, 10));
				GameObject fly = Play.Bugs().OrderBy(f => Vector3.Distance(f.transform.position, Play.Frog)).First();
				Player.Drag(0.1f, Play.Frog, fly.transform.position);
				Assert.True(fly.GetComponent<FlyControl>().isCapturedByTongue());
				// The miss run waits for the first drag to be counted, so the two drags are
				// counted apart.
				if (miss) { Assert.True(Play.Until(() => gc.tongueControl.totalDragCount == 1, 3)); Player.Drag(0.1f, Play.Frog, new Vector3(8, -16, 0)); }
				Assert.True(Play.Until(() => gc.tongueControl.totalDragCount == (miss ? 2 : 1), 3));
				// Game over is forced through the state coroutine; NoMissedDrags must then be
				// earned only in the run without a miss.
				gc.StartCoroutine(gc.setState("gameover"));
				Assert.Equal(!miss, noMissed.Earned);
			}
		}

		[Fact]
		public void ObjectiveAddedToIsEarnedAtItsTargetAndItsProgressIsKept()
		{
			GameControl gc = Play.Start();
			ObjectivesManager om = gc.om;
			Objective active = om.Objectives[om.activeObjectives[0]];
			// Adding to an inactive objective leaves its progress at 0.
			Objective idle = om.Objectives.First(o => !o.isActive && o.TargetProgress > 1);
			om.Add(idle.Name, 1);
			Assert.Equal(0, idle.CurrentProgress);
			// Leaves the objective one short of its target: with a target of 5, adding 4 leaves it
			// unearned. The save keeps 4, the next +1 earns it and shows the drop-down, and
			// loading rolls back to 4 and unearned.
			om.Add(active.Name, active.TargetProgress - 1);
			Assert.False(active.Earned);
			om.SaveProgress();
			om.Add(active.Name, 1);
			Assert.True(active.Earned);
			Assert.NotNull(GameObject.Find("ObjectiveDropDown(Clone)"));
			om.LoadProgress();
			Assert.False(active.Earned);
			Assert.Equal(active.TargetProgress - 1, active.CurrentProgress);
		}

		[Fact]
		public void AchievementProgressIsKeptAcrossSaveAndLoad()
		{
			GameControl gc = Play.Start();
			AchievementManager am = gc.am;
			// Achievement index 1 is Score500: 200 is saved, 500 earns it and shows the earned
			// popup, and loading restores 200. In tutorial mode, reaching 500 does not earn it.
			am.SetProgressToAchievement("Score500", 200);
			am.SaveProgress();
			am.SetProgressToAchievement("Score500", 500);
			Assert.True(am.Achievements[1].Earned);
			Assert.NotNull(GameObject.Find("AchievementEarned(Clone)"));
			am.LoadProgress();
			Assert.False(am.Achievements[1].Earned);
			Assert.Equal(200, am.Achievements[1].CurrentProgress);
			am.SetTutorialMode(true);
			am.SetProgressToAchievement("Score500", 500);
			Assert.False(am.Achievements[1].Earned);
		}

		[Fact]
		public void G17_ScoreAchievementsAreEarnedInPlayKeptAndListedFromTheOptions()
		{
			GameControl gc = Play.Round();
			Play.PlayOut();
			int score = gc.frogControl.GetScore();
			Assert.True(score >= 500);
			// Every achievement is earned exactly when the score reaches its target.
			Assert.All(gc.am.Achievements, a => Assert.Equal(score >= a.TargetProgress, a.Earned));

			gc = Play.Start(Application.persistentDataPath);
			Assert.True(gc.am.Achievements[1].Earned);
			Assert.True(Player.Press("ShowOptionsButton"));
			Assert.True(Player.Press("Achievements"));
			// The list draws each achievement as its name, progress/target and "earned" when
			// earned.
			Assert.Contains("Score500 " + gc.am.Achievements[1].CurrentProgress + "/500 earned", GUI.Shown);
			Assert.Contains(GUI.Shown, line => line.StartsWith("Score3000 ") && (score >= 3000) == line.EndsWith(" earned"));
			Assert.True(Player.Press("AchievementsBack"));
			Engine.Step();
			// One frame after Back, no achievement line is drawn.
			Assert.DoesNotContain(GUI.Shown, line => line.StartsWith("Score"));
		}

		[Fact]
		public void TongueLinePointsFollowTheDrag()
		{
			GameControl gc = Play.Round();
			BezierLine line = gc.tongueControl.bezier;
			// Before any touch the line holds only the tongue's fixed start point.
			Assert.Equal(new[] { gc.tongueControl.tongueFixedStartPos }, line.points);
			// The touch begins on the frog; the next frame checks it hit the frog.
			Input.SetTouch(new Touch { position = Camera.main.WorldToScreenPoint(Play.Frog), phase = TouchPhase.Began });
			Engine.Step();
			Engine.Step();
			foreach (Vector3 p in new[] { new Vector3(0, -10, 0), new Vector3(5, -5, 0), new Vector3(10, 5, 0) })
			{
				Input.SetTouch(new Touch { position = Camera.main.WorldToScreenPoint(p), phase = TouchPhase.Moved, deltaTime = Engine.FrameTime });
				Engine.Step();
				Assert.Equal(p, line.points.Last());
			}
			// There are four points: the fixed start plus one per moved touch. On release the line
			// falls back to one point within a second.
			Assert.Equal(4, line.points.Count);
			Input.SetTouch(new Touch { phase = TouchPhase.Ended });
			Assert.True(Play.Until(() => line.points.Count == 1, 1));
		}
	}
}
