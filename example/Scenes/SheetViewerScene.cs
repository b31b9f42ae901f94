using UnityEngine;

// SheetViewer_scene (ViewerController SHEETVIEWER): the header with its ribbon, the background, the sheet
// item templates (slide, container, text, puzzle), the drawing panels, the success panel and the feedback
// characters, on top of the parts the operation viewer shares (see Viewer).
public static class SheetViewerScene {
	static readonly int[] FontSizes = { 20, 21, 24, 26, 30 };

	public static void Build() {
		ViewerController v = Viewer("SHEETVIEWER");
		GameObject go = v.gameObject;
		v.Fondo = Kit.Sprite("Fondo", null, 512, 384, 1024, 768);
		v.Fondo.transform.position = new Vector3(512, 384, 20);
		v.SheetHeader = Kit.Sprite("Cabecera", null, 512, 683, 1024, 170, "fi_cab_infantil");
		v.objHeader = v.SheetHeader.gameObject;
		v.SheetTitle = Kit.Text("SheetTitle", v.SheetHeader.transform, 0, 40);
		v.SheetDescription = Kit.Text("SheetDescription", v.SheetHeader.transform, 0, -20);
		v.objRibbon = Kit.Button("Pestana", null, 900, 623, go, "moveHeader", 120, 60).gameObject;

		v.SlideItem = Template("SlideItem", v);
		v.ContainerItem = Template("ContainerItem", v);
		v.PuzzleItem = Template("PuzzleItem", v);
		v.TextItem = Kit.Prefab(Kit.Text("TextItem", null, 0, 0).transform);

		v.leftPanel = Kit.Hidden(Kit.Sprite("PanelIzquierdo", null, 40, 330, 80, 560));
		v.rightPanel = Kit.Hidden(Kit.Sprite("PanelDerecho", null, 984, 330, 80, 560));
		Kit.Button("BtnTerminar", v.rightPanel.transform, 0, -200, go, "DrawEnd", 64, 64);

		tk2dSprite panel = Kit.Sprite("SuccessPanel", null, 512, 384, 500, 350);
		panel.gameObject.AddComponent<AudioSource>();
		SuccessAudio sounds = panel.gameObject.AddComponent<SuccessAudio>();
		sounds.snd1star = Kit.Clip("estrella1");
		sounds.snd2star = Kit.Clip("estrella2");
		sounds.snd3star = Kit.Clip("estrella3");
		Kit.Text("Message", panel.transform, 0, -100);
		for (int i = 1; i <= 3; i++) {
			GameObject star = Kit.Obj("Star" + i + "Anim", panel.transform, 120 * i - 240, 40);
			star.AddComponent<tk2dAnimatedSprite>().PlaceholderSize = new Vector2(100, 100);
			star.SetActive(false);
		}
		v.SuccessItem = Kit.Hidden(panel).transform;

		v.VirutilloMal1 = Character("VirutilloMal1");
		v.VirutilloMal2 = Character("VirutilloMal2");
		v.VirutilloMal3 = Character("VirutilloMal3");
		v.VirutilloBien1 = Character("VirutilloBien1");
		v.VirutilloBien2 = Character("VirutilloBien2");
		v.VirutilloBien3 = Character("VirutilloBien3");
		v.VirutilloBien4 = Character("VirutilloBien4");
		v.VirutilloBien5 = Character("VirutilloBien5");
	}

