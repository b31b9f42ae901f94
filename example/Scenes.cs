using UnityEngine;

// The scene builder Application.LoadLevel asks for each scene's objects.
public static class Scenes {
	public static void Build(string name) {
		switch (name) {
		case "Intro_scene": IntroScene.Build(); break;
		// Nothing: the game loads Empty_scene before adding the next scene on top; the S-Pen painter has
		// no script in the project.
		case "Empty_scene": case "SpenPaint_secene": break;
		case "MainMenu_scene": MainMenuScene.Build(); break;
		case "Avatar_scene": AvatarScene.Build(); break;
		case "AvatarSelection_scene": AvatarSelectionScene.Build(); break;
		case "MyWorkbooks_scene": MyWorkbooksScene.Build(); break;
		case "SheetsWorkbook_scene": SheetsWorkbookScene.Build(); break;
		case "SheetViewer_scene": SheetViewerScene.Build(); break;
		case "OpViewer_scene": OpViewerScene.Build(); break;
		case "Shop_scene": ShopScene.Build(); break;
		case "Credits_scene": CreditsScene.Build(); break;
		case "Paint_scene": PaintScene.Build(); break;
		default: Debug.LogError("No scene named " + name); break;
		}
	}
}
