// Stand-in for Unity's engine (UnityEngine): objects, components, transforms, MonoBehaviour messages,
// coroutines, time and the frame loop. It draws nothing; it runs the game's scripts as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// Header's constructor drops its text here; Unity's HeaderAttribute keeps it in a header
	/// field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	/// <summary>
	/// This RequireComponent names one type; Unity's also takes two or three, kept in m_Type1 and
	/// m_Type2.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		[NonSerialized] private string m_Name = "";
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal float destroyAt = -1f;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, Time.time + Mathf.Max(0f, t));
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var result = new List<T>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) result.Add(g);
				foreach (Component c in go.components) if (c is T t && !c.destroyed) result.Add(t);
			}
			return result.ToArray();
		}
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, position, rotation); }
	}

	public class GameObject : Object
	{
		/// <summary>While true (the start building prefabs), new GameObjects are assets: not in the scene, no messages.</summary>
		public static bool AssetMode;

		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal Transform m_Transform;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal bool persistent;
		[NonSerialized] private bool m_Active = true;
		[NonSerialized] private int m_Layer;
		[NonSerialized] private string m_Tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			isAsset = AssetMode;
			// Every GameObject here gets a RectTransform as its transform, where a new GameObject
			// in Unity gets a plain Transform.
			m_Transform = new RectTransform();
			m_Transform.Attach(this);
			this.components.Add(m_Transform);
			if (!isAsset) Engine.Register(this);
		}

		public static GameObject CreateAsset(string name)
		{
			bool was = AssetMode;
			AssetMode = true;
			try { return new GameObject(name); } finally { AssetMode = was; }
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		/// <summary>
		/// Any int is kept as the layer and any string as the tag, where Unity rejects layers
		/// outside 0 to 31 and throws for a tag missing from its Tag Manager.
		/// </summary>
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !m_Active) return false;
				Transform p = m_Transform.parent;
				return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			var before = Engine.Snapshot(this);
			m_Active = value;
			Engine.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
			var c = (Component)Activator.CreateInstance(type);
			c.Attach(this);
			components.Add(c);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null && !rc.m_Type0.IsAbstract) AddComponent(rc.m_Type0);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (GameObject go in m_Transform.SelfAndDescendants())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				T c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (GameObject go in m_Transform.SelfAndDescendants())
				if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}
		/// <summary>
		/// This searches the object and all its parents whether or not they are active; Unity's
		/// GetComponentInParent by default returns components on active GameObjects only.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed && Messages.Invoke(mb, methodName, value, true)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		/// <summary>
		/// A leading '/' does not mean the scene root as in Unity: it gives an empty first name
		/// that must match a parent's name, so a root object is never found that way.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = path.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = !ReferenceEquals(t, null) && t.name == path[i];
				}
				if (ok) return go;
			}
			return null;
		}
		/// <summary>
		/// A tag no active object carries gives null here (an empty array from
		/// FindGameObjectsWithTag), with no check that the tag is defined, where Unity throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] private GameObject m_GameObject;
		internal void Attach(GameObject go) { m_GameObject = go; }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool m_Enabled = true;
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal bool onEnabled;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Messages.Call(this, methodName, value) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }


		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (!ReferenceEquals(t.m_Parent, null)) t = t.m_Parent; return t; } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_Parent)) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			var before = Engine.Snapshot(gameObject);
			if (!ReferenceEquals(m_Parent, null)) m_Parent.children.Remove(this);
			m_Parent = p;
			if (!ReferenceEquals(p, null))
			{
				p.children.Add(this);
				if (p.gameObject.isAsset != gameObject.isAsset) Engine.SetAsset(gameObject, p.gameObject.isAsset);
			}
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = ReferenceEquals(p, null) ? new Vector3(1f, 1f, 1f) : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.ActiveChanged(gameObject, before);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		Vector3 LocalToParent(Vector3 p) { return localPosition + localRotation * Scale(localScale, p); }
		Vector3 ParentToLocal(Vector3 p)
		{
			Vector3 q = Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = LocalToParent(p);
			return ReferenceEquals(m_Parent, null) ? r : m_Parent.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			return ParentToLocal(ReferenceEquals(m_Parent, null) ? p : m_Parent.InverseTransformPoint(p));
		}

		public Vector3 position
		{
			get { return ReferenceEquals(m_Parent, null) ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return ReferenceEquals(m_Parent, null) ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = ReferenceEquals(m_Parent, null) ? value : Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 lossyScale { get { return ReferenceEquals(m_Parent, null) ? localScale : Scale(m_Parent.lossyScale, localScale); } }
		/// <summary>
		/// localEulerAngles can only be set here, converted into localRotation; Unity's can also be
		/// read.
		/// </summary>
		public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (ReferenceEquals(t, null)) return null;
			}
			return t;
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return gameObject;
			foreach (Transform c in children.ToArray())
				foreach (GameObject g in c.SelfAndDescendants()) yield return g;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		/// <summary>
		/// anchoredPosition is just the x and y of localPosition here, whatever the anchors and
		/// pivots; in Unity it is measured from the anchor reference point, so the two can differ.
		/// </summary>
		public Vector2 anchoredPosition { get { return new Vector2(localPosition.x, localPosition.y); } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
	}

	public sealed class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame { }
	public sealed class WaitForFixedUpdate { }

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int wait; // 0 next frame, 1 seconds, 2 end of frame, 3 fixed update, 4 another coroutine, 5 async operation
		internal float waitUntil;
		internal Coroutine waitingFor;
		internal AsyncOperation waitingOp;
		internal int lastFrame = -1;
	}

	public static class Time
	{
		internal static bool inFixedStep;
		static float s_TimeScale = 1f;
		/// <summary>
		/// Each frame lasts exactly 1/60 s of unscaled time here, where Unity measures the real
		/// frame; fixedDeltaTime is also fixed at 1/60 s and cannot be set, where Unity's defaults
		/// to 0.02 s and is settable.
		/// </summary>
		public static float unscaledDeltaTime { get { return 1f / 60f; } }
		public static float fixedDeltaTime { get; } = 1f / 60f;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : unscaledDeltaTime * s_TimeScale; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Mathf.Max(0f, value); } }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>
		/// targetFrameRate is only stored: the frame length stays 1/60 s whatever it holds, unlike
		/// Unity, where it paces the frames.
		/// </summary>
		public static int targetFrameRate { get; set; }
		public static bool isQuitting { get; internal set; }
		public static int loadedLevel { get { return SceneManagement.SceneManager.CurrentIndex; } }
		/// <summary>
		/// Unlike Unity's per-user, per-product folder, this path comes from the GAME_DATA_DIR
		/// environment variable or, when that is unset or empty, GameData under the working
		/// directory, created if absent.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = System.IO.Path.Combine(Environment.CurrentDirectory, "GameData");
				System.IO.Directory.CreateDirectory(dir);
				return dir;
			}
		}
		/// <summary>
		/// Quit here only sets isQuitting and logs a line, where Unity's player would close.
		/// </summary>
		public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
	}

	public class AsyncOperation
	{
		internal int sceneIndex;
		internal int framesLoading;
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<int, Action> s_Builders = new Dictionary<int, Action>();
		internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
		internal static int requested = -1;
		public static int CurrentIndex { get; internal set; } = -1;
		/// <summary>Scenes loaded so far, in order (the start prints them).</summary>
		public static readonly List<int> Loaded = new List<int>();

		/// <summary>The start registers one builder a scene index; it creates that scene's objects.</summary>
		public static void SetBuilder(int index, Action build) { s_Builders[index] = build; }

		public static void LoadScene(int index)
		{
			if (Engine.InFrame) requested = index;
			else LoadNow(index);
		}
		public static AsyncOperation LoadSceneAsync(int index)
		{
			var op = new AsyncOperation { sceneIndex = index };
			pending.Add(op);
			return op;
		}

		internal static void LoadNow(int index)
		{
			Engine.UnloadScene();
			CurrentIndex = index;
			Loaded.Add(index);
			Time.timeSinceLevelLoad = 0f;
			Engine.BeginLoading();
			try
			{
				Action build;
				if (s_Builders.TryGetValue(index, out build)) build();
				else Debug.LogError("Scene " + index + " has no builder");
			}
			finally { Engine.EndLoading(); }
		}
	}
}