	// What both viewers read: sounds, fonts, back button, explosion and check animations, the number box
	// template and the floating number, the operator and line, the MathBar (hidden) with fondo0..fondo9 and
	// its ten digits, and the painter (canvas Lienzo) with its toolbox, pencil and eraser.
	internal static ViewerController Viewer(string type) {
		Kit.Camera();
		GameObject go = Kit.Obj("Viewer");
		go.AddComponent<AudioSource>();
		ViewerController v = go.AddComponent<ViewerController>();
		v.ViewerType = type;
		v.ErrorSound = Kit.Clip("error");
		v.SuccessSound = Kit.Clip("acierto");
		tk2dFont[] f = new tk2dFont[FontSizes.Length];
		for (int i = 0; i < f.Length; i++)
			f[i] = Kit.Obj("Font" + FontSizes[i]).AddComponent<tk2dFont>();
		v.f20 = f[0]; v.f21 = f[1]; v.f24 = f[2]; v.f26 = f[3]; v.f30 = f[4];
		Kit.Button("BtnBack", null, 32, 736, go, "gotoBack");
		v.animExplosion = Kit.Hidden(Kit.Animator("AnimExplosion", "explosion", 8, 20));
		v.animCheck = Kit.Hidden(Kit.Animator("AnimCheck", "check", 11, 20));
		v.FloatingNumber = Kit.Hidden(Kit.Sprite("FloatingNumber", null, 0, 0, 84, 106)).transform;
		v.Operator = Kit.Sprite("Operator", null, -100, -100, 60, 60).transform;
		v.OpLine = Kit.Sprite("OpLine", null, -100, -100, 42, 20).transform;

		tk2dSprite box = Kit.Sprite("NumberBox", null, 0, 0, 84, 106, null, true);
		Item(box, v);
		Kit.Hidden(Kit.Sprite("Number", box.transform, 0, 0, 60, 80));
		v.NumberBox = Kit.Prefab(box.transform);

		v.MathBar = Kit.Sprite("MathBar", null, 512, 60, 1000, 110).transform;
		for (int i = 0; i < 10; i++) {
			Kit.Hidden(Kit.Sprite("fondo" + i, v.MathBar, 90 * i - 405, 0, 84, 106));
			SheetItem digit = Item(Kit.Sprite("Numero" + i, v.MathBar, 90 * i - 405, 0, 70, 90, "fo_1_num_" + i, true), v);
			digit.SheetItemType = "NUMBERSLIDE";
			digit.NumberSlideValue = i;
		}
		Kit.Hidden(v.MathBar);

		// The painter starts off and the pencil is the starting tool: the sheet turns them on.
		PaintToolController painter = Kit.Hidden(Kit.Obj("Painter").AddComponent<PaintToolController>());
		// The canvas is a clear layer over the sheet items (z 1), under the MathBar.
		GameObject canvas = Kit.Obj("Lienzo", null, 512, 330, 0.5f);
		canvas.transform.localScale = new Vector3(800, 500, 1);
		canvas.AddComponent<BoxCollider>();
		canvas.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(200, 125);
		painter.Lienzo = canvas.transform;
		v.Painter = painter.transform;
		GameObject tools = Kit.Obj("PaintToolBox");
		ControllerPaintMenu menu = tools.AddComponent<ControllerPaintMenu>();
		menu.painter = painter;
		menu.viewer = v;
		v.PaintToolBox = tools;
		Kit.Tool("ColorRojo", tools.transform, 40, 620, tools, "selectPencilColor").sprite.color = Color.red;
		Kit.Tool("ColorAzul", tools.transform, 40, 560, tools, "selectPencilColor").sprite.color = Color.blue;
		Kit.Button("BtnLapiz", tools.transform, 40, 440, go, "SelectPencil", 56, 56);
		Kit.Button("BtnGoma", tools.transform, 40, 370, go, "SelectEraser", 56, 56);
		v.Pencil = Kit.Sprite("Pencil", tools.transform, 80, 440, 20, 20).transform;
		v.Eraser = Kit.Hidden(Kit.Sprite("Eraser", tools.transform, 80, 370, 20, 20)).transform;
		v.go_ActiveTool = Kit.Sprite("ActiveTool", tools.transform, 40, 300, 56, 56).gameObject;
		return v;
	}

	// A sheet item template: its image sprite and label.
	static Transform Template(string name, ViewerController v) {
		tk2dSprite s = Kit.Sprite(name, null, 0, 0);
		Item(s, v).Label = Kit.Text("Label", s.transform, 0, 0);
		return Kit.Prefab(s.transform);
	}

	static SheetItem Item(tk2dSprite s, ViewerController v) {
		SheetItem item = s.gameObject.AddComponent<SheetItem>();
		item.SheetController = v.gameObject;
		item.ImageSprite = s;
		item.animCheckOK = v.animCheck;
		item.f20 = v.f20; item.f21 = v.f21; item.f24 = v.f24; item.f26 = v.f26; item.f30 = v.f30;
		return item;
	}

	static tk2dSpineSkeleton Character(string name) {
		return Kit.Hidden(Kit.Spine(name, "animation", 150, 150, -9));
	}
}
