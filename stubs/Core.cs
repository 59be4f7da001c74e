// Stand-in for the Unity engine's object model and player loop (UnityEngine): objects, components,
// scenes, the frame loop with its messages, time, input, application and settings. Not Unity: just
// what this game's scripts call, done plainly. Engine is the host's side (scenes, frames, prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity's object model and player loop, kept in memory: GameObjects register in
	/// Engine.objects, a script gets Awake when its object is activated and Start just before its
	/// first per-frame message, and each Engine.Frame call advances a fixed 0.02 s. A frame runs
	/// fixed steps, Update, Invoke timers, coroutines, LateUpdate and OnGUI, then performs due
	/// destroys and any requested scene load. Unlike Unity, no OnEnable, OnDisable or OnDestroy
	/// message is ever sent.
	/// </summary>
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get => _name; set => _name = value; }

		static bool Dead (Object o) => o is null || o.destroyed;

		// Unity's null rule: a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b) => Dead (a) ? Dead (b) : !Dead (b) && ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => !Dead (o);
		public override bool Equals (object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode () => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this);
		public override string ToString () => name;

		public static T Instantiate<T> (T original) where T : Object => Engine.Clone (original, null, null, null);
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone (original, position, rotation, null);
		public static T Instantiate<T> (T original, Transform parent) where T : Object => Engine.Clone (original, null, null, parent);

		public static void Destroy (Object obj, float t = 0)
		{
			if (!Dead (obj))
				Engine.destroys.Add ((obj, Time.time + t));
		}

		// Unity fixes no order; the stand-in finds the newest first, as an object spawned at the start beside the scene's own
		public static T FindObjectOfType<T> () where T : Object => Engine.Live<T> ().LastOrDefault ();
		public static T[] FindObjectsOfType<T> () where T : Object => Engine.Live<T> ().ToArray ();
	}

	[AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool active = true, prefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			active = value;
			if (value)
				Engine.Activate (this);
		}

		public T AddComponent<T> () where T : Component
		{
			var c = (T)Activator.CreateInstance (typeof (T));
			c.gameObject = this;
			components.Add (c);
			if (!Engine.building && !prefab && activeInHierarchy && c is MonoBehaviour m)
				Engine.Awake (m);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();

		// Among active objects, by name.
		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T[] GetComponents<T> () => gameObject.GetComponents<T> ();
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<T> () is T c)
					return c;
			return default;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here. In Unity, setting enabled sends OnEnable or OnDisable. Here it only
		/// decides whether Call sends this script its per-frame messages.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke (string methodName, float time) => Engine.timers.Add (new Engine.Timer { target = this, method = methodName, at = Time.time + time });

		/// <summary>
		/// As in Unity, the routine runs to its first yield at once. Only WaitForSeconds is
		/// honoured, though: any other yielded value, including null, a nested IEnumerator or a
		/// Coroutine, resumes it on the next frame. Unity would instead wait for a nested routine
		/// to finish. The returned Coroutine is not tied to the routine.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var r = new Engine.Routine { owner = this, steps = routine };
			Engine.routines.Add (r);
			Engine.Step (r);
			return new Coroutine ();
		}

		public static void print (object message) => Debug.Log (message);
	}

	/// <summary>
	/// No scale here: position and rotation combine only the parents' rotations and offsets. In
	/// Unity, a parent's localScale also scales its children's positions.
	/// </summary>
	public class Transform : Component
	{
		Transform _parent;
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
			set => localPosition = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * (value - _parent.position);
		}

		public Quaternion rotation {
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Transform parent { get => _parent; set => SetParent (value, true); }

		public void SetParent (Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			_parent?.children.Remove (this);
			_parent = p;
			p?.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			if (p != null && p.gameObject.prefab)
				Engine.MakePrefab (gameObject);
		}

		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];

		// A child by name, or a path of names separated by '/'.
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split ('/')) {
				t = t?.children.FirstOrDefault (c => c.name == part);
			}
			return t;
		}

		public Transform FindChild (string name) => Find (name);

		public void Rotate (Vector3 eulers) => localRotation = localRotation * Quaternion.Euler (eulers);
		public void LookAt (Vector3 target) => rotation = Quaternion.LookRotation (target - position);
	}

	public static class Time
	{
		/// <summary>
		/// Engine.Frame sets deltaTime to exactly fixedDeltaTime inside fixed steps and to
		/// FrameTime times timeScale otherwise, so frames never vary in length as Unity's do.
		/// During FixedUpdate, time still holds the previous frame's value, whereas Unity returns
		/// fixedTime there.
		/// </summary>
		public static float timeScale = 1, deltaTime, fixedDeltaTime = 0.02f, time;
		internal static float levelStart;
		public static float timeSinceLevelLoad => time - levelStart;
	}

	public enum KeyCode
	{
		Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, E, Escape, F10, Mouse0
	}

	// Set by the host before each frame: held keys and buttons by name, those just pressed, the axes.
	public static class Input
	{
		public static HashSet<string> Held = new HashSet<string> (), Down = new HashSet<string> ();
		public static Dictionary<string, float> Axes = new Dictionary<string, float> ();
		public static Vector3 mousePosition { get; set; }
		public static bool GetKeyDown (KeyCode key) => Down.Contains (key.ToString ());
		public static bool GetButton (string name) => Held.Contains (name);
		public static bool GetButtonDown (string name) => Down.Contains (name);
		public static float GetAxis (string name) => Axes.TryGetValue (name, out float v) ? v : 0;
	}

	public static class Debug
	{
		/// <summary>
		/// Messages are added to Engine.Log instead of being written to a console.
		/// </summary>
		public static void Log (object message) => Engine.Log.Add (message?.ToString ());
		public static void LogException (Exception e) => Log (e.GetType ().Name + ": " + e.Message + " " + e.StackTrace?.Split ('\n').FirstOrDefault ()?.Trim ());
	}

	public static class Application
	{
		public static void LoadLevel (string name) => SceneManagement.SceneManager.LoadScene (name);
		public static void LoadLevel (int index) => SceneManagement.SceneManager.LoadScene (index);
		public static int loadedLevel => Engine.sceneIndex;
		public static int levelCount => Engine.scenes.Count;
		public static void Quit () => Engine.Quit = true;
		// No renderer here: the screenshot is a blank placeholder file.
		public static void CaptureScreenshot (string filename) => File.WriteAllBytes (filename, new byte [0]);
	}

	// Kept in a file in the working folder, so that choices outlive a restart.
	public static class PlayerPrefs
	{
		public static string Path = "PlayerPrefs.txt";
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (Path))
						foreach (string line in File.ReadAllLines (Path)) {
							int i = line.IndexOf ('=');
							if (i > 0)
								values [line.Substring (0, i)] = line.Substring (i + 1);
						}
				}
				return values;
			}
		}

		/// <summary>
		/// Every Set rewrites the whole file at once. Unity keeps changes in memory until
		/// PlayerPrefs.Save is called or the application quits.
		/// </summary>
		static void Set (string key, string value)
		{
			Values [key] = value;
			File.WriteAllLines (Path, Values.Select (kv => kv.Key + "=" + kv.Value));
		}

		public static int GetInt (string key, int defaultValue = 0) => Values.TryGetValue (key, out string v) ? int.Parse (v, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat (string key, float defaultValue = 0) => Values.TryGetValue (key, out string v) ? float.Parse (v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetInt (string key, int value) => Set (key, value.ToString (CultureInfo.InvariantCulture));
		public static void SetFloat (string key, float value) => Set (key, value.ToString ("R", CultureInfo.InvariantCulture));
	}

	// The host's side of the stand-in: scenes in build order, the frame loop, prefabs.
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static bool Quit;
		public static List<string> Log = new List<string> ();
		public static string SceneName;
		internal static int sceneIndex = -1;
		internal static List<(string name, Action build)> scenes = new List<(string, Action)> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<(Object obj, float at)> destroys = new List<(Object, float)> ();
		internal static List<Timer> timers = new List<Timer> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static bool building;
		internal static float realTime, audioTime;
		static int? pending;
		static int frameCount;
		static float fixedTime;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal class Timer
		{
			public object target;
			public string method;
			public float at;
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wait;
			public int frame;
			public bool done;
		}

		public static IEnumerable<GameObject> Objects => objects.ToList ();

		public static void AddScene (string name, Action build) => scenes.Add ((name, build));

		public static void Reset ()
		{
			Clear ();
			scenes.Clear ();
			Log.Clear ();
			Quit = false;
			pending = null;
			sceneIndex = -1;
			SceneName = null;
			Time.timeScale = 1;
			Time.time = Time.levelStart = realTime = audioTime = fixedTime = 0;
			Input.Held.Clear ();
			Input.Down.Clear ();
			Input.Axes.Clear ();
			Input.mousePosition = Vector3.zero;
			GUI.Drawn.Clear ();
			Gizmos.Drawn.Clear ();
			PlayerPrefs.values = null;
			AudioListener.pause = false;
			AudioListener.volume = 1;
			Cursor.visible = true;
		}

		static void Clear ()
		{
			foreach (GameObject o in objects)
				Kill (o);
			objects.Clear ();
			destroys.Clear ();
			timers.Clear ();
			routines.Clear ();
			Physics.contacts.Clear ();
		}

		internal static void Request (int index)
		{
			if (index >= 0 && index < scenes.Count)
				pending = index;
			else
				Debug.Log ("Scene " + index + " couldn't be loaded: not in the build settings");
		}

		internal static int IndexOf (string name) => scenes.FindIndex (s => s.name == name);

		public static void Load (int index)
		{
			Clear ();
			sceneIndex = index;
			SceneName = scenes [index].name;
			Time.levelStart = Time.time;
			building = true;
			try {
				scenes [index].build ();
			} finally {
				building = false;
			}
			// As in Unity, every object of the scene exists before any Awake runs.
			foreach (GameObject o in objects.ToList ())
				if (o.transform.parent == null)
					Activate (o);
		}

		public static GameObject Prefab (string name)
		{
			var go = new GameObject (name);
			MakePrefab (go);
			return go;
		}

		internal static void MakePrefab (GameObject go)
		{
			foreach (GameObject o in Tree (go)) {
				o.prefab = true;
				objects.Remove (o);
			}
		}

		internal static IEnumerable<GameObject> Tree (GameObject go)
		{
			yield return go;
			for (int i = 0; i < go.transform.childCount; i++)
				foreach (GameObject c in Tree (go.transform.GetChild (i).gameObject))
					yield return c;
		}

		internal static IEnumerable<T> Live<T> () => objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToList ();

		static IEnumerable<MonoBehaviour> Behaviours () => Live<MonoBehaviour> ();

		// Awake on first activation, and the default clip events of its animators.
		internal static void Activate (GameObject go)
		{
			if (building || go.prefab || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToList ()) {
				if (c is MonoBehaviour m)
					Awake (m);
				if (c is Animator a)
					a.Play (null);
			}
			for (int i = 0; i < go.transform.childCount; i++) {
				GameObject child = go.transform.GetChild (i).gameObject;
				if (child.activeInHierarchy)
					Activate (child);
			}
		}

		internal static void Awake (MonoBehaviour m)
		{
			if (m.awoken)
				return;
			m.awoken = true;
			Send (m, "Awake");
		}

		static MethodInfo Method (Type type, string name)
		{
			if (!methods.TryGetValue ((type, name), out MethodInfo mi)) {
				for (Type t = type; mi == null && t != typeof (MonoBehaviour) && t != null; t = t.BaseType)
					mi = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (x => x.Name == name);
				methods [(type, name)] = mi;
			}
			return mi;
		}

		// A message by name on the script's type or its base types, private ones too; an exception is logged.
		internal static bool Send (MonoBehaviour m, string message, params object[] args)
		{
			MethodInfo mi = Method (m.GetType (), message);
			if (mi == null)
				return false;
			try {
				object r = mi.Invoke (m, mi.GetParameters ().Length == 0 ? null : args);
				if (r is IEnumerator e)
					m.StartCoroutine (e);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			}
			return true;
		}

		internal static void SendToObject (GameObject go, string message, params object[] args)
		{
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour> ())
				Send (m, message, args);
		}

		static bool Runs (MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

		static void Call (string message)
		{
			foreach (MonoBehaviour m in Behaviours ()) {
				if (!Runs (m))
					continue;
				if (!m.started) {
					m.started = true;
					Send (m, "Start");
					if (!Runs (m))
						continue;
				}
				Send (m, message);
			}
		}

		public static void DrawGizmos ()
		{
			Gizmos.Drawn.Clear ();
			foreach (MonoBehaviour m in Behaviours ())
				Send (m, "OnDrawGizmos");
		}

		public static void Frame ()
		{
			frameCount++;
			realTime += FrameTime;
			// The listener's pause holds every sound where it is
			if (!AudioListener.pause)
				audioTime += FrameTime;
			float dt = FrameTime * Time.timeScale;
			// Fixed steps out of scaled time: none while time stands still.
			fixedTime += dt;
			while (fixedTime >= Time.fixedDeltaTime - 1e-5f) {
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call ("FixedUpdate");
				Physics.Step ();
			}
			Time.deltaTime = dt;
			Time.time += dt;
			Call ("Update");
			for (Timer t; (t = timers.Where (x => x.at <= Time.time).OrderBy (x => x.at).FirstOrDefault ()) != null;) {
				timers.Remove (t);
				if (t.target is MonoBehaviour m && !m.destroyed)
					Send (m, t.method);
				else if (t.target is GameObject go && go.activeInHierarchy)
					SendToObject (go, t.method);
			}
			foreach (Routine r in routines.ToList ())
				if (!r.done && r.wait <= Time.time && r.frame < frameCount)
					Step (r);
			routines.RemoveAll (r => r.done);
			Call ("LateUpdate");
			GUI.Drawn.Clear ();
			Call ("OnGUI");
			foreach (var d in destroys.Where (d => d.at <= Time.time).ToList ()) {
				destroys.Remove (d);
				if (d.obj is GameObject go) {
					go.transform.parent = null;
					foreach (GameObject o in Tree (go).ToList ()) {
						Kill (o);
						objects.Remove (o);
					}
				} else if (d.obj is Component c && !(c is Transform)) {
					c.gameObject.components.Remove (c);
					c.destroyed = true;
				}
			}
			if (pending != null) {
				int index = pending.Value;
				pending = null;
				Load (index);
			}
			Input.Down.Clear ();
		}

		static void Kill (GameObject o)
		{
			o.destroyed = true;
			foreach (Component c in o.components)
				c.destroyed = true;
		}

		internal static void Step (Routine r)
		{
			if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) {
				r.done = true;
				return;
			}
			try {
				if (!r.steps.MoveNext ()) {
					r.done = true;
					return;
				}
			} catch (Exception e) {
				Debug.LogException (e);
				r.done = true;
				return;
			}
			r.frame = frameCount;
			r.wait = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
		}

		// Instantiate as Unity does it: the whole hierarchy copied, serialized fields copied, references
		// into the copied hierarchy pointed at the copies.
		internal static T Clone<T> (T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
			var map = new Dictionary<object, object> ();
			bool wasBuilding = building;
			building = true;
			GameObject copy = Copy (source, map);
			building = wasBuilding;
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList ())
				if (pair.Key is Component from && !(from is Transform))
					CopyFields (from, pair.Value, from.GetType (), map);
			if (parent != null)
				copy.transform.SetParent (parent, false);
			if (position != null)
				copy.transform.position = position.Value;
			if (rotation != null)
				copy.transform.rotation = rotation.Value;
			Activate (copy);
			return original is Component ? (T)map [original] : (T)(Object)copy;
		}

		static GameObject Copy (GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject (source.name) { tag = source.tag, layer = source.layer, active = source.active };
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			map [source] = go;
			map [source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform)) {
					var n = (Component)Activator.CreateInstance (c.GetType ());
					n.gameObject = go;
					go.components.Add (n);
					map [c] = n;
				}
			for (int i = 0; i < source.transform.childCount; i++)
				Copy (source.transform.GetChild (i).gameObject, map).transform.SetParent (go.transform, false);
			return go;
		}

		static void CopyFields (object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof (Component) && t != typeof (object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined (typeof (SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
						f.SetValue (to, CopyValue (f.GetValue (from), map));
		}

		static object CopyValue (object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType ().IsValueType)
				return v;
			if (v is Object o)
				return map.TryGetValue (o, out object m) ? m : o;
			if (v is Array a) {
				var n = Array.CreateInstance (a.GetType ().GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue (CopyValue (a.GetValue (i), map), i);
				return n;
			}
			if (v is IList list) {
				var n = (IList)Activator.CreateInstance (v.GetType ());
				foreach (object item in list)
					n.Add (CopyValue (item, map));
				return n;
			}
			if (v.GetType ().IsSerializable) {
				object n = Activator.CreateInstance (v.GetType ());
				CopyFields (v, n, v.GetType (), map);
				return n;
			}
			return v;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		// A load takes effect at the end of the frame.
		public static void LoadScene (int index) => Engine.Request (index);
		public static void LoadScene (string name) => Engine.Request (Engine.IndexOf (name));
		public static Scene GetActiveScene () => new Scene { buildIndex = Engine.sceneIndex, name = Engine.SceneName };
	}
}
