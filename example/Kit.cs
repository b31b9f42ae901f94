using UnityEngine;

// Builds the scenes' objects: plain objects, blank placeholder sprites, text meshes, buttons, templates.
public static class Kit {
	// The avatar's layers, back to front.
	public static readonly string[] Layers = { "Cuerpo", "Cara", "Pelo", "Ropa", "Accesorio1", "Accesorio2", "Accesorio3" };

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

	// A button sending message to target (to itself when target is null).
	public static tk2dButton Button(string name, Transform parent, float x, float y, GameObject target, string message, float w = 64, float h = 64) {
		tk2dButton b = Sprite(name, parent, x, y, w, h, null, true).gameObject.AddComponent<tk2dButton>();
		b.targetObject = target ?? b.gameObject;
		b.messageName = message ?? "";
		return b;
	}

	public static T Prefab<T>(T c) where T : Component {
		Host.MakePrefab(c.gameObject);
		return c;
	}

	// A paint tool button of the toolbox: a colour or tip its message selects.
	public static PaintToolDetail Tool(string name, Transform parent, float x, float y, GameObject toolbox, string message) {
		PaintToolDetail tool = Button(name, parent, x, y, null, message, 48, 48).gameObject.AddComponent<PaintToolDetail>();
		tool.toolbox = toolbox;
		tool.sprite = tool.GetComponent<tk2dSprite>();
		return tool;
	}

	public static T Hidden<T>(T c) where T : Component {
		c.gameObject.SetActive(false);
		return c;
	}

	public static AudioClip Clip(string name) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	public static tk2dSpriteAnimator Animator(string name, string clip, int frames, float fps) {
		tk2dSpriteAnimator a = Sprite(name, null, 0, 0).gameObject.AddComponent<tk2dSpriteAnimator>();
		a.DefaultClip = new tk2dSpriteAnimationClip();
		a.DefaultClip.name = clip;
		a.DefaultClip.frames = new tk2dSpriteAnimationFrame[frames];
		a.DefaultClip.fps = fps;
		a.playAutomatically = true;
		return a;
	}

	public static tk2dSpineSkeleton Spine(string name, string animationName, float x, float y, float z) {
		tk2dSpineSkeleton s = Obj(name, null, x, y, z).AddComponent<tk2dSpineSkeleton>();
		s.animationName = animationName;
		return s;
	}

	// A scroll of perRow x perColumn items a page: a 2x2 sprite the scroll scales to the page, its collider taking drags
	// over the page; background, touch area and the masks above and below.
	public static ScrollMenu Scroll(string name, Transform parent, float x, float y, Camera cam, float w, float h, int perRow, int perColumn, int itemW, int itemH, string background, string touch, float touchZ, float maskZ, float mask2Y) {
		tk2dSprite s = Sprite(name, parent, x, y, 2, 2);
		s.gameObject.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
		ScrollMenu m = s.gameObject.AddComponent<ScrollMenu>();
		m.viewCamera = cam;
		m.PageWidth = w;
		m.PageHeight = h;
		m.ItemsByRow = perRow;
		m.ItemsByColumn = perColumn;
		m.ItemWith = itemW;
		m.ItemHeight = itemH;
		m.Background = Sprite(background, null, 512, 384, 1, 1);
		m.TouchCollider = Obj(touch, parent, 0, 0, touchZ).AddComponent<BoxCollider>();
		m.Mask1 = Obj("Mask1", parent, x, 700, maskZ).AddComponent<tk2dUIMask>();
		m.Mask2 = Obj("Mask2", parent, x, mask2Y, maskZ).AddComponent<tk2dUIMask>();
		return m;
	}

	// The scene's tk2d camera (screen points map 1:1 to world x,y).
	public static Camera Camera() {
		GameObject go = Obj("Camera", null, 512, 384, -10);
		go.AddComponent<tk2dCamera>();
		return go.AddComponent<Camera>();
	}
}
