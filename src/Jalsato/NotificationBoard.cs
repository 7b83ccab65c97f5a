using UnityEngine;

namespace Jalsato
{
    /// <summary>
    /// Opens the SDK's notification board on its social or its game page.
    /// </summary>
    public class NotificationBoard
    {
        public static void LaunchSns ()
        {
            GLog.d ("Jalsato.NotificationBoard#LaunchSns");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Call ("NotificationBoard", "launchSns");
            }
        }

        public static void LaunchGame ()
        {
            GLog.d ("Jalsato.NotificationBoard#LaunchGame");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Call ("NotificationBoard", "launchGame");
            }
        }
    }
}
