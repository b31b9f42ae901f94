// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and the coroutine types. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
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

		public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go) go.keep = true;
		}

		// Deep copy of a GameObject hierarchy; references into the copied hierarchy point at the copy.
		static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) {
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.rotation = position.HasValue ? rotation : src.transform.rotation;
			foreach (KeyValuePair<object, object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
			foreach (KeyValuePair<object, object> p in map)
				if (p.Value is Component) Host.SerializerDefaults((Component)p.Value);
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
			go.transform.rotation = src.transform.rotation;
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
		internal bool IsKept { get { return keep || (tr.parent != null && tr.parent.gameObject.IsKept); } }

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (value == activeFlag) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was && !value) Host.Deactivated(this);
			else if (!was && activeInHierarchy) Host.Wake(this);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component {
			List<T> l = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) l.Add((T)c);
			return l.ToArray();
		}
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

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) {
			if (!activeInHierarchy || IsTemplate) return;
			bool found = false;
			foreach (Component c in components.ToArray()) found |= Host.Call(c, methodName, value);
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started;
		internal virtual void OnAdded() { }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
	}

	public class Behaviour : Component {
		internal bool on = true, live;
		public bool enabled {
			get { return on; }
			set {
				on = value;
				if (value && awoken && go.activeInHierarchy && !go.IsTemplate) Host.Enable(this);
				else if (!value) Host.Disable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable {
		Vector3 pos, scale = Vector3.one;
		Quaternion rot = Quaternion.identity;
		Transform par;
		internal List<Transform> children = new List<Transform>();

		internal void AttachTo(Transform p) {
			if (par != null) par.children.Remove(this);
			par = p;
			if (p != null) p.children.Add(this);
		}

		// The world position is the parent's plus the local one (a 2D stand-in: no rotation or scale of the offset).
		public Vector3 position {
			get { return par == null ? pos : par.position + pos; }
			set { pos = par == null ? value : value - par.position; }
		}
		public Vector3 localPosition { get { return pos; } set { pos = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 lossyScale { get { return par == null ? scale : Vector3.Scale(par.lossyScale, scale); } }
		public Quaternion rotation {
			get { return par == null ? rot : par.rotation * rot; }
			set { rot = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent {
			get { return par; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = go.activeInHierarchy;
				AttachTo(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				scale = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
				if (was && !go.activeInHierarchy) Host.Deactivated(go);
				else if (!was && go.activeInHierarchy) Host.Wake(go);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		// Index based like Unity's, so detaching children while iterating does not throw.
		public IEnumerator GetEnumerator() {
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object wait;
		internal int frame;
		internal float until;
	}
}
