using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The paint toolbox: colour and tip for the brush, the wax and the pencil on the painter, the
/// canvas snapshot, and hiding the background picker. On a sheet (viewer set) each newly chosen
/// colour counts in the viewer's ColorsNumber.
/// </summary>
public class ControllerPaintMenu : MonoBehaviour {

	public PaintToolController painter;
	public ViewerController viewer;
	public GameObject menu;
	public GameObject menuBackground;

	// Tip sizes (small, big) of each tool.
	private const int BrushSmall = 4, BrushBig = 12;
	private const int WaxSmall = 8, WaxBig = 20;
	private const int PencilSmall = 2, PencilBig = 5;

	private int brushTip = BrushSmall;
	private int waxTip = WaxSmall;
	private int pencilTip = PencilSmall;
	private List<Color> usedColors = new List<Color>();

	void Start () {
		// The painter's starting colour is the sheet's first one.
		usedColors.Add(painter.brushColor);
	}

	public void selectColor(Color color) {
		useColor(color, brushTip);
	}

	public void selectWaxColor(Color color) {
		useColor(color, waxTip);
	}

	public void selectPencilColor(Color color) {
		useColor(color, pencilTip);
	}

	private void useColor(Color color, int tip) {
		painter.SendMessage("SelectBrush");
		painter.brushColor = color;
		painter.brushSize = tip;
		if (!usedColors.Contains(color)) {
			usedColors.Add(color);
			if (viewer != null) {
				viewer.ColorsNumber++;
			}
		}
	}

	public void selectSmallTip() {
		brushTip = BrushSmall;
		painter.brushSize = brushTip;
	}

	public void selectBigTip() {
		brushTip = BrushBig;
		painter.brushSize = brushTip;
	}

	public void selectSmallTipWax() {
		waxTip = WaxSmall;
		painter.brushSize = waxTip;
	}

	public void selectBigTipWax() {
		waxTip = WaxBig;
		painter.brushSize = waxTip;
	}

	public void selectSmallTipPen() {
		pencilTip = PencilSmall;
		painter.brushSize = pencilTip;
	}

	public void selectBigTipPen() {
		pencilTip = PencilBig;
		painter.brushSize = pencilTip;
	}

	/// <summary>
	/// Saves the canvas as a PNG in persistent storage.
	/// </summary>
	public void takeSnapShot() {
		Texture2D canvas = painter.Lienzo.renderer.material.mainTexture as Texture2D;
		string path = Application.persistentDataPath + "/dibujo_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";
		File.WriteAllBytes(path, canvas.EncodeToPNG());
		Debug.Log("Dibujo guardado en " + path);
	}

	public IEnumerator hideMenu() {
		menu.SetActive(false);
		yield return 0;
	}

	public IEnumerator hideBg() {
		menuBackground.SetActive(false);
		yield return 0;
	}
}
