// Stand-in for the Unity engine (UnityEngine): plain objects, scripts' life cycle and the frame loop,
// only what the game's scripts call; the Engine class is the host-facing part that the start drives.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName;
		public virtual string name { get { return objName; } set { objName = value; } }
		internal virtual bool Dead { get { return destroyed; } }
		// a destroyed object equals null, as in Unity
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(Live(a), Live(b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		static Object Live(Object o) { return ReferenceEquals(o, null) || o.Dead ? null : o; }
		public override string ToString() { return name; }

		/// <summary>
		/// Only GameObjects can be cloned here, and the cast fails for any other Object; Unity also
		/// clones components and assets.
		/// </summary>
		public static Object Instantiate(Object original) { return Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject go = Clone((GameObject)original, null);
			go.name += "(Clone)";
			go.transform.position = position;
			go.transform.rotation = rotation;
			if(go.activeInHierarchy) go.Toggle(true);
			return go;
		}
		static GameObject Clone(GameObject source, Transform parent) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.active = source.active;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.rotation = source.transform.rotation;
			foreach(Component c in source.comps.Where(c => !(c is Transform))) {
				// A shallow copy: list and array fields are shared with the original, and
				// references to objects in the original hierarchy still point there, unlike
				// Unity's Instantiate.
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				MonoBehaviour b = copy as MonoBehaviour;
				if(b != null) b.awoken = b.started = false;
				go.comps.Add(copy);
			}
			foreach(Transform child in source.transform.children) Clone(child.gameObject, go.transform);
			return go;
		}
		public static void Destroy(Object obj, float t = 0f) {
			// Destroying a component does nothing here, whereas Unity removes it.
			if(obj is GameObject) Engine.doomed.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + t));
		}
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).keep = true; }
		public static Object FindObjectOfType(System.Type type) {
			return Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool active = true, listed = true, keep;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			comps.Add(transform);
			Engine.objects.Add(this);
		}
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal IEnumerable<MonoBehaviour> Scripts { get { return comps.OfType<MonoBehaviour>().ToList(); } }

		/// <summary>
		/// Matches the whole name only, so "Parent/Child" is not read as a path, unlike Unity.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		public T GetComponent<T>() where T : Component { return comps.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(System.Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(System.Type type) {
			Component c = (Component)System.Activator.CreateInstance(type);
			c.gameObject = this;
			comps.Add(c);
			// While a scene is being built, Awake and OnEnable wait until Engine.Load finishes,
			// whereas Unity runs them inside AddComponent.
			if(c is MonoBehaviour && listed && !Engine.loading && activeInHierarchy) Engine.Wake((MonoBehaviour)c);
			return c;
		}
		public void SetActive(bool value) {
			if(active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if(listed && !Engine.loading && was != activeInHierarchy) Toggle(value);
		}
		internal void Toggle(bool on) {
			foreach(MonoBehaviour b in Scripts) {
				if(!b.awoken) { if(on) Engine.Wake(b); }
				else if(b.enabled) b.Call(on ? "OnEnable" : "OnDisable");
			}
			foreach(Transform child in transform.children.ToList()) if(child.gameObject.active) child.gameObject.Toggle(on);
		}
		// takes the object and its children out of the scene, as a prefab
		internal GameObject Unlist() {
			listed = false;
			Engine.objects.Remove(this);
			foreach(Transform child in transform.children) child.gameObject.Unlist();
			return this;
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach(MonoBehaviour b in Scripts) received |= b.Call(methodName, value, true);
			if(!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver");
		}
	}

	public class Component : Object {
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal override bool Dead { get { return destroyed || gameObject.destroyed; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }

		// calls a public or private method by name that takes no parameter (or the value given); a returned IEnumerator runs as a coroutine
		internal bool Call(string methodName, object value = null, bool hasValue = false) {
			string key = GetType().FullName + "." + methodName + hasValue;
			MethodInfo method;
			if(!methods.TryGetValue(key, out method)) {
				for(System.Type t = GetType(); method == null && t != null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == methodName && m.GetParameters().Length <= (hasValue ? 1 : 0))
						.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
				methods[key] = method;
			}
			if(method == null) return false;
			object result = method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
			if(result is IEnumerator) ((MonoBehaviour)this).StartCoroutine((IEnumerator)result);
			return true;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add(c);
			c.Step();
			return c;
		}
		public void StartCoroutine(string methodName) { Call(methodName); }
		// stops the running coroutines of that method
		public void StopCoroutine(string methodName) { Engine.routines.RemoveAll(c => c.owner == this && c.routine.GetType().Name.StartsWith("<" + methodName + ">")); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wake;
		internal int frame;
		internal void Step() {
			frame = Engine.frame;
			if(!routine.MoveNext()) { Engine.routines.Remove(this); return; }
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			// Only WaitForSeconds delays; any other yielded value, including null or a nested
			// coroutine, resumes on the next frame, whereas Unity waits for a yielded coroutine to
			// finish.
			wake = Time.time + (wait == null ? 0f : wait.seconds);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class ExecuteInEditMode : System.Attribute { }

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform up;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 position {
			// World position is the plain sum of parent positions, with parent rotation and scale
			// ignored, unlike Unity.
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}
		// keeps the world position, as Unity does
		public Transform parent {
			get { return up; }
			set {
				Vector3 p = position;
				if(up != null) up.children.Remove(this);
				up = value;
				if(up != null) up.children.Add(this);
				position = p;
			}
		}
		public Transform FindChild(string name) { return children.FirstOrDefault(t => t.name == name); }
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(Vector3 eulerAngles) { rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
	}

	public class Rigidbody : Component {
		/// <summary>
		/// Velocity only moves the body once a frame in Engine.Frame, with no gravity, drag or
		/// collision.
		/// </summary>
		public Vector3 velocity;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void WakeUp() { }
	}

	// contacts are not computed: the start reports them
	public class Collider : Component {
		public bool isTrigger;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
		public Collision(Collider collider, Vector3 point) {
			this.collider = collider;
			contacts = new[] { new ContactPoint { point = point } };
		}
	}

	public class AudioClip : Object { }

	// sound is plain: playing prints the clip's name
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public void Play() { Debug.Log(name + " plays " + clip); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("Sound " + clip + " at " + position); }
	}

	public class Camera : Behaviour {
		public float nearClipPlane = 0.3f;
		/// <summary>
		/// Returns the first active camera whatever its tag, whereas Unity's Camera.main looks for
		/// the MainCamera tag.
		/// </summary>
		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
		/// <summary>
		/// A fixed offset of a hundredth per pixel from the camera, with no projection or rotation,
		/// unlike Unity.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + position * 0.01f; }
	}

	public static class Resources {
		public static Dictionary<string, Object> items = new Dictionary<string, Object>();
		public static Object Load(string path) {
			Object found;
			items.TryGetValue(path, out found);
			return found;
		}
	}

	public static class Debug {
		public static void Log(object message) { System.Console.WriteLine(message); }
	}

	public static class Time {
		/// <summary>
		/// Every frame is exactly 0.02 s and Frame runs FixedUpdate once per frame, so fixed and
		/// frame steps match, unlike Unity.
		/// </summary>
		public const float deltaTime = 0.02f;
		public static float time { get { return Engine.frame * deltaTime; } }
		/// <summary>
		/// Game time, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Screen {
		public static int width = 800, height = 480, sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public enum KeyCode { None, Escape }

	public enum RuntimePlatform { WindowsPlayer, Android }

	public static class Input {
		public static float GetAxis(string axisName) {
			float value;
			Engine.axes.TryGetValue(axisName, out value);
			return value;
		}
		// down on the frame that it is given, not while it is given again frame after frame
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key) && !Engine.held.Contains(key); }
	}

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static void LoadLevel(string name) { Engine.next = name; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Engine.quit = true; }
	}

	// ints by key, read from a file in the working folder at first use and written by Save()
	public static class PlayerPrefs {
		public const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;
		static Dictionary<string, int> Prefs {
			get {
				if(prefs == null) {
					prefs = new Dictionary<string, int>();
					if(System.IO.File.Exists(path))
						foreach(string[] kv in System.IO.File.ReadAllLines(path).Select(l => l.Split('=')).Where(kv => kv.Length == 2))
							prefs[kv[0].Trim()] = int.Parse(kv[1]);
				}
				return prefs;
			}
		}
		public static int GetInt(string key) {
			int value;
			Prefs.TryGetValue(key, out value);
			return value;
		}
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void DeleteAll() { prefs = new Dictionary<string, int>(); }
		public static void Save() { System.IO.File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value)); }
	}

	// the IMGUI draws nothing; Button answers true once for the text the start was told was clicked
	public static class GUI {
		public static Matrix4x4 matrix;
		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) {
			if(text != Engine.clicked) return false;
			Engine.clicked = null;
			return true;
		}
	}

	public static class GUILayout {
		public static void Label(string text) { }
	}

	// the host-facing part: the start runs the frames, builds scenes and passes on the input
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<KeyValuePair<GameObject, float>> doomed = new List<KeyValuePair<GameObject, float>>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		public static int frame;
		public static bool loading, quit;
		public static string next, clicked;
		public static System.Action<string> loader;

		// every object but DontDestroyOnLoad ones goes; build makes the scene; then its scripts wake
		public static void Load(System.Action build) {
			Wipe(false);
			loading = true;
			build();
			loading = false;
			foreach(GameObject go in objects.ToList())
				foreach(MonoBehaviour b in go.Scripts) if(go.activeInHierarchy) Wake(b);
		}
		public static void Reset() {
			Wipe(true);
			routines.Clear();
			doomed.Clear();
			axes.Clear();
			keys.Clear();
			held.Clear();
			frame = 0;
			next = clicked = null;
			quit = false;
		}
		static void Wipe(bool all) {
			foreach(GameObject go in objects.Where(g => g.transform.parent == null && (all || !g.keep)).ToList()) DestroyNow(go);
		}
		internal static void Wake(MonoBehaviour b) {
			if(b.awoken) return;
			b.awoken = true;
			b.Call("Awake");
			if(b.enabled) b.Call("OnEnable");
		}
		static void DestroyNow(GameObject go) {
			if(go.destroyed) return;
			foreach(Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach(MonoBehaviour b in go.Scripts.Where(b => b.awoken)) {
				if(b.enabled && go.activeInHierarchy) b.Call("OnDisable");
				b.Call("OnDestroy");
			}
			go.destroyed = true;
			objects.Remove(go);
			if(go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}
		// the components of the active objects
		internal static List<T> Live<T>() { return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToList(); }
		static void Each(string message) {
			foreach(MonoBehaviour b in Live<MonoBehaviour>())
				if(b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.Dead) b.Call(message);
		}

		// one frame of 0.02 s
		public static void Frame() {
			foreach(MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.awoken && b.enabled && !b.started)) {
				b.started = true;
				b.Call("Start");
			}
			Each("FixedUpdate");
			foreach(Rigidbody r in Live<Rigidbody>())
				r.position += r.velocity * Time.deltaTime;
			Each("Update");
			foreach(Coroutine c in routines.ToList()) {
				if(c.owner == null) routines.Remove(c);
				else if(c.frame < frame && Time.time >= c.wake - 0.001f) c.Step();
			}
			Each("OnGUI");
			clicked = null;
			held = keys;
			keys = new HashSet<KeyCode>();
			foreach(KeyValuePair<GameObject, float> d in doomed.Where(d => d.Value <= Time.time + 0.001f).ToList()) {
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			frame++;
			if(next != null) {
				string name = next;
				next = null;
				loader(name);
			}
		}
	}
}