namespace UnityEngine
{
	/// <summary>Reflection on the game's MonoBehaviours: finds and calls messages by name, private ones too.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo m;
			if (s_Cache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(Flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
			s_Cache[key] = m;
			return m;
		}

		/// <summary>Calls the method with the value (or without it if the method takes none). False if it has no such method.</summary>
		internal static bool Invoke(MonoBehaviour mb, string name, object value, bool valueGiven)
		{
			MethodInfo m = valueGiven ? Find(mb.GetType(), name, 1) : null;
			object[] args;
			if (m != null)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				if (value == null && pt.IsValueType) value = Activator.CreateInstance(pt);
				else if (value != null && !pt.IsInstanceOfType(value) && value is IConvertible && typeof(IConvertible).IsAssignableFrom(pt) && !pt.IsEnum) value = Convert.ChangeType(value, pt);
				else if (value != null && pt.IsEnum && !pt.IsInstanceOfType(value)) value = Enum.ToObject(pt, value);
				args = new[] { value };
			}
			else
			{
				m = Find(mb.GetType(), name, 0);
				args = new object[0];
			}
			if (m == null) return false;
			Run(mb, m, args);
			return true;
		}

		internal static object Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, value != null ? 1 : 0) ?? Find(mb.GetType(), name, value != null ? 0 : 1);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
			return Run(mb, m, args);
		}

		static object Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator) && Engine.AutoCoroutineMessages.Contains(m.Name)) Engine.StartCoroutine(mb, e, null);
				return r;
			}
			catch (TargetInvocationException ex)
			{
				Engine.ReportException(ex.InnerException ?? ex);
				return null;
			}
		}
	}
}
