using UnityEngine;

// SheetsWorkbook_scene: ThumbnailController with the workbook's title, the sheet thumbnail and prize
// templates, the shared explosion, the prize message (its text is Mensaje) and the back button.
public static class SheetsWorkbookScene {
	public static void Build() {
		Kit.Camera();
		GameObject sheets = Kit.Obj("SheetsWorkbook");
		ThumbnailController c = sheets.AddComponent<ThumbnailController>();
		Kit.Button("BtnBack", null, 32, 736, sheets, "gotoBack");
		c.WorkbookTitle = Kit.Text("WorkbookTitle", null, 512, 700);
		c.animExplosion = Kit.Hidden(Kit.Animator("AnimExplosion", "explosion", 8, 20));
		// Slides in to y 660 when a prize is unlocked.
		GameObject message = Kit.Sprite("PrizeMessage", null, 512, 880, 600, 100).gameObject;
		Kit.Text("Mensaje", message.transform, 0, 0);
		message.SetActive(false);

		tk2dButton thumb = Kit.Button("Thumbnail", null, 0, 0, null, "gotoSheets", 180, 170);
		Thumbnail th = thumb.gameObject.AddComponent<Thumbnail>();
		th.ThumbnailCover = Kit.Sprite("ThumbnailCover", thumb.transform, 0, 15, 160, 120);
		th.star1 = Kit.Sprite("Star1", thumb.transform, -40, -65, 30, 30, "ge_estrella_fichas");
		th.star2 = Kit.Sprite("Star2", thumb.transform, 0, -65, 30, 30, "ge_estrella_fichas");
		th.star3 = Kit.Sprite("Star3", thumb.transform, 40, -65, 30, 30, "ge_estrella_fichas");
		c.Thumbnail = Kit.Prefab(thumb.transform);

		tk2dButton prize = Kit.Button("Prize", null, 0, 0, null, "gotoPrize", 120, 120);
		prize.gameObject.AddComponent<AudioSource>();
		ItemPrize p = prize.gameObject.AddComponent<ItemPrize>();
		p.PrizeCover = Kit.Sprite("PrizeCover", prize.transform, 0, 0, 110, 110);
		p.LockSprite = Kit.Sprite("Lock", prize.transform, 40, -40, 40, 40, "ge_candado");
		p.tintineo = Kit.Clip("tintineo");
		p.animExplosion = c.animExplosion;
		p.Message = message;
		c.Prize = Kit.Prefab(prize.transform);
	}
}
