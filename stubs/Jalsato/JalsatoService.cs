// Stand-in for the Java side of the Jalsato social SDK: the plugins net.jalsato.asdk.unity.*Plugin that
// the C# layer reaches through the Android bridge, and the sign-in and social service behind them. It
// keeps a local user who logs in and out, leaderboards with their reported scores, achievements and their
// unlock state, friend codes, local notifications, open dialogs and the dashboard's last launch, and
// answers each call from that through UnitySendMessage to the receiver object. What its screens show (the
// dashboard, the dialogs, the notification board) and the scores reported are logged. Payments always
// answer unpaid. Nothing reaches a network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Java.Jalsato
{
	public class AchievementData
	{
		public string title = "", achievedDescription = "", unachievedDescription = "";
		public int points;
		public bool hidden, completed;
	}

	public static class JalsatoService
	{
		public static string UserId = "1", UserName = "Player", AppId;
		public static bool LoggedIn, NotificationEnabled = true, LocalNotificationEnabled = true, NotificationsAtScreenBottom;
		public static int Grade = 1;
		/// <summary>Leaderboard ids and titles, and the scores reported: leaderboard id, user id, value.</summary>
		public static readonly Dictionary<string, string> Leaderboards = new Dictionary<string, string>();
		public static readonly List<Tuple<string, string, long>> Scores = new List<Tuple<string, string, long>>();
		public static readonly Dictionary<string, AchievementData> Achievements = new Dictionary<string, AchievementData>();
		public static readonly Dictionary<string, string> Users = new Dictionary<string, string>();
		public static readonly List<string> Friends = new List<string>(), Ignored = new List<string>();
		/// <summary>Friend codes issued and not deleted, with their expiry; OwnCode is the local user's.</summary>
		public static readonly Dictionary<string, string> Codes = new Dictionary<string, string>();
		public static string OwnCode;
		public static readonly Dictionary<int, string> Notifications = new Dictionary<int, string>();
		/// <summary>Dialogs open now, by plugin name, with their parameters as JSON.</summary>
		public static readonly Dictionary<string, string> OpenDialogs = new Dictionary<string, string>();
		public static int LastLaunchMode = -1;
		public static string LastLaunchJson, LastBoardLaunch;
		public static bool WidgetShown = true;
		static readonly Dictionary<string, string[]> dialogCallbacks = new Dictionary<string, string[]>();
		static int lastNumber;

		/// <summary>Back to a fresh service with nobody logged in.</summary>
		public static void Reset()
		{
			LoggedIn = false; Grade = 1; AppId = null; NotificationEnabled = LocalNotificationEnabled = true; NotificationsAtScreenBottom = false;
			Leaderboards.Clear(); Scores.Clear(); Achievements.Clear(); Users.Clear(); Friends.Clear(); Ignored.Clear();
			Codes.Clear(); OwnCode = null; Notifications.Clear(); OpenDialogs.Clear(); dialogCallbacks.Clear();
			LastLaunchMode = -1; LastLaunchJson = LastBoardLaunch = null; WidgetShown = true;
		}

		internal static int Next() { return ++lastNumber; }

		static void Send(string receiver, string id, string method, object data)
		{
			Hashtable message = new Hashtable { { "id", id }, { "data", MiniJSON.JsonEncode(data) } };
			UnityPlayer.UnitySendMessage(receiver, method, MiniJSON.JsonEncode(message));
		}
		internal static void Success(string receiver, string id, object data) { Send(receiver, id, "OnSuccess", data); }
		internal static void Failure(string receiver, string id, string message) { Send(receiver, id, "OnFailure", message); }

		internal static Hashtable User(string id)
		{
			string name;
			if (id == UserId) name = UserName;
			else if (!Users.TryGetValue(id, out name)) return null;
			return new Hashtable { { "id", id }, { "userName", name }, { "grade", id == UserId ? Grade : 1 }, { "isFriend", Friends.Contains(id) } };
		}

		internal static void ShowDialog(string plugin, string receiver, string id, string json)
		{
			OpenDialogs[plugin] = json;
			UnityEngine.Debug.Log("Jalsato " + plugin + ": " + json);
			dialogCallbacks[plugin] = new[] { receiver, id };
			Success(receiver, id, "opened");
		}

		internal static void DismissDialog(string plugin)
		{
			string[] callback;
			if (!OpenDialogs.Remove(plugin) || !dialogCallbacks.TryGetValue(plugin, out callback)) return;
			Failure(callback[0], callback[1], "closed");
		}
	}

	public class PlatformPlugin
	{
		static readonly PlatformPlugin instance = new PlatformPlugin();
		public static PlatformPlugin getInstance() { return instance; }
		public void initialize() { JalsatoService.AppId = "default"; }
		public void initialize(string appId, string key, string secret, string options) { JalsatoService.AppId = appId; }
		public string getLocalUser() { return MiniJSON.JsonEncode(JalsatoService.LoggedIn ? JalsatoService.User(JalsatoService.UserId) : null); }
		public bool getNotificationEnabled() { return JalsatoService.NotificationEnabled; }
		public void setNotificationEnabled(bool value) { JalsatoService.NotificationEnabled = value; }
		public bool getLocalNotificationEnabled() { return JalsatoService.LocalNotificationEnabled; }
		public void setLocalNotificationEnabled(bool value) { JalsatoService.LocalNotificationEnabled = value; }
		public bool isNotificationsAtScreenBottom() { return JalsatoService.NotificationsAtScreenBottom; }
		public void setNotificationsAtScreenBottom(bool value) { JalsatoService.NotificationsAtScreenBottom = value; }
	}

	public class AuthorizerPlugin
	{
		static readonly AuthorizerPlugin instance = new AuthorizerPlugin();
		public static AuthorizerPlugin getInstance() { return instance; }
		public void login(string receiver, string id)
		{
			if (JalsatoService.AppId == null) { JalsatoService.Failure(receiver, id, "not initialized"); return; }
			JalsatoService.LoggedIn = true;
			JalsatoService.Success(receiver, id, JalsatoService.User(JalsatoService.UserId));
		}
		public void logout(string receiver, string id)
		{
			if (!JalsatoService.LoggedIn) { JalsatoService.Failure(receiver, id, "not logged in"); return; }
			JalsatoService.LoggedIn = false;
			JalsatoService.Success(receiver, id, JalsatoService.User(JalsatoService.UserId));
		}
		public void upgrade(string receiver, string id, int grade)
		{
			if (!JalsatoService.LoggedIn) { JalsatoService.Failure(receiver, id, "not logged in"); return; }
			JalsatoService.Grade = grade;
			JalsatoService.Success(receiver, id, "upgraded");
		}
		public bool isAuthorized() { return JalsatoService.LoggedIn; }
		public string getOAuthAccessToken() { return JalsatoService.LoggedIn ? "token-" + JalsatoService.UserId : null; }
		public string getOAuthAccessTokenSecret() { return JalsatoService.LoggedIn ? "secret-" + JalsatoService.UserId : null; }
	}

	public class WidgetPlugin
	{
		static readonly WidgetPlugin instance = new WidgetPlugin();
		public static WidgetPlugin getInstance() { return instance; }
		public void dismiss() { JalsatoService.WidgetShown = false; }
	}

	public class NotificationBoardPlugin
	{
		static readonly NotificationBoardPlugin instance = new NotificationBoardPlugin();
		public static NotificationBoardPlugin getInstance() { return instance; }
		public void launchSns() { Launch("sns"); }
		public void launchGame() { Launch("game"); }
		static void Launch(string board) { JalsatoService.LastBoardLaunch = board; UnityEngine.Debug.Log("Jalsato notification board: " + board); }
	}

	public class DashboardPlugin
	{
		static readonly DashboardPlugin instance = new DashboardPlugin();
		public static DashboardPlugin getInstance() { return instance; }
		public void launch(int mode, string json)
		{
			JalsatoService.LastLaunchMode = mode; JalsatoService.LastLaunchJson = json;
			UnityEngine.Debug.Log("Jalsato dashboard: mode " + mode + " " + json);
		}
	}

	public class LocalNotificationPlugin
	{
		static readonly LocalNotificationPlugin instance = new LocalNotificationPlugin();
		public static LocalNotificationPlugin getInstance() { return instance; }
		public void set(string receiver, string id, string json)
		{
			int number = JalsatoService.Next();
			JalsatoService.Notifications[number] = json;
			JalsatoService.Success(receiver, id, number.ToString(CultureInfo.InvariantCulture));
		}
		public void cancel(int notifyId) { JalsatoService.Notifications.Remove(notifyId); }
	}

	public class WalletPlugin
	{
		static readonly WalletPlugin instance = new WalletPlugin();
		public static WalletPlugin getInstance() { return instance; }
		public void verifyPayment(string receiver, string id, string paymentId) { JalsatoService.Failure(receiver, id, "unpaid"); }
		public void requestPayment(string receiver, string id, string items, string message, string callbackUrl) { JalsatoService.Failure(receiver, id, "unpaid"); }
	}

	public class DialogPlugin
	{
		readonly string name;
		protected DialogPlugin(string name) { this.name = name; }
		public void show(string receiver, string id, string json) { JalsatoService.ShowDialog(name, receiver, id, json); }
		public void dismiss() { JalsatoService.DismissDialog(name); }
	}
	public class ShareDialogPlugin : DialogPlugin
	{
		static readonly ShareDialogPlugin instance = new ShareDialogPlugin();
		ShareDialogPlugin() : base("ShareDialog") { }
		public static ShareDialogPlugin getInstance() { return instance; }
	}
	public class RequestDialogPlugin : DialogPlugin
	{
		static readonly RequestDialogPlugin instance = new RequestDialogPlugin();
		RequestDialogPlugin() : base("RequestDialog") { }
		public static RequestDialogPlugin getInstance() { return instance; }
	}
	public class InviteDialogPlugin : DialogPlugin
	{
		static readonly InviteDialogPlugin instance = new InviteDialogPlugin();
		InviteDialogPlugin() : base("InviteDialog") { }
		public static InviteDialogPlugin getInstance() { return instance; }
	}

	public class LeaderboardPlugin
	{
		static readonly LeaderboardPlugin instance = new LeaderboardPlugin();
		public static LeaderboardPlugin getInstance() { return instance; }
		public void loadLeaderboards(string receiver, string id, int startIndex, int count)
		{
			ArrayList list = new ArrayList();
			foreach (KeyValuePair<string, string> board in JalsatoService.Leaderboards) list.Add(new Hashtable { { "id", board.Key }, { "title", board.Value } });
			JalsatoService.Success(receiver, id, list.GetRange(Math.Min(startIndex - 1, list.Count), Math.Min(count, Math.Max(0, list.Count - startIndex + 1))));
		}
		public void reportScore(string receiver, string id, string leaderboardId, long score)
		{
			if (!JalsatoService.LoggedIn) { JalsatoService.Failure(receiver, id, "not logged in"); return; }
			if (!JalsatoService.Leaderboards.ContainsKey(leaderboardId)) { JalsatoService.Failure(receiver, id, "no leaderboard " + leaderboardId); return; }
			JalsatoService.Scores.Add(Tuple.Create(leaderboardId, JalsatoService.UserId, score));
			UnityEngine.Debug.Log("Jalsato leaderboard " + leaderboardId + ": score " + score + " reported");
			JalsatoService.Success(receiver, id, true);
		}
		// Each user's best score, highest first, ranked from 1; FriendsOnly keeps the local user and friends.
		public void loadScores(string receiver, string id, string leaderboardId, int userScope, int timeScope, int startIndex, int count, string userIds)
		{
			if (!JalsatoService.Leaderboards.ContainsKey(leaderboardId)) { JalsatoService.Failure(receiver, id, "no leaderboard " + leaderboardId); return; }
			ArrayList filter = (ArrayList)MiniJSON.JsonDecode(userIds);
			Dictionary<string, long> best = new Dictionary<string, long>();
			foreach (Tuple<string, string, long> s in JalsatoService.Scores)
			{
				if (s.Item1 != leaderboardId) continue;
				if (userScope == 1 && s.Item2 != JalsatoService.UserId && !JalsatoService.Friends.Contains(s.Item2)) continue;
				if (filter != null && filter.Count > 0 && !filter.Contains(s.Item2)) continue;
				long v;
				if (!best.TryGetValue(s.Item2, out v) || s.Item3 > v) best[s.Item2] = s.Item3;
			}
			List<KeyValuePair<string, long>> ranked = new List<KeyValuePair<string, long>>(best);
			ranked.Sort((a, b) => b.Value.CompareTo(a.Value));
			ArrayList list = new ArrayList();
			for (int i = startIndex - 1; i < ranked.Count && list.Count < count; i++)
				list.Add(new Hashtable { { "leaderboardID", leaderboardId }, { "userID", ranked[i].Key }, { "value", ranked[i].Value }, { "rank", i + 1 }, { "date", DateTime.UtcNow.ToString("o") } });
			JalsatoService.Success(receiver, id, list);
		}
	}

	public class UserPlugin
	{
		static readonly UserPlugin instance = new UserPlugin();
		public static UserPlugin getInstance() { return instance; }
		public void loadUser(string receiver, string id, string userId)
		{
			Hashtable user = JalsatoService.User(userId);
			if (user == null) JalsatoService.Failure(receiver, id, "no user " + userId); else JalsatoService.Success(receiver, id, user);
		}
		public void loadUsers(string receiver, string id, string userIds)
		{
			ArrayList list = new ArrayList();
			foreach (object u in (ArrayList)MiniJSON.JsonDecode(userIds)) { Hashtable user = JalsatoService.User((string)u); if (user != null) list.Add(user); }
			JalsatoService.Success(receiver, id, list);
		}
		public void loadFriends(string receiver, string id, string userId, int startIndex, int count)
		{
			if (userId != JalsatoService.UserId) { JalsatoService.Failure(receiver, id, "no friends of " + userId); return; }
			ArrayList list = new ArrayList();
			for (int i = startIndex - 1; i < JalsatoService.Friends.Count && list.Count < count; i++) list.Add(JalsatoService.User(JalsatoService.Friends[i]));
			JalsatoService.Success(receiver, id, list);
		}
		public void loadThumbnail(string receiver, string id, string userId, int size)
		{
			if (JalsatoService.User(userId) == null) JalsatoService.Failure(receiver, id, "no user " + userId);
			else JalsatoService.Success(receiver, id, "thumbnail-" + userId + "-" + size);
		}
		public byte[] getThumbnail(string key) { return key == null ? null : new byte[] { 137, 80, 78, 71 }; }
		public void loadIgnoredUserIds(string receiver, string id, string userId) { JalsatoService.Success(receiver, id, new ArrayList(JalsatoService.Ignored)); }
		public void isIgnoringUser(string receiver, string id, string userId, string targetUserId)
		{
			JalsatoService.Success(receiver, id, userId == JalsatoService.UserId && JalsatoService.Ignored.Contains(targetUserId));
		}
	}

	public class AchievementPlugin
	{
		static readonly AchievementPlugin instance = new AchievementPlugin();
		public static AchievementPlugin getInstance() { return instance; }
		public void unlock(string receiver, string id, string achievementId) { SetCompleted(receiver, id, achievementId, true); }
		public void @lock(string receiver, string id, string achievementId) { SetCompleted(receiver, id, achievementId, false); }
		void SetCompleted(string receiver, string id, string achievementId, bool completed)
		{
			AchievementData a;
			if (!JalsatoService.LoggedIn || achievementId == null || !JalsatoService.Achievements.TryGetValue(achievementId, out a)) { JalsatoService.Failure(receiver, id, "no achievement " + achievementId); return; }
			a.completed = completed;
			JalsatoService.Success(receiver, id, true);
		}
		public void loadAchievements(string receiver, string id, int startIndex, int count) { Load(receiver, id, startIndex, count); }
		public void loadAchievementDescriptions(string receiver, string id, int startIndex, int count) { Load(receiver, id, startIndex, count); }
		void Load(string receiver, string id, int startIndex, int count)
		{
			ArrayList list = new ArrayList();
			int index = 0;
			foreach (KeyValuePair<string, AchievementData> kv in JalsatoService.Achievements)
			{
				if (++index < startIndex || list.Count >= count) continue;
				AchievementData a = kv.Value;
				list.Add(new Hashtable {
					{ "id", kv.Key }, { "title", a.title }, { "achievedDescription", a.achievedDescription }, { "unachievedDescription", a.unachievedDescription },
					{ "points", a.points }, { "hidden", a.hidden }, { "completed", a.completed }, { "percentCompleted", a.completed ? 100.0 : 0.0 } });
			}
			JalsatoService.Success(receiver, id, list);
		}
		public void loadIcon(string receiver, string id, string achievementId, bool completed)
		{
			if (achievementId == null || !JalsatoService.Achievements.ContainsKey(achievementId)) JalsatoService.Failure(receiver, id, "no achievement " + achievementId);
			else JalsatoService.Success(receiver, id, "icon-" + achievementId + (completed ? "-completed" : "-locked"));
		}
		public byte[] getIcon(string key) { return key == null ? null : new byte[] { 137, 80, 78, 71 }; }
	}

	public class FriendCodePlugin
	{
		static readonly FriendCodePlugin instance = new FriendCodePlugin();
		public static FriendCodePlugin getInstance() { return instance; }
		static Hashtable Code(string code) { return new Hashtable { { "code", code }, { "expireTime", JalsatoService.Codes[code] } }; }
		public void loadCode(string receiver, string id)
		{
			if (JalsatoService.OwnCode == null) JalsatoService.Failure(receiver, id, "no code");
			else JalsatoService.Success(receiver, id, Code(JalsatoService.OwnCode));
		}
		public void requestCode(string receiver, string id, string expireTime)
		{
			if (!JalsatoService.LoggedIn) { JalsatoService.Failure(receiver, id, "not logged in"); return; }
			if (JalsatoService.OwnCode != null) JalsatoService.Codes.Remove(JalsatoService.OwnCode);
			JalsatoService.OwnCode = "CODE" + JalsatoService.Next().ToString(CultureInfo.InvariantCulture);
			JalsatoService.Codes[JalsatoService.OwnCode] = expireTime;
			JalsatoService.Success(receiver, id, Code(JalsatoService.OwnCode));
		}
		public void verifyCode(string receiver, string id, string code)
		{
			if (code != null && JalsatoService.Codes.ContainsKey(code)) JalsatoService.Success(receiver, id, true);
			else JalsatoService.Failure(receiver, id, "invalid code");
		}
		public void deleteCode(string receiver, string id)
		{
			if (JalsatoService.OwnCode == null) { JalsatoService.Failure(receiver, id, "no code"); return; }
			JalsatoService.Codes.Remove(JalsatoService.OwnCode);
			JalsatoService.OwnCode = null;
			JalsatoService.Success(receiver, id, true);
		}
		public void loadFriends(string receiver, string id, int startIndex, int count)
		{
			ArrayList list = new ArrayList();
			for (int i = startIndex - 1; i < JalsatoService.Friends.Count && list.Count < count; i++) list.Add(JalsatoService.Friends[i]);
			JalsatoService.Success(receiver, id, list);
		}
		public void loadOwner(string receiver, string id) { JalsatoService.Success(receiver, id, JalsatoService.UserId); }
	}
}
