/*
 * Each instance is one thumbnail in the backgrounds menu. createBackgroundItem loads a "_menu"
 * image into ItemSprite and fits it into a 130 by 130 cell. Pressing the entry's tk2dButton loads
 * the full image, found by removing "_menu" from the stored Path, into the shared BackgroundImage
 * sprite. It then asks CPMenu to hide the menu and its backdrop. Path is set by
 * createBackgroundItem, so that coroutine has to run before a press can find the full image.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class Background_MenuItem : MonoBehaviour {

	public tk2dSprite ItemSprite;
	public string Path;

	public tk2dSprite BackgroundImage;

	public ControllerPaintMenu CPMenu;
	
	private tk2dButton button;
	
	// Use this for initialization
	void Start () {

		// Start needs a tk2dButton on the same object.
		button = GetComponent<tk2dButton>();
		button.ButtonPressedEvent += ButtonPressed;
		
	}
	

	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Returns the uniform scale that fits the sprite's longer side inside the container minus 10
	/// units of padding; sprites that already fit keep scale 1. Example: bounds 240 tall by 100
	/// wide in a 130 cell give 240 / 120 = 2, inverted to 0.5, so the sprite draws 120 tall.
	/// </summary>
	float obtenerFactorEscalado(tk2dSprite sprite, Vector2 ContainerSize){
		
		float factorEscalado = 1.0f;
		
		float paddingInternoCelda = 10f;
		
		if(sprite.GetBounds().size.y > sprite.GetBounds().size.x){
			//La alinedación vertical es la más restrictiva
			if(sprite.GetBounds().size.y > ContainerSize.y -paddingInternoCelda){
				factorEscalado = (sprite.GetBounds().size.y) / (ContainerSize.y -paddingInternoCelda);
			}
		}
		else{
			//la alineación horizontal es la que predomina
			if(sprite.GetBounds().size.x > ContainerSize.x -paddingInternoCelda){
				factorEscalado = (sprite.GetBounds().size.x) / (ContainerSize.x -paddingInternoCelda);
			}
		}
		
		// The ratio above is size over available room, so inverting it turns the overshoot into a
		// shrink factor below 1.
		factorEscalado = 1 / factorEscalado;
		
		return factorEscalado;
	}
	
	public IEnumerator createBackgroundItem(string path){
		Debug.Log("create background :"+ path);
		// The path is stored before the HD rename below, so updateBackgroundImage later works from
		// the plain name.
		this.Path = path;

		float scaleWidth = 1;
		float scaleHeight =1; 
		
		if(tk2dSystem.CurrentPlatform.Equals("2x")){
			path = Utilities.HDfilename(path);
			
			scaleWidth = 0.5f;
			scaleHeight = 0.5f;
		}
		
		WWW componentFile = new WWW(path);
		yield return componentFile;
		if (componentFile.error != null) {
			Debug.Log("URL ERROR*********"+componentFile.error);
		} else {
			Texture2D newComponentTexture = componentFile.texture;
			newComponentTexture.filterMode = FilterMode.Point;
			
			if(newComponentTexture == null){
				Debug.Log("Imagen de background vacia");
			}
			
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
			tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(newComponentTexture, sz2,	new Rect(0,0, newComponentTexture.width, newComponentTexture.height),new Vector2(newComponentTexture.width*0.5f, newComponentTexture.height*0.5f));
			spriteData.premultipliedAlpha  = true;
			spriteData.material = new Material(Shader.Find("tk2d/PremulVertexColor"));
			
			ItemSprite.SetSprite (spriteData,0);
			
			float scale = obtenerFactorEscalado(ItemSprite, new Vector2(130f,130f));
			ItemSprite.scale = new Vector3(scale, scale, 1f);
		}
		
		componentFile.Dispose();
		Resources.UnloadUnusedAssets ();
	}
	//copiar a backgroundImage
	private void ButtonPressed(tk2dButton source){

		ScrollItem scrollItem = GetComponent<ScrollItem>();
		
		if(scrollItem.actionEnabled){
			StartCoroutine(updateBackgroundImage());
		}
		
	}

	IEnumerator updateBackgroundImage(){

		// Removes every "_menu" from the thumbnail path, so "bg_menu.png" becomes "bg.png".
		string realPath = Path.Replace("_menu",string.Empty);
		WWW componentFile = new WWW(realPath);
		yield return componentFile;
		if (componentFile.error != null) {
			Debug.Log("URL ERROR*********"+componentFile.error);
			componentFile.Dispose();
			yield break;
		}

		Texture2D newComponentTexture = componentFile.texture;
		newComponentTexture.filterMode = FilterMode.Point;

		if(newComponentTexture == null){
			Debug.Log("Imagen de background vacia");
		}

		tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
		tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(newComponentTexture, sz2,	new Rect(0,0, newComponentTexture.width, newComponentTexture.height),new Vector2(newComponentTexture.width*0.5f, newComponentTexture.height*0.5f));
		spriteData.premultipliedAlpha  = true;
		spriteData.material = new Material(Shader.Find("tk2d/PremulVertexColor"));

		BackgroundImage.SetSprite (spriteData,0);
		float scale = BackgroundImage.GetBounds().size.y;
		BackgroundImage.gameObject.SetActive(true);

		// Both hide coroutines run on this object, so they stop if this item is deactivated or
		// destroyed before they finish.
		StartCoroutine(CPMenu.hideMenu());
		StartCoroutine(CPMenu.hideBg());
		Debug.Log("Creando nuevo background: "+Path);
		componentFile.Dispose();
	
	}
}
