using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Starts the host's scenes in a fresh data folder and plays as a user would.</summary>
	static class Play
	{
		public static readonly Vector3 Frog = new Vector3(0, -25, 0);

		public static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "frog-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>Starts the game up to its main menu. A returning player has finished the tutorial.</summary>
		public static GameControl Start(string folder = null, bool tutorialDone = true)
		{
			Application.persistentDataPath = folder ?? NewFolder();
			if (tutorialDone) { PlayerPrefs.SetInt("Tutorial_Mode", 0); PlayerPrefs.Save(); }
			UnityEngine.Random.InitState(1);
			Scenes.Start();
			Engine.Run(8);
			return Gc;
		}

		public static GameControl Gc { get { return GameObject.Find("GameControl").GetComponent<GameControl>(); } }

		public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

		/// <summary>Starts the game, presses Play and waits for the round to be under way.</summary>
		public static GameControl Round(string folder = null)
		{
			Start(folder);
			Assert.True(Player.Press("PlayButton"));
			Engine.Run(4);
			Assert.Equal("playgame", Gc.getState());
			return Gc;
		}

		/// <summary>Makes the named objective the first of the three active ones.</summary>
		public static Objective Activate(string name)
		{
			ObjectivesManager om = Gc.om;
			Objective o = om.Objectives.First(x => x.Name == name);
			om.Objectives[om.activeObjectives[0]].isActive = false;
			om.activeObjectives[0] = Array.IndexOf(om.Objectives, o);
			o.isActive = true;
			return o;
		}

		public static List<GameObject> Bugs(params string[] tags)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (string tag in tags.Length > 0 ? tags : new[] { "Fly" })
				foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag))
				{
					FlyControl fc = g.GetComponent<FlyControl>();
					Vector3 p = g.transform.position;
					if ((fc == null || fc.IsActive() && !fc.isCapturedByTongue() && !fc.doFadeOut) && Math.Abs(p.x) < 40 && p.y > -12 && p.y < 28) list.Add(g);
				}
			return list;
		}

		/// <summary>Drags from the frog through up to n bugs of the tags, nearest first; returns how many were aimed at.</summary>
		public static int Sweep(int n, params string[] tags)
		{
			List<Vector3> targets = Bugs(tags).Select(g => g.transform.position).OrderBy(p => Vector3.Distance(p, Frog)).Take(n).OrderBy(p => p.x).ToList();
			if (targets.Count == 0) { Engine.Run(0.1f); return 0; }
			targets.Insert(0, Frog);
			Player.Drag(0.15f, targets.ToArray());
			return targets.Count - 1;
		}

		/// <summary>Runs frames until the condition holds; false when it did not within the seconds.</summary>
		public static bool Until(Func<bool> condition, float seconds)
		{
			for (int i = 0; i < seconds * 60; i++)
			{
				if (condition()) return true;
				Engine.Step();
			}
			return false;
		}

		/// <summary>Plays the round out with sweeps until the game-over menu is up; atGameOver runs as play ends.</summary>
		public static void PlayOut(int fliesPerDrag = 4, Action atGameOver = null)
		{
			while (Gc.getState() == "playgame") { Sweep(fliesPerDrag); Engine.Run(0.2f); }
			atGameOver?.Invoke();
			Assert.True(Until(() => Buttons("Home").OnScreen, 20));
		}

		public static UIButton Buttons(string name) { return Build.Buttons[name]; }

		public static IEnumerable<string> Errors()
		{
			return Debug.Entries.Where(e => e.Key == LogType.Error || e.Key == LogType.Exception).Select(e => e.Value);
		}

		public static bool Logged(string text) { return Debug.Entries.Any(e => e.Value.Contains(text)); }
	}
}
