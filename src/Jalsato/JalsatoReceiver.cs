using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
    /// <summary>
    /// Receives the Android plugins' answers. Each call registers its callbacks with AddCallback and
    /// passes the receiver's object name and the returned id to the plugin; the plugin answers by
    /// sending OnSuccess, OnFailure or OnCancel to this object with {"id": id, "data": JSON}.
    /// </summary>
    public class JalsatoReceiver : MonoBehaviour
    {
        static JalsatoReceiver receiver;
        Dictionary<string, Action<string>[]> callbacks = new Dictionary<string, Action<string>[]> ();
        int lastId;

        public static JalsatoReceiver Receiver {
            get {
                if (receiver == null) {
                    GameObject go = new GameObject ("JalsatoReceiver");
                    DontDestroyOnLoad (go);
                    receiver = go.AddComponent<JalsatoReceiver> ();
                }
                return receiver;
            }
        }

        public string AddCallback (Action<string> onSuccess, Action<string> onFailure = null, Action<string> onThird = null)
        {
            lastId++;
            string id = lastId.ToString ();
            callbacks [id] = new Action<string>[] { onSuccess, onFailure, onThird };
            return id;
        }

        public void OnSuccess (string message)
        {
            Answer (message, 0);
        }

        public void OnFailure (string message)
        {
            Answer (message, 1);
        }

        public void OnCancel (string message)
        {
            Answer (message, 2);
        }

        void Answer (string message, int kind)
        {
            Hashtable table = (Hashtable)MiniJSON.JsonDecode (message);
            Action<string>[] found;
            if (table == null || !callbacks.TryGetValue ((string)table ["id"], out found)) {
                GLog.e ("JalsatoReceiver: no callback for " + message);
                return;
            }
            if (found [kind] != null) {
                found [kind] ((string)table ["data"]);
            }
        }
    }

    /// <summary>
    /// Calls on the plugins net.jalsato.asdk.unity.(name)Plugin, each reached through getInstance.
    /// </summary>
    static class Plugin
    {
        public static void Call (string name, string method, params object[] args)
        {
            using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity." + name + "Plugin"))
            using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
                pluginInstance.Call (method, args);
            }
        }

        public static T Get<T> (string name, string method, params object[] args)
        {
            using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity." + name + "Plugin"))
            using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
                return pluginInstance.Call<T> (method, args);
            }
        }

        /// <summary>
        /// Registers the callbacks, then calls the method with the receiver's name and the callback id
        /// before the given arguments.
        /// </summary>
        public static void Ask (string name, string method, Action<string> onSuccess, Action<string> onFailure, params object[] args)
        {
            JalsatoReceiver receiver = JalsatoReceiver.Receiver;
            string id = receiver.AddCallback (onSuccess, onFailure, onFailure);
            object[] all = new object[args.Length + 2];
            all [0] = receiver.name;
            all [1] = id;
            args.CopyTo (all, 2);
            Call (name, method, all);
        }

        /// <summary>
        /// Passes on an answer that is a JSON string: a failure's message, or an id or key.
        /// </summary>
        public static Action<string> Message (Action<string> callback)
        {
            return (json) => {
                if (callback != null) {
                    callback (MiniJSON.JsonDecode (json) as string);
                }
            };
        }

        /// <summary>
        /// Converts an answer that is a JSON array of objects, one element each.
        /// </summary>
        public static T[] List<T> (string json, Func<Hashtable, T> convert)
        {
            ArrayList list = (ArrayList)MiniJSON.JsonDecode (json);
            T[] items = new T[list.Count];
            for (int i = 0; i < list.Count; i++) {
                items [i] = convert ((Hashtable)list [i]);
            }
            return items;
        }
    }
}
