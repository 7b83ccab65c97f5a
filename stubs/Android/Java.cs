// Stand-ins for the Java side that the Android bridge reaches: the player (its current activity, and
// UnitySendMessage back into the game) and the two share-dialog helpers, which record what they were asked
// to share and log it instead of opening a system dialog.
using System.Collections.Generic;

namespace Java
{
	public class Activity { }

	public static class UnityPlayer
	{
		public static Activity currentActivity = new Activity();

		/// <summary>Sends a message with one string to a named object of the running game, as the Java side does.</summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			UnityEngine.GameObject target = UnityEngine.GameObject.Find(objectName);
			if (target != null) target.SendMessage(methodName, message, UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}

	public static class ShareDialog
	{
		/// <summary>Each share asked for: subject and text (null when the call gave none).</summary>
		public static readonly List<string[]> Shared = new List<string[]>();

		public static void openShare() { Open(null, null); }
		public static float openShare(Activity activity) { return Open(null, null); }
		public static float openShareMessage(Activity activity, string subject, string text) { return Open(subject, text); }

		/// <summary>The system's share sheet opens: it is recorded and its subject and text are logged.</summary>
		static float Open(string subject, string text)
		{
			Shared.Add(new[] { subject, text });
			UnityEngine.Debug.Log("share sheet: " + subject + " | " + text);
			return 1;
		}
	}
}
