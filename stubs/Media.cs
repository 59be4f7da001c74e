// Stand-in for Unity's audio, camera, screen, immediate-mode GUI, gizmos and rendering types
// (UnityEngine, UnityEngine.Rendering). Nothing is drawn or heard: what is drawn is kept in lists for
// the host to print, sounds keep their playing state for their length in frame time that the listener's
// pause holds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		/// <summary>
		/// Unity's AudioClip has no public constructor; clips come from assets or AudioClip.Create.
		/// </summary>
		public AudioClip (string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool playing;
		float start;

		public bool isPlaying => playing && clip != null && (loop || Engine.audioTime - start < clip.length);
		public void Play () { playing = true; start = Engine.audioTime; }
		public void Stop () => playing = false;

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position)
		{
			var go = new GameObject ("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource> ();
			source.clip = clip;
			source.Play ();
			Object.Destroy (go, clip.length);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public enum ShadowResolution { Low, Medium, High, VeryHigh }

	public static class QualitySettings
	{
		public static int vSyncCount, masterTextureLimit;
		public static ShadowResolution shadowResolution = ShadowResolution.Medium;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		public float[] layerCullDistances = new float [32];
		public bool layerCullSpherical;

		public static Camera main => Engine.Live<Camera> ().FirstOrDefault (c => c.enabled && c.gameObject.tag == "MainCamera");

		public float aspect => (float)Screen.width / Screen.height;

		// Perspective: screen x and y in pixels from the bottom left, z the depth in front of the camera.
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 l = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			float h = Mathf.Tan (fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3 ((l.x / (l.z * h * aspect) + 1) / 2 * Screen.width, (l.y / (l.z * h) + 1) / 2 * Screen.height, l.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 s)
		{
			float h = Mathf.Tan (fieldOfView * Mathf.Deg2Rad / 2);
			var l = new Vector3 ((s.x / Screen.width * 2 - 1) * s.z * h * aspect, (s.y / Screen.height * 2 - 1) * s.z * h, s.z);
			return transform.position + transform.rotation * l;
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState ();
		public GUIStyle () { }
		public GUIStyle (GUIStyle other) { alignment = other.alignment; normal.textColor = other.normal.textColor; }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle ();
	}

	// What OnGUI drew in the last frame: the label's text, or the texture's name.
	public static class GUI
	{
		public static List<string> Drawn = new List<string> ();
		public static GUISkin skin = new GUISkin ();
		public static void Label (Rect position, string text) => Drawn.Add (text);
		public static void Label (Rect position, string text, GUIStyle style) => Drawn.Add (text);
		public static void DrawTexture (Rect position, Texture image) => Drawn.Add (image?.name);
	}

	// What OnDrawGizmos drew, for the editor's view.
	public static class Gizmos
	{
		public static List<string> Drawn = new List<string> ();
		public static Color color = Color.white;
		public static void DrawSphere (Vector3 center, float radius) => Drawn.Add ("sphere " + center + " r" + radius);
		public static void DrawLine (Vector3 from, Vector3 to) => Drawn.Add ("line " + from + " " + to);
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity's Shader.Find returns null for a shader name it doesn't know, but this stub never
		/// fails: it builds a new Shader carrying whatever name it is given.
		/// </summary>
		public static Shader Find (string name) => new Shader { name = name };
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture { }

	// A movie that plays for its duration in real frame time, unless it loops.
	public class MovieTexture : Texture
	{
		public bool loop;
		public float duration;
		bool playing;
		float start;
		public MovieTexture (string name, float duration) { this.name = name; this.duration = duration; }
		public bool isPlaying => playing && (loop || Engine.realTime - start < duration);
		public void Play () { playing = true; start = Engine.realTime; }
		public void Stop () => playing = false;
	}

	public class Sprite : Object
	{
		public Sprite (string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		readonly Dictionary<string, float> values = new Dictionary<string, float> ();
		readonly HashSet<string> keywords = new HashSet<string> ();

		public Material (string name) { this.name = name; }

		public Material (Material source) : this (source.name)
		{
			color = source.color;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			values = new Dictionary<string, float> (source.values);
			keywords = new HashSet<string> (source.keywords);
		}

		public void SetFloat (string name, float value) => values [name] = value;
		public void SetInt (string name, int value) => values [name] = value;
		public void EnableKeyword (string keyword) => keywords.Add (keyword);
		public void DisableKeyword (string keyword) => keywords.Remove (keyword);
	}

	public class Renderer : Behaviour
	{
		public Material[] materials = new Material [0];
		/// <summary>
		/// Reading material in Unity gives the renderer its own copy of the shared material. This
		/// stub returns the first array entry itself, so changes to it reach every renderer that
		/// shares it. Setting it replaces the whole array with one entry.
		/// </summary>
		public Material material { get => materials.FirstOrDefault (); set => materials = new[] { value }; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Unity copies the source texture into the destination here. This stub's empty body leaves
		/// the destination untouched.
		/// </summary>
		public static void Blit (Texture source, RenderTexture dest) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum BlendMode { Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
}
