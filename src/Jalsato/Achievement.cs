/*
 * Holds one achievement's state for Unity's IAchievement, built from JSON decoded with MiniJSON
 * and changed by calls into an Android plugin. On Android, each plugin call gets the plugin
 * singleton through getInstance and registers handlers on the shared JalsatoReceiver. It then
 * passes the receiver's name and the returned callback id, so the Java side answers later through
 * those handlers, not through a return value. LoadAchievements decodes one JSON reply twice: once
 * into Achievement objects and once into AchievementDescription objects. It pairs the two by index
 * before handing the array to the caller.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato
{
    public class Achievement : IAchievement
    {
        /// <summary>
        /// Only the constructor assigns this, to the creation time in UTC; the obsolete
        /// lastReportedDate property reads it.
        /// </summary>
        DateTime _lastReporteddate;
        bool _hidden;
        bool _completed;
        double _percentCompleted;
        string _id;
        AchievementDescription _achievementDescription;

        /// <summary>
        /// Private, so code outside this class cannot create achievements; ConvertFromHashtable is
        /// the only place that calls it.
        /// </summary>
        Achievement ()
        {
            _id = string.Empty;
            _completed = false;
            _hidden = false;
            _percentCompleted = 0.0;
            _achievementDescription = null;
            _lastReporteddate = DateTime.UtcNow;
        }
        
        public string id {
            get { return _id; }
            set { _id = value; }
        }

        public double percentCompleted {
            get { return _percentCompleted; }
            set { _percentCompleted = value; }
        }
        
        public bool completed {
            get { return _completed; }
        }

        public bool hidden {
            get { return _hidden; }
        }

        [System.Obsolete]
        public DateTime lastReportedDate {
            get { return _lastReporteddate; }
        }

        public AchievementDescription achievementDescription {
            get { return _achievementDescription; }
        }

        ~Achievement ()
        {
        }

        /// <summary>
        /// Off Android nothing runs and callback is not invoked. A percentCompleted of 100 or more
        /// unlocks and anything lower relocks, so 99.9 goes to _Relock and 100.0 goes to _Unlock.
        /// </summary>
        public void ReportProgress (Action<bool> callback)
        {
            GLog.d ("Jalsato.Achievement#ReportProgress");

            if (Application.platform == RuntimePlatform.Android) {
                if (percentCompleted >= 100.0) {
                    _Unlock (callback);
                } else {
                    _Relock (callback);
                }
            }
        }

        /// <summary>
        /// On success the handler sets _completed to true and then calls back with true. On failure
        /// it calls back with false and leaves _completed as it was. Payloads are ignored in both
        /// cases.
        /// </summary>
        void _Unlock (Action<bool> callback)
        {
            using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.AchievementPlugin")) {
                using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
                    JalsatoReceiver receiver = JalsatoReceiver.Receiver;
                    string id = receiver.AddCallback ((data) => {
                        _completed = true;
                        if (callback != null) {
                            callback (true);
                        }
                    }, (data) => {
                        if (callback != null) {
                            callback (false);
                        }
                    }, null);
                    // The local id is the receiver's callback id and hides the property, so
                    // this.id is needed to send the achievement's own id.
                    pluginInstance.Call ("unlock", receiver.name, id, this.id);
                }
            }
        }

        /// <summary>
        /// Works like _Unlock but calls the Java "lock" method and clears _completed on success.
        /// </summary>
        void _Relock (Action<bool> callback)
        {
            using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.AchievementPlugin")) {
                using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
                    JalsatoReceiver receiver = JalsatoReceiver.Receiver;
                    string id = receiver.AddCallback ((data) => {
                        _completed = false;
                        if (callback != null) {
                            callback (true);
                        }
                    }, (data) => {
                        if (callback != null) {
                            callback (false);
                        }
                    }, null);
                    pluginInstance.Call ("lock", receiver.name, id, this.id);
                }
            }
        }

        /// <summary>
        /// Keys that are absent keep the constructor defaults, and the description is never set
        /// here. The direct casts need the decoded values to be exactly bool, double and string;
        /// any other type throws InvalidCastException.
        /// </summary>
        static Achievement ConvertFromHashtable (Hashtable table)
        {
            Achievement achievement = new Achievement ();

            if (table.ContainsKey ("hidden")) {
                achievement._hidden = (bool)table ["hidden"];
            }
            if (table.ContainsKey ("completed")) {
                achievement._completed = (bool)table ["completed"];
            }
            if (table.ContainsKey ("percentCompleted")) {
                achievement._percentCompleted = (double)table ["percentCompleted"];
            }
            if (table.ContainsKey ("id")) {
                achievement._id = (string)table ["id"];
            }

            return achievement;
        }

        /// <summary>
        /// Returns null when the decode yields null. A top-level value that is not a JSON object
        /// makes the Hashtable cast throw.
        /// </summary>
        static Achievement Deserialize (string json)
        {
            Hashtable table = (Hashtable)MiniJSON.JsonDecode (json);
            if (table != null) {
                Achievement achievement = Achievement.ConvertFromHashtable (table);
                return achievement;
            }
            return null;
        }

        /// <summary>
        /// Expects a top-level array of objects and converts them in order, so element i of the
        /// result comes from element i of the JSON. A null decode makes list.Count throw.
        /// </summary>
        static Achievement[] DeserializeList (string json)
        {
            ArrayList list = (ArrayList)MiniJSON.JsonDecode (json);
            Achievement[] achievements = new Achievement[list.Count];
            int index = 0;
            foreach (var it in list) {
                Hashtable table = (Hashtable)it;
                achievements [index] = Achievement.ConvertFromHashtable (table);
                index++;
            }
            return achievements;
        }

        // Unityと同じフォーマットのJSONで渡されてくるため共用化
        public static void LoadAchievements (Action<IAchievement[]> callback)
        {
            // Asks for entries starting at index 1, up to ushort.MaxValue (65535) of them. Off
            // Android nothing runs and callback is not invoked.
            if (Application.platform == RuntimePlatform.Android) {
                LoadAchievements (1, ushort.MaxValue, callback);
            }
        }

        /// <summary>
        /// On success, achievement i gets description i decoded from the same JSON. The loop reads
        /// achievementDescs[i] for every achievement, so that array must be at least as long. Both
        /// non-success handlers pass null, so callers detect failure by a null array.
        /// </summary>
        public static void LoadAchievements (int startIndex, int count, Action<IAchievement[]> callback)
        {
            GLog.d ("Achievement#LoadAchievements");

            if (Application.platform == RuntimePlatform.Android) {
                using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.AchievementPlugin")) {
                    using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")){
                        JalsatoReceiver receiver = JalsatoReceiver.Receiver;
                        string id = receiver.AddCallback ((json) => {
                            GLog.d("json = " + json);
                            Achievement[] achievements = Achievement.DeserializeList (json);
                            AchievementDescription[] achievementDescs = AchievementDescription.DeserializeList (json);
                            for(int i = 0; i < achievements.Length; i++) {
                                achievements[i]._achievementDescription = achievementDescs[i];
                            }
                            if (callback != null) {
                                callback (achievements);
                            }
                        }, (json) => {
                            if (callback != null) {
                                callback (null);
                            }
                        }, (json) => {
                            if (callback != null) {
                                callback (null);
                            }
                        });
                        // startIndex and count reach the Java method unchanged.
                        pluginInstance.Call ("loadAchievements", receiver.name, id, startIndex, count);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null off Android. On Android it returns one line per field, with no description
        /// included.
        /// </summary>
        public override string ToString ()
        {
            if (Application.platform == RuntimePlatform.Android) {
                System.Text.StringBuilder sb = new System.Text.StringBuilder ();
                sb.AppendLine ("id: " + _id);
                sb.AppendLine ("percentCompleted: " + _percentCompleted);
                sb.AppendLine ("completed: " + _completed);
                sb.AppendLine ("hidden: " + _hidden);
                sb.AppendLine ("lastReportedDate: " + _lastReporteddate);
                return sb.ToString ();
            } else {
                return null;
            }
        }
    }
}
