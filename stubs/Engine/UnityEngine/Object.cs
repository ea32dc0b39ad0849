// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// coroutines and yield instructions, messages, Instantiate/Destroy/Find, written from how the game scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objName;
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			var gos = root.transform.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
			foreach (GameObject g in gos)
			{
				Transform pt = g == root ? null : (Transform)map[g.transform.parent];
				var c = new GameObject(g == root ? g.name + "(Clone)" : g.name) { tag = g.tag, layer = g.layer, selfActive = g.selfActive };
				map[g] = c; map[g.transform] = c.transform;
				c.transform.lpos = g.transform.lpos; c.transform.lrot = g.transform.lrot; c.transform.lscale = g.transform.lscale;
				if (pt != null) c.transform.Attach(pt);
				foreach (Component comp in g.comps)
					if (!(comp is Transform))
						map[comp] = c.Attach((Component)Activator.CreateInstance(comp.GetType(), true));
			}
			foreach (var pair in map)
				if (pair.Key is Component src && !(src is Transform))
					CopyFields(src, (Component)pair.Value, map);
			GameObject copy = (GameObject)map[root];
			copy.transform.position = position; copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return map[original];
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).on = b.on;
			bool engineType = !(src is MonoBehaviour);
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engineType || Serialized(f))
						f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static bool Serialized(FieldInfo f)
		{
			// Private fields marked [SerializeField] do not count as serialized here, unlike
			// Unity, which serializes them. So Instantiate leaves such fields at their constructor
			// values, and Defaults skips them. Any public, writable field without [NonSerialized]
			// counts, whatever its type, whereas Unity serializes only fields of types it can
			// serialize.
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && f.IsPublic;
		}

		// As for a script made in a scene, serialized fields left null get empty values: "", empty arrays and lists,
		// new instances of the project's [Serializable] classes.
		internal static void Defaults(object o, int depth = 0)
		{
			for (Type t = o.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (!Serialized(f) || f.GetValue(o) != null) continue;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly == typeof(Object).Assembly && !typeof(Object).IsAssignableFrom(ft) && depth < 7)
					{
						object v = Activator.CreateInstance(ft);
						Defaults(v, depth + 1);
						f.SetValue(o, v);
					}
				}
		}

		/// <summary>
		/// Values that are not an engine Object, an array or a generic list come back as the same
		/// reference. A clone therefore shares instances of [Serializable] classes with its
		/// original, unlike Unity, where the clone gets its own copies.
		/// </summary>
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return (object)o != null && map.TryGetValue(o, out Object m) ? m : v;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) r.Add(Remap(e, map));
				return r;
			}
			return v;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			// Objects other than game objects and components are marked destroyed at once and the
			// delay t is ignored, unlike Unity, which destroys any object only after the current
			// frame's update or after t seconds.
			if (obj is GameObject || obj is Component) Engine.destroyQueue.Add((obj, Time.time + t));
			else if ((object)obj != null) obj.destroyed = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject g in Engine.SceneObjects())
				if (g.activeInHierarchy)
				{
					if (type.IsInstanceOfType(g)) found.Add(g);
					found.AddRange(g.comps.Where(c => type.IsInstanceOfType(c)));
				}
			Array r = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) r.SetValue(found[i], i);
			return (Object[])r;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool selfActive = true, prefab;
		string tagName = "Untagged";
		/// <summary>
		/// Any integer is stored, unlike Unity, which only accepts layers 0 to 31.
		/// </summary>
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Any string is accepted as a tag, unlike Unity, which rejects a tag not defined in the
		/// project. FindGameObjectsWithTag gives an empty array for an unknown tag, where Unity
		/// throws.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Refresh();
		}
		// Brings every behaviour of the hierarchy up to date with its state (Behaviour.Refresh).
		internal void Refresh() { foreach (Behaviour b in GetComponentsInChildren<Behaviour>(true)) b.Refresh(); }

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			comps.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.type) == null) AddComponent(rc.type);
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour) Defaults(c);
			if (c is Behaviour b && !Engine.loading) b.Refresh();
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return comps.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponentInChildren<T>() where T : Component
		{
			return transform.GetComponentsInChildren<Transform>().Select(t => t.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var r = new List<T>();
			Collect(this, includeInactive, r);
			return r.ToArray();
		}
		static void Collect<T>(GameObject g, bool inactive, List<T> r) where T : Component
		{
			if (!inactive && !g.activeInHierarchy) return;
			r.AddRange(g.comps.OfType<T>());
			foreach (Transform k in g.transform.kids) Collect(k.gameObject, inactive, r);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool arg = value != null;
			bool got = false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour m) got |= Engine.Call(m, method, arg, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject g in Engine.SceneObjects())
				if (g.name == path[0] && g.activeInHierarchy && (!name.StartsWith("/") || g.transform.parent == null))
				{
					Transform t = path.Length == 1 ? g.transform : g.transform.Find(string.Join("/", path.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(method, value, options); }
		public void SendMessage(string method, SendMessageOptions options) { gameObject.SendMessage(method, null, options); }
	}

	public class Behaviour : Component
	{
		internal bool on = true, awoken, enabledCalled, started;
		public bool enabled { get { return on; } set { if (on != value) { on = value; Refresh(); } } }
		internal bool Live { get { return on && gameObject.activeInHierarchy && !gameObject.prefab && !destroyed; } }
		// Brings the behaviour's messages up to date with its state: Awake once the object is active, OnEnable/OnDisable.
		internal void Refresh()
		{
			var m = this as MonoBehaviour;
			if (!awoken && gameObject.activeInHierarchy && !gameObject.prefab && !Engine.loading && !destroyed)
			{
				awoken = true;
				if (m != null) Engine.Call(m, "Awake");
			}
			if (!awoken) return;
			if (Live && !enabledCalled) { enabledCalled = true; if (m != null) Engine.Call(m, "OnEnable"); }
			else if (!Live && enabledCalled) { enabledCalled = false; if (m != null) Engine.Call(m, "OnDisable"); }
			if (!gameObject.activeInHierarchy) Engine.coroutines.RemoveAll(c => c.owner == this);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine not started: game object '" + name + "' is inactive");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Resume();
			return c;
		}
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			if (Engine.Invoke(this, methodName, value != null, value, out bool found) is IEnumerator e) return StartCoroutine(e);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
	}

	public sealed class WaitForEndOfFrame { }
	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int readyFrame;
		internal float resumeAt;
		internal bool done;

		internal bool Ready(bool endOfFrame)
		{
			if (done || endOfFrame != wait is WaitForEndOfFrame) return false;
			if (endOfFrame) return true;
			if (Time.frameCount < readyFrame) return false;
			if (wait is WaitForSeconds) return Time.time >= resumeAt;
			if (wait is WWW w) return w.isDone;
			return !(wait is Coroutine c) || c.done;
		}

		internal void Resume()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.LogException(e); more = false; }
			if (!more) { done = true; Engine.coroutines.Remove(this); return; }
			wait = routine.Current;
			if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
			if (wait is WaitForSeconds s) resumeAt = Time.time + s.seconds;
			readyFrame = Time.frameCount + 1;
		}
	}

	public sealed class Transform : Component
	{
		internal Vector3 lpos, lscale = Vector3.one;
		internal Quaternion lrot = Quaternion.identity;
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		public Vector3 position
		{
			get { return par == null ? lpos : par.TransformPoint(lpos); }
			set { lpos = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? lrot : par.rotation * lrot; }
			set { lrot = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 lossyScale { get { return par == null ? lscale : Vector3.Scale(par.lossyScale, lscale); } }
		public Vector3 TransformPoint(Vector3 p)
		{
			p = lpos + lrot * Vector3.Scale(lscale, p);
			return par == null ? p : par.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (par != null) p = par.InverseTransformPoint(p);
			p = Quaternion.Inverse(lrot) * (p - lpos);
			return new Vector3(Div(p.x, lscale.x), Div(p.y, lscale.y), Div(p.z, lscale.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent
		{
			get { return par; }
			set
			{
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				Attach(value);
				position = p; rotation = r;
				Vector3 ps = par == null ? Vector3.one : par.lossyScale;
				lscale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				gameObject.Refresh();
			}
		}
		internal void Attach(Transform p)
		{
			par?.kids.RemoveAll(k => (object)k == this);
			par = p;
			p?.kids.Add(this);
		}

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list, unlike Unity,
		/// which throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return kids[index]; }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.kids.FirstOrDefault(k => k.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
