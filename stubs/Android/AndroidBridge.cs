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

		static Type Lookup(string className)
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
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				if (value == null) return default(T);
				string name = "java.lang.Object";
				foreach (KeyValuePair<string, Type> kv in JavaClasses) if (kv.Value == value.GetType()) name = kv.Key;
				return (T)(object)new AndroidJavaObject(name, value.GetType(), value);
			}
			if (value == null) return default(T);
			return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		public void Call(string methodName, params object[] args) { Invoke(javaClass, instance, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(javaClass, instance, methodName, args)); }
		public T Get<T>(string fieldName) { return Result<T>(javaClass.GetField(fieldName).GetValue(instance)); }
		public void Dispose() { }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, LookupClass(className), null) { }
		static Type LookupClass(string className)
		{
			Type t;
			if (!JavaClasses.TryGetValue(className, out t)) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}
		public void CallStatic(string methodName, params object[] args) { Invoke(javaClass, null, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(javaClass, null, methodName, args)); }
		public T GetStatic<T>(string fieldName) { return Result<T>(javaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null)); }
	}
}
