/*
 * Builds the credits screen: a camera, the CreditsController with a code input whose child text
 * mesh becomes BoxCode, a progress bar that starts hidden, and send and back buttons that message
 * the controller.
 */
using UnityEngine;

// Credits_scene: the code box (CreditsController) that installs a country's preinstalled workbooks.
public static class CreditsScene {
	public static void Build() {
		Kit.Camera();

		CreditsController credits = Kit.Obj("Credits").AddComponent<CreditsController>();
		tk2dUITextInput input = Kit.Obj("CodeInput", null, 512, 450).AddComponent<tk2dUITextInput>();
		credits.BoxCode = Kit.Text("BoxCode", input.transform, 0, 0);
		credits.progressBar = Kit.Obj("ProgressBar", null, 512, 300).AddComponent<tk2dUIProgressBar>();
		credits.progressBar.gameObject.SetActive(false);
		Kit.Button("BtnSend", null, 512, 360, credits.gameObject, "gotoDownloadPack", 200, 60);
		Kit.Button("BtnBack", null, 32, 736, credits.gameObject, "gotoBack");
	}
}
