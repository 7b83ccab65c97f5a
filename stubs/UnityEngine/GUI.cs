// Stand-in for the game engine's immediate-mode GUI (GUI, GUIStyle) and the on-screen keyboard:
// nothing is drawn; each frame records what OnGUI showed, and the host can press a button by its label,
// move a slider or type into the keyboard.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Serializable]
	public class GUIStyle
	{
		public Font font;
		public float fixedWidth, fixedHeight;
	}

	public static class GUI
	{
		static string pressLabel;
		static int slideNumber, slidersDrawn;
		static float slideValue;
		static List<string> frame = new List<string>();
		/// <summary>What the last OnGUI pass showed: "[label]" for buttons, plain text for labels.</summary>
		public static List<string> Shown = new List<string>();
		/// <summary>True when the button asked for by Press was on screen and pressed.</summary>
		public static bool Pressed { get; private set; }
		/// <summary>True when the slider asked for by Slide was on screen and moved.</summary>
		public static bool Slid { get; private set; }

		internal static void Reset() { pressLabel = null; slideNumber = 0; frame = new List<string>(); Shown = new List<string>(); Pressed = Slid = false; }
		/// <summary>The next OnGUI pass presses the first button with this label, or with this first line of a label.</summary>
		public static void Press(string label) { pressLabel = label; Pressed = false; }
		/// <summary>The next OnGUI pass moves the Nth horizontal slider it draws (from 1) to this value, kept within the slider's range.</summary>
		public static void Slide(int number, float value) { slideNumber = number; slideValue = value; Slid = false; }
		internal static void BeginFrame() { frame = new List<string>(); slidersDrawn = 0; }
		internal static void EndFrame() { Shown = frame; pressLabel = null; slideNumber = 0; }

		public static bool Button(Rect position, string text)
		{
			frame.Add("[" + text + "]");
			if (pressLabel == null || pressLabel != text && pressLabel != text.Split('\n')[0]) return false;
			pressLabel = null; Pressed = true;
			return true;
		}
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static void Label(Rect position, string text) { frame.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { frame.Add(text); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			frame.Add("<" + value + ">");
			if (++slidersDrawn != slideNumber) return value;
			slideNumber = 0; Slid = true;
			return Mathf.Clamp(slideValue, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
		}
	}

	/// <summary>The on-screen keyboard: the host types into the one that is open and closes it.</summary>
	public class iPhoneKeyboard
	{
		public static bool hideInput, autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		static iPhoneKeyboard current;
		public string text;
		public bool active, done;

		public static iPhoneKeyboard Open(string text)
		{
			current = new iPhoneKeyboard { text = text, active = true };
			return current;
		}
		/// <summary>The player types text and closes the keyboard.</summary>
		public static bool Type(string text)
		{
			if (current == null || !current.active) return false;
			current.text = text; current.done = true; current.active = false;
			return true;
		}
	}
}
