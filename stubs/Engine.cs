// Stand-in for the engine's (Unity's) player loop, clock, input and saved preferences. The host calls
// Engine.Frame for each frame: a fixed step of game time, Start once, then FixedUpdate, Update and the
// coroutines of the active, enabled behaviours, called by name as the engine calls them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float step = 0.02f;
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> routines = new List<Coroutine> ();
		internal static readonly List<(float time, Object obj)> destroyAt = new List<(float, Object)> ();
		internal static int frame;

		public static void Reset ()
		{
			objects.Clear ();
			routines.Clear ();
			destroyAt.Clear ();
			PlayerPrefs.DeleteAll ();
			frame = 0;
			Time.time = 0;
			Time.timeScale = 1;
			Input.mousePosition = default;
			Input.mouseButton0 = false;
			Input.keyUp = null;
		}

		public static void Frame ()
		{
			SceneManager.Apply ();
			frame++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
			// FixedUpdate runs exactly once a frame with the same 0.02 s step as Update, unlike
			// Unity, where it keeps its own fixed clock and may run zero or several times a frame.
			Send ("FixedUpdate");
			Send ("Update");
			foreach (Coroutine c in routines.ToArray ()) {
				if (!c.owner.gameObject.activeInHierarchy) {
					routines.Remove (c);
				} else if (c.frame < frame && Time.time >= c.wakeAt) {
					c.Step ();
				}
			}
			foreach (var d in destroyAt.Where (d => Time.time >= d.time).ToArray ()) {
				destroyAt.Remove (d);
				Object.Destroy (d.obj);
			}
			Input.keyUp = null;
		}

		public static void Quit () => Send ("OnApplicationQuit");

		static IEnumerable<MonoBehaviour> Behaviours () => objects.SelectMany (g => g.GetComponents ()).OfType<MonoBehaviour> ().ToArray ().Where (b => b.isActiveAndEnabled);

		static void Send (string methodName)
		{
			foreach (MonoBehaviour b in Behaviours ()) {
				Call (b, methodName);
			}
		}

		internal static void Call (object target, string methodName, object value = null)
		{
			MethodInfo m = null;
			for (System.Type t = target.GetType (); m == null && t != null; t = t.BaseType) {
				m = t.GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			m?.Invoke (target, m.GetParameters ().Length == 0 ? null : new[] { value });
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float timeScale = 1;
		/// <summary>
		/// This is a fixed step scaled by timeScale, unlike Unity's deltaTime, which is the
		/// measured frame time.
		/// </summary>
		public static float deltaTime => Engine.step * timeScale;
	}

	public enum KeyCode { LeftAlt, RightAlt }

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseButton0;
		public static KeyCode? keyUp;
		public static bool GetMouseButton (int button) => button == 0 && mouseButton0;
		public static bool GetKeyUp (KeyCode key) => keyUp == key;
	}

	// Kept in memory for the run, scene loads included.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _store = new Dictionary<string, object> ();
		public static bool HasKey (string key) => _store.ContainsKey (key);
		public static int GetInt (string key) => _store.GetValueOrDefault (key) as int? ?? 0;
		public static void SetInt (string key, int value) => _store[key] = value;
		public static string GetString (string key) => _store.GetValueOrDefault (key) as string ?? "";
		public static void SetString (string key, string value) => _store[key] = value;
		public static void DeleteAll () => _store.Clear ();
	}
}
