// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and the coroutine types. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName;
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? destroyed : o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Clone(original, null); }
		// Quaternion.identity is the only rotation there is: the copy is not turned.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position); }
		public static void Destroy(Object obj) { if (obj) Host.destroyQueue.Add(obj); }
		/// <summary>
		/// Takes a Component only: a GameObject argument throws InvalidCastException here, while
		/// Unity accepts any Object, a GameObject included; the flag set is the owning GameObject's
		/// keep.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((Component)target).gameObject.keep = true; }

		// Deep copy of a GameObject hierarchy; references into the copied hierarchy point at the copy.
		static Object Clone(Object original, Vector3? position) {
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			if (position.HasValue) root.transform.eulerAngles = Vector3.zero;
			foreach (KeyValuePair<object, object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) {
					CopyFields((Component)p.Key, (Component)p.Value, map);
					Host.SerializerDefaults((Component)p.Value);
				}
			Host.Wake(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map) {
			GameObject go = new GameObject(src.name);
			go.activeFlag = src.activeFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.AttachTo(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.eulerAngles = src.transform.eulerAngles;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children.ToArray()) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			if (from is Behaviour) ((Behaviour)to).on = ((Behaviour)from).on;
			// Copies every instance field the component's own classes declare, private and
			// non-serialized ones too, skipping only delegates, whereas Unity's Instantiate copies
			// serialized fields alone; the enabled state is carried over separately through on.
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<object, object> map) {
			object mapped;
			if (v == null) return null;
			if (v is Object && map.TryGetValue(v, out mapped)) return mapped;
			if (v is Array) {
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) l.Add(Remap(o, map));
				return l;
			}
			// Any other reference is shared with the original rather than duplicated, unlike
			// Unity, which gives the copy its own instances of serializable class fields.
			return v;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeFlag = true, template, keep;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			tr = new Transform();
			Attach(tr);
			Host.objects.Add(this);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }
		internal bool IsTemplate { get { return template || (tr.parent != null && tr.parent.gameObject.IsTemplate); } }

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (value == activeFlag) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was && !value) Host.Deactivated(this);
			else if (!was && activeInHierarchy) Host.Wake(this);
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component {
			T c = activeInHierarchy ? GetComponent<T>() : null;
			foreach (Transform child in tr.children) if (c == null) c = child.gameObject.GetComponentInChildren<T>();
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.SerializerDefaults(c);
			c.OnAdded();
			Host.Wake(this);
			return c;
		}

		public void SendMessage(string methodName) {
			if (!activeInHierarchy || IsTemplate) return;
			bool found = false;
			foreach (Component c in components.ToArray()) found |= Host.Call(c, methodName);
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken;
		internal virtual void OnAdded() { }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Behaviour : Component {
		internal bool on = true, live, started;
		public bool enabled {
			get { return on; }
			set {
				on = value;
				if (!value) live = false;
				else if (awoken && go.activeInHierarchy && !go.IsTemplate) Host.Enable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable {
		Vector3 pos, angles, scale = Vector3.one;
		Transform par;
		internal List<Transform> children = new List<Transform>();

		internal void AttachTo(Transform p) {
			if (par != null) par.children.Remove(this);
			par = p;
			if (p != null) p.children.Add(this);
		}

		// The world position and angles are the parent's plus the local ones (a 2D stand-in: no rotation or scale of the offset).
		public Vector3 position {
			get { return par == null ? pos : par.position + pos; }
			set { pos = par == null ? value : value - par.position; }
		}
		public Vector3 eulerAngles {
			get { return par == null ? angles : par.eulerAngles + angles; }
			set { angles = par == null ? value : value - par.eulerAngles; }
		}
		public Vector3 localPosition { get { return pos; } set { pos = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 lossyScale { get { return par == null ? scale : Vector3.Scale(par.lossyScale, scale); } }

		// Setting the parent keeps the world position, angles and scale, as in Unity.
		public Transform parent {
			get { return par; }
			set {
				Vector3 p = position, a = eulerAngles, s = lossyScale;
				bool was = go.activeInHierarchy;
				AttachTo(value);
				position = p;
				eulerAngles = a;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				scale = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
				if (was && !go.activeInHierarchy) Host.Deactivated(go);
				else if (!was && go.activeInHierarchy) Host.Wake(go);
			}
		}

		public Transform FindChild(string name) {
			foreach (Transform c in children) if (c.name == name) return c;
			return null;
		}

		// Index based like Unity's, so detaching children while iterating does not throw.
		public IEnumerator GetEnumerator() {
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object wait;
		internal int frame;
		internal float until;
	}
}
