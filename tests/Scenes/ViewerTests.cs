/*
 * Drives the sheet and operation viewers through Player, with sheets installed from the C00026 and
 * C00027 workbooks and sometimes rewritten on disk first. Each test installs a workbook, may patch
 * its sheet's plist with Edit, opens the sheet, starts the scene and waits, then acts with drags,
 * taps and strokes. It then checks GameState, the ViewerController's item lists and counters,
 * sprite names, or texels read back from the canvas texture. Edit has to run after Install and
 * before Open, so that the sheet is read with the patched text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The sheet viewers (operations, optional item keys, puzzle rows, strokes on a Dibujo sheet) and
// the painter on a sheet.
public class ViewerTests : GameTest {
	// The texel under a world point of the canvas (800x500 units, 200x125 texels, centred at 512,330).
	static Color32 Texel(Texture2D canvas, float x, float y) {
		// The canvas's left edge is 512 - 400 = 112 and its bottom edge is 330 - 250 = 80, and
		// each texel covers 4 units. So (430, 300) gives column 79 and row 55, which is index 55 *
		// 200 + 79 = 11079. GetPixels32 returns rows from the bottom up, which is why y counts up
		// from the bottom edge.
		return canvas.GetPixels32()[(int)((y - 80) / 4) * canvas.width + (int)((x - 112) / 4)];
	}

	// Rewrites part of an installed sheet's plist.
	void Edit(string sheet, string from, string to) {
		// For the sheet C00026003 this gives data/C00026/C00026003/C00026003.plist, since the
		// first six characters name the workbook folder.
		string path = data + "/" + sheet.Substring(0, 6) + "/" + sheet + "/" + sheet + ".plist";
		// Replace rewrites every occurrence of the text. If the text is not there, the file is
		// left as it was and no error is raised.
		File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));
	}

	static string[] Sprites(List<SheetItem> items) {
		// The names come back in list order, so the tests compare the tens box before the units
		// box.
		return items.Select(i => i.GetComponent<tk2dSprite>().spriteName).ToArray();
	}

	[Fact]
	public void MultiplicationAcceptsItsProductAndRejectsTheFirstOperand() {
		Install("C00026", Streaming);
		Open("C00026003");
		GameState.Instance.CurrentOperationNumber = 4;	// 2 * 3
		Player.Start("OpViewer_scene");
		Player.Wait(0.5f);
		// Index 2 is the third box, the one that follows the two operand boxes.
		Vector3 answer = Player.Find("NumberBox(Clone)", 2).transform.position;

		// The 2 is the first operand and not the product, so after this drop operation 4 must
		// still be missing from the list.
		Player.Drag("Numero2", answer.x, answer.y);
		Player.Wait(0.5f);
		Assert.DoesNotContain(GameState.Instance.Operations, op => op.OperationID == 4);
		Player.Drag("Numero6", answer.x, answer.y);
		Assert.Contains(GameState.Instance.Operations, op => op.OperationID == 4 && op.Completed);
	}

	[Fact]
	public void TimesSignAndTwoDigitAnswerShowTheirSpritesInBothLayouts() {
		Install("C00026", Streaming);
		// Operation 5 becomes 4 x 3, so its answer is 12 and needs a tens box as well as a units
		// box.
		Edit("C00026003", "<string>*</string><key>operandos</key><array><dict><key>valor</key><integer>3</integer>",
			"<string>x</string><key>operandos</key><array><dict><key>valor</key><integer>4</integer>");
		Open("C00026003");
		GameState.Instance.CurrentOperationNumber = 5;	// 4 x 3
		Player.Start("OpViewer_scene");
		Player.Wait(0.5f);
		ViewerController viewer = Player.Find("Viewer").GetComponent<ViewerController>();
		// OpController lays the same operation out on its own.
		OpController layout = Kit.Obj("OpLayout").AddComponent<OpController>();
		layout.NumberBox = viewer.NumberBox;
		layout.Operator = Kit.Sprite("OpSign", null, 0, 0).transform;
		layout.OpLine = Kit.Sprite("OpRule", null, 0, 0).transform;
		// The frame lets the new OpController lay out its operation before its sprites are read.
		Host.Frame();

		Assert.Equal("fo_multipricacion", viewer.Operator.GetComponent<tk2dSprite>().spriteName);
		Assert.Equal("fo_multipricacion", layout.Operator.GetComponent<tk2dSprite>().spriteName);
		Assert.Equal(new[] { "fo_1_decena", "fo_1_unidad" }, Sprites(viewer.NumberContainers_Array));
		Assert.Equal(new[] { "fo_1_decena", "fo_1_unidad" }, Sprites(layout.NumberContainers_Array));

		// A digit dropped in the tens box marks it with the tens box's own image.
		Vector3 tens = viewer.NumberContainers_Array[0].transform.position;
		Vector3 units = viewer.NumberContainers_Array[1].transform.position;
		Player.Drag("Numero1", tens.x, tens.y);
		// Dropping 1 in the tens box and 2 in the units box spells out 12.
		Player.Drag("Numero2", units.x, units.y);
		Assert.Equal(new[] { "fo_1_decena_ok", "fo_1_unidad_ok" }, Sprites(viewer.NumberContainers_Array));
		Assert.Contains(GameState.Instance.Operations, op => op.OperationID == 5 && op.Completed);
	}

	[Fact]
	public void ArrastreItemsReadOnlyTheirOwnOptionalKeys() {
		Install("C00026", Streaming);
		// A static box labelled with no font before the apple, a labelled apple image that replaces the basket,
		// a text with no z.
		Edit("C00026001", "<key>ElementosArrastre</key><array>", "<key>ElementosArrastre</key><array><dict><key>imagen</key><string>caja.png</string>"
			+ "<key>x</key><integer>850</integer><key>y</key><integer>150</integer><key>z</key><integer>1</integer><key>idContenedor</key><string>2</string><key>estatico</key><true/>"
			+ "<key>etiqueta</key><dict><key>ES</key><string>Caja</string></dict><key>posicionEtiqueta</key><string>CENTRO</string><key>alineacion</key><string>CENTRO</string></dict>");
		Edit("C00026001", "<key>id</key><string>1</string>", "<key>id</key><string>1</string><key>sustitucion</key><string>manzana.png</string>"
			+ "<key>etiqueta</key><dict><key>ES</key><string>Manzana</string></dict><key>posicionEtiqueta</key><string>PIE</string><key>alineacion</key><string>CENTRO</string>");
		Edit("C00026001", "<key>Textos</key><array></array>", "<key>Textos</key><array><dict><key>x</key><integer>512</integer><key>y</key><integer>150</integer>"
			+ "<key>alto</key><integer>40</integer><key>ancho</key><integer>300</integer><key>fuente</key><integer>20</integer><key>texto</key><dict><key>ES</key><string>Hola</string></dict></dict></array>");
		Open("C00026001");
		Player.Start("SheetViewer_scene");
		Player.Wait(1);
		Assert.Equal("Hola", Text("TextItem(Clone)"));

		// The stroke runs from the apple's side of the sheet to the basket and moves the apple
		// there.
		Stroke(200, 350, 600, 350);
		Player.Wait(2.5f);
		SheetItem basket = Player.Find("Viewer").GetComponent<ViewerController>().Sustitution_Array[0];
		Assert.True(basket.gameObject.activeSelf);
		// With the label placed at PIE, it has to sit more than 50 units below the item's centre.
		Assert.True(basket.Label.transform.position.y < basket.transform.position.y - 50);
		Assert.NotNull(Player.Find("SuccessPanel"));
	}

	[Fact]
	public void PuzzleRowsWrapAfterTheirWholePieces() {
		Install("C00027", Server);
		// A 200x100 picture in 80x50 pieces: two whole columns (the 40 wide strip is left out) and two rows.
		Edit("C00027002", "<integer>100</integer><key>altoPiezas</key><integer>100</integer>", "<integer>80</integer><key>altoPiezas</key><integer>50</integer>");
		Open("C00027002");
		Player.Start("SheetViewer_scene");
		Player.Wait(1);
		List<SheetItem> places = Player.Find("Viewer").GetComponent<ViewerController>().Containers_Array;
		Assert.Equal(4, places.Count);
		Assert.Equal(places[0].transform.position.x, places[2].transform.position.x);
		// Place 2 opens the second row, so it keeps place 0's x and sits one piece height, 50
		// units, lower.
		Assert.Equal(places[0].transform.position.y - 50, places[2].transform.position.y);
	}

	[Fact]
	public void DibujoStrokesPaintTheCanvasAndCountOnlyTheirOwnLength() {
		Install("C00027", Server);
		Open("C00027001");
		Player.Start("SheetViewer_scene");
		Player.Wait(1);
		// Tapping the tab only when the header is low means the test runs the same way whichever
		// way the panel starts.
		if (Player.Find("Cabecera").transform.position.y < 800) {
			Player.Tap("Pestana");
			Player.Wait(1);
		}
		ViewerController viewer = Player.Find("Viewer").GetComponent<ViewerController>();
		Texture2D canvas = Player.Find("Lienzo").renderer.material.mainTexture as Texture2D;

		Player.Tap("ColorRojo");
		Stroke(400, 300, 430, 300, 460, 300);
		Stroke(600, 400, 600, 440);

		// The first stroke is 30 + 30 = 60 units and the second is 40, which gives 100. The 172
		// unit jump from (460, 300) to (600, 400) between the two strokes is not counted.
		Assert.Equal(100f, viewer.DrawQuantity, 0);
		Assert.Equal(255, Texel(canvas, 430, 300).r);
		Assert.Equal(0, Texel(canvas, 430, 300).g);
		Assert.Equal(255, Texel(canvas, 600, 420).r);
		Assert.Equal(255, Texel(canvas, 600, 420).a);
		// The point (530, 350) lies off both strokes, so it must stay fully transparent.
		Assert.Equal(0, Texel(canvas, 530, 350).a);

		// Two colours and over 4000 units drawn give two stars; one back press ends the drawing and stays.
		Stroke(512, 350, 150, 350, 850, 350, 150, 350, 850, 350, 150, 350, 850, 350, 150, 350);
		Player.Back();
		Player.Wait(1);
		Assert.Equal(2, viewer.ColorsNumber);
		Assert.NotNull(Player.Find("Star2Anim"));
		Assert.Null(Player.Find("Star3Anim"));
	}
}
