// Stand-in for the game engine's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI): Java
// class names are routed to small C# stand-ins for the Java side (see Java.cs), whose static and instance
// methods are called by their Java names.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class AndroidJNI
	{
		/// <summary>
		/// Always answers 0 and attaches nothing, unlike Unity, which attaches the calling thread
		/// to the Java VM.
		/// </summary>
		public static int AttachCurrentThread() { return 0; }
	}

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Java class names and the C# classes that stand in for them.</summary>
		public static readonly Dictionary<string, Type> JavaClasses = new Dictionary<string, Type>
		{
			{ "com.unity3d.player.UnityPlayer", typeof(Java.UnityPlayer) },
			{ "android.app.Activity", typeof(Java.Activity) },
			{ "com.coconutislandstudio.UnityIntents.OpenShareDialog", typeof(Java.ShareDialog) },
			{ "com.peltaro.mrfrog.OpenShareDialog", typeof(Java.ShareDialog) },
			{ "net.jalsato.asdk.unity.PlatformPlugin", typeof(Java.Jalsato.PlatformPlugin) },
			{ "net.jalsato.asdk.unity.AuthorizerPlugin", typeof(Java.Jalsato.AuthorizerPlugin) },
			{ "net.jalsato.asdk.unity.WidgetPlugin", typeof(Java.Jalsato.WidgetPlugin) },
			{ "net.jalsato.asdk.unity.NotificationBoardPlugin", typeof(Java.Jalsato.NotificationBoardPlugin) },
			{ "net.jalsato.asdk.unity.DashboardPlugin", typeof(Java.Jalsato.DashboardPlugin) },
			{ "net.jalsato.asdk.unity.LocalNotificationPlugin", typeof(Java.Jalsato.LocalNotificationPlugin) },
			{ "net.jalsato.asdk.unity.WalletPlugin", typeof(Java.Jalsato.WalletPlugin) },
			{ "net.jalsato.asdk.unity.ShareDialogPlugin", typeof(Java.Jalsato.ShareDialogPlugin) },
			{ "net.jalsato.asdk.unity.RequestDialogPlugin", typeof(Java.Jalsato.RequestDialogPlugin) },
			{ "net.jalsato.asdk.unity.InviteDialogPlugin", typeof(Java.Jalsato.InviteDialogPlugin) },
			{ "net.jalsato.asdk.unity.LeaderboardPlugin", typeof(Java.Jalsato.LeaderboardPlugin) },
			{ "net.jalsato.asdk.unity.UserPlugin", typeof(Java.Jalsato.UserPlugin) },
			{ "net.jalsato.asdk.unity.AchievementPlugin", typeof(Java.Jalsato.AchievementPlugin) },
			{ "net.jalsato.asdk.unity.FriendCodePlugin", typeof(Java.Jalsato.FriendCodePlugin) },
		};

		protected readonly Type javaClass;
		protected readonly string className;
		internal readonly object instance;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (className == "java.lang.String") { instance = args[0]; return; }
			javaClass = Lookup(className);
			instance = Activator.CreateInstance(javaClass, Unwrap(args));
		}
		protected AndroidJavaObject(string className, Type javaClass, object instance)
		{
			this.className = className; this.javaClass = javaClass; this.instance = instance;
		}

		protected static Type Lookup(string className)
		{
			Type t;
			if (!JavaClasses.TryGetValue(className, out t)) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		static object[] Unwrap(object[] args)
		{
			if (args == null) return new object[0];
			return Array.ConvertAll(args, a => a is AndroidJavaObject ? ((AndroidJavaObject)a).instance : a);
		}

		protected static object Invoke(Type type, object target, string method, object[] args)
		{
			object[] plain = Unwrap(args);
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo m in type.GetMethods(flags))
				if (m.Name == method && m.GetParameters().Length == plain.Length) return m.Invoke(target, plain);
			throw new Exception("java.lang.NoSuchMethodError: " + method + " in " + type.Name);
		}

		protected static T Result<T>(object value)
		{
			if (value == null) return default(T);
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				string name = "java.lang.Object";
				foreach (KeyValuePair<string, Type> kv in JavaClasses) if (kv.Value == value.GetType()) name = kv.Key;
				return (T)(object)new AndroidJavaObject(name, value.GetType(), value);
			}
			return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		public void Call(string methodName, params object[] args) { Invoke(javaClass, instance, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(javaClass, instance, methodName, args)); }
		public T Get<T>(string fieldName) { return Result<T>(javaClass.GetField(fieldName).GetValue(instance)); }
		/// <summary>
		/// Empty here, while Unity's Dispose releases the Java reference the object holds.
		/// </summary>
		public void Dispose() { }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, Lookup(className), null) { }
		public void CallStatic(string methodName, params object[] args) { Invoke(javaClass, null, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(javaClass, null, methodName, args)); }
		public T GetStatic<T>(string fieldName) { return Result<T>(javaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null)); }
	}
}
