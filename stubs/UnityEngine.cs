// Stand-in for the engine's (Unity's) objects and components: only the members this project and its
// example host call. No renderer and no physics: components hold the state that the host reads and sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		public override string ToString () => name;

		public static void Destroy (Object obj)
		{
			// The component or object goes at once, unlike Unity, which finishes destroying it at
			// the end of the frame.
			if (obj is Component c) {
				c.gameObject.components.Remove (c);
			} else if (obj is GameObject g) {
				g.destroyed = true;
				Engine.objects.Remove (g);
			}
		}

		public static void Destroy (Object obj, float t) => Engine.destroyAt.Add ((Time.time + t, obj));

		/// <summary>
		/// Passing a Component throws InvalidCastException here, unlike Unity, which keeps the
		/// component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) => ((GameObject)target).keep = true;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool destroyed, keep;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			if (c is Behaviour b && b.isActiveAndEnabled) {
				Engine.Call (b, "OnEnable");
			}
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public IEnumerable<Component> GetComponents () => components.ToArray ();

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) {
				foreach (Behaviour b in components.OfType<Behaviour> ().Where (b => b.enabled)) {
					Engine.Call (b, "OnEnable");
				}
			}
		}

		// The engine's SendMessage: every behaviour of the object that has the method gets the call.
		public void SendMessage (string methodName, object value = null)
		{
			// A method that no component has is skipped silently, unlike Unity's default, which
			// logs an error for a message with no receiver.
			foreach (Component c in GetComponents ()) {
				Engine.Call (c, methodName, value);
			}
		}

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled {
			get => _enabled;
			set {
				bool was = isActiveAndEnabled;
				_enabled = value;
				if (!was && isActiveAndEnabled) {
					Engine.Call (this, "OnEnable");
				}
			}
		}
		public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add (c);
			c.Step ();
			return c;
		}

		public void StopCoroutine (Coroutine routine) => Engine.routines.Remove (routine);
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wakeAt;
		internal int frame;

		internal void Step ()
		{
			frame = Engine.frame;
			if (!routine.MoveNext ()) {
				Engine.routines.Remove (this);
			} else {
				// Any yield other than WaitForSeconds waits one frame, a nested coroutine or
				// IEnumerator included, whereas Unity waits for such a nested routine to finish.
				wakeAt = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.InverseTransformPoint (value);
		}
		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}
		public Vector3 localEulerAngles {
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler (value);
		}
		public Vector3 forward => rotation * Vector3.forward;
		public Matrix4x4 worldToLocalMatrix => new Matrix4x4 { rotation = Quaternion.Inverse (rotation) };

		public void Translate (Vector3 translation) => position += rotation * translation;
		public void Rotate (Vector3 eulers) => localRotation = localRotation * Quaternion.Euler (eulers);
		public Vector3 InverseTransformPoint (Vector3 p) => Quaternion.Inverse (rotation) * (p - position);
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public static Camera main => GameObject.FindGameObjectsWithTag ("MainCamera").FirstOrDefault ()?.GetComponent<Camera> ();
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, spatialBlend, maxDistance = 500;
		public bool loop, isPlaying;
		public AudioRolloffMode rolloffMode;
		/// <summary>
		/// Nothing clears isPlaying, unlike Unity, where it turns false when a non-looping clip
		/// ends.
		/// </summary>
		public void Play () => isPlaying = true;
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, int> parameters = new Dictionary<string, int> ();
		public void SetInteger (string name, int value) => parameters[name] = value;
		public int GetInteger (string name) => parameters.GetValueOrDefault (name);
	}

	public class Material
	{
		public Color color = new Color (1, 1, 1, 1);
		public override string ToString () => color.ToString ();
	}

	public class Renderer : Component
	{
		public Material material { get; } = new Material ();
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Sprite : Object { }

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute (float height) { }
	}

	public class HideInInspector : Attribute { }
}
