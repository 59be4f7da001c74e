/*
 * The start: does Unity's part. Loads the first scene, then plays typed lines of input through the
 * stand-in's loop and prints the screen after each. A line is `[frames] token...` (see Type).
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
	static int logShown;
	static Dictionary<FieldInfo, object> statics;

	public static void Main ()
	{
		Start ();
		System.Console.WriteLine (Screen ());
		string line;
		while (!Engine.Quit && (line = System.Console.ReadLine ()) != null)
			System.Console.WriteLine (Type (line));
	}

	public static void Start ()
	{
		// A new run starts with the game's statics as a new process has them: as they were at the first start
		statics ??= typeof (GameController).Assembly.GetTypes ().SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where (f => !f.IsLiteral && !f.IsInitOnly).ToDictionary (f => f, f => f.GetValue (null));
		foreach (var field in statics)
			field.Key.SetValue (null, field.Value);
		Engine.Reset ();
		logShown = 0;
		Random.InitState (1);
		Input.mousePosition = new Vector3 (640, 360, 0);
		Scenes.Register ();
		Engine.Load (0);
	}

	// Holds the line's keys, buttons and axes for its frames (pressed in the first), runs them and returns the screen
	public static string Type (string line)
	{
		var tokens = line.Split (' ', System.StringSplitOptions.RemoveEmptyEntries).ToList ();
		int frames = 1;
		if (tokens.Count > 0 && int.TryParse (tokens[0], out int n)) {
			frames = n;
			tokens.RemoveAt (0);
		}
		var keys = new List<string> ();
		string gizmos = null;
		foreach (string token in tokens) {
			string[] parts = token.Split (':', 2), value = parts[^1].Split ('=', 2);
			GameObject target = Engine.Objects.FirstOrDefault (o => o.name == value[0] && o.activeInHierarchy);
			if (token == "gizmos") {
				Engine.DrawGizmos ();
				gizmos = "gizmos: " + string.Join (" | ", Gizmos.Drawn);
			} else if (parts.Length == 2 && target == null)
				Engine.Log.Add ("no active " + value[0]);
			// As in Unity, a shown loading screen covers the buttons, and a button that is not interactable ignores the click
			else if (parts[0] == "click" && Object.FindObjectOfType<Loading> () != null)
				Engine.Log.Add ("the loading screen covers " + value[0]);
			else if (parts[0] == "click" && !target.GetComponent<Button> ().interactable)
				Engine.Log.Add (value[0] + " is not interactable");
			else if (parts[0] == "click")
				target.GetComponent<Button> ().onClick.Invoke ();
			else if (parts[0] == "select" && target.GetComponent<Dropdown> () != null)
				target.GetComponent<Dropdown> ().value = int.Parse (value[1]);
			else if (parts[0] == "select")
				target.GetComponent<Slider> ().value = Number (value[1]);
			else if (parts[0] == "drag") {
				var window = target.GetComponent<DragWindow> ();
				window.OnBeginDrag (new PointerEventData { position = Input.mousePosition });
				Input.mousePosition = Point (value[1]);
				window.OnDrag (new PointerEventData { position = Input.mousePosition });
				window.OnEndDrag (new PointerEventData { position = Input.mousePosition });
			} else if (value[0] == "mouse")
				Input.mousePosition = Point (value[1]);
			else if (value.Length == 2)
				Input.Axes[value[0]] = Number (value[1]);
			else
				keys.Add (token);
		}
		for (int i = 0; i < frames && !Engine.Quit; i++) {
			Input.Held.Clear ();
			Input.Held.UnionWith (keys);
			Input.Down.Clear ();
			if (i == 0)
				Input.Down.UnionWith (keys);
			Engine.Frame ();
		}
		Input.Held.Clear ();
		Input.Down.Clear ();
		Input.Axes.Clear ();
		return gizmos == null ? Screen () : Screen () + "\n" + gizmos;
	}

	// The scene's name, the texts of the active UI Text objects, what OnGUI drew last frame and the new log lines
	public static string Screen ()
	{
		var texts = Engine.Objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<Text> ())
			.Where (t => t != null && t.enabled && t.text != "").Select (t => t.text.Replace ('\n', '/'));
		var log = Engine.Log.Skip (logShown).ToList ();
		logShown = Engine.Log.Count;
		return "== " + Engine.SceneName + " ==\ntext: " + string.Join (" | ", texts) + "\ngui: " + string.Join (" | ", GUI.Drawn.Distinct ())
			+ (log.Count > 0 ? "\nlog: " + string.Join ("\nlog: ", log) : "");
	}

	static float Number (string s) => float.Parse (s, CultureInfo.InvariantCulture);

	static Vector3 Point (string s)
	{
		string[] xy = s.Split (',');
		return new Vector3 (Number (xy[0]), Number (xy[1]), 0);
	}
}
