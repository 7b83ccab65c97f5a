/*
 * Each public member forwards to the SDK's Platform plugin through Plugin, and only when the app
 * runs on Android. The three paired notification settings share the private Get and Set helpers,
 * which take the plugin method name, so a new flag needs only a getter and a setter that pass
 * their own names. GetLocalUser alone decodes a JSON answer and turns it into a User.
 */
using System.Collections;
using UnityEngine;

namespace Jalsato
{
    /// <summary>
    /// Starts the SDK and holds its notification settings. Off Android nothing is called and the
    /// getters answer false or null.
    /// </summary>
    public class Platform
    {
        /// <summary>
        /// Starts the SDK with the application's own settings.
        /// </summary>
        public static void Initialize ()
        {
            // The log line comes before the platform check, so it is written on every platform,
            // even where the plugin is never called.
            GLog.d ("Jalsato.Platform#Initialize");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Call ("Platform", "initialize");
            }
        }

        /// <summary>
        /// This overload passes the credentials positionally and sends the options as a JSON
        /// string.
        /// </summary>
        public static void Initialize (string appId, string key, string secret, Hashtable options = null)
        {
            GLog.d ("Jalsato.Platform#Initialize");
            if (Application.platform == RuntimePlatform.Android) {
                // A null options table is replaced by an empty Hashtable, so the plugin still gets
                // an encoded table rather than null.
                Plugin.Call ("Platform", "initialize", appId, key, secret, MiniJSON.JsonEncode (options ?? new Hashtable ()));
            }
        }

        /// <summary>
        /// The logged-in user, or null when nobody is logged in.
        /// </summary>
        public static User GetLocalUser ()
        {
            if (Application.platform == RuntimePlatform.Android) {
                // The plugin answers JSON text. The `as` cast gives null when the decoded value is
                // not an object, and FromHashtable turns null into a null User.
                return User.FromHashtable (MiniJSON.JsonDecode (Plugin.Get<string> ("Platform", "getLocalUser")) as Hashtable);
            }
            return null;
        }

        public static bool GetNotificationEnabled ()
        {
            return Get ("getNotificationEnabled");
        }

        public static void SetNotificationEnabled (bool isEnable)
        {
            Set ("setNotificationEnabled", isEnable);
        }

        public static bool GetLocalNotificationEnabled ()
        {
            return Get ("getLocalNotificationEnabled");
        }

        public static void SetLocalNotificationEnabled (bool isEnable)
        {
            Set ("setLocalNotificationEnabled", isEnable);
        }

        public static bool IsNotificationsAtScreenBottom ()
        {
            return Get ("isNotificationsAtScreenBottom");
        }

        public static void SetNotificationsAtScreenBottom (bool isEnable)
        {
            Set ("setNotificationsAtScreenBottom", isEnable);
        }

        static bool Get (string method)
        {
            // The && short-circuits, so Plugin.Get is never reached off Android and the answer
            // there is false.
            return Application.platform == RuntimePlatform.Android && Plugin.Get<bool> ("Platform", method);
        }

        static void Set (string method, bool value)
        {
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Call ("Platform", method, value);
            }
        }
    }
}
