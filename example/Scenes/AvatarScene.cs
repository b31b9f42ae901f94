using UnityEngine;

// Avatar_scene (profile): AvatarController with the avatar's layers (VisorPerfil), the profile data that
// slides in (name, age +/-, star progress), the tab menu that slides in (Menu/Fondo/Op*), the parts panel
// with its scroll, the avatar part template, and AvatarTouchControl closing the panel on a tap outside.
public static class AvatarScene {
	static readonly string[] Tabs = { "Piel", "Cara", "Pelo", "Ropa", "Accesorios" };

	public static void Build() {
		Camera cam = Kit.Camera();
		GameObject go = Kit.Obj("Perfil");
		AvatarController c = go.AddComponent<AvatarController>();
		c.AVController = go;
		Kit.Button("BtnVolver", null, 60, 710, go, "gotoBack", 80, 80);
		Kit.Button("BtnUsuarios", null, 230, 130, go, "gotoAvatarSelection", 200, 70);

		c.VisorPerfil = Kit.Obj("VisorPerfil", null, 230, 420, 0).transform;
		for (int i = 0; i < Kit.Layers.Length; i++)
			Kit.Obj(Kit.Layers[i], c.VisorPerfil, 0, 0, -0.1f * i).AddComponent<tk2dSprite>();

		// Profile data: starts below the screen, AvatarMovePanel slides it up.
		c.DatosPerfil = Kit.Obj("DatosPerfil", null, 712, -390, 0).transform;
		c.DatosPerfil.gameObject.AddComponent<AvatarMovePanel>();
		c.BoxName = Kit.Sprite("BoxName", c.DatosPerfil, 0, 180, 400, 60, "pe_caja_nombre", true).gameObject.AddComponent<tk2dUITextInput>();
		c.BoxName2 = Kit.Text("BoxName2", c.BoxName.transform, 0, 0);
		c.BoxName.inputLabel = c.BoxName2;
		c.BoxName1 = Kit.Text("BoxName1", c.DatosPerfil, 0, 180);
		c.BoxAge = Kit.Obj("BoxAge", c.DatosPerfil, 0, 60).transform;
		Kit.Text("Age", c.BoxAge, 0, 0);
		Kit.Button("BtnMenos", c.BoxAge, -100, 0, go, "btnMinus");
		Kit.Button("BtnMas", c.BoxAge, 100, 0, go, "btnPlus");
		c.ProgressBar = Kit.Sprite("ProgressBar", c.DatosPerfil, 0, -80, 400, 40, "pe_barra_estrellas").transform;
		c.ProgressBar.gameObject.AddComponent<tk2dUIProgressBar>();

		// Tabs: start below the screen, AvatarMoveMenu slides them up.
		c.Menu = Kit.Obj("Menu", null, 712, -100, -6).transform;
		c.Menu.gameObject.AddComponent<AvatarMoveMenu>();
		tk2dSprite fondo = Kit.Sprite("Fondo", c.Menu, 0, 0, 600, 100, "pe_menu_fondo", true);
		GameObject[] ops = new GameObject[Tabs.Length];
		for (int i = 0; i < Tabs.Length; i++) {
			ops[i] = Kit.Button("Op" + Tabs[i], fondo.transform, -232 + 116 * i, 0, go, "btnMenu" + Tabs[i], 100, 80).gameObject;
			ops[i].GetComponent<tk2dSprite>().SetSprite("pe_menu_opcion1");
		}

		// Parts panel: closed below the screen; the scroll stays where the open panel shows it.
		c.objPanel = Kit.Sprite("PanelComponentes", null, 712, -390, 580, 540, "pe_panel", true).gameObject;
		c.objPanel.transform.position = new Vector3(712, -390, -5);
		Kit.Button("BtnCerrar", c.objPanel.transform, 268, 240, go, "btnFondo", 40, 40).transform.localPosition = new Vector3(268, 240, 1);

		c.Scroll = Kit.Scroll("Scroll", null, 712, 390, cam, 560, 480, 3, 3, 150, 140, "FondoScroll", "ScrollTouch", 0, -2, 80);
		c.Scroll.transform.position = new Vector3(712, 390, -1);
		c.Scroll.GetComponent<tk2dSprite>().PlaceholderSize = new Vector2(560, 480);
		c.Scroll.scrollAxes = ScrollMenu.Axes.XAxis;

		// Avatar part template: a button that adds its part to the avatar.
		tk2dButton item = Kit.Button("AvatarComponent", null, 0, 0, null, "addToAvatar", 150, 140);
		item.gameObject.AddComponent<ScrollItem>();
		AvatarComponent ac = item.gameObject.AddComponent<AvatarComponent>();
		ac.AvComponentBox = item.GetComponent<tk2dSprite>();
		ac.AvComponent = Kit.Sprite("Componente", item.transform, 0, 0, 100, 100);
		c.AvatarComponent = Kit.Prefab(item.transform);

		AvatarTouchControl touch = go.AddComponent<AvatarTouchControl>();
		touch.Controller = go;
		touch.FondoMenu = fondo.gameObject;
		touch.FondoOp1 = touch.BtnOp1 = ops[0];
		touch.FondoOp2 = touch.BtnOp2 = ops[1];
		touch.FondoOp3 = touch.BtnOp3 = ops[2];
		touch.FondoOp4 = touch.BtnOp4 = ops[3];
		touch.FondoOp5 = touch.BtnOp5 = ops[4];
		touch.Panel = c.objPanel;
	}
}
