// Stand-in for the game engine's built-in components and assets: Camera (orthographic conversions),
// Physics.SphereCast against colliders, Renderer/Material, Animation clips that end, ParticleEmitter
// counts that drain, AudioSource that plays for its clip's length (no sound), GUIText/GUITexture,
// TrailRenderer, textures, fonts and text assets. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main { get { GameObject g = GameObject.FindWithTag("MainCamera"); return g != null ? g.GetComponent<Camera>() : null; } }
		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// Unlike Unity, this ignores the camera's rotation and projection mode and always maps
			// as an orthographic camera looking along +z; ScreenPointToRay below likewise always
			// points along Vector3.forward.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, 0)); return new Ray(w, Vector3.forward); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>Radius of the sphere that stands for the collider's shape.</summary>
		public virtual float Radius { get { return 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// Unity scales a sphere collider's radius by the largest absolute scale of all three axes;
		/// this stub reads only x and y.
		/// </summary>
		public override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
	}

	public static class Physics
	{
		/// <summary>Casts a sphere along the ray; hits the nearest active collider whose layer is in the mask.</summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject g in Engine.Objects())
			{
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Collider c in g.GetComponents(typeof(Collider)))
				{
					if (!c.enabled) continue;
					Vector3 center = c.transform.position;
					float along = Vector3.Dot(center - ray.origin, ray.direction);
					if (along < -c.Radius || along > distance + c.Radius) continue;
					float off = (ray.GetPoint(along) - center).magnitude;
					// Every collider counts as a sphere here. One that the cast sphere already
					// overlaps at the origin is hit at distance 0, whereas Unity's SphereCast does
					// not detect such colliders. The hit point lies on the ray, not on the
					// collider's surface.
					if (off > c.Radius + radius || along >= best) continue;
					best = along;
					hit.collider = c; hit.distance = Math.Max(0, along); hit.point = ray.GetPoint(hit.distance);
				}
			}
			return hit.collider != null;
		}
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Unlike Unity, no image is decoded: any non-empty array succeeds, and width and height
		/// stay as they were.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
		/// <summary>
		/// The property name is ignored, so every texture slot sets mainTexture, unlike Unity.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { mainTexture = texture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared = new Material(), own;
		public Material sharedMaterial { get { return shared; } set { shared = value; own = null; } }
		public Material material { get { return own ?? (own = new Material(shared)); } set { own = value; } }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 1;
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time, speed = 1;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	/// <summary>Named clips that play for their length; IsPlaying turns false when the clip ends.</summary>
	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip c, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = c, name = newName });
		}
		public AnimationState this[string n] { get { return states.Find(s => s.name == n); } }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string n) { AnimationState s = this[n]; return s != null && s.enabled; }
		public bool Play(string n)
		{
			AnimationState st = this[n];
			if (st == null) { Debug.LogWarning("The animation state " + n + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState s in states) s.enabled = false;
			st.enabled = true; st.time = 0;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string n) { AnimationState s = this[n]; if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind(string n) { AnimationState s = this[n]; if (s != null) s.time = 0; }
		internal override void Tick()
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				// Clips here always stop at their end, while Unity has wrap modes under which a
				// looping clip keeps playing.
				if (s.time >= s.length) { s.enabled = false; s.time = 0; }
			}
		}
	}

	public struct Particle { }

	/// <summary>Particles live for their energy; after emit turns false the count drains to zero.</summary>
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float maxEnergy = 1, minEmission = 10, maxEmission = 10;
		List<float> ages = new List<float>();
		float owed;
		public int particleCount { get { return ages.Count; } }
		public Particle[] particles { get { return new Particle[ages.Count]; } }
		public void ClearParticles() { ages.Clear(); }
		public void Simulate(float seconds) { Advance(seconds); }
		internal override void Tick() { if (enabled) Advance(Time.deltaTime); }
		void Advance(float dt)
		{
			for (int i = 0; i < ages.Count; i++) ages[i] += dt;
			ages.RemoveAll(a => a >= maxEnergy);
			if (!emit) return;
			owed += dt * (minEmission + maxEmission) / 2;
			for (; owed >= 1; owed--) ages.Add(0);
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public int frequency = 44100;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public int samples { get { return (int)(length * frequency); } }
	}

	/// <summary>Plays nothing aloud: isPlaying holds for the clip's length (at its pitch) unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool mute, loop, playOnAwake = true;
		public float time;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(time * clip.frequency); }
			set { time = clip == null ? 0 : (float)value / clip.frequency; }
		}
		public void Play() { playing = clip != null; time = 0; }
		public void Stop() { playing = false; time = 0; }
		/// <summary>Plays a clip on a temporary object that is destroyed when the clip ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject g = new GameObject("One shot audio");
			g.transform.position = position;
			AudioSource s = g.AddComponent<AudioSource>();
			s.clip = clip; s.volume = volume; s.Play();
			Object.Destroy(g, clip.length);
		}
		void Awake() { if (playOnAwake && clip != null) Play(); }
		internal override void Tick()
		{
			if (!playing) return;
			time += Time.unscaledDeltaTime * Math.Abs(pitch);
			if (time < clip.length) return;
			if (loop) time %= Math.Max(clip.length, 1e-3f); else { playing = false; time = 0; }
		}
	}

	public class Font : Object { public Material material = new Material(); }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public Material material = new Material();
		public Vector2 pixelOffset;
		public int fontSize;
		public TextAnchor anchor;

		/// <summary>Whether a screen point falls on the text, its size taken from the font size and length.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			float size = fontSize > 0 ? fontSize : 16, w = Math.Max(1, text.Length) * size * 0.6f, h = size * 1.2f;
			Vector3 p = transform.position;
			float x = p.x * Screen.width + pixelOffset.x, y = p.y * Screen.height + pixelOffset.y;
			int a = (int)anchor;
			x -= w * (a % 3) / 2f;
			y -= h * (2 - a / 3) / 2f;
			return screenPosition.x >= x && screenPosition.x <= x + w && screenPosition.y >= y && screenPosition.y <= y + h;
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}
}
