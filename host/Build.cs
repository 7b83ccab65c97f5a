// Helpers for building a scene in code: objects under a parent, blank placeholder art, prefabs as
// inactive templates, menu buttons wired to a handler, clips and sounds with lengths.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	public static class Build
	{
		/// <summary>The menu buttons of the scene by name, for the host to press.</summary>
		public static readonly Dictionary<string, UIButton> Buttons = new Dictionary<string, UIButton>();

		public static GameObject Obj(string name, Transform parent, params Type[] components)
		{
			GameObject g = new GameObject(name, components);
			if (parent != null) { g.transform.parent = parent; g.transform.localPosition = Vector3.zero; }
			return g;
		}

		public static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] components)
		{
			GameObject g = Obj(name, parent, components);
			g.transform.position = position;
			return g;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		/// <summary>An inactive template, as a prefab asset is; its clones start active.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			return Engine.Prefab(Obj(name, null, components));
		}

		/// <summary>A sprite: a blank placeholder with an exSprite and a renderer.</summary>
		public static exSprite Sprite(string name, Transform parent)
		{
			return Obj(name, parent, typeof(Renderer), typeof(exSprite)).GetComponent<exSprite>();
		}

		public static exSpriteFont Text(string name, Transform parent)
		{
			return Obj(name, parent, typeof(Renderer), typeof(exSpriteFont)).GetComponent<exSpriteFont>();
		}

		public static ParticleEmitter Particles(string name, Transform parent)
		{
			return Obj(name, parent, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		}

		public static UIPanel Panel(string name, Transform parent)
		{
			return Obj(name, parent).AddComponent<UIPanel>();
		}

		/// <summary>A menu button that calls the method on the target when pressed.</summary>
		public static GameObject Button(string name, Transform parent, MonoBehaviour target, string method, string argument = null)
		{
			GameObject g = Obj(name, parent, typeof(Renderer));
			UIButton b = g.AddComponent<UIButton>();
			b.scriptWithMethodToInvoke = target;
			b.methodToInvoke = method;
			b.methodArgument = argument;
			Buttons[name] = b;
			return g;
		}

		public static Animation Clips(GameObject g, params object[] namesAndLengths)
		{
			Animation a = g.GetComponent<Animation>() ?? g.AddComponent<Animation>();
			for (int i = 0; i + 1 < namesAndLengths.Length; i += 2)
				a.AddClip(new AnimationClip((string)namesAndLengths[i], Convert.ToSingle(namesAndLengths[i + 1])), (string)namesAndLengths[i]);
			return a;
		}

		public static AudioClip Sound(string name, float length)
		{
			return new AudioClip(name, length);
		}

		public static AudioSource Source(GameObject g, AudioClip clip, bool playOnAwake = false)
		{
			AudioSource s = g.AddComponent<AudioSource>();
			s.clip = clip;
			s.playOnAwake = playOnAwake;
			return s;
		}
	}
}
