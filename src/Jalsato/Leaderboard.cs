/*
 * Leaderboard fits Unity's ILeaderboard to the SDK's Leaderboard plugin. An instance's LoadScores
 * goes through the static overload: it marks the board loading, asks the plugin with the board's
 * id, scopes, range and user filter, and on the answer clears loading, keeps the scores and picks
 * out the local user's. LoadLeaderboards builds boards from the plugin's list of ids and titles,
 * and ReportScore sends one score. Each request reaches the plugin only on Android.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato
{
    /// <summary>
    /// A leaderboard of the SDK (id, title) with the scores last loaded into it. Off Android no
    /// callback is called.
    /// </summary>
    public class Leaderboard : ILeaderboard
    {
        string _id = string.Empty;
        string _title = string.Empty;
        bool _loading;
        IScore[] _scores = new IScore[0];
        IScore _localUserScore;
        string[] _userFilter = new string[0];

        public Leaderboard ()
        {
            userScope = UserScope.Global;
            timeScope = TimeScope.AllTime;
            // By default scores are asked from rank 1 for up to 65535 entries; LoadScores sends
            // range.from as the start index and range.count as the count.
            range = new UnityEngine.SocialPlatforms.Range (1, ushort.MaxValue);
        }

        public string id {
            get { return _id; }
            set { _id = value; }
        }

        public string title {
            get { return _title; }
        }

        public bool loading {
            get { return _loading; }
        }

        public UserScope userScope { get; set; }

        public UnityEngine.SocialPlatforms.Range range { get; set; }

        public TimeScope timeScope { get; set; }

        public IScore localUserScore {
            get { return _localUserScore; }
        }

        public uint maxRange {
            // The count of scores last loaded, so 0 before any load.
            get { return (uint)_scores.Length; }
        }

        public IScore[] scores {
            get { return _scores; }
        }

        public void SetUserFilter (string[] userIDs)
        {
            // A null filter becomes empty, so the load always has an array to encode.
            _userFilter = userIDs ?? new string[0];
        }

        public void LoadScores (Action<bool> callback)
        {
            LoadScores (this, callback);
        }

        public override string ToString ()
        {
            return "id: " + _id + " title: " + _title;
        }

        public static void LoadLeaderboards (int startIndex, int count, Action<ILeaderboard[]> callback)
        {
            GLog.d ("Jalsato.Leaderboard#LoadLeaderboards");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("Leaderboard", "loadLeaderboards", (json) => {
                    // The initializer sets the private fields directly; title has no public
                    // setter.
                    Leaderboard[] boards = Plugin.List (json, (table) => new Leaderboard () { _id = (string)table ["id"], _title = (string)table ["title"] });
                    if (callback != null) {
                        callback (boards);
                    }
                }, (json) => {
                    if (callback != null) {
                        callback (null);
                    }
                }, startIndex, count);
            }
        }

        public static void ReportScore (long score, string leaderboardId, Action<bool> onSuccess, Action<string> onFailure)
        {
            GLog.d ("Jalsato.Leaderboard#ReportScore");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("Leaderboard", "reportScore", (json) => {
                    if (onSuccess != null) {
                        onSuccess (true);
                    }
                }, (json) => {
                    if (onFailure != null) {
                        onFailure (MiniJSON.JsonDecode (json) as string);
                    } else if (onSuccess != null) {
                        onSuccess (false);
                    }
                }, leaderboardId, score);
            }
        }

        public static void LoadScores (string leaderboardId, UserScope userScope, TimeScope timeScope, int startIndex, int count, Action<IScore[]> callback)
        {
            LoadScores (leaderboardId, userScope, timeScope, startIndex, count, new string[0], callback);
        }

        static void LoadScores (string leaderboardId, UserScope userScope, TimeScope timeScope, int startIndex, int count, string[] userIds, Action<IScore[]> callback)
        {
            GLog.d ("Jalsato.Leaderboard#LoadScores");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("Leaderboard", "loadScores", (json) => {
                    IScore[] loaded = Plugin.List<IScore> (json, Score.FromHashtable);
                    if (callback != null) {
                        callback (loaded);
                    }
                }, (json) => {
                    if (callback != null) {
                        callback (null);
                    }
                }, leaderboardId, (int)userScope, (int)timeScope, startIndex, count, MiniJSON.JsonEncode (userIds));
            }
        }

        /// <summary>
        /// Loads the board's scores for its scope, time and range into scores; the local user's
        /// score, when among them, becomes localUserScore.
        /// </summary>
        public static void LoadScores (ILeaderboard board, Action<bool> callback)
        {
            // The cast needs this class; any other ILeaderboard throws InvalidCastException.
            Leaderboard leaderboard = (Leaderboard)board;
            leaderboard._loading = true;
            // The local user is read when the request starts, not when it answers.
            User local = Platform.GetLocalUser ();
            LoadScores (board.id, board.userScope, board.timeScope, board.range.from, board.range.count, leaderboard._userFilter, (IScore[] loaded) => {
                leaderboard._loading = false;
                // On failure the previous scores stay, loading still clears, and the callback gets
                // false.
                if (loaded != null) {
                    leaderboard._scores = loaded;
                    // No break: when several scores share the user's id the last wins, and when
                    // none matches localUserScore keeps its earlier value.
                    foreach (IScore score in loaded) {
                        if (local != null && score.userID == local.id) {
                            leaderboard._localUserScore = score;
                        }
                    }
                }
                if (callback != null) {
                    callback (loaded != null);
                }
            });
        }

        public static bool GetLoading (ILeaderboard leaderboard)
        {
            return leaderboard.loading;
        }
    }
}
