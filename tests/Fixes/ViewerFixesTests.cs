using UnityEngine;
using Xunit;

// Slips of the sheet viewers (a "*" operation, strokes on a Dibujo sheet) and the painter on a sheet.
public class ViewerFixesTests : GameTest {
	// The texel under a world point of the canvas (800x500 units, 200x125 texels, centred at 512,330).
	static Color32 Texel(Texture2D canvas, float x, float y) {
		return canvas.GetPixels32()[(int)((y - 80) / 4) * canvas.width + (int)((x - 112) / 4)];
	}

	[Fact]
	public void MultiplicationAcceptsItsProductAndRejectsTheFirstOperand() {
		Install("C00026", Streaming);
		Open("C00026003");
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
		Install("C00027", Server);
		Open("C00027001");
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
		Assert.Equal(255, Texel(canvas, 600, 420).r);
		Assert.Equal(255, Texel(canvas, 600, 420).a);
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
