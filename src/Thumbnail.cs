/*
 * One sheet thumbnail that loads its cover image, shows up to three stars, and flies to its place
 * on screen. The caller sets CoverPath, the final position, the timing and the star count, then
 * starts updateImage and calls updateActiveStars. updateImage swaps in the cover and then starts
 * the delayed move. Touching the thumbnail stores the workbook and sheet codes in GameState and
 * opens the sheet viewer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Thumbnail : MonoBehaviour {

	public float xFinal;
	public float yFinal;
	public float zFinal = -1;
	/// <summary>
	/// delay is the wait before the move and duration is its length, both in seconds.
	/// </summary>
	public float delay = 2.0f;
	public float duration = 1.5f;
	public int numberStars;
	
	public tk2dSpriteCollection sc;
	public string CoverPath;
	public tk2dSprite ThumbnailCover; 
	
	public string idWorkbook;
	public string idSheet;
	
	public tk2dSprite star1;
	public tk2dSprite star2;
	public tk2dSprite star3;
	
	void Start () {
	   
	}
	
	void Update () {
	
	}

	
	IEnumerator moveThumbnailDestinationWithStars() {
	
			yield return new WaitForSeconds(delay);
		iTween.MoveTo(gameObject, new Vector3(xFinal, yFinal, zFinal), duration);
	
	yield return null;
	
	}
	
	public IEnumerator updateImage() {
	   // Start our request for the image
		Debug.Log(">>>>>>> updateImage Ficha: " + CoverPath);
		// CoverPath itself is overwritten with the HD name, so it keeps the suffix afterwards.
		if(tk2dSystem.CurrentPlatform.Equals("2x"))
			CoverPath = HDfilename(CoverPath);
		WWW coverFile = new WWW(CoverPath);
		yield return coverFile;

	if(coverFile.error != null) {
			Debug.Log("URL ERROR*********" + coverFile.error);
		}
		else {
		
		    	Texture2D newCoverTexture = coverFile.texture;
			    if(newCoverTexture == null) {
					Debug.Log("imagen vacia");
				}

	        	//insert the texture to the sprite
			
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera ();
			
			newCoverTexture.filterMode = FilterMode.Point;
			tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(newCoverTexture, sz2, new Rect(0, 0, newCoverTexture.width, newCoverTexture.height), new Vector2(newCoverTexture.width*0.5f,newCoverTexture.height*0.5f));
			
			//encontramos la forma de conseguir que los colores contemplen la transparencia
			spriteData.premultipliedAlpha = true;   
			spriteData.material = new Material(Shader.Find("tk2d/PremulVertexColor")); 
			
		    spriteData.materials[0] = spriteData.material;     
			
			
			// Calculos necesarios para que las fichas se ven más pchinchulillas
			float scaleWidth = (ThumbnailCover.GetBounds().size.x)/newCoverTexture.width;
			float scaleHeight = (ThumbnailCover.GetBounds().size.y)/newCoverTexture.height;
			
			
			ThumbnailCover.SetSprite(spriteData,0);	
			ThumbnailCover.scale = new Vector3(scaleWidth, scaleHeight, 1);
		}
		
			// The move starts even when the image failed to load.
			StartCoroutine(moveThumbnailDestinationWithStars());
		
		
		coverFile.Dispose();
		coverFile = null;
		Resources.UnloadUnusedAssets();
	}

	void gotoSheets() {
		Debug.Log(">>>>>>>>>>>>>>> Lanzando visor.");

		
		GameState.Instance.CurrentWorkbookCode = idWorkbook;
		GameState.Instance.CurrentSheetCode = idSheet;
		
		// The viewer scene is added on top of an empty scene.
		Application.LoadLevel("Empty_scene");
     	Application.LoadLevelAdditive("SheetViewer_scene");
		
		Resources.UnloadUnusedAssets();
	}
	
	string HDfilename(string FileName) {
		int FileLength = FileName.Length;
		string FileExt = FileName.Substring((FileLength-4),4); 
		string FileWithoutExt = FileName.Substring(0,(FileLength-4));
		
		string HDSuffix = "-ipadhd"; 
		
		
		return FileWithoutExt+ HDSuffix+ FileExt;
		
	}

	/// <summary>
	/// Lights the first numberStars stars; e.g. 2 lights star1 and star2, values above 3 light all
	/// three, and 0 or less lights none.
	/// </summary>
	public void updateActiveStars() {
		if(numberStars > 0) {
			Debug.Log("DESBLOQUEANDO ESTRELLA 1");
			star1.SetSprite("ge_estrella_fichas_sel");
			}
		if(numberStars > 1) {
			Debug.Log("DESBLOQUEANDO ESTRELLA 2");
			star2.SetSprite("ge_estrella_fichas_sel");
		}
		if(numberStars > 2) {
			Debug.Log("DESBLOQUEANDO ESTRELLA 3");
			star3.SetSprite("ge_estrella_fichas_sel");
			}
	}

}
