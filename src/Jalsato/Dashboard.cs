/*
 * Opens the SDK dashboard on Android from Unity. Launch takes an optional numeric mode out of the
 * parameters, encodes the remaining entries as JSON, and passes both to the Java DashboardPlugin
 * singleton; elsewhere it does nothing. The Mode constants are the string values read under
 * KeyMode.
 */
using System.Collections;
using UnityEngine;

namespace Jalsato 
{
	public class Dashboard
	{
		public const string KeyAppId 		  = "app_id";
		public const string KeyUserId 		  = "user_id";
		public const string KeyLeaderboardId  = "leaderboard_id";
		public const string KeyExtraUrl 	  = "extra_url";

		/// <summary>
		/// Consumed by Launch and not forwarded; its value must be a numeric string, e.g.
		/// ModeRankingList "2" becomes mode 2.
		/// </summary>
		public const string KeyMode           = "KeyMode";
		public const string ModeTop 	      = "1";
		public const string ModeRankingList   = "2";
		public const string ModeRankingDetails= "3";
		public const string ModeAchievementList = "4";
		public const string ModeUsersList 	  = "5";
		public const string ModeAppSetting 	  = "6";
		public const string ModeUsersInvites  = "7";

		/// <summary>
		/// launch SDK Dashboard.
		/// </summary>
		public static void Launch(Hashtable parameters)
		{
			GLog.d("Jalsato.Dashboard#Launch");
			if (Application.platform == RuntimePlatform.Android)
			{
				using(var pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.DashboardPlugin"))
				using(var obj = pluginClass.CallStatic<AndroidJavaObject>("getInstance"))
				{
					// Mode stays 0 when the key is absent or its value is null; a non-numeric
					// string makes Convert.ToInt32 throw.
					int mode = 0;
					if (parameters != null && parameters.ContainsKey(KeyMode))
					{
						string modeString = (string) parameters[KeyMode];
						if (modeString != null)
						{
							mode = System.Convert.ToInt32(modeString);
						}
						// The key is removed from a copy, so the caller's own Hashtable keeps it
						// for a second launch.
						parameters = (Hashtable) parameters.Clone();
						parameters.Remove(KeyMode);
					}
					// A null table is replaced so an empty JSON object is sent.
					if (parameters == null)
					{
						parameters = new Hashtable();
					}
					string json = MiniJSON.JsonEncode(parameters);
					obj.Call("launch", new object[]{mode, json});
				}
			}
		}
	}
}
