/*
 * Plays the intro animation, swapping in a summer or Christmas variant by the current date, then
 * after five seconds loads an empty scene, adds the main menu scene on top and unloads unused
 * assets.
 */
using UnityEngine;
using System.Collections;

public class introController : MonoBehaviour {

	public tk2dSpineSkeleton animationIntro;
	private GameObject activeAnimation;
	
	// Use this for initialization
	void Start () {


		if (Utilities.IsSummer()) {
			animationIntro.animationName = "inicio_generica_sombrilla";
				}


		// The two date windows never overlap, so at most one override applies.
		if (Utilities.IsChristmas()) {
			animationIntro.animationName = "inicio_generica_navidad";
		}


        activeAnimation = (GameObject)GameObject.Instantiate(animationIntro.gameObject);
		activeAnimation.gameObject.SetActive(true);

		StartCoroutine(timeMainMenu());

	}

	// Update is called once per frame
	void Update () {
	
	}


    private void gotoMainMenu()
    {
		Application.LoadLevel ("Empty_scene");
		Application.LoadLevelAdditive ("MainMenu_scene");
		Resources.UnloadUnusedAssets ();
    }


	//Secuencia inicial de la aplicación
	private IEnumerator timeMainMenu()
	{
		yield return new WaitForSeconds(5);

		gotoMainMenu();

		yield return 0;
		
	}
}
