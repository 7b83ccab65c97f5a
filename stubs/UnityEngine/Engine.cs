// Stand-in for the game engine's player loop: keeps the scene's objects, runs Awake/OnEnable/Start,
// Update, coroutines, LateUpdate and OnGUI on a fixed 1/60 s frame, delivers messages by name,
// clones and destroys objects, and loads scenes that the host registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame lasts exactly this long here, so each Step advances Time by the same 1/60 s;
		/// in Unity the frame time follows how long each frame really took.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		/// <summary>Scene builders by scene name; Application.LoadLevel(Async) runs them.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		static List<GameObject> objects = new List<GameObject>();
		static List<Component> pendingStart = new List<Component>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building;
		static string sceneToLoad;
		static AsyncOperation loading;

		/// <summary>Forgets every object and all timing: a fresh engine, as at the program's start.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects = new List<GameObject>(); pendingStart = new List<Component>();
			pendingDestroy = new List<KeyValuePair<Object, float>>();
			building = 0; sceneToLoad = null; loading = null;
			Time.Reset(); Input.Reset(); GUI.Reset(); Application.Reset(); Debug.Reset(); PlayerPrefs.Reload();
			RateMeListener.Reset();
		}

		/// <summary>Objects made between BeginScene and EndScene wake only at EndScene, in creation order.</summary>
		public static void BeginScene() { building++; }
		public static void EndScene()
		{
			if (--building > 0) return;
			foreach (GameObject g in objects.ToArray()) if (g.activeInHierarchy) Wake(g);
		}

		internal static void Register(GameObject g) { objects.Add(g); }

		/// <summary>Makes an object a prefab: an inactive template whose clones start active.</summary>
		public static GameObject Prefab(GameObject g) { g.prefab = true; g.SetActive(false); return g; }
		internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++) foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
			return list;
		}
		internal static List<GameObject> ActiveTree(GameObject root) { return Tree(root).FindAll(g => g.activeInHierarchy); }

		internal static void ActivationChanged(GameObject root, List<GameObject> before)
		{
			if (building > 0) return;
			List<GameObject> after = ActiveTree(root);
			foreach (GameObject g in before)
				if (!after.Contains(g))
					foreach (Component c in g.components.ToArray())
					{
						if (c.awake && Enabled(c)) Deliver(c, "OnDisable", null);
						if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
					}
			foreach (GameObject g in after) if (!before.Contains(g)) Wake(g);
		}

		static bool Enabled(Component c) { return !(c is Behaviour) || ((Behaviour)c).enabled; }

		static void Wake(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Wake(c);
		}

		// Awake once (then Start is due), and OnEnable, while the object is active.
		static void Wake(Component c)
		{
			GameObject g = c.gameObject;
			if (c.destroyed || !g.activeInHierarchy) return;
			if (!c.awake) { c.awake = true; Deliver(c, "Awake", null); if (c is MonoBehaviour) pendingStart.Add(c); }
			if (Enabled(c) && !c.destroyed && g.activeInHierarchy) Deliver(c, "OnEnable", null);
		}

		/// <summary>A component added to an object already awake wakes at once; its Transform marks the object's state.</summary>
		internal static void ComponentAdded(Component c)
		{
			if (building == 0 && (c is Transform || c.gameObject.transform.awake)) Wake(c);
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withValue)
		{
			string key = type.FullName + "." + name + withValue;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.GetParameters().Length > 1 || m.IsGenericMethodDefinition) continue;
					if (found == null || (m.GetParameters().Length == 1) == withValue) found = m;
				}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the named method on a component, as the engine's messages do; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Deliver(Component c, string name, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), name, value != null);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				if (value != null && !p.IsInstanceOfType(value) && value is IConvertible) value = Convert.ChangeType(value, p);
				args = new object[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			owner.coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs a coroutine up to its next yield and records what it waits for.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; break; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitFor = y;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			co.owner.coroutines.Remove(co);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					foreach (Coroutine co in mb.coroutines.ToArray())
					{
						if (co.done) { mb.coroutines.Remove(co); continue; }
						object w = co.waitFor;
						bool ready = endOfFrame ? w is WaitForEndOfFrame
							: w is WaitForSeconds ? Time.time >= co.resumeAt - 1e-5f
							: w is Coroutine ? ((Coroutine)w).done
							: w is AsyncOperation ? ((AsyncOperation)w).isDone
							: !(w is WaitForEndOfFrame);
						if (ready && g.activeInHierarchy && !mb.destroyed) Advance(co);
					}
				}
			}
		}

		// The frame's messages go to started, enabled scripts on active objects.
		static void Broadcast(string message) { Send(message, null, true); }

		/// <summary>Sends a message with one argument to every live script, as the engine does for OnApplicationPause.</summary>
		public static void SendToAll(string message, object value) { Send(message, value, false); }

		static void Send(string message, object value, bool runningOnly)
		{
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && g.activeInHierarchy && mb.awake && !mb.destroyed && (!runningOnly || mb.started && mb.enabled))
						Deliver(mb, message, value);
				}
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			if (loading != null) LoadStep();
			while (pendingStart.Count > 0)
			{
				List<Component> now = pendingStart;
				pendingStart = new List<Component>();
				foreach (Component c in now)
				{
					MonoBehaviour mb = (MonoBehaviour)c;
					if (mb.destroyed) continue;
					if (!mb.enabled || !mb.gameObject.activeInHierarchy) { pendingStart.Add(c); continue; }
					mb.started = true;
					Deliver(mb, "Start", null);
				}
				if (pendingStart.TrueForAll(c => !((MonoBehaviour)c).enabled || !c.gameObject.activeInHierarchy)) break;
			}
			Broadcast("Update");
			RunCoroutines(false);
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) if (!c.destroyed && Enabled(c)) c.Tick();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
				if (d.Value <= Time.time + 1e-5f) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
			PlayerPrefs.Flush();
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !Application.quitRequested; i++) Step();
		}

		internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c.awake && c.gameObject.activeInHierarchy && Enabled(c)) Deliver(c, "OnDisable", null);
				if (c.awake) Deliver(c, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			List<GameObject> tree = Tree(go);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c.awake && g.activeInHierarchy && Enabled(c)) Deliver(c, "OnDisable", null);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c.awake && !(c is Transform)) Deliver(c, "OnDestroy", null);
					c.destroyed = true;
					if (c is MonoBehaviour) ((MonoBehaviour)c).coroutines.Clear();
				}
				g.destroyed = true;
				objects.Remove(g);
			}
			go.transform.parent = null;
		}

		internal static AsyncOperation LoadLevel(string name, bool async)
		{
			if (!Scenes.ContainsKey(name)) throw new ArgumentException("Level '" + name + "' is not in the build");
			sceneToLoad = name;
			loading = new AsyncOperation();
			// An asynchronous load here always takes 20 frames, with progress rising by 0.05 per
			// frame and held at 0.9 until the scene is built; in Unity the time a load takes
			// depends on the actual loading work.
			loading.framesLeft = async ? 20 : 0;
			return loading;
		}

		static void LoadStep()
		{
			if (loading.framesLeft-- > 0) { loading.progress = Math.Min(0.9f, loading.progress + 0.05f); return; }
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
			AsyncOperation op = loading;
			loading = null;
			BeginScene();
			Scenes[sceneToLoad]();
			EndScene();
			op.progress = 1; op.isDone = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			List<GameObject> tree = Tree(root);
			foreach (GameObject g in tree)
			{
				GameObject n = new GameObject(g.name);
				n.tag = g.tag; n.layer = g.layer; n.activeSelf = g.activeSelf;
				map[g] = n; map[g.transform] = n.transform;
				foreach (Component c in g.components)
				{
					if (c is Transform || c.destroyed) continue;
					Component nc = (Component)Activator.CreateInstance(c.GetType());
					nc.owner = n; n.components.Add(nc);
					InitSerialized(nc);
					map[c] = nc;
				}
			}
			foreach (GameObject g in tree)
			{
				GameObject n = (GameObject)map[g];
				Transform t = g.transform, nt = n.transform;
				if (g != root) nt.parent = (Transform)map[t.parent];
				nt.localPosition = t.localPosition; nt.localRotation = t.localRotation; nt.localScale = t.localScale;
				foreach (Component c in g.components)
					if (!(c is Transform) && !c.destroyed) CopyFields(c, map[c], map);
			}
			GameObject clone = (GameObject)map[root];
			clone.name = root.name + "(Clone)";
			if (root.prefab) clone.activeSelf = true;
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			building--;
			if (building == 0) foreach (GameObject g in Tree(clone)) if (g.activeInHierarchy) Wake(g);
			return map[original];
		}

		/// <summary>
		/// As the engine's serializer does, gives a new component's null serialized fields empty arrays and
		/// lists and fresh instances of serializable classes (nested up to seven levels).
		/// </summary>
		internal static void InitSerialized(object target, int depth = 0)
		{
			if (depth > 7 || target.GetType().Assembly == typeof(Engine).Assembly) return;
			foreach (FieldInfo f in SerializedFields(target.GetType(), false))
			{
				if (f.GetValue(target) != null) continue;
				Type ft = f.FieldType;
				if (ft.IsArray && ft.GetArrayRank() == 1 && Serializable(ft.GetElementType())) f.SetValue(target, System.Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Serializable(ft.GetGenericArguments()[0])) f.SetValue(target, Activator.CreateInstance(ft));
				else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && (ft.Attributes & TypeAttributes.Serializable) != 0 && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(ft) && !typeof(IEnumerable).IsAssignableFrom(ft))
				{
					object v = Activator.CreateInstance(ft);
					f.SetValue(target, v);
					InitSerialized(v, depth + 1);
				}
			}
		}

		/// <summary>
		/// The fields the engine's serializer keeps, up to the engine's own base classes: public or
		/// [SerializeField] ones, or every field when all is set; never readonly or [NonSerialized] ones.
		/// </summary>
		static IEnumerable<FieldInfo> SerializedFields(Type type, bool all)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (all || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
						yield return f;
		}

		static bool Serializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Namespace == "UnityEngine" || (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static readonly object Skip = new object();

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			foreach (FieldInfo f in SerializedFields(from.GetType(), engineType))
			{
				object v = CopyValue(f.GetValue(from), map, engineType);
				if (v != Skip) f.SetValue(to, v);
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool engineType)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (t.IsArray)
			{
				System.Array a = (System.Array)v, n = System.Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, engineType); n.SetValue(e == Skip ? null : e, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object c = CopyValue(e, map, engineType); l.Add(c == Skip ? null : c); }
				return l;
			}
			if (engineType && v is IDictionary)
			{
				IDictionary d = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = CopyValue(e.Value, map, engineType);
				return d;
			}
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && !(v is Delegate) && !(v is IEnumerable) || engineType && t.Assembly == typeof(Engine).Assembly && !(v is Delegate))
			{
				object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, map);
				return n;
			}
			return Skip;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public class AsyncOperation : YieldInstruction
	{
		internal int framesLeft;
		/// <summary>
		/// isDone and progress are writable public fields in this stub; in Unity both are read-only
		/// properties.
		/// </summary>
		public bool isDone;
		public float progress;
	}
}
