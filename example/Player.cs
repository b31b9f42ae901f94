/*
 * Drives the game from outside as a player would. Each touch or key press goes to Input and is
 * followed by Host frames, so the scene's scripts see it right away. Objects are picked by name
 * and index among active objects only. Run turns one text line into these actions and prints
 * failures instead of throwing them.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

// Plays the game as a player would: touches, the back key, waiting; and shows what is on screen.
public static class Player {
	/// <summary>
	/// Number of Moved touches a drag sends between the press and the release.
	/// </summary>
	const int MoveSteps = 5;

	public static void Start(string scene = "Intro_scene") {
		Settings.Apply();
		Host.Reset();
		Scene(scene);
	}

	public static void Tap(float x, float y) {
		Touch(x, y, TouchPhase.Began);
		Touch(x, y, TouchPhase.Ended);
	}

	public static void Tap(string name, int n = 0) {
		Vector3 p = Where(name, n);
		Tap(p.x, p.y);
	}

	public static void Drag(string name, float x, float y, int n = 0) {
		Vector3 p = Where(name, n);
		Touch(p.x, p.y, TouchPhase.Began);
		// Moves in equal steps from the object's point to (x, y). From (100, 100) to (200, 100)
		// the moves land at x 120, 140, 160, 180 and 200, so the last move is already on the
		// target.
		for (int i = 1; i <= MoveSteps; i++)
			Touch(p.x + (x - p.x) * i / MoveSteps, p.y + (y - p.y) * i / MoveSteps, TouchPhase.Moved);
		Touch(x, y, TouchPhase.Ended);
	}

	public static void Type(string name, string text) {
		// Throws when the object has no tk2dUITextInput, and Run reports it as an error line.
		Get(name, 0).GetComponent<tk2dUITextInput>().Text = text;
		Host.Frame();
	}

	// Pressed for a frame, released in the next.
	public static void Back() {
		Input.SetKey(KeyCode.Escape);
		Host.Frame();
		Host.Frame();
	}

	public static void Wait(float seconds) {
		Host.Run(seconds);
	}

	public static void Scene(string name) {
		Application.LoadLevel(name);
		Host.Frame();
	}

	// The Nth active object of that name, or null.
	public static GameObject Find(string name, int n = 0) {
		foreach (GameObject go in Host.SceneObjects) {
			// n counts down only on active objects with a matching name, so n = 1 returns the
			// second one. A negative n matches nothing.
			if (go.activeInHierarchy && go.name == name && n-- == 0)
				return go;
		}
		return null;
	}

	public static string Show() {
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Host.SceneObjects) {
			if (!go.activeInHierarchy)
				continue;
			Vector3 p = go.transform.position;
			sb.Append(go.name).Append(" (").Append(Num(p.x)).Append(", ").Append(Num(p.y)).Append(")");
			tk2dBaseSprite s = go.GetComponent<tk2dBaseSprite>();
			// A texture name is shown in place of the sprite name when the sprite has both.
			if (s != null && s.texture != null)
				sb.Append(" texture ").Append(s.texture.name);
			else if (s != null && s.spriteName != "")
				sb.Append(" sprite ").Append(s.spriteName);
			tk2dSpineSkeleton a = go.GetComponent<tk2dSpineSkeleton>();
			if (a != null)
				sb.Append(" animation ").Append(a.animationName);
			tk2dTextMesh t = go.GetComponent<tk2dTextMesh>();
			if (t != null)
				sb.Append(" \"").Append(t.text).Append("\"");
			sb.AppendLine();
		}
		return sb.ToString();
	}

	// Plays one command line.
	public static void Run(string commandLine) {
		string[] w = commandLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		try {
			float x;
			switch (w[0]) {
			case "tap":
				// Three words with a number second are a screen point, so "tap 300 400" taps a
				// point, while "tap Box1 2" taps the third active Box1.
				if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
					Tap(x, Float(w[2]));
				else
					Tap(w[1], w.Length > 2 ? int.Parse(w[2]) : 0);
				return;
			// X and Y are always the last two words. The index is read from the third word only
			// when five words are given, as in "drag Numero3 1 500 300".
			case "drag": Drag(w[1], Float(w[w.Length - 2]), Float(w[w.Length - 1]), w.Length > 4 ? int.Parse(w[2]) : 0); return;
			// The remaining words are joined with single spaces, so runs of spaces collapse. With
			// no text after the name, an empty string is typed.
			case "type": Type(w[1], string.Join(" ", w, 2, w.Length - 2)); return;
			case "back": Back(); return;
			case "wait": Wait(Float(w[1])); return;
			case "scene": Scene(w[1]); return;
			case "show": Host.Frame(); Console.Write(Show()); return;
			}
			Console.WriteLine("Commands: tap X Y | tap NAME [N] | drag NAME [N] X Y | type NAME TEXT | back | wait SECONDS | scene NAME | show");
		} catch (Exception e) {
			// Missing words, bad numbers and missing objects all end here as one line naming the
			// command.
			Console.WriteLine(w[0] + ": " + e.Message);
		}
	}

	static void Touch(float x, float y, TouchPhase phase) {
		Input.SetTouch(new Vector2(x, y), phase);
		Host.Frame();
	}

	static GameObject Get(string name, int n) {
		GameObject go = Find(name, n);
		if (go == null)
			throw new ArgumentException("no active object " + name + (n > 0 ? " " + n : ""));
		return go;
	}

	// The centre of its collider, else its position.
	static Vector3 Where(string name, int n) {
		GameObject go = Get(name, n);
		BoxCollider box = go.GetComponent<BoxCollider>();
		return box != null ? go.transform.position + box.center : go.transform.position;
	}

	static float Float(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static string Num(float f) {
		// Keeps at most one decimal, so 12.34 prints as 12.3 and 5.0 as 5.
		return f.ToString("0.#", CultureInfo.InvariantCulture);
	}
}
