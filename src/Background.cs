/*
 * Downloads the image at imagePath and shows it on ImageSprite as a tk2d sprite built at runtime.
 * updateImage has to run as a coroutine. On the "2x" platform it loads the HD file name instead
 * and halves the sprite scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Background : MonoBehaviour {
	
	public string imagePath;
	public tk2dSprite ImageSprite;
	
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	public IEnumerator updateImage(){
		
		float scaleWidth = 1;
		float scaleHeight =1; 
		
		if(tk2dSystem.CurrentPlatform.Equals("2x")){
			imagePath = Utilities.HDfilename(imagePath);

			// Half scale makes an HD texture with twice the pixels, for example 2048 wide, draw at
			// the size a 1024-wide image would.
			scaleWidth = 0.5f;
			scaleHeight = 0.5f;
		}
		
		WWW coverFile = new WWW(imagePath);
		yield return coverFile;
		if (coverFile.error != null) {
			Debug.Log("URL ERROR*********"+coverFile.error);
		} else {
			gameObject.SetActive(true);
			
			Texture2D newCoverTexture = coverFile.texture;
			if(newCoverTexture == null){
				Debug.Log("imagen vacia");
			}else{
				tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
				newCoverTexture.filterMode = FilterMode.Point;
				// The pivot is the texture centre, so a 1024x768 image gets the anchor (512, 384).
				tk2dSpriteCollectionData	spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(newCoverTexture, sz2,	new Rect(0,0, newCoverTexture.width, newCoverTexture.height),new Vector2(newCoverTexture.width*0.5f, newCoverTexture.height*0.5f));
				spriteData.premultipliedAlpha  = true;
				spriteData.material = new Material(Shader.Find("tk2d/PremulVertexColor"));
				spriteData.materials[0] = spriteData.material;
				
				ImageSprite.SetSprite (spriteData,0);
				ImageSprite.scale = new Vector3(
					scaleWidth,
					scaleHeight,
					1f
					);
			}
		}
		coverFile.Dispose(); 
		coverFile = null;
		Resources.UnloadUnusedAssets ();
	}
	
}
