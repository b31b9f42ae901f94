// Stand-in for the iTween animation plug-in: a tween is a component on the target that moves, scales
// or rotates it linearly over "time" seconds after "delay" on the simulated clock, then removes itself.
// Hash keys match in any case; a tween of the same kind starting on the object stops the one running.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeInSine, easeOutElastic }

	enum Kind { Move, Scale, Rotate }

	Kind kind;
	Hashtable args;
	bool relative, started;
	float startTime, duration;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, false, args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Xyz(position, time)); }
	public static void MoveBy(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Move, true, Xyz(amount, time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, false, args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Xyz(scale, time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, false, args); }
	// RotateBy amounts are whole turns.
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, true, args); }

	static Hashtable Xyz(Vector3 v, float time) {
		return Hash("x", v.x, "y", v.y, "z", v.z, "time", time);
	}

	static void Launch(GameObject target, Kind kind, bool relative, Hashtable args) {
		Hashtable lower = new Hashtable();
		foreach (DictionaryEntry e in args)
			lower[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.relative = relative;
		t.args = lower;
		t.duration = lower.ContainsKey("time") ? Convert.ToSingle(lower["time"]) : 1f;
		t.startTime = Time.time + (lower.ContainsKey("delay") ? Convert.ToSingle(lower["delay"]) : 0f);
	}

	Vector3 Current {
		get {
			// Always the world position: an "islocal" key is ignored here, while iTween's MoveTo
			// honours it.
			if (kind == Kind.Move) return transform.position;
			if (kind == Kind.Scale) return transform.localScale;
			return transform.eulerAngles;
		}
		set {
			if (kind == Kind.Move) transform.position = value;
			else if (kind == Kind.Scale) transform.localScale = value;
			else transform.eulerAngles = value;
		}
	}

	void Begin() {
		started = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.started && other.kind == kind)
				Destroy(other);
		from = Current;
		if (relative)
			to = from + new Vector3(Value("x", 0f), Value("y", 0f), Value("z", 0f)) * (kind == Kind.Rotate ? 360f : 1f);
		else
			to = new Vector3(Value("x", from.x), Value("y", from.y), Value("z", from.z));
	}

	float Value(string key, float otherwise) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	void Update() {
		if (Time.time < startTime)
			return;
		if (!started)
			Begin();
		// Progress is linear whatever "easetype" asks. iTween eases, by default with easeOutExpo.
		float f = duration > 0 ? Mathf.Clamp01((Time.time - startTime) / duration) : 1f;
		Current = from + (to - from) * f;
		// Ends without sending the "oncomplete" message, which iTween sends when a tween finishes.
		if (f >= 1f)
			Destroy(this);
	}
}
