/*
 * Wraps users that the plugins send as JSON objects. Each static Load method calls Plugin.Ask with
 * a success lambda that decodes the JSON and builds Users through FromHashtable, either directly
 * or through Plugin.List, plus a failure callback. The instance members implement Unity's
 * IUserProfile and ILocalUser: authentication goes to Authorizer, and LoadFriends reuses the
 * static overload with this user's id.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato
{
    /// <summary>
    /// A user of the SDK, as the plugins describe one in JSON (id, userName, grade, isFriend). The
    /// local user is also the ILocalUser of the Unity interface. Off Android no callback is called.
    /// </summary>
    public class User : IUserProfile, ILocalUser
    {
        /// <summary>
        /// The numbers match the "grade" values in the plugins' JSON, which FromHashtable casts
        /// straight to this enum.
        /// </summary>
        public enum UserGrade { Lite = 1, Full = 2 }
        /// <summary>
        /// The size is sent to the plugin as its int value: Small 0, Medium 1, Large 2.
        /// </summary>
        public enum ImageSize { Small, Medium, Large }

        string _id = string.Empty;
        string _userName = string.Empty;
        bool _isFriend;
        UserGrade _grade = UserGrade.Lite;
        /// <summary>
        /// The list stays empty until LoadFriends succeeds, and it is then replaced as a whole.
        /// </summary>
        IUserProfile[] _friends = new IUserProfile[0];

        public string id {
            get { return _id; }
        }

        public string userName {
            get { return _userName; }
        }

        public bool isFriend {
            get { return _isFriend; }
        }

        public UserGrade grade {
            get { return _grade; }
        }

        public UserState state {
            // Always Online, whoever the user is. image and underage are likewise fixed, at null
            // and false.
            get { return UserState.Online; }
        }

        public Texture2D image {
            get { return null; }
        }

        public IUserProfile[] friends {
            get { return _friends; }
        }

        public bool authenticated {
            // This reads Authorizer's global state, so it is the same for every User instance.
            get { return Authorizer.IsAuthorized (); }
        }

        public bool underage {
            get { return false; }
        }

        public void Authenticate (Action<bool> callback)
        {
            // Success means Login handed back a non-null user. That user is not copied into this
            // object.
            Authorizer.Login ((User user) => {
                if (callback != null) {
                    callback (user != null);
                }
            });
        }

        /// <summary>
        /// Loads this user's friends into friends.
        /// </summary>
        public void LoadFriends (Action<bool> callback)
        {
            // This asks for up to 65535 (ushort.MaxValue) friends, starting at index 1, in a
            // single request.
            LoadFriends (_id, 1, ushort.MaxValue, (User[] users) => {
                // A User[] is stored in the IUserProfile[] field through array covariance. Writing
                // a non-User element into friends later would throw ArrayTypeMismatchException.
                _friends = users;
                if (callback != null) {
                    callback (true);
                }
            }, (string message) => {
                // The failure message is dropped, and the caller sees only false.
                if (callback != null) {
                    callback (false);
                }
            });
        }

        /// <summary>
        /// A user from the plugins' JSON object; null for null.
        /// </summary>
        public static User FromHashtable (Hashtable table)
        {
            // A null table gives a null user, which is how GetLocalUser reports that nobody is
            // logged in.
            if (table == null) {
                return null;
            }
            User user = new User ();
            if (table.ContainsKey ("id")) {
                user._id = (string)table ["id"];
            }
            if (table.ContainsKey ("userName")) {
                user._userName = (string)table ["userName"];
            }
            if (table.ContainsKey ("isFriend")) {
                user._isFriend = (bool)table ["isFriend"];
            }
            if (table.ContainsKey ("grade")) {
                // The number is unboxed as a double and then narrowed. A grade such as 3 still
                // converts, to an unnamed UserGrade value.
                user._grade = (UserGrade)(int)(double)table ["grade"];
            }
            return user;
        }

        public static void LoadUser (string userId, Action<User> onSuccess, Action<string> onFailure)
        {
            GLog.d ("Jalsato.User#LoadUser");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("User", "loadUser", (json) => {
                    if (onSuccess != null) {
                        // A JSON null casts to a null Hashtable and gives onSuccess(null). A JSON
                        // array or other non-object throws InvalidCastException.
                        onSuccess (FromHashtable ((Hashtable)MiniJSON.JsonDecode (json)));
                    }
                }, Plugin.Message (onFailure), userId);
            }
        }

        public static void LoadUsers (string[] userIds, Action<IUserProfile[]> onSuccess, Action<string> onFailure)
        {
            GLog.d ("Jalsato.User#LoadUsers");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("User", "loadUsers", (json) => {
                    if (onSuccess != null) {
                        // The ids go to the plugin as a JSON array, and each object in the answer
                        // becomes a User.
                        onSuccess (Plugin.List (json, FromHashtable));
                    }
                }, Plugin.Message (onFailure), MiniJSON.JsonEncode (userIds));
            }
        }

        public static void LoadFriends (string userId, int startIndex, int count, Action<User[]> onSuccess, Action<string> onFailure)
        {
            GLog.d ("Jalsato.User#LoadFriends");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("User", "loadFriends", (json) => {
                    if (onSuccess != null) {
                        onSuccess (Plugin.List (json, FromHashtable));
                    }
                }, Plugin.Message (onFailure), userId, startIndex, count);
            }
        }

        /// <summary>
        /// The plugin answers a key for the image bytes, which are then fetched with getThumbnail.
        /// </summary>
        public static void LoadThumbnail (string userId, ImageSize size, Action<Texture2D> onSuccess, Action<string> onFailure)
        {
            GLog.d ("Jalsato.User#LoadThumbnail");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("User", "loadThumbnail", (json) => {
                    // The second step is a synchronous Get with the key decoded from the answer.
                    // The key is null if the answer did not decode to a string.
                    byte[] bytes = Plugin.Get<byte[]> ("User", "getThumbnail", MiniJSON.JsonDecode (json) as string);
                    // The 4x4 size is only a starting size, because LoadImage resizes the texture
                    // to the decoded image.
                    Texture2D tex = new Texture2D (4, 4);
                    // Missing bytes or bytes that do not decode as an image both end in onFailure
                    // with a fixed message, not the plugin's.
                    if (bytes != null && tex.LoadImage (bytes)) {
                        if (onSuccess != null) {
                            onSuccess (tex);
                        }
                    } else if (onFailure != null) {
                        onFailure ("thumbnail not loaded");
                    }
                }, Plugin.Message (onFailure), userId, (int)size);
            }
        }

        public static void LoadIgnoredUserIds (string userId, Action<string[]> onSuccess, Action<string> onFailure)
        {
            GLog.d ("Jalsato.User#LoadIgnoredUserIds");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("User", "loadIgnoredUserIds", (json) => {
                    if (onSuccess != null) {
                        // The answer must decode to a JSON array. ToArray throws
                        // InvalidCastException if any element is not a string.
                        ArrayList list = (ArrayList)MiniJSON.JsonDecode (json);
                        onSuccess ((string[])list.ToArray (typeof(string)));
                    }
                }, Plugin.Message (onFailure), userId);
            }
        }

        public static void IsIgnoringUser (string userId, string targetUserId, Action<bool> onSuccess, Action<string> onFailure)
        {
            GLog.d ("Jalsato.User#IsIgnoringUser");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("User", "isIgnoringUser", (json) => {
                    if (onSuccess != null) {
                        // An unboxing cast, so the answer must decode to a JSON true or false.
                        onSuccess ((bool)MiniJSON.JsonDecode (json));
                    }
                }, Plugin.Message (onFailure), userId, targetUserId);
            }
        }
    }
}
