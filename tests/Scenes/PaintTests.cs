using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

// The painter in the Paint screen: strokes paint the canvas in the chosen colour, the eraser clears.
public class PaintTests : GameTest {
	// The texel under a world point of the canvas (800x600 units, 400x300 texels, centred at 420,384).
	static Color32 Texel(Texture2D canvas, float x, float y) {
		return canvas.GetPixels32()[(int)((y - 84) / 2) * canvas.width + (int)((x - 20) / 2)];
	}

	[Fact]
	public void StrokesPaintOnlyAlongThemselvesInTheChosenColourAndTheEraserClears() {
		ZipFile.ExtractToDirectory(Path.Combine(Settings.RepoRoot, "example/StreamingAssets/Fondos.zip"), data);
		Player.Start("Paint_scene");
		Player.Wait(0.2f);
		Vector3 item = Player.Find("BackgroundItem(Clone)").transform.position;
		Player.Tap("BackgroundItem(Clone)");
		Player.Wait(0.2f);
		Texture2D canvas = Player.Find("Lienzo").renderer.material.mainTexture as Texture2D;
		// The picker over the canvas takes its tap.
		Assert.Equal(0, Texel(canvas, item.x, item.y).a);

		Player.Tap("BrushRed");
		Stroke(100, 200, 300, 200);
		Stroke(100, 500, 300, 500);

		Assert.Equal(new Color32(255, 0, 0, 255), Texel(canvas, 200, 200));
		Assert.Equal(new Color32(255, 0, 0, 255), Texel(canvas, 200, 500));
		// Nothing joins the end of one stroke to the start of the next, nor paints off the strokes.
		Assert.Equal(0, Texel(canvas, 200, 350).a);
		Assert.Equal(0, Texel(canvas, 200, 230).a);

		Player.Tap("BtnEraser");
		Stroke(150, 200, 250, 200);
		Assert.Equal(0, Texel(canvas, 200, 200).a);
		Assert.Equal(255, Texel(canvas, 120, 200).r);
	}
}
