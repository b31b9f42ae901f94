/*
 * Builds the free paint screen. It has a hidden background sprite, a painter with its canvas and
 * brush template, and a toolbox whose buttons message ControllerPaintMenu. It also has a
 * backgrounds picker with an item template that sets the background and reaches the menu. The
 * menu's menu and menuBackground fields are the picker's backdrop and the picker itself.
 */
using UnityEngine;

// Paint_scene: the canvas (PaintToolController), the toolbox (ControllerPaintMenu) with colours and tips
// for brush, wax and pencil, the background picker (BackgroundsScroll) and its item template.
public static class PaintScene {
	public static void Build() {
		Camera cam = Kit.Camera();
		GameObject buttons = Kit.Obj("Buttons");
		buttons.AddComponent<ButtonController>();
		Kit.Button("BtnBack", null, 32, 736, buttons, "gotoBack");

		// Stays inactive until a background item assigns it an image.
		tk2dSprite bg = Kit.Sprite("PaintBackground", null, 420, 384, 800, 600);
		Background background = bg.gameObject.AddComponent<Background>();
		background.ImageSprite = bg;
		bg.gameObject.SetActive(false);

		PaintToolController painter = Kit.Obj("Painter").AddComponent<PaintToolController>();
		// A scaled unit object: the default 1 by 1 collider becomes 800 by 600. Its 400 by 300
		// texture gives one texel to each 2 by 2 block of screen.
		GameObject canvas = Kit.Obj("Lienzo", null, 420, 384, -1);
		canvas.transform.localScale = new Vector3(800, 600, 1);
		canvas.AddComponent<BoxCollider>();
		canvas.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(400, 300);
		painter.Lienzo = canvas.transform;
		painter.Brush = Kit.Prefab(Kit.Sprite("Brush", null, 0, 0, 8, 8).transform);

		ControllerPaintMenu menu = Kit.Obj("PaintToolBox").AddComponent<ControllerPaintMenu>();
		menu.painter = painter;
		string[] tools = { "Brush", "Wax", "Pencil" };
		string[] colorMessages = { "selectColor", "selectWaxColor", "selectPencilColor" };
		string[] tipMessages = { "Tip", "TipWax", "TipPen" };
		Color[] colors = { Color.red, Color.blue };
		// One block of tools per row at y 700, 560 and 420. For Wax (t = 1), WaxRed sits at (880,
		// 560), WaxBlue at (880, 510), WaxSmallTip at (960, 560) sending selectSmallTipWax, and
		// WaxBigTip at (960, 510).
		for (int t = 0; t < 3; t++) {
			float y = 700 - 140 * t;
			for (int c = 0; c < 2; c++)
				Kit.Tool(tools[t] + (c == 0 ? "Red" : "Blue"), null, 880, y - 50 * c, menu.gameObject, colorMessages[t]).sprite.color = colors[c];
			Kit.Tool(tools[t] + "SmallTip", null, 960, y, menu.gameObject, "selectSmall" + tipMessages[t]);
			Kit.Tool(tools[t] + "BigTip", null, 960, y - 50, menu.gameObject, "selectBig" + tipMessages[t]);
		}
		Kit.Tool("BtnSnapshot", null, 920, 260, menu.gameObject, "takeSnapShot");
		// Sent to the painter directly rather than through the toolbox.
		Kit.Button("BtnEraser", null, 920, 200, painter.gameObject, "SelectBigEraser", 48, 48);

		// Background picker over the canvas until a background is chosen
		GameObject picker = Kit.Obj("BackgroundsMenu", null, 0, 0, -3);
		BackgroundsScroll backgrounds = picker.AddComponent<BackgroundsScroll>();
		backgrounds.scroll = Kit.Scroll("BackgroundsList", picker.transform, 420, 384, cam, 720, 540, 4, 3, 130, 130, "MenuBackdrop", "BackgroundsArea", 10, 0, 60);
		// hideMenu takes the backdrop away, hideBg the backgrounds (the picker holding the item that asks).
		menu.menu = backgrounds.scroll.Background.gameObject;
		menu.menuBackground = picker;

		// With no target and no message, the item messages itself with an empty message name.
		tk2dButton item = Kit.Button("BackgroundItem", null, 0, 0, null, null, 130, 130);
		item.gameObject.AddComponent<ScrollItem>();
		Background_MenuItem mi = item.gameObject.AddComponent<Background_MenuItem>();
		mi.ItemSprite = Kit.Sprite("ItemSprite", item.transform, 0, 0, 120, 120);
		mi.BackgroundImage = bg;
		mi.CPMenu = menu;
		backgrounds.Background_Menu_Item_Object = Kit.Prefab(item.transform);
	}
}
