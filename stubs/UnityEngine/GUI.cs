// Stand-in for the game engine's immediate-mode GUI (GUI, GUIStyle) and the on-screen keyboard:
// nothing is drawn; each frame records what OnGUI showed, and the host can press a button by its label,
// move a slider, or type into the keyboard.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.white;
		public Texture2D background;
	}

	[System.Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public float fixedWidth, fixedHeight;
	}

	public static class GUI
	{
		static string pressLabel;
		static float? sliderValue;
		static List<string> frame = new List<string>();
		/// <summary>What the last OnGUI pass showed: "[label]" for buttons, plain text for labels.</summary>
		public static List<string> Shown = new List<string>();
		/// <summary>True when the button asked for by Press was on screen and pressed.</summary>
		public static bool Pressed { get; private set; }
		public static Color color = Color.white;
		public static int depth;
		public static bool enabled = true;

		internal static void Reset() { pressLabel = null; sliderValue = null; frame = new List<string>(); Shown = new List<string>(); Pressed = false; }
		/// <summary>The next OnGUI pass presses the first button with this label, or with this first line of a label.</summary>
		public static void Press(string label) { pressLabel = label; Pressed = false; }
		/// <summary>The next OnGUI pass sets the first slider to this value.</summary>
		public static void Slide(float value) { sliderValue = value; }
		internal static void BeginFrame() { frame = new List<string>(); }
		internal static void EndFrame() { Shown = frame; pressLabel = null; sliderValue = null; }

		public static bool Button(Rect position, string text)
		{
			frame.Add("[" + text + "]");
			if (pressLabel == null || pressLabel != text && pressLabel != text.Split('\n')[0] || !enabled) return false;
			pressLabel = null; Pressed = true;
			return true;
		}
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static void Label(Rect position, string text) { frame.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { frame.Add(text); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (sliderValue.HasValue) { value = Mathf.Clamp(sliderValue.Value, leftValue, rightValue); sliderValue = null; }
			frame.Add("<" + value + ">");
			return value;
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			return HorizontalSlider(position, value, leftValue, rightValue);
		}
	}

	public enum iPhoneKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	/// <summary>The on-screen keyboard: the host types into the one that is open and closes it.</summary>
	public class iPhoneKeyboard
	{
		public static bool hideInput, autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static iPhoneKeyboard Current { get; private set; }
		public string text;
		public bool active, done, wasCanceled;

		public static iPhoneKeyboard Open(string text) { return Open(text, iPhoneKeyboardType.Default); }
		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type)
		{
			Current = new iPhoneKeyboard { text = text, active = true };
			return Current;
		}
		/// <summary>The player types text and closes the keyboard.</summary>
		public static bool Type(string text)
		{
			if (Current == null || !Current.active) return false;
			Current.text = text; Current.done = true; Current.active = false;
			return true;
		}
	}
}
