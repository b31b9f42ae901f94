/*
 * Builds the workbook list: a controller, a 4 by 2 scroll, the shop access button and a workbook
 * item template. The template's masks, ribbon, completed mark and download bar start hidden, so a
 * fresh copy shows only its cover, title, area and progress.
 */
using UnityEngine;

// MyWorkbooks_scene: myWorkbooksController, the scroll of installed workbooks with its item template
// (cover, title, area, star progress, ribbon, download bar and masks), the shop access and back buttons.
public static class MyWorkbooksScene {
	public static void Build() {
		Camera cam = Kit.Camera();
		GameObject menu = Kit.Obj("MyWorkbooks");
		myWorkbooksController c = menu.AddComponent<myWorkbooksController>();
		Kit.Button("BtnBack", null, 32, 736, menu, "gotoBack");
		// Slides in by (-135, -125) after a second, to (924, 704).
		c.ShopAccess = Kit.Button("BtnTienda", null, 1059, 829, menu, "gotoShop", 120, 120).transform;

		// Four items a row and two rows fill one 1000 by 500 page of 200 by 220 items. The touch
		// area is at z 5 and the masks at z 0, with the lower mask at y 40.
		c.Scroll = Kit.Scroll("WorkbooksList", null, 512, 340, cam, 1000, 500, 4, 2, 200, 220, "ListBackground", "WorkbooksArea", 5, 0, 40);
		// Moves the backdrop behind everything to z 10 at the screen centre.
		c.Scroll.Background.transform.position = new Vector3(512, 384, 10);

		tk2dButton item = Kit.Button("WorkbookItem", null, 0, 0, null, "gotoSheets", 200, 220);
		item.gameObject.AddComponent<ScrollItem>();
		WorkbookItem w = item.gameObject.AddComponent<WorkbookItem>();
		Transform t = item.transform;
		w.WorkbookCover = Kit.Sprite("Cover", t, 0, 15, 150, 200);
		w.WorkbookTitle = Kit.Text("Title", t, 0, -95);
		w.WorkbookArea = Kit.Text("Area", t, 0, -110);
		// A 12 by 200 clipped strip beside the cover that shows the star progress.
		w.clippedProgress = Kit.Obj("Progress", t, 90, 15, -0.1f).AddComponent<tk2dClippedSprite>();
		w.clippedProgress.PlaceholderSize = new Vector2(12, 200);
		w.objProgress = w.clippedProgress.transform;
		w.objRibbon = Kit.Hidden(Kit.Sprite("Ribbon", t, 55, 80, 80, 80, "ge_cinta")).transform;
		w.objCompleted = Kit.Hidden(Kit.Sprite("Completed", t, 90, 15, 12, 200, "ge_completado")).transform;
		w.ProgressMask = Kit.Sprite("ProgressMask", t, 0, 15, 150, 200);
		w.DownloadMask = Kit.Sprite("DownloadMask", t, 0, 15, 150, 200);
		w.progressBar = Kit.Obj("DownloadBar", t, 0, -60, -0.2f).AddComponent<HealthBar>();
		w.progressBar.bar = Kit.Sprite("Bar", w.progressBar.transform, 0, 0, 140, 12);
		w.ProgressText = Kit.Text("ProgressText", w.progressBar.transform, 0, 20);
		// Hidden only after their children are added, so each copy starts with masks and bar off.
		Kit.Hidden(w.ProgressMask);
		Kit.Hidden(w.DownloadMask);
		Kit.Hidden(w.progressBar);
		c.Workbook = Kit.Prefab(t);
	}
}
