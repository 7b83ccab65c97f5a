// The game's start: builds the loader scene, runs the frame loop with the steps given on the command
// line, and prints what the game logs and, after each step, what the screen shows.
using System;
using System.Globalization;
using UnityEngine;

namespace GameHost
{
	public static class Program
	{
		/// <summary>
		/// Printed to standard error, and Main returns 2, when an option before the steps or a step
		/// itself is not understood.
		/// </summary>
		public const string Usage = @"usage: host [--data FOLDER] [--seed N] [STEP...]
steps, run in order on a 1/60 s frame:
  wait:SECONDS              let the game run
  drag:X,Y:X,Y...[:SECONDS] touch a world point, drag through the others (0.4 s), lift
  tap:X,Y                   touch and lift
  press:BUTTON              press a menu button by name
  key:KEY                   press a key (Escape, Return)
  gui:LABEL                 press the on-screen (IMGUI) button with this label
  slide:N:VALUE             move the Nth on-screen (IMGUI) slider, from 1, to VALUE
  click:X,Y[:right]         mouse click at a world point
  rate:rate|remind|cancel   answer the rate prompt
  type:TEXT                 type into the on-screen keyboard and close it
  tilt:X,Y,Z                tilt the device (Input.acceleration)
  pause | resume            the app goes to the background, or comes back";

		public static int Main(string[] args)
		{
			// Invariant culture makes float.Parse take a point as the decimal separator and keeps
			// the printed status numbers the same under any machine locale.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			int first = 0;
			// Options are taken in flag-value pairs only while both words exist; "--seed 3
			// tap:1,2" leaves first at 2, and a lone trailing flag falls through to the steps,
			// where Step rejects it.
			for (; first + 1 < args.Length && args[first].StartsWith("--"); first += 2)
			{
				if (args[first] == "--data") Application.persistentDataPath = args[first + 1];
				else if (args[first] == "--seed") UnityEngine.Random.InitState(int.Parse(args[first + 1]));
				else { Console.Error.WriteLine(Usage); return 2; }
			}
			// Plain log lines are indented two spaces; warnings, errors and other types also carry
			// their LogType name.
			Debug.Logged = (type, text) => Console.WriteLine((type == LogType.Log ? "  " : "  " + type + ": ") + text);
			Scenes.Start();
			string shown = null;
			// 480 frames, eight seconds at 60 frames a second, let the loader reach the game; a
			// status line is printed only when the bracketed state, the text before the first ']',
			// changes.
			for (int frame = 0; frame < 8 * 60; frame++)
			{
				Engine.Step();
				string status = Player.Status(), state = status.Split(']')[0];
				if (state != shown) Console.WriteLine(status);
				shown = state;
			}
			// Steps stop early once the game asks to quit.
			for (int i = first; i < args.Length && !Application.quitRequested; i++)
			{
				Console.WriteLine("> " + args[i]);
				if (!Step(args[i])) { Console.Error.WriteLine(Usage); return 2; }
				Console.WriteLine(Player.Status());
			}
			if (Application.quitRequested) Console.WriteLine("quit");
			Scenes.Close();
			return 0;
		}

		static Vector3 Point(string text)
		{
			string[] p = text.Split(',');
			// Two or three numbers; z is 0 when left out.
			return new Vector3(float.Parse(p[0]), float.Parse(p[1]), p.Length > 2 ? float.Parse(p[2]) : 0);
		}

		/// <summary>Runs one step; false when the step is not understood.</summary>
		public static bool Step(string step)
		{
			string[] p = step.Split(':');
			switch (p[0])
			{
				case "wait": Engine.Run(float.Parse(p[1])); return true;
				case "drag":
					// A duration is given when the last part has no comma: "drag:0,0:10,5:1.5"
					// drags over 1.5 s, while "drag:0,0:10,5" uses 0.4 s.
					bool timed = !p[p.Length - 1].Contains(",");
					Player.Drag(timed ? float.Parse(p[p.Length - 1]) : 0.4f, Array.ConvertAll(p[1..(timed ? p.Length - 1 : p.Length)], Point));
					return true;
				case "tap": Player.Tap(Point(p[1])); return true;
				case "press": if (!Player.Press(p[1])) Console.WriteLine("  (button " + p[1] + " did not respond)"); return true;
				case "key": Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)); return true;
				// The label is everything after "gui:", so it may hold colons; a missing button is
				// reported, yet the step still counts as understood.
				case "gui": if (!Player.Gui(step.Substring(4))) Console.WriteLine("  (no button " + step.Substring(4) + " on screen)"); return true;
				case "slide": if (!Player.Slide(int.Parse(p[1]), float.Parse(p[2]))) Console.WriteLine("  (no slider " + p[1] + " on screen)"); return true;
				case "click": Player.Click(Point(p[1]), p.Length > 2 && p[2] == "right" ? 1 : 0); return true;
				case "rate": if (!Player.Rate(p[1])) Console.WriteLine("  (no rate prompt)"); return true;
				case "type": if (!Player.Type(step.Substring(5))) Console.WriteLine("  (no keyboard open)"); return true;
				case "tilt": Player.Tilt(Point(p[1])); return true;
				case "pause": Player.AppPause(true); return true;
				case "resume": Player.AppPause(false); return true;
				default: return false;
			}
		}
	}
}
