/*
 * Dismiss asks the Widget plugin to close the widget on Android and does nothing elsewhere.
 */
using UnityEngine;

namespace Jalsato
{
    /// <summary>
    /// The SDK's on-screen widget.
    /// </summary>
    public class Widget
    {
        public static void Dismiss ()
        {
            GLog.d ("Jalsato.Widget#Dismiss");
            if (Application.platform == RuntimePlatform.Android) {
                Plugin.Call ("Widget", "dismiss");
            }
        }
    }
}
