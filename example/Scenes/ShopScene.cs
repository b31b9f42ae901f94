/*
 * Builds the shop. It sets up a pack item template and separator and selector templates, five
 * tabs, the group selector bar, and a catalogue progress bar. It adds a 4 by 3 scroll and a pack
 * detail sheet parked at (3512, 1350), off screen. Every template and bar is handed to
 * ShopController, and the detail sheet points back to it.
 */
using UnityEngine;

// Shop_scene: the pack catalogue (ShopController) with five tabs, the pack scroll, the pack detail sheet
// and the shop item, group separator and group selector templates.
public static class ShopScene {
	public static void Build() {
		Camera cam = Kit.Camera();

		ShopController shop = Kit.Obj("Shop").AddComponent<ShopController>();
		shop.viewCamera = cam;

		// Templates
		tk2dButton item = Kit.Button("ShopItem", null, 0, 0, null, null, 200, 150);
		item.gameObject.AddComponent<ScrollItem>();
		ShopItem si = item.gameObject.AddComponent<ShopItem>();
		Transform it = item.transform;
		si.PackCover = Kit.Sprite("PackCover", it, 0, 10, 200, 150);
		si.PackName = Kit.Text("PackName", it, 0, -85);
		// Hidden link icon, 48 by 48, on the cover's lower right.
		si.WorkBookLink = Kit.Hidden(Kit.Sprite("WorkBookLink", it, 70, -50, 48, 48));
		si.ProgressMask = Kit.Sprite("ProgressMask", it, 0, 0, 200, 150);
		si.DownloadMask = Kit.Sprite("DownloadMask", it, 0, 0, 64, 64);
		si.progressBar = Bar("ProgressBar", it, 0, -40);
		si.ProgressText = Kit.Text("ProgressText", si.progressBar.transform, 0, -20);
		// Hidden after the text is added under the bar, so each copied item starts with no mask or
		// bar showing.
		Kit.Hidden(si.ProgressMask);
		Kit.Hidden(si.DownloadMask);
		Kit.Hidden(si.progressBar);
		shop.ShopItem = Kit.Prefab(it);
		shop.GroupSeparator = Kit.Prefab(Kit.Sprite("GroupSeparator", null, 0, 0, 300, 30).transform);
		// With no target and no message, a selector messages itself with an empty name.
		shop.GroupSelector = Kit.Prefab(Kit.Button("GroupSelector", null, 0, 0, null, null, 120, 40).transform);

		// Tabs and bars
		shop.Tabs = new tk2dButton[5];
		// Tabs at x 150, 330, 510, 690 and 870. For example, Tab3 sends selectTab3 to the shop.
		for (int i = 0; i < 5; i++) {
			shop.Tabs[i] = Kit.Button("Tab" + (i + 1), null, 150 + 180 * i, 720, shop.gameObject, "selectTab" + (i + 1), 160, 50);
		}
		shop.GroupSelectorBar = Kit.Obj("GroupSelectorBar", null, 512, 660, 0).AddComponent<tk2dSlicedSprite>();
		shop.updateCatalogBar = Bar("CatalogBar", null, 512, 384);
		Kit.Button("BtnBack", null, 32, 736, shop.gameObject, "gotoMainMenu");
		shop.restoreTransactions = Kit.Button("BtnRestore", null, 990, 736, shop.gameObject, "restoreBuyedPacks");

		// Scroll of pack items: four a row, three rows a page
		shop.Scroll = Kit.Scroll("Scroll", null, 512, 330, cam, 1024, 540, 4, 3, 200, 150, "ScrollBackground", "ScrollArea", 10, -2, 20);
		shop.Scroll.NextPagePadding = 60;

		// Pack detail sheet, off screen until a pack is chosen
		PackDetail detail = Kit.Obj("PackDetail", null, 3512, 1350, -3).AddComponent<PackDetail>();
		Transform dt = detail.transform;
		detail.ParentController = shop;
		// The backdrop is not parented to the sheet, so it stays at the screen centre while the
		// sheet is off screen.
		detail.Background = Kit.Hidden(Kit.Sprite("DetailBackground", null, 512, 384, 1, 1));
		detail.textTitle = Kit.Text("DetailTitle", dt, 0, 250);
		detail.textDescription = Kit.Text("DetailDescription", dt, 0, -130);
		detail.image = Kit.Sprite("DetailImage", dt, 0, 60, 300, 225);
		// Both detail buttons have no target and an empty message, so by default they message only
		// themselves.
		detail.btnBuy = Kit.Button("BtnBuy", dt, 200, -250, null, null, 200, 60);
		detail.objtxtBtnBuy = Kit.Text("BuyText", detail.btnBuy.transform, 0, 0);
		detail.btnBack = Kit.Button("BtnDetailBack", dt, -200, -250, null, null, 200, 60);
		shop.detailSheet = detail;
	}

	/// <summary>
	/// A 1 by 10 bar sprite scaled 180 times in x, making a 180 by 10 bar under a HealthBar.
	/// </summary>
	static HealthBar Bar(string name, Transform parent, float x, float y) {
		HealthBar bar = Kit.Obj(name, parent, x, y).AddComponent<HealthBar>();
		bar.bar = Kit.Sprite("Bar", bar.transform, 0, 0, 1, 10);
		bar.bar.scale = new Vector3(180, 1, 1);
		return bar;
	}
}
