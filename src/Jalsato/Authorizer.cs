using System;
using System.Collections;
using UnityEngine;

namespace Jalsato
{
    /// <summary>
    /// Login, logout and upgrade of the local user, and the OAuth tokens of the session. Off Android no
    /// callback is called and the getters answer false or null.
    /// </summary>
    public class Authorizer
    {
        /// <summary>
        /// onLogin gets the logged-in user, or null when the login failed.
        /// </summary>
        public static void Login (Action<User> onLogin)
        {
            GLog.d ("Jalsato.Authorizer#Login");
            AskUser ("login", onLogin);
        }

        /// <summary>
        /// onLogout gets the user who logged out, or null when the logout failed.
        /// </summary>
        public static void Logout (Action<User> onLogout)
        {
            GLog.d ("Jalsato.Authorizer#Logout");
            AskUser ("logout", onLogout);
        }

        static void AskUser (string method, Action<User> callback)
        {
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("Authorizer", method, (json) => {
                    if (callback != null) {
                        callback (User.FromHashtable (MiniJSON.JsonDecode (json) as Hashtable));
                    }
                }, (json) => {
                    if (callback != null) {
                        callback (null);
                    }
                });
            }
        }

        public static void Upgrade (User.UserGrade grade, Action<string> onSuccess, Action<string> onFailure)
        {
            GLog.d ("Jalsato.Authorizer#Upgrade");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("Authorizer", "upgrade", Plugin.Message (onSuccess), Plugin.Message (onFailure), (int)grade);
            }
        }

        public static bool IsAuthorized ()
        {
            return Application.platform == RuntimePlatform.Android && Plugin.Get<bool> ("Authorizer", "isAuthorized");
        }

        public static string GetOAuthAccessToken ()
        {
            return Application.platform == RuntimePlatform.Android ? Plugin.Get<string> ("Authorizer", "getOAuthAccessToken") : null;
        }

        public static string GetOAuthAccessTokenSecret ()
        {
            return Application.platform == RuntimePlatform.Android ? Plugin.Get<string> ("Authorizer", "getOAuthAccessTokenSecret") : null;
        }
    }
}
