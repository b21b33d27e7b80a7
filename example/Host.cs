using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The example host: does the engine's part around the scripts. It loads the first scene, then takes
/// typed commands, one a line, for what the player and the engine's physics do.
/// </summary>
public static class Host {

	public static void Main () {
		Start ();
		string line;
		// Reading stops at the end of input or after a quit line; the quit line goes through Do
		// first, so behaviours still get OnApplicationQuit.
		while ((line = Console.ReadLine ()) != null) {
			string output = Do (line);
			if (output != "") {
				Console.WriteLine (output);
			}
			if (line.Trim () == "quit") {
				break;
			}
		}
	}

	public static void Start () {
		Engine.Reset ();
		EventSystem.current.placed.Clear ();
		// The build list and the sceneLoaded handler are registered only on the first Start, so
		// calling Start again to restart does not subscribe Scenes.Build twice and build each
		// scene's objects twice.
		if (SceneManager.buildList.Count == 0) {
			SceneManager.buildList.AddRange (Scenes.names);
			SceneManager.sceneLoaded += Scenes.Build;
		}
		Do ("load 0");
	}

	public static string Do (string line) {
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length == 0 ? "" : w[0]) {
			case "":
				break;
			case "load":
				if (int.TryParse (w[1], out int index)) {
					SceneManager.LoadScene (index);
				} else {
					SceneManager.LoadScene (w[1]);
				}
				// A load takes effect only at the start of the next frame, so this frame builds
				// the scene and runs its behaviours' Start.
				Engine.Frame ();
				break;
			case "frames":
				for (int i = int.Parse (w[1]); i > 0; i--) {
					Engine.Frame ();
				}
				break;
			case "click":
				// The first component whose type has a public method of that name gets the call,
				// with no arguments.
				Component target = Find (w[1]).GetComponents ().FirstOrDefault (c => c.GetType ().GetMethod (w[2]) != null);
				if (target == null) {
					return "no method " + w[2] + " on " + w[1];
				}
				target.GetType ().GetMethod (w[2]).Invoke (target, null);
				break;
			case "set":
				return Set (Find (w[1]), w[2], w[3]);
			case "mouse":
				Input.mousePosition = new Vector3 (float.Parse (w[1], CultureInfo.InvariantCulture), float.Parse (w[2], CultureInfo.InvariantCulture));
				break;
			case "press":
			case "release":
				Input.mouseButton0 = w[0] == "press";
				break;
			case "key":
				// Engine.Frame clears keyUp after every frame, so the key counts as released only
				// during the next frame that runs, as in key LeftAlt followed by frames 1.
				Input.keyUp = Enum.Parse<KeyCode> (w[1]);
				break;
			case "enter":
			case "stay":
			case "exit":
				// For example, stay gives OnTriggerStay; each of the two objects receives it with
				// the other's Collider, or null if the other has none.
				string message = "OnTrigger" + char.ToUpper (w[0][0]) + w[0].Substring (1);
				GameObject a = Find (w[1]), b = Find (w[2]);
				a.SendMessage (message, b.GetComponent<Collider> ());
				b.SendMessage (message, a.GetComponent<Collider> ());
				break;
			case "hit":
				GameObject first = Find (w[1]), second = Find (w[2]);
				first.SendMessage ("OnCollisionEnter", new Collision { gameObject = second });
				second.SendMessage ("OnCollisionEnter", new Collision { gameObject = first });
				break;
			case "tap":
				Find (w[1]).SendMessage ("OnMouseDown");
				break;
			case "print":
				return Print (Find (w[1]));
			case "pref":
				// A non-empty string value is shown; otherwise the int value is shown, which is 0
				// for a missing key.
				return w[1] + " = " + (PlayerPrefs.GetString (w[1]) != "" ? PlayerPrefs.GetString (w[1]) : PlayerPrefs.GetInt (w[1]).ToString ());
			case "quit":
				Engine.Quit ();
				break;
			default:
				return "unknown command: " + w[0];
			}
		} catch (IndexOutOfRangeException) {
			// A command with too few words, such as load with no index, reads past the end of w
			// and lands here.
			return "missing words: " + line;
		} catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException) {
			// Unknown object or key names (ArgumentException from Find or Enum.Parse) and
			// unparseable numbers come back as the exception's message instead of ending the loop.
			return e.Message;
		}
		return "";
	}

	static GameObject Find (string name) {
		// Unlike GameObject.Find, this also finds inactive objects, so commands can reach objects
		// that a scene made inactive; if names repeat, the earliest created object wins.
		return Engine.objects.FirstOrDefault (g => g.name == name) ?? throw new ArgumentException ("unknown object: " + name);
	}

	static string Set (GameObject g, string member, string value) {
		foreach (Component c in g.GetComponents ()) {
			FieldInfo field = c.GetType ().GetField (member);
			PropertyInfo property = c.GetType ().GetProperty (member);
			// A read-only property gives no type, and the search moves on to the next component,
			// so the first component with a writable member of that name is the one set.
			Type type = field?.FieldType ?? (property?.CanWrite == true ? property.PropertyType : null);
			if (type != null) {
				// Vector3 values are written x,y,z with no spaces, e.g. 1,0,2.5, because the
				// command is split on spaces; other types go through Convert.ChangeType with
				// invariant culture, so 0.5 parses the same in every locale.
				object v = type == typeof (Vector3) ? Vector (value) : Convert.ChangeType (value, type, CultureInfo.InvariantCulture);
				field?.SetValue (c, v);
				property?.SetValue (c, v);
				return "";
			}
		}
		return "no field " + member + " on " + g.name;
	}

	static Vector3 Vector (string xyz) {
		// Fewer than three numbers raises IndexOutOfRangeException, which Do reports as missing
		// words; extra numbers are ignored.
		float[] v = xyz.Split (',').Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ();
		return new Vector3 (v[0], v[1], v[2]);
	}

	// Whether the object is active, its position, and the state of each component: public fields and
	// properties, and the project's behaviours' own private fields.
	static string Print (GameObject g) {
		StringBuilder s = new StringBuilder (g.name + ": " + (g.activeInHierarchy ? "active" : "inactive") + ", position " + g.transform.position);
		foreach (Component c in g.GetComponents ().Where (c => !(c is Transform))) {
			s.Append ("\n  " + c.GetType ().Name + ":");
			foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				// Private fields count only when they are declared by the component's own
				// MonoBehaviour type, which keeps the engine base classes' internal state out;
				// names containing '<' are the storage of auto-properties, and the public ones
				// among those are printed as properties.
				if (!f.Name.Contains ('<') && (f.IsPublic || f.DeclaringType == c.GetType () && c is MonoBehaviour)) {
					s.Append (" " + f.Name + "=" + Show (f.GetValue (c)));
				}
			}
			foreach (PropertyInfo p in c.GetType ().GetProperties ()) {
				// Members from Component and Object, such as name, tag and transform, are left out
				// because the header line already names the object.
				if (p.DeclaringType != typeof (Component) && p.DeclaringType != typeof (UnityEngine.Object)) {
					s.Append (" " + p.Name + "=" + Show (p.GetValue (c)));
				}
			}
		}
		return s.ToString ();
	}

	static string Show (object value) {
		// The string test comes before IEnumerable because a string is itself enumerable;
		// collections print recursively, so an array of two names shows as ["a", "b"].
		return value == null ? "null"
			: value is string text ? "\"" + text + "\""
			: value is IEnumerable items ? "[" + string.Join (", ", items.Cast<object> ().Select (Show)) + "]"
			: Convert.ToString (value, CultureInfo.InvariantCulture);
	}
}
