/*
 * Wraps achievement metadata from an Android plugin as Unity IAchievementDescription objects. The
 * static loaders register a callback with the shared JalsatoReceiver, ask the Java
 * AchievementPlugin singleton for a range of descriptions, and turn the JSON reply into instances
 * through DeserializeList and ConvertFromHashtable. LoadIcon uses the same receiver pattern: its
 * reply carries an icon uuid, which GetIcon then uses to fetch raw bytes synchronously and decode
 * them into the instance's Texture2D. On other platforms the loaders never call back and ToString
 * returns null.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Jalsato;

namespace Jalsato
{
	public class AchievementDescription : IAchievementDescription
	{
		/// <summary>
		/// Instances come only from ConvertFromHashtable, so these defaults are what a JSON object
		/// missing a key leaves behind.
		/// </summary>
		private AchievementDescription()
		{
			_achievedDescription 	= string.Empty;
			_unachievedDescription 	= string.Empty;
			_completed 				= false;
			_hidden	   				= false;
			_id        				= string.Empty;
			_image     				= null;
			_points    				= 0;
			_title     				= string.Empty;
		}

		// public
		//
		public string id
		{
			get
			{
				return _id;
			}
			// The only settable property; everything else is filled from JSON or, for image, by
			// GetIcon.
			set
			{
				_id = value;
			}
		}

		public string title
		{
			get
			{
				return _title;
			}
		}

		/// <summary>
		/// Stays null until a LoadIcon call completes successfully.
		/// </summary>
		public Texture2D image
		{
			get
			{
				return _image;
			}
		}

		public string achievedDescription
		{
			get
			{
				return _achievedDescription;
			}
		}

		public string unachievedDescription
		{
			get
			{
				return _unachievedDescription;
			}
		}

		public bool hidden
		{
			get
			{
				return _hidden;
			}
		}

		public int points
		{
			get
			{
				return _points;
			}
		}

		public bool completed
		{
			get
			{
				return _completed;
			}
		}

		/// <summary>
		/// Requests everything from index 1 with a count of UInt16.MaxValue (65535); off Android
		/// the callback is never invoked.
		/// </summary>
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				AchievementDescription.LoadAchievementDescriptions(1, UInt16.MaxValue, callback);
			}
		}

		public static void LoadAchievementDescriptions(int startIndex, int count, Action<IAchievementDescription[]> callback)
		{
			GLog.d("Jalsato.AchievementDescription#LoadAchievementDescriptions");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (var pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.AchievementPlugin"))
				using (var obj = pluginClass.CallStatic<AndroidJavaObject>("getInstance"))
				{
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					// The receiver name and this uuid go to Java so the reply can be matched to
					// this lambda.
					string uuid = receiver.AddCallback((string json) =>
					{
						GLog.d("json = " + json);
						AchievementDescription[] array = AchievementDescription.DeserializeList(json);
						// A null callback still triggers the load; the result is just dropped.
						if (callback != null)
						{
							callback(array);
						}
					});
					obj.Call("loadAchievementDescriptions", new object[]{receiver.name, uuid, startIndex, count});
				}
			}
		}

		public void LoadIcon(Action<bool> callback)
		{
			GLog.d("Jalsato.AchievementDescription#LoadIcon");
			if (Application.platform == RuntimePlatform.Android)
			{
				using(var pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.AchievementPlugin"))
				using(var obj = pluginClass.CallStatic<AndroidJavaObject>("getInstance"))
				{
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					// The first handler expects a JSON string holding an icon uuid; if it decodes
					// to anything else, only an error is logged and the caller's callback never
					// fires. The second handler reports false.
					string uuid = receiver.AddCallback((string json) =>
					{
						var iconUuid = MiniJSON.JsonDecode(json) as string;
						if (iconUuid != null)
						{
							GetIcon(iconUuid, callback);
						}
						else
						{
							GLog.e("uuid is not found.");
						}
					}, (string json) =>
					{
						if (callback != null)
						{
							callback(false);
						}
					});
					// Argument order and types must match the Java method, since the JNI call is
					// resolved by name and arguments.
					obj.Call("loadIcon", new object[]{receiver.name, uuid, this.id, this.completed});
				}
			}
		}

		/// <summary>
		/// Runs synchronously inside the receiver callback. The 4x4 size is a placeholder that
		/// LoadImage replaces with the decoded image's size; on either failure path _image is left
		/// unchanged.
		/// </summary>
		void GetIcon(string uuid, Action<bool> callback)
		{
			using(var pluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.AchievementPlugin"))
			using(var obj = pluginClass.CallStatic<AndroidJavaObject>("getInstance"))
			{
				byte[] byteArray = obj.Call<byte[]>("getIcon", new object[]{uuid});
				if (byteArray != null)
				{
					Texture2D tex = new Texture2D(4, 4);
					bool result = tex.LoadImage(byteArray);
					if (result)
					{
						_image = tex;
						if (callback != null)
						{
							callback(true);
						}
					}
					else
					{
						GLog.e("Jalsato.Achievement#GetIcon failed!");
						if (callback != null)
						{
							callback(false);
						}
					}
				}
				else
				{
					GLog.e("Jalsato.Achievement#GetIcon failed!");
					if (callback != null)
					{
						callback(false);
					}
				}
			}
		}

		/// <summary>
		/// Prints the texture through its own ToString, so an unloaded icon shows as an empty
		/// value.
		/// </summary>
		public override string ToString()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendLine("id: " 						+ this._id);
				sb.AppendLine("title: " 					+ this._title);
				sb.AppendLine("image: " 					+ this._image);
				sb.AppendLine("achievementDesctiption: " 	+ this._achievedDescription);
				sb.AppendLine("unachievementDesctiption: " 	+ this._unachievedDescription);
				sb.AppendLine("hidden: " 					+ this._hidden);
				sb.AppendLine("points: " 					+ this._points);
				sb.AppendLine("completed: " 				+ this._completed);
				return sb.ToString();
			}
			return null;
		}
		
		/// <summary>
		/// Each present value is cast directly, so a wrong JSON type throws InvalidCastException.
		/// points is unboxed as double and truncated: 12.7 becomes 12.
		/// </summary>
		private static AchievementDescription ConvertFromHashtable(Hashtable table)
		{
			AchievementDescription instance = new AchievementDescription();
			if (table.ContainsKey("id"))
			{
				instance._id = (string)table["id"];
			}
			if (table.ContainsKey("title"))
			{
				instance._title = (string)table["title"];
			}
			instance._image = null;
			if (table.ContainsKey("achievedDescription"))
			{
				instance._achievedDescription = (string)table["achievedDescription"];
			}
			if (table.ContainsKey("unachievedDescription"))
			{
				instance._unachievedDescription = (string)table["unachievedDescription"];
			}
			if (table.ContainsKey("hidden"))
			{
				instance._hidden = (bool)table["hidden"];
			}
			if (table.ContainsKey("points"))
			{
				instance._points = (int)(double)table["points"];
			}
			if (table.ContainsKey("completed"))
			{
				instance._completed = (bool)table["completed"];
			}
			return instance;
		}

		/// <summary>
		/// Returns null when the JSON does not decode to an object.
		/// </summary>
		private static AchievementDescription Deserialize(string json)
		{
			var table = (Hashtable)MiniJSON.JsonDecode(json);
			if (table != null)
			{
				var achievement = ConvertFromHashtable(table);
				return achievement;
			}
			return null;
		}

		/// <summary>
		/// Expects a JSON array; the result keeps one slot per element, so "[{...}, null]" yields
		/// two entries with the second null, while a non-object element throws at the cast.
		/// </summary>
		public static AchievementDescription[] DeserializeList(string json)
		{
			var list = (ArrayList)MiniJSON.JsonDecode(json);
			var array = new AchievementDescription[list.Count];
			int index = 0;
			foreach (var item in list)
			{
				var table = (Hashtable)item;
				if (table != null)
				{
					array[index] = ConvertFromHashtable(table);
				}
				else
				{
					GLog.e("Invalid json string."); 
					array[index] = null;
				}
				index++;
			}
			return array;
		}
		
		// ---------------------------------------------------------------------------------------------
		// member variables
		//
		private string _id;
		private string _title;
		private Texture2D _image;
		private string _achievedDescription;
		private string _unachievedDescription;
		private bool _hidden;
		private int _points;
		private bool _completed;
	}
}
