/*
 * Forwards button actions to the ControllerPaintMenu component on toolbox. The colour actions pass
 * this button's sprite tint as the chosen colour. The component is looked up again on each call,
 * so toolbox must carry one.
 */
using UnityEngine;

public class PaintToolDetail : MonoBehaviour {
	public GameObject toolbox;
	public tk2dSprite sprite;
	
	/// <summary>
	/// The sprite's tint is the swatch colour the player tapped.
	/// </summary>
	public void selectColor() {
		ControllerPaintMenu script = toolbox.GetComponent<ControllerPaintMenu>();
		script.selectColor(sprite.color);
	}
	
	public void selectWaxColor() {
		ControllerPaintMenu script = toolbox.GetComponent<ControllerPaintMenu>();
		script.selectWaxColor(sprite.color);
	}
	
	public void selectPencilColor() {
		ControllerPaintMenu script = toolbox.GetComponent<ControllerPaintMenu>();
		script.selectPencilColor(sprite.color);
	}

	public void selectSmallTip() {
		ControllerPaintMenu script = toolbox.GetComponent<ControllerPaintMenu>();
		script.selectSmallTip();
	}
	
	public void selectBigTip() {
		ControllerPaintMenu script = toolbox.GetComponent<ControllerPaintMenu>();
		script.selectBigTip();
	}
	
	public void selectSmallTipWax() {
		ControllerPaintMenu script = toolbox.GetComponent<ControllerPaintMenu>();
		script.selectSmallTipWax();
	}
	
	public void selectBigTipWax() {
		ControllerPaintMenu script = toolbox.GetComponent<ControllerPaintMenu>();
		script.selectBigTipWax();
	}
	
	public void selectSmallTipPen() {
		ControllerPaintMenu script = toolbox.GetComponent<ControllerPaintMenu>();
		script.selectSmallTipPen();
	}
	
	public void selectBigTipPen() {
		ControllerPaintMenu script = toolbox.GetComponent<ControllerPaintMenu>();
		script.selectBigTipPen();
	}
	
	public void takeSnapShot(){
		ControllerPaintMenu script = toolbox.GetComponent<ControllerPaintMenu>();
		script.takeSnapShot();
	}
}
