// Stand-in for the Unity engine (UnityEngine): the player loop (Host, a hook for the example and tests),
// Time, Application, Debug, Resources and Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		/// <summary>
		/// Every Frame advances Time.time by exactly 0.02 s and calls FixedUpdate once. In Unity,
		/// time follows the real clock and FixedUpdate may run zero or several times per frame.
		/// </summary>
		public const float FrameTime = 0.02f;
		public static bool HasQuit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<KeyValuePair<string, bool>> levelQueue = new List<KeyValuePair<string, bool>>();
		internal static int frameCount;
		static List<GameObject> pendingWake = new List<GameObject>();
		static bool inFrame;
		static int building;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static IEnumerable<GameObject> SceneObjects {
			get { foreach (GameObject go in objects.ToArray()) if (!go.IsTemplate) yield return go; }
		}

		public static void MakePrefab(GameObject go) { go.template = true; }

		public static void Frame() {
			inFrame = true;
			WakePending();
			List<Event> guiEvents = Input.GuiEvents();
			Event.current = guiEvents[0];
			foreach (Behaviour b in Live()) if (!b.started) { b.started = true; Call(b, "Start"); }
			Send("FixedUpdate");
			Send("Update");
			// Again while some resume, so one waiting for a coroutine that just ended goes on in the same frame.
			for (bool more = true; more; ) {
				more = false;
				foreach (Coroutine c in routines.ToArray()) {
					if (c.done) continue;
					if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
					else if (Ready(c)) { Step(c); more = true; }
				}
			}
			routines.RemoveAll(c => c.done);
			foreach (Event e in guiEvents) {
				Event.current = e;
				Send("OnGUI");
			}
			EndOfFrame();
			inFrame = false;
			Input.Clear(true);
			frameCount++;
			Time.time = (float)(frameCount * (double)FrameTime);
		}

		public static void Run(float seconds) {
			double end = Time.time + (double)seconds - 1e-4;
			while (Time.time < end && !HasQuit) Frame();
		}

		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) Kill(go);
			objects.Clear();
			routines.Clear();
			destroyQueue.Clear();
			levelQueue.Clear();
			pendingWake.Clear();
			frameCount = 0;
			Time.time = 0f;
			HasQuit = false;
			inFrame = false;
			Input.Clear(false);
		}

		static void EndOfFrame() {
			Object[] dead = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in dead) {
				if (o is GameObject) Kill((GameObject)o);
				else if (!(o is Transform)) KillComponent((Component)o);
			}
			while (levelQueue.Count > 0) {
				KeyValuePair<string, bool> level = levelQueue[0];
				levelQueue.RemoveAt(0);
				if (!level.Value)
					foreach (GameObject go in SceneObjects) if (go.transform.parent == null && !go.keep) Kill(go);
				building++;
				try {
					if (Application.SceneBuilder != null) Application.SceneBuilder(level.Key);
				} finally { building--; }
				WakePending();
			}
		}

		static void Kill(GameObject go) {
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			foreach (Component c in go.components.ToArray()) KillComponent(c);
			go.destroyed = true;
			go.transform.AttachTo(null);
			objects.Remove(go);
		}

		static void KillComponent(Component c) {
			if (c.destroyed) return;
			if (c is Behaviour) ((Behaviour)c).live = false;
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			c.go.components.Remove(c);
			Stop(r => r.owner == c);
		}

		internal static void Stop(Predicate<Coroutine> which) {
			foreach (Coroutine r in routines) if (which(r)) r.done = true;
			routines.RemoveAll(r => r.done);
		}

		// Components of active, non-template objects, after Awake.
		static List<Behaviour> Live() {
			List<Behaviour> l = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy && !go.IsTemplate)
					foreach (Component c in go.components) if (c is Behaviour && c.awoken) l.Add((Behaviour)c);
			return l;
		}

		static void Send(string message) {
			foreach (Behaviour b in Live()) if (b.started && b.enabled && b.go.activeInHierarchy) Call(b, message);
		}

		// Awake (and OnEnable) of new components of an object that is active, now or when the host is building.
		internal static void Wake(GameObject go) {
			if (!inFrame || building > 0) pendingWake.Add(go);
			else WakeNow(go);
		}

		static void WakePending() {
			while (pendingWake.Count > 0) {
				GameObject go = pendingWake[0];
				pendingWake.RemoveAt(0);
				WakeNow(go);
			}
		}

		static void WakeNow(GameObject go) {
			if (go.destroyed || !go.activeInHierarchy || go.IsTemplate) return;
			foreach (Component c in go.components.ToArray()) {
				if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
				if (c is Behaviour && ((Behaviour)c).enabled && go.activeInHierarchy) Enable((Behaviour)c);
			}
			foreach (Transform child in go.transform.children.ToArray()) WakeNow(child.gameObject);
		}

		// Unity stops the coroutines of an object that becomes inactive.
		internal static void Deactivated(GameObject go) {
			Stop(r => r.owner.go == go);
			foreach (Component c in go.components) if (c is Behaviour) ((Behaviour)c).live = false;
			foreach (Transform child in go.transform.children) if (child.gameObject.activeSelf) Deactivated(child.gameObject);
		}

		// An enabled behaviour of an active object is live; OnEnable comes each time it becomes live.
		internal static void Enable(Behaviour b) { if (!b.live) { b.live = true; Call(b, "OnEnable"); } }

		// As Unity's serializer: null public strings become "" and null public lists empty lists.
		internal static void SerializerDefaults(Component c) {
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.GetValue(c) != null || f.IsInitOnly) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		// Calls a method without parameters by name (private ones too, declared anywhere in the script's classes);
		// an IEnumerator result runs as a coroutine. Exceptions are logged and the frame goes on, as in Unity.
		internal static bool Call(Component c, string name) {
			string key = c.GetType().FullName + ":" + name;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				for (Type t = c.GetType(); method == null && t.Namespace != "UnityEngine"; t = t.BaseType)
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = method;
			}
			if (method == null) return false;
			try {
				object result = method.Invoke(c, null);
				if (result is IEnumerator && c is MonoBehaviour) StartRoutine((MonoBehaviour)c, (IEnumerator)result);
			} catch (Exception e) {
				LogException(e is TargetInvocationException ? e.InnerException : e);
			}
			return true;
		}

		internal static void LogException(Exception e) {
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Console.Out.WriteLine(e.GetType().Name + ": " + e.Message + " " + at);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine();
			c.routine = routine;
			c.owner = owner;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) { c.done = true; return; }
			} catch (Exception e) {
				c.done = true;
				LogException(e);
				return;
			}
			object y = c.routine.Current;
			if (y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).seconds;
			c.wait = y;
			c.frame = frameCount + 1;
		}

		static bool Ready(Coroutine c) {
			if (frameCount < c.frame) return false;
			if (c.wait is WaitForSeconds) return Time.time >= c.until - 1e-4f;
			if (c.wait is WWW) return ((WWW)c.wait).isDone;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			return true;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
	}

	public enum RuntimePlatform { Android = 11 }

	public static class Application {
		public static Action<string> SceneBuilder;
		/// <summary>
		/// These paths are plain fields that any code can assign here. In Unity they are read-only
		/// properties that the engine sets.
		/// </summary>
		public static string persistentDataPath = "data";
		public static string streamingAssetsPath = "file://StreamingAssets";
		/// <summary>
		/// This stub always answers Android, whatever machine it runs on. Unity reports the
		/// platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel(string name) { Host.levelQueue.Add(new KeyValuePair<string, bool>(name, false)); }
		public static void LoadLevelAdditive(string name) { Host.levelQueue.Add(new KeyValuePair<string, bool>(name, true)); }
		public static void Quit() { Host.HasQuit = true; }
	}

	public static class Debug {
		static void Write(string prefix, object message) {
			// Messages go to standard output with line breaks turned into spaces, and LogError
			// only adds an "Error: " prefix. Unity keeps line breaks and shows the messages in its
			// console and log.
			Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace('\n', ' '));
		}
		public static void Log(object message) { Write("", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}

	public static class Resources {
		// Nothing is cached by this stand-in, so there is nothing to unload.
		public static void UnloadUnusedAssets() { }
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		/// <summary>
		/// The screen is fixed at 1024 by 768 here. Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static Resolution currentResolution { get { Resolution r = new Resolution(); r.width = width; r.height = height; return r; } }
	}
}
