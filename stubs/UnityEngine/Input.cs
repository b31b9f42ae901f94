// Stand-in for the Unity engine (UnityEngine): Input as a one-finger touch screen with the mouse mirroring
// the touch (as on Android), keys, and the GUI Event that OnGUI reads. The host injects input per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27 }

	public struct Touch {
		public int fingerId { get { return 0; } }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input {
		static bool touching;
		static Touch touch;
		static Vector2 lastPosition;
		static List<KeyCode> keys = new List<KeyCode>(), lastKeys = new List<KeyCode>();

		public static bool multiTouchEnabled { get { return true; } }
		public static int touchCount { get { return touching ? 1 : 0; } }
		public static Touch GetTouch(int index) {
			if (!touching || index != 0) throw new ArgumentException("Index out of bounds.");
			return touch;
		}
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touching && touch.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && touching && touch.phase == TouchPhase.Ended; }
		public static Vector3 mousePosition { get { return lastPosition; } }

		// Host hooks: a finger (id 0) for the next frame only; a key held for the next frame only (released in the one after).
		public static void SetTouch(Vector2 position, TouchPhase phase) {
			touch = new Touch();
			touch.position = position;
			touch.phase = phase;
			lastPosition = position;
			touching = true;
		}
		public static void SetKey(KeyCode key) { keys.Add(key); }

		internal static void Clear(bool keepLastKeys) {
			touching = false;
			lastKeys = keepLastKeys ? keys : new List<KeyCode>();
			keys = new List<KeyCode>();
		}

		// The GUI events of a frame, each after a layout pass as in Unity: the mouse event the touch mirrors,
		// a key's press or release, then a repaint. GUI y grows downward.
		internal static List<Event> GuiEvents() {
			List<Event> events = new List<Event>();
			if (touching)
				events.Add(GuiEvent(touch.phase == TouchPhase.Began ? EventType.MouseDown
					: touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled ? EventType.MouseUp : EventType.MouseDrag));
			foreach (KeyCode key in keys) if (!lastKeys.Contains(key)) events.Add(GuiEvent(EventType.KeyDown, key));
			foreach (KeyCode key in lastKeys) if (!keys.Contains(key)) events.Add(GuiEvent(EventType.KeyUp, key));
			events.Add(GuiEvent(EventType.Repaint));
			for (int i = events.Count - 1; i >= 0; i--) events.Insert(i, GuiEvent(EventType.Layout));
			return events;
		}

		static Event GuiEvent(EventType type, KeyCode key = 0) {
			Event e = new Event();
			e.mousePosition = new Vector2(lastPosition.x, Screen.height - lastPosition.y);
			e.type = type;
			e.keyCode = key;
			return e;
		}
	}

	public enum EventType {
		MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Ignore = 11,
		mouseDown = 0, mouseUp = 1, mouseDrag = 3
	}

	public class Event {
		public static Event current;
		public EventType type;
		public Vector2 mousePosition;
		public KeyCode keyCode;
	}
}
