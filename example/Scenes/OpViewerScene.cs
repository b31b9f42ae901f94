// OpViewer_scene (ViewerController OPVIEWER): the sheet's chosen operation laid out on number boxes, the
// MathBar's digits to drag into the answer, the painter with the pencil on, the check mark.
public static class OpViewerScene {
	public static void Build() {
		SheetViewerScene.Viewer("OPVIEWER").MathBar.gameObject.SetActive(true);
	}
}
