using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

// Slips of the sheet viewers (a "*" operation, strokes on a Dibujo sheet) and the painter on a sheet.
public class ViewerFixesTests : IDisposable {
	readonly string data = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));

	public ViewerFixesTests() {
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Settings.Apply();
		GameState.Instance.ActiveUserID = 1;
		GameState.Instance.FailsOps = 0;
		GameState.Instance.Operations.Clear();
	}

	public void Dispose() {
		Host.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA", null);
		SqliteConnection.ClearAllPools();
		Directory.Delete(data, true);
	}

	void Open(string zip, string sheet) {
		string id = sheet.Substring(0, 6);
		Zipit.ExtractZipFile(Path.Combine(Settings.RepoRoot, zip, id + ".zip"), string.Empty, data + "/" + id);
		GameState.Instance.CurrentWorkbookCode = id;
		GameState.Instance.CurrentSheetCode = sheet;
	}

	// One touch through the points (x, y pairs).
	static void Stroke(params float[] xy) {
		for (int i = 0; i < xy.Length; i += 2) {
			Input.SetTouch(new Vector2(xy[i], xy[i + 1]), i == 0 ? TouchPhase.Began : TouchPhase.Moved);
			Host.Frame();
		}
		Input.SetTouch(new Vector2(xy[xy.Length - 2], xy[xy.Length - 1]), TouchPhase.Ended);
		Host.Frame();
	}

	// The texel under a world point of the canvas (800x500 units, 200x125 texels, centred at 512,330).
	static Color32 Texel(Texture2D canvas, float x, float y) {
		return canvas.GetPixels32()[(int)((y - 80) / 4) * canvas.width + (int)((x - 112) / 4)];
	}

	[Fact]
	public void MultiplicationAcceptsItsProductAndRejectsTheFirstOperand() {
		Open("example/StreamingAssets", "C00026003");
		GameState.Instance.CurrentOperationNumber = 4;	// 2 * 3
		Player.Start("OpViewer_scene");
		Player.Wait(0.5f);
		Vector3 answer = Player.Find("NumberBox(Clone)", 2).transform.position;

		Player.Drag("Numero2", answer.x, answer.y);
		Player.Wait(0.5f);
		Assert.DoesNotContain(GameState.Instance.Operations, op => op.OperationID == 4);
		Player.Drag("Numero6", answer.x, answer.y);
		Assert.Contains(GameState.Instance.Operations, op => op.OperationID == 4 && op.Completed);
	}

	[Fact]
	public void DibujoStrokesPaintTheCanvasAndCountOnlyTheirOwnLength() {
		Open("stubs/server/workbooks-server.example/cuadernos", "C00027001");
		Player.Start("SheetViewer_scene");
		Player.Wait(1);
		if (Player.Find("Cabecera").transform.position.y < 800) {
			Player.Tap("Pestana");
			Player.Wait(1);
		}
		ViewerController viewer = Player.Find("Viewer").GetComponent<ViewerController>();
		Texture2D canvas = Player.Find("Lienzo").renderer.material.mainTexture as Texture2D;

		Player.Tap("ColorRojo");
		Stroke(400, 300, 430, 300, 460, 300);
		Stroke(600, 400, 600, 440);

		Assert.Equal(100f, viewer.DrawQuantity, 0);
		Assert.Equal(255, Texel(canvas, 430, 300).r);
		Assert.Equal(0, Texel(canvas, 430, 300).g);
		Assert.Equal(0, Texel(canvas, 530, 350).a);

		// Two colours and over 4000 units drawn give two stars.
		Stroke(512, 350, 150, 350, 850, 350, 150, 350, 850, 350, 150, 350, 850, 350, 150, 350);
		Player.Tap("BtnTerminar");
		Player.Wait(1);
		Assert.Equal(2, viewer.ColorsNumber);
		Assert.NotNull(Player.Find("Star2Anim"));
		Assert.Null(Player.Find("Star3Anim"));
	}
}
