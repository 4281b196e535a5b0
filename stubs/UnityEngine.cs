// Stand-in for the Unity engine (namespace UnityEngine): a plain host that runs the game's scripts
// frame by frame, with no physics, rendering or animation timeline. Engine is the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape }
	public enum QueueMode { CompleteOthers }
	public enum ForceMode { Impulse }
	public enum SystemLanguage { English, Japanese }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original) => ((GameObject)original).Clone();
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform = new Transform();
		internal List<Component> components = new List<Component>();
		private bool activeSelfValue = true;

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeSelfValue; set => activeSelfValue = value; }
		public void SetActive(bool value) => activeSelfValue = value;
		public Animation animation => GetComponent<Animation>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);

		// Calls the method on every component that has it; one returning IEnumerator runs as a coroutine.
		public void SendMessage(string methodName, object value = null)
		{
			// Only public methods are found, and a message that no component takes is dropped
			// silently. Unity also calls non-public methods and by default logs an error when
			// nothing receives the message.
			foreach (Component c in components.ToArray())
			{
				var method = c.GetType().GetMethod(methodName);
				object result = method?.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine_Auto(routine);
			}
		}

		/// <summary>
		/// Only this object's own components are copied, shallowly, and its children are left out.
		/// Unity's Instantiate copies the whole hierarchy.
		/// </summary>
		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name + "(Clone)") { tag = tag, activeSelfValue = activeSelfValue };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
			{
				Component k = c.Copy();
				k.gameObject = copy;
				if (k is MonoBehaviour b) b.stage = 0;
				copy.components.Add(k);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Animation animation => gameObject.animation;
		public Rigidbody rigidbody => gameObject.rigidbody;
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		private Transform parentValue;

		public Vector3 position
		{
			get => parentValue == null ? localPosition : parentValue.position + localPosition;
			set => localPosition = parentValue == null ? value : value - parentValue.position;
		}

		public Transform parent
		{
			get => parentValue;
			set
			{
				parentValue?.children.Remove(this);
				parentValue = value;
				value?.children.Add(this);
			}
		}

		public int GetChildCount() => children.Count;
		public Transform GetChild(int index) => children[index];
		public void Translate(float x, float y, float z) => localPosition = localPosition + new Vector3(x, y, z);
	}

	public class MonoBehaviour : Component
	{
		internal int stage;	// 0 new, 1 awake, 2 started
		public void StartCoroutine_Auto(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// No timeline: the clip played last stays the playing one, and queued clips wait behind it.
	public class Animation : Component
	{
		public string playing;
		public List<string> queued = new List<string>();

		public bool Play(string clip)
		{
			playing = clip;
			queued.Clear();
			return true;
		}

		public void PlayQueued(string clip, QueueMode mode)
		{
			if (playing == null) playing = clip;
			else queued.Add(clip);
		}

		public bool IsPlaying(string clip) => playing == clip;
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		/// <summary>
		/// The mode argument is ignored, so every force acts as an impulse, and nothing moves the
		/// body by its velocity. In Unity, physics moves the body and only ForceMode.Impulse
		/// applies the change at once.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + new Vector3(force.x / mass, force.y / mass, force.z / mass);
	}

	// A fixed linear mapping: 100 pixels a unit around the screen's centre (480, 320); z is the distance from the camera.
	public class Camera : Component
	{
		/// <summary>
		/// Any active camera counts, tagged or not. In Unity, Camera.main looks for a camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x * 100 + 480, d.y * 100 + 320, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) => transform.position + new Vector3((s.x - 480) / 100, (s.y - 320) / 100, s.z);
	}

	public static class Time
	{
		public static float deltaTime, time, fixedTime;
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();
		public static int seed { set => generator = new System.Random(value); }
		public static float value => (float)generator.NextDouble();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	// Set by the host (the device's stand-in): a press or release lasts one frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool buttonDown, buttonUp, escape;
		/// <summary>
		/// The button number and key are ignored here, so every button reads the same flags and any
		/// key reads escape. Unity tells them apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => buttonDown;
		public static bool GetMouseButtonUp(int button) => buttonUp;
		public static bool GetKey(KeyCode key) => escape;
	}

	// Missing art: a blank placeholder named after the path, outside the scene until instantiated.
	public static class Resources
	{
		public static Object Load(string path)
		{
			GameObject placeholder = new GameObject(path);
			Engine.objects.Remove(placeholder);
			return placeholder;
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName;
		public static bool quitRequested;
		public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
		public static void LoadLevel(string name) => Engine.nextLevel = name;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

		public static void Quit()
		{
			Console.WriteLine("Quit");
			quitRequested = true;
		}
	}

	// The host's side: scenes are built by the host's builder, frames are stepped by the host.
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wakeTime;
			public int frame;
		}

		public static Action<string> build;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static string nextLevel;
		private static List<Routine> routines = new List<Routine>();
		private static int frame;

		public static void Reset()
		{
			PlayerPrefs.DeleteAll();
			Time.time = Time.fixedTime = 0;
			Input.buttonDown = Input.buttonUp = Input.escape = false;
			Application.targetFrameRate = -1;
			Application.quitRequested = false;
			nextLevel = null;
			doomed.Clear();
		}

		// Destroys the loaded scene and has the host build the named one.
		public static void Load(string level)
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear();
			routines.Clear();
			Application.loadedLevelName = level;
			build(level);
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time.
		internal static void Resume(Routine routine)
		{
			if (!routine.steps.MoveNext()) return;
			routine.wakeTime = routine.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			routine.frame = frame;
			routines.Add(routine);
		}

		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.fixedTime = Time.time += deltaTime;
			var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			// Awake waits for the next frame in which the object is active, and only public
			// methods are called. Unity calls Awake as an active object is created or loaded, and
			// it also calls non-public methods.
			foreach (MonoBehaviour b in live) if (b.stage == 0) Call(b, "Awake", 1);
			foreach (MonoBehaviour b in live) if (b.stage == 1) Call(b, "Start", 2);
			foreach (MonoBehaviour b in live) if (b.gameObject.activeInHierarchy) Call(b, "Update", 2);
			foreach (Routine r in routines.ToArray())
			{
				// Coroutines of an inactive but undestroyed object keep running here. Unity stops
				// them when the object is deactivated.
				if (r.owner.gameObject.destroyed) routines.Remove(r);
				else if (r.frame < frame && Time.time >= r.wakeTime - 0.0001f && routines.Remove(r)) Resume(r);
			}
			Input.buttonDown = Input.buttonUp = Input.escape = false;
			foreach (GameObject g in doomed) Kill(g);
			doomed.Clear();
			if (nextLevel == null) return;
			string level = nextLevel;
			nextLevel = null;
			Load(level);
		}

		private static void Call(MonoBehaviour b, string method, int stage)
		{
			b.stage = stage;
			object result = b.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(b, null);
			if (result is IEnumerator routine) b.StartCoroutine_Auto(routine);
		}

		private static void Kill(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
			g.destroyed = true;
			g.transform.parent = null;
			objects.Remove(g);
		}
	}
}
