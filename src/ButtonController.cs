/*
 * On Android, releasing the Escape key during GUI event handling swaps to the main menu scene.
 */
using UnityEngine ;

public class ButtonController : MonoBehaviour
{
	private void gotoBack ()
	{
		// Loading the empty scene drops the current one before the menu is added on top of it.
		Application.LoadLevel ("Empty_scene");
		Application.LoadLevelAdditive ("MainMenu_scene");
		Resources.UnloadUnusedAssets ();
	}

	private void OnGUI ()
	{
		if (Application.platform == RuntimePlatform.Android && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape) {
			gotoBack ();
			return ;
		}
	}
}
