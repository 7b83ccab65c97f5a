using System;
using System.Collections;
using UnityEngine;

namespace Jalsato
{
    /// <summary>
    /// Notifications that the device shows at a set time. Set answers the new notification's id.
    /// </summary>
    public class LocalNotification
    {
        public static void Set (Hashtable parameters, Action<string> callback)
        {
            GLog.d ("Jalsato.LocalNotification#Set");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Ask ("LocalNotification", "set", Plugin.Message (callback), Plugin.Message (callback), MiniJSON.JsonEncode (parameters ?? new Hashtable ()));
            }
        }

        public static void Cancel (int notifyId)
        {
            GLog.d ("Jalsato.LocalNotification#Cancel");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Call ("LocalNotification", "cancel", notifyId);
            }
        }
    }
}
