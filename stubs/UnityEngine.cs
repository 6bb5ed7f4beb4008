// Stand-in for the Unity engine (UnityEngine), which does not run here: only the members that src/ calls,
// plus the Engine class through which the example host builds scenes and runs frames. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeFieldAttribute : Attribute { }

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static float Distance (Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z); }
	}

	public struct Quaternion { public static readonly Quaternion identity = new Quaternion (); }
	public struct Bounds { public Vector3 size; }

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString () { return "rgba(" + r + "," + g + "," + b + "," + a + ")"; }
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Atan (float f) { return (float)Math.Atan (f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Time { public static float time, timeScale = 1; }
	public enum KeyCode { Escape }
	public static class SleepTimeout { public const int NeverSleep = -1; }
	public static class Screen { public static int sleepTimeout; }
	public static class AudioListener { public static float volume = 1; }
	public static class Gizmos { public static void DrawWireCube (Vector3 center, Vector3 size) { } }

	/// <summary>Set by the host before each frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool buttonDown, buttonHeld, buttonUp, escapeUp;
		/// <summary>
		/// Every mouse button reads the same flags, since the argument is ignored; Unity tracks
		/// each button on its own.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return buttonDown; }
		public static bool GetMouseButton (int button) { return buttonHeld; }
		public static bool GetMouseButtonUp (int button) { return buttonUp; }
		/// <summary>
		/// Any key reads escapeUp here; Unity reports only the key asked for.
		/// </summary>
		public static bool GetKeyUp (KeyCode key) { return escapeUp; }
	}

	public static class Debug
	{
		public static void Log (object message) { Engine.Write ("log: " + message); }
		public static void LogWarning (object message) { Engine.Write ("warning: " + message); }
	}

	public static class PlayerPrefs
	{
		public static readonly Dictionary<string, int> values = new Dictionary<string, int> ();
		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out int v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		/// <summary>
		/// Save does nothing, so values live only in memory until Engine.Reset clears them; Unity
		/// writes them to storage.
		/// </summary>
		public static void Save () { }
	}

	public static class Application
	{
		public static int loadedLevel;
		public static void LoadLevel (int index) { Engine.pendingLoad = index; }
		public static void LoadLevel (string name)
		{
			int index = Engine.Scenes.FindIndex (s => s.name == name);
			if (index < 0)
				Debug.Log ("Level '" + name + "' couldn't be loaded because it is not in the build");
			else
				LoadLevel (index);
		}
		public static void Quit () { Engine.quit = true; Engine.Write ("application quits"); }
		public static void OpenURL (string url) { Engine.Write ("open url: " + url); }
	}

	public static class Resources
	{
		public static Object Load (string path)
		{
			// Reads from a Resources folder beside the program, only .txt files as TextAsset and
			// .wav files as an empty AudioClip; Unity loads assets packed into the build, of any
			// type.
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			if (File.Exists (file + ".txt"))
				return new TextAsset { name = path, text = File.ReadAllText (file + ".txt") };
			return File.Exists (file + ".wav") ? new AudioClip { name = path } : null;
		}
		public static T Load<T> (string path) where T : Object { return Load (path) as T; }
	}

	public class Object
	{
		internal bool destroyed;
		string ownName;
		public virtual string name { get { return ownName; } set { ownName = value; } }

		static bool Alive (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static implicit operator bool (Object o) { return Alive (o); }
		public static bool operator == (Object a, Object b) { return Alive (a) || Alive (b) ? ReferenceEquals (a, b) : true; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object other && this == other; }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name; }

		public static void Destroy (Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (Alive (go))
				Engine.pendingDestroy.Add (go);
		}
		public static void DontDestroyOnLoad (Object o) { ((o as GameObject) ?? ((Component)o).gameObject).kept = true; }
		public static T FindObjectOfType<T> () where T : Component
		{
			return Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Copies only the object's own components, shallowly, with no child objects and no
		/// rotation, while Unity clones the whole hierarchy; the awoken and started flags are
		/// copied too, so a clone of a live object gets no Awake or Start.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original, copy = new GameObject (source.name + "(Clone)");
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			copy.transform.position = position;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				Component clone = (Component)c.MemberwiseClone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
				Engine.Wake (clone);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		public readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool kept;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			Engine.Wake (c);
			return c;
		}
		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }

		public void SetActive (bool value)
		{
			if (activeSelf == value)
				return;
			bool before = activeInHierarchy;
			activeSelf = value;
			if (before != activeInHierarchy)
				Engine.Toggled (this, value);
		}

		/// <summary>
		/// Matches the exact name only; Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	/// <summary>Keeps the world position; localPosition is relative to the parent's position.</summary>
	public class Transform : Component
	{
		public Vector3 position, localScale = new Vector3 (1, 1, 1), eulerAngles;
		public Transform parent;
		public Vector3 localPosition {
			// Position is stored in world space, so moving a parent leaves its children where they
			// are, and localPosition ignores rotation and scale; in Unity children move with their
			// parent.
			get { return parent is null ? position : position - parent.position; }
			set { position = parent is null ? value : parent.position + value; }
		}
		public void Rotate (float x, float y, float z) { eulerAngles += new Vector3 (x, y, z); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) { Debug.Log (message); }
		public void StartCoroutine (string methodName) { Engine.StartCoroutine (this, (IEnumerator)Engine.Send (this, methodName)); }
		public void Invoke (string methodName, float time) { Engine.invokes.Add ((this, methodName, Time.time + time)); }
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Camera : Behaviour
	{
		public float aspect;
		/// <summary>
		/// Any active Camera counts; Unity's main camera must carry the MainCamera tag.
		/// </summary>
		public static Camera main { get { return FindObjectOfType<Camera> (); } }
		/// <summary>
		/// Returns the point unchanged, so the host gives mouse positions in world units; Unity
		/// converts from screen pixels.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 position) { return position; }
	}

	public class Animation : Behaviour
	{
		public string playing;
		public void Play (string animation) { playing = animation; }
	}

	public class AudioClip : Object { }
	public class TextAsset : Object { public string text; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play ()
		{
			if (enabled && gameObject.activeInHierarchy)
				Engine.Write ("sound: " + clip);
		}
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { Engine.Write ("sound: " + clip); }
	}

	/// <summary>
	/// Gives a shader for any name; Unity returns null when no shader matches.
	/// </summary>
	public class Shader { public static Shader Find (string name) { return new Shader (); } }
	public class Material : Object
	{
		public Color32 color;
		public Material (Shader shader) { }
	}
	public class Sprite : Object { public Bounds bounds; }
	public class Renderer : Component { public Material material; }
	public class SpriteRenderer : Renderer { public Sprite sprite; }

	public class LineRenderer : Renderer
	{
		public int numCapVertices;
		public bool useWorldSpace;
		public Vector3[] positions = new Vector3[2];
		public float width;
		public void SetVertexCount (int count) { Array.Resize (ref positions, count); }
		public void SetPosition (int index, Vector3 position) { positions [index] = position; }
		/// <summary>
		/// Only the start width is kept.
		/// </summary>
		public void SetWidth (float start, float end) { width = start; }
	}

	public class Rigidbody2D : Component { public float gravityScale = 1; }
	public class Collider2D : Behaviour { public bool isTrigger; }
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float worldRadius { get { return radius * transform.localScale.x; } }
	}
	public class BoxCollider2D : Collider2D { public Vector2 offset, size; }

	/// <summary>The host's side of the stand-in: scenes, frames, messages, coroutines and output.</summary>
	public static class Engine
	{
		public const float frameTime = 0.02f;
		public static List<(string name, Action build)> Scenes = new List<(string, Action)> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static readonly List<string> Output = new List<string> ();
		public static Action<string> Echo = Console.WriteLine;
		public static bool quit;
		internal static int? pendingLoad;
		internal static readonly List<GameObject> pendingDestroy = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)> ();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float at, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, float, int)> ();
		static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)> ();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();
		static bool loading;
		static int frame;

		public static void Write (string line)
		{
			Output.Add (line);
			Echo (line);
		}

		/// <summary>Clears every object, setting and clock, then loads scene 0.</summary>
		public static void Reset ()
		{
			pendingDestroy.Clear ();
			pendingDestroy.AddRange (objects);
			DestroyPending ();
			PlayerPrefs.values.Clear ();
			coroutines.Clear ();
			invokes.Clear ();
			touching.Clear ();
			Output.Clear ();
			Time.time = 0;
			Time.timeScale = AudioListener.volume = 1;
			quit = false;
			pendingLoad = null;
			Load (0);
		}

		public static void Load (int index)
		{
			foreach (GameObject g in objects.Where (g => g.transform.parent is null && !g.kept).ToList ())
				pendingDestroy.Add (g);
			DestroyPending ();
			Application.loadedLevel = index;
			loading = true;
			Scenes [index].build ();
			loading = false;
			foreach (GameObject g in objects.ToList ())
				foreach (Component c in g.components.ToList ())
					Wake (c);
			DestroyPending ();
		}

		/// <summary>Awake then OnEnable, once the component's object is active and the scene is built.</summary>
		internal static void Wake (Component c)
		{
			if (loading || c.awoken || !c.gameObject.activeInHierarchy)
				return;
			c.awoken = true;
			Send (c, "Awake");
			Send (c, "OnEnable");
		}

		internal static void Toggled (GameObject g, bool active)
		{
			foreach (Component c in g.components.ToList ())
				if (active && !c.awoken)
					Wake (c);
				else
					Send (c, active ? "OnEnable" : "OnDisable");
			foreach (GameObject child in objects.Where (o => o.transform.parent == g.transform && o.activeSelf).ToList ())
				Toggled (child, active);
		}

		/// <summary>Calls a script's message by name, private ones too; an exception is logged.</summary>
		public static object Send (Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour))
				return null;
			var key = (c.GetType (), message, args.Length);
			if (!methods.TryGetValue (key, out MethodInfo m))
				methods [key] = m = key.Item1.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault (x => x.Name == message && x.GetParameters ().Length == args.Length);
			try {
				return m?.Invoke (c, args);
			} catch (TargetInvocationException e) {
				Write ("exception: " + e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
				return null;
			}
		}

		static void SendAll (GameObject g, string message, params object[] args)
		{
			foreach (Component c in g.components.ToList ())
				Send (c, message, args);
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine != null)
				Step ((owner, routine, 0, frame));
		}

		static void Step ((MonoBehaviour owner, IEnumerator routine, float at, int frame) co)
		{
			try {
				if (!co.routine.MoveNext ())
					return;
			} catch (Exception e) {
				Write ("exception: " + e.GetType ().Name + ": " + e.Message);
				return;
			}
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			coroutines.Add ((co.owner, co.routine, wait == null ? 0 : Time.time + wait.seconds, frame));
		}

		static bool Running (MonoBehaviour owner) { return owner && owner.gameObject.activeInHierarchy; }

		/// <summary>One frame in Unity's order: physics, mouse, Start and Update, coroutines and Invokes,
		/// destruction, then a requested scene load.</summary>
		public static void Frame ()
		{
			frame++;
			Time.time += frameTime * Time.timeScale;
			Physics ();
			if (Input.buttonDown) {
				// Only circle colliders take clicks here; Unity also tests box and other
				// colliders.
				CircleCollider2D hit = Colliders ().FirstOrDefault (c => Vector3.Distance (Input.mousePosition, c.transform.position) <= c.worldRadius);
				if (hit)
					SendAll (hit.gameObject, "OnMouseDown");
			}
			List<MonoBehaviour> scripts = objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<MonoBehaviour> ().Where (s => s.enabled).ToList ();
			foreach (MonoBehaviour s in scripts.Where (s => !s.started)) {
				s.started = true;
				object result = Send (s, "Start");
				if (result is IEnumerator routine)
					StartCoroutine (s, routine);
			}
			foreach (MonoBehaviour s in scripts)
				Send (s, "Update");
			foreach (var co in coroutines.ToList ())
				if (!Running (co.owner))
					coroutines.Remove (co);
				else if (co.frame < frame && Time.time >= co.at) {
					coroutines.Remove (co);
					Step (co);
				}
			foreach (var call in invokes.Where (i => Time.time >= i.at).ToList ()) {
				invokes.Remove (call);
				if (Running (call.owner))
					Send (call.owner, call.method);
			}
			DestroyPending ();
			if (pendingLoad.HasValue) {
				int index = pendingLoad.Value;
				pendingLoad = null;
				Load (index);
			}
		}

		static IEnumerable<CircleCollider2D> Colliders ()
		{
			return objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<CircleCollider2D> ().Where (c => c.enabled);
		}

		/// <summary>Trigger messages for overlapping circles where either object has a Rigidbody2D.</summary>
		static void Physics ()
		{
			// Only circles are tested, isTrigger is ignored and no OnTriggerExit2D is sent when an
			// overlap ends; Unity sends collision messages for colliders that are not triggers,
			// and an exit message.
			var all = Colliders ().Select (c => (c, body: (bool)c.GetComponent<Rigidbody2D> ())).ToList ();
			var now = new HashSet<(CircleCollider2D, CircleCollider2D)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					CircleCollider2D a = all [i].c, b = all [j].c;
					if ((all [i].body || all [j].body) && a.gameObject != b.gameObject
						&& Vector3.Distance (a.transform.position, b.transform.position) < a.worldRadius + b.worldRadius)
						now.Add ((a, b));
				}
			foreach (var (a, b) in now) {
				string message = touching.Contains ((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				SendAll (a.gameObject, message, b);
				SendAll (b.gameObject, message, a);
			}
			touching = now;
		}

		static void DestroyPending ()
		{
			while (pendingDestroy.Count > 0) {
				GameObject g = pendingDestroy [0];
				pendingDestroy.RemoveAt (0);
				if (g.destroyed)
					continue;
				pendingDestroy.AddRange (objects.Where (o => o.transform.parent == g.transform));
				if (g.activeInHierarchy)
					SendAll (g, "OnDisable");
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
				g.transform.destroyed = true;
				objects.Remove (g);
			}
		}

		/// <summary>Takes an object out of the scene, to serve as a prefab for Instantiate.</summary>
		public static GameObject Prefab (GameObject g)
		{
			objects.Remove (g);
			return g;
		}
	}
}
