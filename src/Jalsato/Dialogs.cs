/*
 * Share, request and invite dialogs differ only in the plugin name they give PluginDialog, which
 * Show and Dismiss use both in the log tag and to reach the SDK plugin; both do nothing off
 * Android.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Jalsato
{
    /// <summary>
    /// A dialog of the SDK's (name)DialogPlugin, opened with its parameters as JSON; onOpened and
    /// onClosed each get the plugin's message.
    /// </summary>
    public abstract class PluginDialog : Dialog
    {
        public Hashtable parameters;
        readonly string plugin;

        protected PluginDialog (string plugin)
        {
            this.plugin = plugin;
        }

        public void Show (Action<string> onOpened, Action<string> onClosed)
        {
            GLog.d ("Jalsato." + plugin + "#Show");
            if (Application.platform == RuntimePlatform.Android) {
                // Null parameters go as an empty JSON object; Plugin.Ask registers onClosed for
                // both failure and cancel answers.
                Plugin.Ask (plugin, "show", Plugin.Message (onOpened), Plugin.Message (onClosed), MiniJSON.JsonEncode (parameters ?? new Hashtable ()));
            }
        }

        public void Dismiss ()
        {
            GLog.d ("Jalsato." + plugin + "#Dismiss");
            if (Application.platform == RuntimePlatform.Android) {
                // Dismiss registers no callback and gets no answer.
                Plugin.Call (plugin, "dismiss");
            }
        }
    }

    public class ShareDialog : PluginDialog
    {
        public ShareDialog () : base ("ShareDialog")
        {
        }
    }

    public class RequestDialog : PluginDialog
    {
        public RequestDialog () : base ("RequestDialog")
        {
        }
    }

    public class InviteDialog : PluginDialog
    {
        public InviteDialog () : base ("InviteDialog")
        {
        }
    }
}
