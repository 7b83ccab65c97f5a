// The player's input, given to the engine frame by frame as a device would: touches and drags at world
// points, menu buttons, keys, IMGUI buttons and sliders, mouse clicks, the rate prompt, the on-screen
// keyboard, the device's tilt, and the app going to the background. Status() is one line of what the
// screen shows.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace GameHost
{
	public static class Player
	{
		static Vector2 Screen(Vector3 world)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(world);
			return new Vector2(p.x, p.y);
		}

		/// <summary>Touches the first world point, drags through the others at an even speed over the given seconds, and lifts the finger.</summary>
		public static void Drag(float seconds, params Vector3[] points)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
			float length = 0;
			for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
			Vector2 last = Screen(points[0]);
			Input.SetTouch(new Touch { position = last, phase = TouchPhase.Began, deltaTime = Engine.FrameTime });
			Engine.Step();
			for (int i = 1; i <= frames; i++)
			{
				float along = length * i / frames;
				int k = 1;
				while (k < points.Length - 1 && along > Vector3.Distance(points[k - 1], points[k])) { along -= Vector3.Distance(points[k - 1], points[k]); k++; }
				float segment = Vector3.Distance(points[k - 1], points[k]);
				Vector2 p = Screen(segment > 0 ? Vector3.Lerp(points[k - 1], points[k], along / segment) : points[k]);
				Input.SetTouch(new Touch { position = p, deltaPosition = p - last, phase = TouchPhase.Moved, deltaTime = Engine.FrameTime });
				last = p;
				Engine.Step();
			}
			Input.SetTouch(new Touch { position = last, phase = TouchPhase.Ended, deltaTime = Engine.FrameTime });
			Engine.Step();
			Engine.Step();
		}

		public static void Tap(Vector3 at) { Drag(Engine.FrameTime, at, at); }

		/// <summary>Presses a menu button by name; false when it is hidden, missing or input is blocked.</summary>
		public static bool Press(string button)
		{
			UIButton b;
			bool pressed = Build.Buttons.TryGetValue(button, out b) && b != null && b.Press();
			Engine.Step();
			return pressed;
		}

		public static void Key(KeyCode key)
		{
			Input.PressKey(key);
			Engine.Step();
		}

		/// <summary>Presses the IMGUI button with this label on the next frame; false when none was shown.</summary>
		public static bool Gui(string label)
		{
			GUI.Press(label);
			Engine.Step();
			return GUI.Pressed;
		}

		/// <summary>Moves the Nth IMGUI slider on screen (from 1) to the value on the next frame; false when there is none.</summary>
		public static bool Slide(int number, float value)
		{
			GUI.Slide(number, value);
			Engine.Step();
			return GUI.Slid;
		}

		/// <summary>A mouse click (left, or right with button 1) at a world point.</summary>
		public static void Click(Vector3 at, int button = 0)
		{
			Input.mousePosition = Screen(at);
			Input.SetMouse(button, true);
			Engine.Step();
			Input.SetMouse(button, false);
			Engine.Step();
		}

		public static bool Rate(string answer)
		{
			bool answered = RateMe.Answer(answer);
			Engine.Step();
			return answered;
		}

		public static bool Type(string text)
		{
			bool typed = iPhoneKeyboard.Type(text);
			Engine.Step();
			return typed;
		}

		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void AppPause(bool paused)
		{
			Engine.SendToAll("OnApplicationPause", paused);
			Engine.Step();
		}

		public static string Status()
		{
			GameObject g = GameObject.Find("GameControl");
			if (g == null)
			{
				GameObject dots = GameObject.Find("LoadingDots");
				return dots == null ? "[loading]" : "[loader] dots lit: " + dots.GetComponent<LoadingDots>().currentDot;
			}
			GameControl gc = g.GetComponent<GameControl>();
			StringBuilder s = new StringBuilder();
			s.AppendFormat(CultureInfo.InvariantCulture, "[{0}] score={1} best={2} time={3:F1} speed={4} x{5} eaten={6} combos={7}", gc.getState(), gc.frogControl.GetScore(),
				gc.pm.GetHighScore(), Math.Max(0, gc.levelTimer.levelTimer), gc.speedClock.level, gc.frogControl.GetScoreMultiplier(),
				gc.sm.GetGameStat("TotalBugsEaten"), gc.sm.GetGameStat("Combos") + gc.sm.GetGameStat("SameFlyCombos"));
			ObjectivesManager om = gc.om;
			if (om.activeObjectives != null)
				foreach (int i in om.activeObjectives)
					if (i >= 0) s.Append(" | " + om.Objectives[i].Name + " " + om.Objectives[i].GetFormattedProgress() + (om.Objectives[i].Earned ? " done" : ""));
			if (gc.adBanner.shown) s.Append(" | banner ad");
			if (RateMe.Prompt != null) s.Append(" | rate prompt: " + RateMe.Prompt[1]);
			if (GUI.Shown.Count > 0) s.Append(" | gui: " + string.Join(" ", GUI.Shown));
			StringBuilder flies = new StringBuilder();
			foreach (string tag in new[] { "Fly", "Bug", "BonusBug", "FreezeClock" })
				foreach (GameObject f in GameObject.FindGameObjectsWithTag(tag))
				{
					FlyControl fc = f.GetComponent<FlyControl>();
					BonusBugControl spider = f.GetComponentInChildren<BonusBugControl>();
					Vector3 p = (spider != null ? spider.transform : f.transform).position;
					if ((fc == null || fc.IsActive() && !fc.isCapturedByTongue()) && Math.Abs(p.x) < 45 && Math.Abs(p.y) < 30)
						flies.AppendFormat(CultureInfo.InvariantCulture, " {0}({1:F1},{2:F1})", f.name, p.x, p.y);
				}
			if (flies.Length > 0) s.Append(" | on screen:" + flies);
			return s.ToString();
		}
	}
}
