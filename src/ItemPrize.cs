/*
 * Shows one workbook prize as a sprite loaded at runtime, dimmed while it is locked, and plays the
 * unlock effect. updateImage fetches the prize image and turns it into a tk2d sprite scaled to fit
 * a 120-unit box. It then sets the sprite's opacity from prize.Unlocked. unlockPrize gives the
 * unlocked look and sets the flag, while unlockEffect adds a sound, an explosion animation that
 * hides itself when it ends, and a message that slides in and out. Touching an unlocked prize
 * loads the avatar or paint scene, depending on the prize type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemPrize : MonoBehaviour {
public Prize prize;
public tk2dSprite PrizeCover;
public tk2dSprite LockSprite;
public AudioClip tintineo;
public tk2dSpriteAnimator animExplosion;
public GameObject Message;

private BoxCollider newCollider;

	void Start () {
	   
	}
	
	void Update () {
	
	}


	public IEnumerator updateImage() {

		
		string imagePath = prize.Path;
		// On the 2x platform the HD variant of the image is requested, with the name built by
		// HDfilename.
		if(tk2dSystem.CurrentPlatform.Equals("2x")) {
			imagePath= HDfilename(imagePath);
			
		}
		
		WWW coverFile = new WWW(imagePath);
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
			// The whole texture becomes one sprite, anchored at its centre.
			tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(newCoverTexture, sz2, new Rect(0, 0, newCoverTexture.width, newCoverTexture.height), new Vector2(newCoverTexture.width*0.5f,newCoverTexture.height*0.5f));
			
			//encontramos la forma de conseguir que los colores contemplen la transparencia
			spriteData.premultipliedAlpha = true;   
			// Premultiplied alpha with this shader keeps transparent edges right; materials[0] is
			// replaced as well so that both fields refer to the new material.
			spriteData.material = new Material(Shader.Find("tk2d/PremulVertexColor")); 
			
		    spriteData.materials[0] = spriteData.material;     
			
			
			
			// Fits the longer side into 120 minus a 10 margin; e.g. a 220x150 image gives 110/220
			// = 0.5.
			float factor = FactorEscalado(newCoverTexture,  120f, 120f);
			
			float scaleWidth = factor;
			float scaleHeight = factor;
			
			
			PrizeCover.SetSprite(spriteData,0);	
			PrizeCover.scale = new Vector3(scaleWidth, scaleHeight, 1);
			
			if(prize.Unlocked)
				PrizeCover.color = new Color(255,255,255,1);
			else
				PrizeCover.color = new Color(255,255,255,0.2f);
		}
		// Runs after both success and error, to free the request and release unused assets.
		coverFile.Dispose();
		coverFile = null;
		Resources.UnloadUnusedAssets();
	}
	
	public void PlayAudioClip(AudioClip snd, bool loop) {

		// Nothing plays when the clip is not ready yet.
		if (snd.isReadyToPlay)
		{
			audio.loop = loop;
			audio.clip = snd;			
			audio.Play();
		}
	}
	
	void FinExplosion(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		this.animExplosion.gameObject.SetActive(false);
	}
	
	public void unlockPrize() {
		
		PrizeCover.color = new Color(255,255,255,1);
		prize.Unlocked = true;
		Debug.Log("DESBLOQUEANDO SPRITE " + PrizeCover.GetBounds());
		LockSprite.gameObject.SetActive(false);
	
	
	}
	
	public void unlockEffect() {
		PlayAudioClip(tintineo, false);
		animExplosion.gameObject.SetActive(true);
		// FinExplosion hides the explosion again once the animation completes.
		animExplosion.AnimationCompleted = FinExplosion;
		
		StartCoroutine(showMessage());
	}
	
	void gotoPrize() {
		Debug.Log("Tocado el premio.");

		
		// Locked prizes ignore touches, and prize types other than the three handled below do
		// nothing.
		if(prize.Unlocked == false) return;

		if(prize.PrizeElementType == tPrizeElementType.kPremioParamatrosUsuario) {

			Application.LoadLevel("Empty_scene");
			Application.LoadLevelAdditive("Avatar_scene");
		
			Resources.UnloadUnusedAssets();
			
		}

		if(prize.PrizeElementType == tPrizeElementType.kPremioSticker ||
		   prize.PrizeElementType == tPrizeElementType.kPremioBackground) {
			
			// The empty scene is loaded first and the target scene is added on top of it.
			Application.LoadLevel("Empty_scene");
			Application.LoadLevelAdditive("Paint_scene");
			
			Resources.UnloadUnusedAssets();
			
		}
		
	}
	
	/// <summary>
	/// The text is chosen by prize type. The message then moves to y 660 in 0.6 s, stays 5 s, moves
	/// to 880 in 0.4 s, and is hidden one second later.
	/// </summary>
	IEnumerator showMessage() {
		
		// Cambiamos el mensaje según el tipo de premio
		Transform msg = Message.transform.FindChild("Mensaje");
		tk2dTextMesh txtMsg = msg.GetComponent<tk2dTextMesh>();
		
		if(prize.PrizeElementType == tPrizeElementType.kPremioParamatrosUsuario)
			txtMsg.text = "Has desbloqueado un nuevo elemento para tu perfil";

		if(prize.PrizeElementType == tPrizeElementType.kPremioSticker)
			txtMsg.text = "Has desbloqueado un nuevo sticker";
		
		if(prize.PrizeElementType == tPrizeElementType.kPremioBackground)
			txtMsg.text = "Has desbloqueado un nuevo fondo";
		
		txtMsg.Commit();

		
		this.Message.gameObject.SetActive(true);
		
		// Animamos la aparición del mensaje
		iTween.MoveTo(this.Message, iTween.Hash("y", 660, "time", 0.6f ));
		
		yield return new WaitForSeconds(5);
		
		// Al pasar un tiempo, animamos la desaparición del mensaje
		iTween.MoveTo(this.Message, iTween.Hash("y", 880, "time", 0.4f));
		
		yield return new WaitForSeconds(1);
		
		this.Message.gameObject.SetActive(false);
		yield return 0;
	}

	/// <summary>
	/// Inserts the suffix before the last four characters, which are taken as the extension:
	/// "img/a.png" becomes "img/a-ipadhd.png". Names shorter than four characters make Substring
	/// throw.
	/// </summary>
	string HDfilename(string FileName) {
		int FileLength = FileName.Length;
		string FileExt = FileName.Substring((FileLength-4),4); 
		Debug.Log("Extensión: " + FileExt);
		string FileWithoutExt = FileName.Substring(0,(FileLength-4));
		Debug.Log("Nombre sin extensión: " + FileWithoutExt);
		
		string HDSuffix = "-ipadhd"; 
		
		
		return FileWithoutExt+ HDSuffix+ FileExt;
		
	}
	
	float FactorEscalado(Texture2D tex, float widthBox, float heightBox)
	{
		float factor = 1;
		float margen = 10f;
		// Portrait textures are fitted by height and all others, squares included, by width; both
		// platforms use the same formula.
		if(tex.height > tex.width)
		{
			
			if(tk2dSystem.CurrentPlatform.Equals("2x")) 
			{
				factor = (heightBox - margen)/ tex.height;
			}
				
			else
			{
				factor = (heightBox - margen)/ tex.height;
			}
				
			
		}
		else
		{
			if(tk2dSystem.CurrentPlatform.Equals("2x")) 
			{
				factor = (widthBox - margen)/ tex.width;
			}
				
			else
			{
				factor = (widthBox - margen)/ tex.width;
			}
		}				
		return factor;
	}
}
