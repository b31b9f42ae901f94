// Stand-in for 2D Toolkit's text and UI parts (tk2dTextMesh, tk2dFont, tk2dButton, tk2dUIProgressBar,
// tk2dUITextInput, tk2dUIMask, tk2dCamera): state as the game sets it, and buttons that detect taps.
using UnityEngine;

public class tk2dFontData {
}

public class tk2dFont : MonoBehaviour {
	public tk2dFontData data = new tk2dFontData();
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public tk2dFontData font;
	public TextAnchor anchor = TextAnchor.UpperLeft;
	public int wordWrapWidth;
	public Color color = Color.white;

	// Nothing is drawn here, so there is no mesh to rebuild.
	public void Commit() {
	}

	public void ForceBuild() {
	}
}

public class tk2dUITextInput : MonoBehaviour {
	public tk2dTextMesh inputLabel;
	string value = "";

	// Shown in inputLabel, else in the text mesh on this object or a child.
	public string Text {
		get { return value; }
		set {
			this.value = value;
			tk2dTextMesh label = inputLabel ? inputLabel : GetComponentInChildren<tk2dTextMesh>();
			if (label) {
				label.text = value;
				label.Commit();
			}
		}
	}
}

public class tk2dUIProgressBar : MonoBehaviour {
	float value;

	public float Value {
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}

public class tk2dUIMask : MonoBehaviour {
	public Vector2 size = new Vector2(1, 1);

	public void Build() {
	}
}

public class tk2dCamera : MonoBehaviour {
	static tk2dCamera inst;
	public float nativeResolutionWidth = 1024;
	public float nativeResolutionHeight = 768;

	// The scene's tk2d camera.
	public static tk2dCamera Instance {
		get { return inst; }
	}

	void Awake() {
		inst = this;
	}
}

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonPressedEvent;

	public Camera viewCamera;
	public string buttonDownSprite = "";
	public string buttonUpSprite = "";
	public string buttonPressedSprite = "";
	public GameObject targetObject;
	public string messageName = "";
	bool down;

	// A tap is a touch that begins and ends over this button's collider.
	void Update() {
		if (Input.touchCount == 0)
			return;
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began)
			down = Over(touch.position);
		else if (touch.phase == TouchPhase.Ended) {
			bool tapped = down && Over(touch.position);
			down = false;
			if (tapped)
				Pressed();
		}
	}

	bool Over(Vector2 point) {
		Collider box = GetComponent<Collider>();
		Camera cam = viewCamera ? viewCamera : Camera.main;
		RaycastHit hit;
		return box && box.Raycast(cam.ScreenPointToRay(point), out hit, 1.0e8f);
	}

	void Pressed() {
		if (ButtonPressedEvent != null)
			ButtonPressedEvent(this);
		if (targetObject && !string.IsNullOrEmpty(messageName))
			targetObject.SendMessage(messageName);
	}
}
