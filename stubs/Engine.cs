// Stand-in for the Unity engine's object model (Unity is a whole engine and is not rebuilt here):
// objects, components, behaviours with their lifecycle, coroutines, SendMessage and the frame loop
// that a host program drives through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object ? this == (Object)o : o == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj) EngineHost.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		// Only prefab templates (Resources.Load) are instantiated by the scripts.
		public static Object Instantiate(Object original)
		{
			GameObject template = (GameObject)original;
			GameObject copy = Resources.Build(template.prefab, null);
			copy.name = template.name + "(Clone)";
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		// The array has the element type asked for, so it casts to that type's array.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal XElement prefab;
		internal bool activeSelf = true;

		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (inScene) all.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeSelf; }
			set
			{
				bool was = activeInHierarchy;
				activeSelf = value;
				Changed(was);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			bool was = activeInHierarchy;
			foreach (GameObject go in Tree()) go.activeSelf = state;
			Changed(was);
		}

		// OnEnable comes again each time the object becomes active.
		void Changed(bool was)
		{
			if (!was && activeInHierarchy) EngineHost.Wake(this);
			if (was && !activeInHierarchy)
				foreach (MonoBehaviour b in Tree().SelectMany(go => go.components.OfType<MonoBehaviour>())) b.enabledCalled = false;
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject go in child.gameObject.Tree()) yield return go;
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) EngineHost.Wake(this);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type && c);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return Tree().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		// As Unity: every behaviour of an active object whose class has the method gets the call,
		// public or not; an IEnumerator result runs as a coroutine.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				{
					MethodInfo[] found = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(m => m.Name == methodName && m.GetParameters().Length <= 1).ToArray();
					MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
					if (method == null) continue;
					received = true;
					object[] args = new object[0];
					if (method.GetParameters().Length == 1)
					{
						Type p = method.GetParameters()[0].ParameterType;
						args = new object[] { value == null || p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p, System.Globalization.CultureInfo.InvariantCulture) };
					}
					object result = EngineHost.Call(b, method, args);
					if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
				}
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// A name, or a path "a/b/c" from an object named a down through its children; active
		// objects only.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in all.ToArray())
			{
				if (go.name != parts[0] || !go.activeInHierarchy) continue;
				if (name.StartsWith("/") && go.transform.parent != null) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return all.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return gameObject.GetComponentsInChildren(type);
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				bool was = isEnabled;
				isEnabled = value;
				if (!value && this is MonoBehaviour) ((MonoBehaviour)this).enabledCalled = false;
				if (!was && value && gameObject.activeInHierarchy) EngineHost.Wake(gameObject);
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal float resumeAt;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledCalled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = this;
			co.stack.Push(routine);
			EngineHost.Step(co);
			if (!co.done) EngineHost.coroutines.Add(co);
			return co;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Local values are kept when the parent changes.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.gameObject.name == name && c);
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parent == null ? v : parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parent == null ? p : parent.InverseTransformPoint(p);
			v = Inverse(localRotation) * (v - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				// Unity gives the first enabled camera tagged MainCamera; this stub takes the
				// first active object with that tag, so a disabled camera there is still returned
				// and a tagged object without a Camera gives null.
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		public Bounds bounds
		{
			// A fixed one-unit box at the object's position, unlike Unity, whose bounds enclose
			// the rendered mesh in world space.
			get { return new Bounds(transform.position, Vector3.one); }
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Only stored; no physics runs in this stub, while in Unity it stops the body from
		/// rotating under physics.
		/// </summary>
		public bool freezeRotation;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	// The host's part of the engine: it registers the scene loader and runs the frames.
	public static class EngineHost
	{
		public static Action<string> sceneLoader;
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		static int building;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// While a scene or a prefab is built, Awake and OnEnable wait until its fields are set.
		internal static void Build(Action build)
		{
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
			}
			if (building == 0) foreach (GameObject go in GameObject.all.ToArray()) Wake(go);
		}

		internal static void Wake(GameObject root)
		{
			if (building > 0) return;
			foreach (GameObject go in root.Tree().ToArray())
			{
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (!go.activeInHierarchy || !b) continue;
					if (!b.awoken)
					{
						b.awoken = true;
						Invoke(b, "Awake");
					}
					if (b.enabled && !b.enabledCalled && go.activeInHierarchy)
					{
						b.enabledCalled = true;
						Invoke(b, "OnEnable");
					}
				}
			}
		}

		static MonoBehaviour[] Live()
		{
			return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b && b.enabled).ToArray();
		}

		public static void Frame(float deltaTime)
		{
			// Time moves only by the delta the host passes, unlike Unity's clock-driven time.
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Live())
			{
				if (b.started || !b) continue;
				b.started = true;
				object r = Invoke(b, "Start");
				if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
			}
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!(co.waiting is WaitForEndOfFrame) && Ready(co)) Step(co);
			Each("LateUpdate");
			Each("OnGUI");
			foreach (Coroutine co in coroutines.ToArray())
				if (co.waiting is WaitForEndOfFrame) Step(co);
			coroutines.RemoveAll(co => co.done);
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value > Time.time + 1e-4f) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			ApplyPendingLoad();
			Input.EndFrame();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Live())
				if (b.started && b && b.gameObject.activeInHierarchy && b.enabled) Invoke(b, message);
		}

		static bool Ready(Coroutine co)
		{
			if (co.waiting is WaitForSeconds) return Time.time + 1e-4f >= co.resumeAt;
			if (co.waiting is Coroutine) return ((Coroutine)co.waiting).done;
			return true;
		}

		internal static void Step(Coroutine co)
		{
			while (true)
			{
				// A coroutine ends here only when its owner is destroyed or its stack is empty;
				// Unity also stops it when the owner's object is deactivated, and refuses to start
				// one on an inactive object.
				if (!co.owner || co.stack.Count == 0)
				{
					co.done = true;
					return;
				}
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					co.done = true;
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.waiting = y;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		public static void ApplyPendingLoad()
		{
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			// Every scene object goes, unlike Unity, which keeps objects marked DontDestroyOnLoad
			// across a load.
			foreach (GameObject go in GameObject.all.ToArray()) DestroyNow(go);
			coroutines.Clear();
			destroys.Clear();
			Application.loadedLevelName = level;
			Build(() => sceneLoader(level));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour) Invoke((MonoBehaviour)c, "OnDestroy");
				c.destroyed = true;
				return;
			}
			foreach (GameObject g in go.Tree().ToArray())
			{
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Invoke(b, "OnDestroy");
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
				GameObject.all.Remove(g);
			}
			go.transform.parent = null;
		}

		static object Invoke(MonoBehaviour b, string message)
		{
			Dictionary<string, MethodInfo> map;
			if (!messages.TryGetValue(b.GetType(), out map))
			{
				map = new Dictionary<string, MethodInfo>();
				// Only these seven messages are looked up, so OnDisable, FixedUpdate and the
				// OnMouse messages never run through here, unlike Unity, which calls them.
				foreach (string m in new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnGUI", "OnDestroy" })
				{
					MethodInfo mi = b.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
					if (mi != null) map[m] = mi;
				}
				messages[b.GetType()] = map;
			}
			MethodInfo method;
			return map.TryGetValue(message, out method) ? Call(b, method, new object[0]) : null;
		}

		// Errors in scripts are logged and the engine goes on, as Unity does.
		internal static object Call(MonoBehaviour b, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}
	}
}
