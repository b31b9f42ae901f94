/*
 * Plays the shop, pack downloads, the scroll menu, the code screen and paint through Player, Host
 * and Kit. The tests check what is shown, what lands in the data folder, and what DBManager and
 * DownloadsManager record. Titles lists the shop items active in the scene. Fetch starts a pack
 * download directly, without the shop.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop, codes (Credits_scene) with the updates they check, and paint, played as a player would.
public class ShopTests : GameTest {
	static string[] Titles() {
		// Only active objects count, so items hidden by the current tab are left out.
		return All<ShopItem>().Select(i => i.PackName.text).ToArray();
	}

	[Fact]
	public void ShopTabsFilterAPaidPackAnswersUnpaidAndAFreePackDownloadsIntoMyWorkbooks() {
		// The second visit: the first one's pack detail is gone and answers no purchase.
		Player.Start("Shop_scene");
		// Back and then BtnTienda re-enter the shop from the main menu.
		Player.Back();
		Player.Tap("BtnTienda");
		Player.Wait(1.5f);
		// The default tab shows only the free pack.
		Assert.Equal(new[] { "Pack infantil" }, Titles());
		// The chosen tab stands in front of the selector bar, the others behind it.
		Player.Tap("Tab5");
		// In front means a smaller z than the selector bar.
		Assert.True(Player.Find("Tab5").transform.position.z < Player.Find("GroupSelectorBar").transform.position.z);
		Assert.True(Player.Find("Tab1").transform.position.z > Player.Find("GroupSelectorBar").transform.position.z);
		Player.Tap("Tab2");
		// Tab2 adds the paid pack before the free one.
		Assert.Equal(new[] { "Pack lengua", "Pack infantil" }, Titles());

		// Index 0 is Pack lengua, the paid pack.
		Player.Tap("ShopItem(Clone)", 0);
		Player.Wait(1);
		Assert.Equal("COMPRAR POR 2,99 €", Text("BuyText"));
		Player.Tap("BtnBuy");
		Player.Wait(0.1f);
		// The store's refusal only shows in the log, and the pack's workbook C00028 is not
		// installed.
		Assert.Contains("Purchase failed:*pack_lengua_1", log.ToString());
		Assert.False(Directory.Exists(Path.Combine(data, "C00028")));
		Player.Tap("BtnDetailBack");
		Player.Wait(1);

		Player.Tap("ShopItem(Clone)", 1);
		Player.Wait(1);
		Assert.Equal("DESCARGAR", Text("BuyText"));
		Player.Tap("BtnBuy");
		ShopItem free = Host.SceneObjects.Select(go => go.GetComponent<ShopItem>()).First(i => i != null && i.PackName.text == "Pack infantil");
		// The item's progress bar shows while the download runs.
		Assert.True(free.progressBar.gameObject.activeSelf);
		Player.Wait(1);
		Assert.True(File.Exists(Path.Combine(data, "C00027", "C00027.plist")));
		// A recorded version above 0 shows it was read from the installed plist.
		Assert.Contains(DBManager.getInstalledWorkbookVersions(), v => v.Identifier == "C00027" && v.Version > 0);
		// The bar hides again once the download is done.
		Assert.False(free.progressBar.gameObject.activeSelf);
		Assert.NotNull(Player.Find("WorkBookLink"));

		// A second tap on the installed free pack leads to its workbooks instead of downloading
		// again.
		Player.Tap("ShopItem(Clone)", 1);
		Player.Wait(0.5f);
		Assert.Equal(new[] { "C00027" }, All<WorkbookItem>().Select(i => i.IdWorkbook).ToArray());
		Assert.Empty(DownloadsManager.Instance.ActiveDownloads);
		Player.Tap("WorkbookItem(Clone)");
		Player.Wait(0.5f);
		// Tapping the workbook makes it the current one and shows its thumbnails.
		Assert.Equal("C00027", GameState.Instance.CurrentWorkbookCode);
		Assert.NotNull(Player.Find("Thumbnail(Clone)"));
	}

	[Fact]
	public void APackDownloadShowsProgressToItsLastWorkbookAndOnlyAWholeOneIsLeftOutOfTheShop() {
		Player.Start("Empty_scene");
		// A free pack whose second workbook is not on the server, then another free pack.
		Download failed = Fetch("P001", "C00027|C00099|C00026");
		// Step one frame at a time while the download is active. Its progress must never reach 1,
		// since C00099 cannot be fetched.
		while (DownloadsManager.Instance.ActiveDownloads.Contains(failed)) {
			Assert.True(failed.DownloadProgress < 1f);
			Host.Frame();
		}
		// The second pack has only one workbook, which the server has.
		Fetch("P009", "C00026");
		Player.Wait(0.1f);
		// Both downloads, failed and finished, have left the active list.
		Assert.Empty(DownloadsManager.Instance.ActiveDownloads);

		Player.Scene("Shop_scene");
		Player.Wait(1);
		// After one pack failed part-way and one finished, only Pack infantil is listed.
		Assert.Equal(new[] { "Pack infantil" }, Titles());
	}

	static Download Fetch(string packId, string workbooks) {
		CatalogPack pack = new CatalogPack();
		pack.PackId = packId;
		// An empty product id marks the pack as free, so no store purchase is needed. The workbook
		// ids are joined with "|".
		pack.ProductIdentifier = "";
		pack.IdsCuadernos = workbooks;
		Download download = new GameObject().AddComponent<Download>();
		download.pack = pack;
		download.startDownload();
		return download;
	}

	[Fact]
	public void AVerticalScrollSnapsToTheNearestPageAfterAShortOrCanceledDrag() {
		Player.Start("Empty_scene");
		ScrollMenu menu = Kit.Scroll("List", null, 512, 340, Kit.Camera(), 1000, 500, 4, 2, 200, 220, "Back", "Area", 5, 0, 40);
		for (int i = 0; i < 20; i++)
			Kit.Obj("Item", menu.transform).AddComponent<ScrollItem>();
		Host.Frame();
		// Repositioning after one frame lays out the 20 items under the menu.
		menu.RepositionChildren();
		Player.Wait(1);
		// The list rests at y -160. Page 1 at 340 is 500 above it.
		Assert.Equal(-160f, menu.transform.position.y, 2);

		// Page 1 of 3 sits at y 340; a drag shorter than DragDistance, released or canceled, stays on it.
		Stroke(512, 50, 512, 350);
		Player.Wait(1);
		Assert.Equal(340f, menu.transform.position.y, 2);
		// A 30-pixel drag is shorter than DragDistance, so the list snaps back to the same page.
		Stroke(512, 300, 512, 270);
		Player.Wait(1);
		Assert.Equal(340f, menu.transform.position.y, 2);
		Input.SetTouch(new Vector2(512, 300), TouchPhase.Began);
		Host.Frame();
		Input.SetTouch(new Vector2(512, 330), TouchPhase.Moved);
		Host.Frame();
		// Player.Wait runs the frames after the canceled touch, and the list must snap back as it
		// does on release.
		Input.SetTouch(new Vector2(512, 330), TouchPhase.Canceled);
		Player.Wait(1);
		Assert.Equal(340f, menu.transform.position.y, 2);
	}

	[Fact]
	public void ATypedCodeInstallsItsCountrysWorkbooksWhoseNewerServerVersionIsDownloadedAgain() {
		Player.Start("Credits_scene");
		Player.Type("CodeInput", "SAM");
		Player.Tap("BtnSend");
		Player.Wait(0.5f);

		Assert.False(File.Exists(data + "C00026.zip"));
		// The code installs C00026 and records it as purchased.
		Assert.True(File.Exists(Path.Combine(data, "C00026", "C00026.plist")));
		Assert.Contains(DBManager.getPurchasedWorkBooks(), w => w.WorkbokId == "C00026");
		Assert.NotNull(Player.Find("BtnCuadernos"));
		// A valid code leaves the code screen for the main menu.
		Assert.Null(Player.Find("BtnSend"));
		// The streaming assets' C00026 is version 1, the server's 2.
		Player.Wait(0.5f);
		// After the extra half second, the server's copy has replaced the installed one, both in
		// the plist and in the database.
		Assert.Equal(2, Utilities.getWorkBookVersion(Utilities.getWorkbokPlistPath("C00026")));
		Assert.Equal(2, DBManager.getInstalledWorkbookVersions().Single(v => v.Identifier == "C00026").Version);
		// No download is left running.
		Assert.Empty(DownloadsManager.Instance.ActiveDownloads);
	}

	[Fact]
	public void PaintShowsTheChosenBackgroundSelectsColourAndTipAndSavesASnapshot() {
		ZipFile.ExtractToDirectory(Path.Combine(Settings.RepoRoot, "example/StreamingAssets/Fondos.zip"), data);
		Player.Start("Paint_scene");
		Player.Wait(0.2f);

		string chosen = Player.Find("ItemSprite", 1).GetComponent<tk2dSprite>().texture.name;
		Player.Tap("BackgroundItem(Clone)", 1);
		Player.Wait(0.2f);
		// The menu thumbnail's texture name carries "_menu", and the full background's name drops
		// it.
		Assert.Equal(chosen.Replace("_menu", ""), Player.Find("PaintBackground").GetComponent<tk2dSprite>().texture.name);
		Assert.Null(Player.Find("BackgroundItem(Clone)"));

		Player.Tap("WaxBlue");
		Player.Tap("WaxBigTip");
		PaintToolController painter = Player.Find("Painter").GetComponent<PaintToolController>();
		Assert.Equal(Color.blue, painter.brushColor);
		// The big tip sets the brush size to 20.
		Assert.Equal(20, painter.brushSize);

		Player.Tap("BtnSnapshot");
		// The snapshot is saved as exactly one dibujo_*.png in the data folder.
		Assert.Single(Directory.GetFiles(data, "dibujo_*.png"));
	}
}
