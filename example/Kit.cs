using UnityEngine;

// Builds the scenes' objects: plain objects, blank placeholder sprites, text meshes, buttons, templates.
public static class Kit {
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static tk2dSprite Sprite(string name, Transform parent, float x, float y, float w = 64, float h = 64, string sprite = null, bool collider = false) {
		tk2dSprite s = Obj(name, parent, x, y).AddComponent<tk2dSprite>();
		s.PlaceholderSize = new Vector2(w, h);
		if (sprite != null)
			s.SetSprite(sprite);
		if (collider)
			s.gameObject.AddComponent<BoxCollider>();
		return s;
	}

	public static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text = "") {
		tk2dTextMesh t = Obj(name, parent, x, y).AddComponent<tk2dTextMesh>();
		t.text = text;
		return t;
	}

	public static tk2dButton Button(string name, Transform parent, float x, float y, GameObject target, string message, float w = 64, float h = 64) {
		tk2dButton b = Sprite(name, parent, x, y, w, h, null, true).gameObject.AddComponent<tk2dButton>();
		b.targetObject = target;
		b.messageName = message ?? "";
		return b;
	}

	public static T Prefab<T>(T c) where T : Component {
		Host.MakePrefab(c.gameObject);
		return c;
	}

	public static tk2dSpriteAnimator Animator(string name, Transform parent, string clip, int frames, float fps) {
		tk2dSpriteAnimator a = Sprite(name, parent, 0, 0).gameObject.AddComponent<tk2dSpriteAnimator>();
		a.DefaultClip = new tk2dSpriteAnimationClip();
		a.DefaultClip.name = clip;
		a.DefaultClip.frames = new tk2dSpriteAnimationFrame[frames];
		a.DefaultClip.fps = fps;
		a.playAutomatically = true;
		return a;
	}

	public static tk2dSpineSkeleton Spine(string name, Transform parent, string animationName) {
		tk2dSpineSkeleton s = Obj(name, parent).AddComponent<tk2dSpineSkeleton>();
		s.animationName = animationName;
		return s;
	}

	// The scene's tk2d camera (screen points map 1:1 to world x,y).
	public static Camera Camera() {
		GameObject go = Obj("Camera", null, 512, 384, -10);
		go.AddComponent<tk2dCamera>();
		return go.AddComponent<Camera>();
	}
}
