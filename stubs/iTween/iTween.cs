// Stand-in for the iTween tweening plugin: each tween is a component on the tweened object that moves,
// scales, rotates, punches or interpolates a value over frames on the engine's clock, then sends its
// "oncomplete" message from the frame in which it ends.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Far fewer curves than iTween offers; easeOutExpo, bounce, elastic and the rest are not
	/// declared.
	/// </summary>
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInSine, easeOutSine, easeInOutSine, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, punch }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, MoveBy, Scale, ScaleFrom, Rotate, RotateBy, Punch, Value }

	Kind kind;
	Hashtable args;
	Vector3 from, to;
	float fromValue, toValue, duration, delay, elapsed;
	bool islocal, ignoreTimeScale, paused, begun, stopped, forward = true;
	/// <summary>
	/// The default curve here is easeOutQuad, while iTween defaults to easeOutExpo.
	/// </summary>
	EaseType ease = EaseType.easeOutQuad;
	LoopType loop = LoopType.none;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, Kind.ScaleFrom, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.Punch, args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents(typeof(iTween))) { t.stopped = true; Destroy(t); }
	}
	public static void Pause(GameObject target) { if (target != null) foreach (iTween t in target.GetComponents(typeof(iTween))) t.paused = true; }
	public static void Resume(GameObject target) { if (target != null) foreach (iTween t in target.GetComponents(typeof(iTween))) t.paused = false; }

	static float Number(object o) { return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture); }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		// A new tween of the same kind replaces the one running on the object.
		foreach (iTween old in target.GetComponents(typeof(iTween)))
			if (old.kind == kind && !old.stopped) { old.stopped = true; Destroy(old); }
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.duration = args.ContainsKey("time") ? Number(args["time"]) : 1;
		t.delay = args.ContainsKey("delay") ? Number(args["delay"]) : 0;
		t.islocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		t.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		if (kind == Kind.Punch) t.ease = EaseType.punch;
		if (args.ContainsKey("easetype")) t.ease = args["easetype"] is EaseType ? (EaseType)args["easetype"] : (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString(), true);
		if (args.ContainsKey("looptype")) t.loop = args["looptype"] is LoopType ? (LoopType)args["looptype"] : (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString(), true);
	}

	Vector3 Current
	{
		get
		{
			switch (kind)
			{
				case Kind.Move: case Kind.MoveBy: return islocal ? transform.localPosition : transform.position;
				case Kind.Rotate: case Kind.RotateBy: return islocal ? transform.localEulerAngles : transform.eulerAngles;
				default: return transform.localScale;
			}
		}
		set
		{
			switch (kind)
			{
				case Kind.Move: case Kind.MoveBy: if (islocal) transform.localPosition = value; else transform.position = value; break;
				case Kind.Rotate: case Kind.RotateBy: if (islocal) transform.localEulerAngles = value; else transform.eulerAngles = value; break;
				default: transform.localScale = value; break;
			}
		}
	}

	// The target: a whole vector under "position"/"scale"/"rotation"/"amount", or single axes x, y, z.
	Vector3 Target(Vector3 start, string vectorKey, bool relative)
	{
		Vector3 v = relative ? Vector3.zero : start;
		if (args.ContainsKey(vectorKey)) v = (Vector3)args[vectorKey];
		if (args.ContainsKey("x")) v.x = Number(args["x"]);
		if (args.ContainsKey("y")) v.y = Number(args["y"]);
		if (args.ContainsKey("z")) v.z = Number(args["z"]);
		return v;
	}

	void Begin()
	{
		begun = true;
		from = Current;
		switch (kind)
		{
			case Kind.Move: to = Target(from, "position", false); break;
			case Kind.MoveBy: to = from + Target(from, "amount", true); break;
			case Kind.Scale: to = Target(from, "scale", false); break;
			case Kind.ScaleFrom: to = from; from = Target(from, "scale", false); Current = from; break;
			case Kind.Rotate:
				to = Target(from, "rotation", false);
				for (int i = 0; i < 3; i++) to[i] = from[i] + Mathf.Repeat(to[i] - from[i] + 180, 360) - 180;
				break;
			case Kind.RotateBy: to = from + Target(from, "amount", true) * 360; break;
			case Kind.Punch: to = Target(from, "amount", true); break;
			// Only numbers are accepted for from and to, while iTween's ValueTo also interpolates
			// vectors, colours and rects.
			case Kind.Value: fromValue = Number(args["from"]); toValue = Number(args["to"]); break;
		}
	}

	void Update()
	{
		if (stopped || paused) return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!begun)
		{
			delay -= dt;
			if (delay > 0) return;
			Begin();
			dt = -delay;
		}
		elapsed += dt;
		float p = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		Apply(forward ? p : 1 - p);
		if (p < 1) return;
		if (loop == LoopType.loop) { elapsed = 0; if (kind == Kind.RotateBy) { Vector3 d = to - from; from = Current; to = from + d; } return; }
		if (loop == LoopType.pingPong) { elapsed = 0; forward = !forward; return; }
		stopped = true;
		Destroy(this);
		Send("oncomplete", "oncompletetarget", args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null);
	}

	void Apply(float p)
	{
		if (kind == Kind.Punch) { Current = from + to * Punch(p); return; }
		float e = Ease(p);
		if (kind == Kind.Value) { Send("onupdate", "onupdatetarget", fromValue + (toValue - fromValue) * e); return; }
		Current = from + (to - from) * e;
	}

	void Send(string key, string targetKey, object value)
	{
		if (!args.ContainsKey(key)) return;
		GameObject target = args.ContainsKey(targetKey) ? (GameObject)args[targetKey] : gameObject;
		if (target == null) return;
		if (value != null) target.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage((string)args[key], SendMessageOptions.DontRequireReceiver);
	}

	static float Punch(float p)
	{
		if (p <= 0 || p >= 1) return 0;
		return (float)(Math.Pow(2, -8 * p) * Math.Sin(p * 6 * Math.PI));
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2 - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
			case EaseType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
			case EaseType.easeInOutSine: return (1 - Mathf.Cos(t * Mathf.PI)) / 2;
			case EaseType.easeInCirc: return 1 - Mathf.Sqrt(1 - t * t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1 - (1 - t) * (1 - t));
			case EaseType.easeInOutCirc: return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (1 + Mathf.Sqrt(1 - 4 * (1 - t) * (1 - t))) / 2;
			case EaseType.spring: return t >= 1 ? 1 : 1 - (float)(Math.Pow(2, -10 * t) * Math.Cos(t * 3 * Math.PI));
			case EaseType.punch: return t >= 1 ? 0 : Punch(t);
			default: return t;
		}
	}
}
