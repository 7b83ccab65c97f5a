/*
 * Implements ISocialPlatform on top of the static helpers Platform, Authorizer, User, Wallet,
 * LocalNotification, Achievement, AchievementDescription, Leaderboard, Dashboard,
 * NotificationBoard and FriendCode, plus the dialog classes. Several members fix arguments
 * themselves, such as start index 1, count ushort.MaxValue and a global all-time scope. Others
 * adapt callback types, such as User to IUserProfile. Dialog members build a fresh dialog object
 * on every call. The obsolete Unity members either do nothing or return null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato
{
    /// <summary>
    /// Adapts the Unity ISocialPlatform interface to the static Jalsato helpers; most members only
    /// forward.
    /// </summary>
    public class SocialPlatform : ISocialPlatform
    {
        /// <summary>
        /// Only the constructor assigns this, to null, so localUser always returns null. Callers
        /// must pass a User to LoadFriends(ILocalUser, ...) themselves.
        /// </summary>
        ILocalUser _localUser;

        public SocialPlatform ()
        {
            _localUser = null;
        }

        public ILocalUser localUser {
            get { return _localUser; }
        }

        public void Initialize ()
        {
            Platform.Initialize ();
        }

        /// <summary>
        /// options defaults to null and is passed through unchanged.
        /// </summary>
        public void Initialize (string appId, string key, string secret, Hashtable options = null)
        {
            Platform.Initialize (appId, key, secret, options);
        }

        public User GetLocalUser ()
        {
            return Platform.GetLocalUser ();
        }

        public bool GetNotificationEnabled ()
        {
            return Platform.GetNotificationEnabled ();
        }

        public void SetNotificationEnabled (bool isEnable)
        {
            Platform.SetNotificationEnabled (isEnable);
        }

        public bool GetLocalNotificationEnabled ()
        {
            return Platform.GetLocalNotificationEnabled ();
        }

        public void SetLocalNotificationEnabled (bool isEnable)
        {
            Platform.SetLocalNotificationEnabled (isEnable);
        }

        public bool IsNotificationsAtScreenBottom ()
        {
            return Platform.IsNotificationsAtScreenBottom ();
        }

        public void SetNotificationsAtScreenBottom (bool isEnable)
        {
            Platform.SetNotificationsAtScreenBottom (isEnable);
        }

        /// <summary>
        /// The true flag turns any call into a compile error, and the body is empty.
        /// </summary>
        [System.Obsolete("Authenticate(ILocalUser user, Action<bool> callback) is deprecated, Authenticate(Action<User> callback) instead.", true)]
        public void Authenticate (ILocalUser user, Action<bool> callback)
        {
            // do nothing.
        }
        
        /// <summary>
        /// Identical to Login; both go to Authorizer.Login.
        /// </summary>
        public void Authenticate (Action<User> onLogin)
        {
            Authorizer.Login (onLogin);
        }

        public void Login (Action<User> onLogin)
        {
            Authorizer.Login (onLogin);
        }

        public void Logout (Action<User> onLogout)
        {
            Authorizer.Logout (onLogout);
        }

        public void Upgrade (User.UserGrade grade, Action<string> onSuccess, Action<string> onFailure)
        {
            Authorizer.Upgrade (grade, onSuccess, onFailure);
        }

        public bool IsAuthorized ()
        {
            return Authorizer.IsAuthorized ();
        }

        public string GetOAuthAccessToken ()
        {
            return Authorizer.GetOAuthAccessToken ();
        }

        public string GetOAuthAccessTokenSecret ()
        {
            return Authorizer.GetOAuthAccessTokenSecret ();
        }

        public void SetLocalNotification (Hashtable parameters, Action<string> callback)
        {
            LocalNotification.Set (parameters, callback);
        }

        public void CancelLocalNotification (int notifyId)
        {
            LocalNotification.Cancel (notifyId);
        }

        /// <summary>
        /// Wraps onSuccess to upcast the User to IUserProfile. onSuccess is invoked without a null
        /// check, so a null onSuccess throws when the user arrives.
        /// </summary>
        public void LoadUser (string userId, Action<IUserProfile> onSuccess, Action<string> onFailure)
        {
            User.LoadUser (userId, (User user) => {
                onSuccess ((IUserProfile)user);
            }, onFailure);
        }

        /// <summary>
        /// Compile error on use; it would pass null as the failure handler.
        /// </summary>
        [System.Obsolete("LoadUsers(string[] userIds, Action<IUserProfile[]> onSuccess) is deprecated, LoadUser(string[] userIds, Action<IUserProfile[]> onSuccess, Action<string[]> onFailure) instead.", true)]
        public void LoadUsers (string[] userIds, Action<IUserProfile[]> onSuccess)
        {
            User.LoadUsers (userIds, onSuccess, null);
        }

        /// <summary>
        /// Obsolete without the error flag, so calls compile with a warning and forward all three
        /// arguments.
        /// </summary>
        [System.Obsolete]
        public void LoadUsers (string[] userIds, Action<IUserProfile[]> onSuccess, Action<string> onFailure)
        {
            User.LoadUsers (userIds, onSuccess, onFailure);
        }

        /// <summary>
        /// Loads friends starting at index 1, up to 65535 of them. The User[] is handed over as
        /// IUserProfile[] through array covariance, without building a new array.
        /// </summary>
        public void LoadFriends (string userId, Action<IUserProfile[]> onSuccess, Action<string> onFailure)
        {
            User.LoadFriends (userId, 1, ushort.MaxValue, (User[] users) => {
                IUserProfile[] profile = users;
                onSuccess (profile);
            }, onFailure);
        }

        /// <summary>
        /// A null user passes the cast and takes the else branch, which logs and calls back false.
        /// An ILocalUser that is not a User makes the cast throw InvalidCastException.
        /// </summary>
        public void LoadFriends (ILocalUser user, Action<bool> callback)
        {
            User u = (User)user;
            
            if (u != null) {
                u.LoadFriends (callback);
            } else {
                Debug.LogError ("user is null!");
                callback (false);
            }
        }

        public void LoadThumbnail (string userId, User.ImageSize size, Action<Texture2D> onSuccess, Action<string> onFailure)
        {
            User.LoadThumbnail (userId, size, onSuccess, onFailure);
        }

        public void LoadIgnoredUserIds (string userId, Action<string[]> onSuccess, Action<string> onFailure)
        {
            User.LoadIgnoredUserIds (userId, onSuccess, onFailure);
        }

        public void IsIgnoringUser (string userId, string targetUserId, Action<bool> onSuccess, Action<string> onFailure)
        {
            User.IsIgnoringUser (userId, targetUserId, onSuccess, onFailure);
        }

        public void VerifyPayment (string paymentId, Action<string> onSuccess, Action<string> onFailure)
        {
            Wallet.VerifyPayment (paymentId, onSuccess, onFailure);
        }

        public void RequestPayment (List<PaymentItem> itemList, string message, string callbackUrl, Action<string> onSuccess, Action<string> onFailure)
        {
            Wallet.RequestPayment (itemList, message, callbackUrl, onSuccess, onFailure);
        }

        public void ShowShareDialog (Hashtable param, Action<string> onOpened, Action<string> onClosed)
        {
            // Each call shows a new ShareDialog carrying the given parameters.
            var dialog = new ShareDialog () { parameters = param };
            dialog.Show (onOpened, onClosed);
        }

        public void DismissShareDialog ()
        {
            // A new instance without parameters is created just to call Dismiss; no dialog object
            // is kept between Show and Dismiss.
            var dialog = new ShareDialog ();
            dialog.Dismiss ();
        }

        public void ShowRequestDialog (Hashtable param, Action<string> onOpened, Action<string> onClosed)
        {
            var dialog = new RequestDialog () { parameters = param };
            dialog.Show (onOpened, onClosed);
        }

        public void DismissRequestDialog ()
        {
            // Dismisses through a fresh RequestDialog, in the same way as DismissShareDialog.
            var dialog = new RequestDialog ();
            dialog.Dismiss ();
        }

        // achievements
        public void LoadAchievements (Action<IAchievement[]> callback)
        {
            // Forwards to the overload that loads from index 1, up to 65535 entries, and only on
            // Android.
            Achievement.LoadAchievements (callback);
        }

        public void LoadAchievementDescriptions (Action<IAchievementDescription[]> callback)
        {
            AchievementDescription.LoadAchievementDescriptions (callback);
        }
    
        public void ReportProgress (string id, double progress, Action<bool> onSuccess)
        {
        }

        // leaderboards
        public void LoadLeaderboards (Action<ILeaderboard[]> callback)
        {
            // Requests leaderboards starting at index 1, up to 65535 of them.
            Leaderboard.LoadLeaderboards(1, ushort.MaxValue, callback);
        }
        
        public void ReportScore (long score, string leaderboardId, Action<bool> onSuccess)
        {
            // No failure handler is passed, so only onSuccess reaches Leaderboard.ReportScore.
            Leaderboard.ReportScore(score, leaderboardId, onSuccess, null);
        }

        public void LoadScores (string leaderboardId, Action<IScore[]> callback)
        {
            // Fixed to global users and all-time scores, starting at index 1 and up to 65535
            // entries.
            Leaderboard.LoadScores(leaderboardId, UserScope.Global, TimeScope.AllTime, 1, ushort.MaxValue, callback);
        }

        public void LoadScores (ILeaderboard board, Action<bool> callback)
        {
            Leaderboard.LoadScores(board, callback);
        }

        public bool GetLoading (ILeaderboard leaderboard)
        {
            return Leaderboard.GetLoading (leaderboard);
        }

        public void LaunchDashboard (Hashtable parameters)
        {
            // parameters go to Dashboard.Launch unchanged.
            Dashboard.Launch (parameters);
        }

        public void ShowInviteDialog (Hashtable table, Action<string> onOpened = null, Action<string> onClosed = null)
        {
            // onOpened and onClosed default to null and are forwarded as they are.
            var dialog = new InviteDialog () { parameters = table };
            dialog.Show (onOpened, onClosed);
        }

        public void DismissInviteDialog ()
        {
            // Dismisses through a fresh InviteDialog that has no parameters.
            var dialog = new InviteDialog ();
            dialog.Dismiss ();
        }

        public void LaunchSns ()
        {
            // Forwards directly to NotificationBoard with no arguments.
            NotificationBoard.LaunchSns ();
        }

        public void LaunchGame ()
        {
            NotificationBoard.LaunchGame ();
        }

        // Obsolete
        [System.Obsolete("CreateAchievement() is deprecated!")]
        public IAchievement CreateAchievement ()
        {
            // Always returns null. These obsolete members cause only compile warnings, not errors.
            return null;
        }

        [System.Obsolete("CreateLeaderboard() is deprecated!")]
        public ILeaderboard CreateLeaderboard ()
        {
            return null;
        }

        [System.Obsolete("ShowAchievementsUI() is deprecated!")]
        public void ShowAchievementsUI ()
        {
        }
        
        [System.Obsolete("ShowLeaderboardUI() is deprecated!")]
        public void ShowLeaderboardUI ()
        {
        }

        // FriendCode
        public void LoadCode (Action<Code> onSuccess, Action<string> onFailure)
        {
            // Forwards to FriendCode with no platform check and no argument changes.
            FriendCode.LoadCode(onSuccess, onFailure);
        }

        public void LoadFriends (int startIndex, int count, Action<string[]> onSuccess, Action<string> onFailure)
        {
            // This LoadFriends differs from the other two overloads by its int range and string-id
            // results; it loads friend ids through FriendCode.
            FriendCode.LoadFriends(startIndex, count, onSuccess, onFailure);
        }

        public void LoadOwner (Action<string> onSuccess, Action<string> onFailure)
        {
            FriendCode.LoadOwner(onSuccess, onFailure);
        }
        
        public void RequestCode (string expireTime, Action<Code> onSuccess, Action<string> onFailure)
        {
            FriendCode.RequestCode(expireTime, onSuccess, onFailure);
        }
        
        public void VerifyCode (string code, Action<bool> onSuccess, Action<string> onFailure)
        {
            FriendCode.VerifyCode(code, onSuccess, onFailure);
        }
        
        public void DeleteCode (Action<bool> onSuccess, Action<string> onFailure)
        {
            FriendCode.DeleteCode(onSuccess, onFailure);
        }
    }
}
