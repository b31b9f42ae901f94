/*
 * Builds the main menu: buttons that send their go-to messages to mainMenuController, the avatar
 * sprite and its layered overlay, two hidden animators, and four Spine templates handed to the
 * controller.
 */
using UnityEngine;

// MainMenu_scene: mainMenuController with its menu buttons, the avatar's layers, the underline and brush
// animations that lead to the shop and the paint screen, and the ambient animations (templates).
public static class MainMenuScene {
	public static void Build() {
		GameObject menu = Kit.Obj("MainMenu");
		mainMenuController c = menu.AddComponent<mainMenuController>();

		Kit.Button("BtnCuadernos", null, 300, 500, menu, "gotoMyWorkbooks", 300, 200);
		Kit.Button("BtnTienda", null, 724, 500, menu, "gotoShop", 300, 200);
		Kit.Button("BtnPintar", null, 300, 240, menu, "gotoPaint", 300, 200);
		c.spen = Kit.Button("BtnSpen", null, 724, 240, menu, "gotoPaintSpen", 300, 200).GetComponent<tk2dSprite>();
		Kit.Button("BtnCreditos", null, 960, 50, menu, "gotoCredits", 100, 60);
		Kit.Button("BtnPerfil", null, 90, 660, menu, "gotoAvatar", 140, 180);

		c.Avatar = Kit.Sprite("Avatar", null, 90, 660, 140, 180, "avatar_defecto");
		c.cellophane_Avatar = Kit.Obj("cellophane_Avatar", null, 90, 660, -1).transform;
		// Each layer sits 0.1 nearer the camera than the one before, so Accesorio3, at z -0.6, is
		// drawn in front.
		for (int i = 0; i < Kit.Layers.Length; i++)
			Kit.Sprite(Kit.Layers[i], c.cellophane_Avatar, 0, 0, 300, 400).transform.localPosition = new Vector3(0, 0, -0.1f * i);

		// The animators are built at the origin with no parent, so they are moved into place only
		// after being hidden.
		c.animSubrayado = Kit.Hidden(Kit.Animator("AnimSubrayado", "subrayado", 10, 20));
		c.animSubrayado.transform.position = new Vector3(724, 420, -1);
		c.animPincel = Kit.Hidden(Kit.Animator("AnimPincel", "pincel", 10, 20));
		c.animPincel.transform.position = new Vector3(300, 160, -1);

		c.trenAnim = Ambient("Tren", 512, 60);
		c.barcoAnim = Ambient("Barco", 512, 700);
		c.pezAnim = Ambient("Pez", 200, 380);
		c.submarinoAnim = Ambient("Submarino", 824, 380);
	}

	/// <summary>
	/// Spine template at z 1, behind the menu's sprites, which sit at z 0.
	/// </summary>
	static tk2dSpineSkeleton Ambient(string name, float x, float y) {
		return Kit.Prefab(Kit.Spine(name, "animation", x, y, 1));
	}
}
