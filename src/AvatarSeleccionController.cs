/*
 * Builds the profile selection screen. Start walks slots 1 to 4 and reads each user from
 * DBManager, creating and saving a default profile for any empty slot. For each slot it starts one
 * setAvatarSlot coroutine per avatar part, which loads that part's image from the persistent data
 * folder into a tk2d sprite under the slot's Box panel, and it writes the user's name into the
 * panel's text mesh. The slotN methods and the Android back key each reload the avatar scene,
 * after the slotN methods first store the chosen user as the active one.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using tk2dRuntime;

public class AvatarSeleccionController : MonoBehaviour 
{
	/// <summary>
	/// Active user ID saved at Start and restored after the loop, because creating a default
	/// profile overwrites GameState.Instance.ActiveUserID with that slot's number.
	/// </summary>
	private int activeUser;
	/// <summary>
	/// Number of slots the loop visits, from 1 up to this value; each number needs a matching Box
	/// case in the switches below.
	/// </summary>
	private int usersSlots = 4;
	public UserInfo ActiveSlot = new UserInfo();
	
	private string RutaCuerpo = string.Empty;
	private string RutaCara = string.Empty;
	private string RutaPelo = string.Empty;
	private string RutaRopa = string.Empty;
	private string RutaAcc1 = string.Empty;
	private string RutaAcc2 = string.Empty;
	private string RutaAcc3 = string.Empty;
	
	/// <summary>
	/// Slot panels; their children are found by a part name with the slot number appended, such as
	/// CuerpoSlot1 or TextMesh1.
	/// </summary>
	public Transform Box1;
	public Transform Box2;
	public Transform Box3;
	public Transform Box4;
	void Start () 
	{
		activeUser = GameState.Instance.ActiveUserID;	
		for(int i=1;i<=usersSlots;++i)
		{
			ActiveSlot = new UserInfo();
			ActiveSlot = DBManager.ReadUserInfo(i);
			// A UserID of 0 marks an empty slot. The default profile has only a body and a face,
			// so the other parts get empty paths and their sprites are hidden.
			if(ActiveSlot.UserID.CompareTo(0) == 0)
			{
				Debug.Log("No hay usuario en slot actual");
				ActiveSlot.UserID = i;
				GameState.Instance.ActiveUserID = i;
				ActiveSlot.Name = "Usuario" + i.ToString();
				ActiveSlot.Age = 6;
				ActiveSlot.AvatarBody = "/Perfil/pe_cuerpo_blanco.png";
				ActiveSlot.AvatarFace = "/Perfil/pe_cara_01.png";
				ActiveSlot.AvatarClothes = string.Empty;
				ActiveSlot.AvatarHair = string.Empty;
				ActiveSlot.AvatarItem1 = string.Empty;
				ActiveSlot.AvatarItem2 = string.Empty;
				ActiveSlot.AvatarItem3 = string.Empty;
				ActiveSlot.Lefthanded = false;
				DBManager.SaveUserInfo(ActiveSlot);
			}
			Debug.Log("Carga de datos de usuario del slot");
			// Each path is the data folder plus the stored relative path, so an empty part leaves
			// just the data folder. The value is passed to the coroutine as an argument, so the
			// next pass overwriting these fields doesn't change a load already started.
			RutaCuerpo = Application.persistentDataPath + ActiveSlot.AvatarBody;
			RutaCara = Application.persistentDataPath + ActiveSlot.AvatarFace;
			RutaPelo = Application.persistentDataPath + ActiveSlot.AvatarHair;
			RutaRopa = Application.persistentDataPath + ActiveSlot.AvatarClothes;
			RutaAcc1 = Application.persistentDataPath + ActiveSlot.AvatarItem1;
			RutaAcc2 = Application.persistentDataPath + ActiveSlot.AvatarItem2;
			RutaAcc3 = Application.persistentDataPath + ActiveSlot.AvatarItem3;
			
			// These seven loads run independently and may finish in any order.
			StartCoroutine(setAvatarSlot(i, "CuerpoSlot" + i.ToString(), RutaCuerpo));
			StartCoroutine(setAvatarSlot(i, "CaraSlot" + i.ToString(), RutaCara));
			StartCoroutine(setAvatarSlot(i, "PeloSlot" + i.ToString(), RutaPelo));
			StartCoroutine(setAvatarSlot(i, "RopaSlot" + i.ToString(), RutaRopa));
			StartCoroutine(setAvatarSlot(i, "Accesorio1Slot" + i.ToString(), RutaAcc1));
			StartCoroutine(setAvatarSlot(i, "Accesorio2Slot" + i.ToString(), RutaAcc2));
			StartCoroutine(setAvatarSlot(i, "Accesorio3Slot" + i.ToString(), RutaAcc3));

			Transform Nombre;
			// The loop only reaches cases 1 to 4, so the default branch isn't hit.
			switch(i)
			{
			case 1:
				Nombre = Box1.FindChild("TextMesh" + i.ToString());
				break;
			case 2:
				Nombre = Box2.FindChild("TextMesh" + i.ToString());
				break;
			case 3:
				Nombre = Box3.FindChild("TextMesh" + i.ToString());
				break;
			case 4:
				Nombre = Box4.FindChild("TextMesh" + i.ToString());
				break;
			default:
				Nombre = Box1.FindChild("TextMesh" + i.ToString());
				break;
			}
			// Changing text on a tk2dTextMesh has no visible effect until Commit rebuilds the
			// mesh.
			tk2dTextMesh newText = Nombre.GetComponent<tk2dTextMesh>();
			newText.text = ActiveSlot.Name;
			newText.Commit();
		}
			
		GameState.Instance.ActiveUserID = activeUser;
	}

	/// <summary>
	/// On Android the hardware back button arrives as an Escape KeyUp event.
	/// </summary>
	void OnGUI(){
		if (Application.platform == RuntimePlatform.Android && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape) {
			gotoBack();
			return;
		}
	}

	/// <summary>
	/// Finds the named child in the slot's panel and hides it when there is no image. Otherwise it
	/// loads the file through WWW, wraps the texture in a one-sprite tk2d collection and scales
	/// that sprite.
	/// </summary>
	public IEnumerator setAvatarSlot(int Slot, string ComponenetType, string ComponentPath){
		string RutaLocal = Application.persistentDataPath;
		//Escalas para Ipad 1
		float scaleWidth = 0.5f;
		float scaleHeight = 0.5f;

		Transform objComponent;

		switch(Slot)
		{
		case 1:
			objComponent = Box1.FindChild(ComponenetType);
			break;
		case 2:
			objComponent = Box2.FindChild(ComponenetType);
			break;
		case 3:
			objComponent = Box3.FindChild(ComponenetType);
			break;
		case 4:
			objComponent = Box4.FindChild(ComponenetType);
			break;
		default:
			objComponent = Box1.FindChild(ComponenetType);
			break;
		}
		tk2dSprite ComponentSprite = objComponent.GetComponent<tk2dSprite>();
		// A path with nothing after the data folder equals RutaLocal, so CompareTo returns 0 and
		// the part is hidden without loading. A longer path starting with that folder compares as
		// greater and returns 1.
		if(ComponentPath.CompareTo(RutaLocal) == 1){
			objComponent.gameObject.SetActive(true);
		}else{
			objComponent.gameObject.SetActive(false);
			yield break;
		}
		ComponentPath = "file://" + ComponentPath;
		if(tk2dSystem.CurrentPlatform.Equals("2x")){
			ComponentPath = HDfilename(ComponentPath);
			scaleWidth = 0.25f;
			scaleHeight = 0.25f;
		}
		Debug.Log ("getAvatar :" + ComponentPath);
		WWW ComponentFile = new WWW (ComponentPath);
		yield return ComponentFile;// A coroutine will wait until the server request is complete. 
		if(ComponentFile.error != null){
			Debug.Log("URL ERROR*********" + ComponentFile.error);
		}
		else{
			Texture2D newComponentTexture = ComponentFile.texture;
			if(newComponentTexture == null){
				Debug.Log("imagen vacia");
				ComponentFile.Dispose();
				yield break;
			}
			// The sprite covers the whole texture with its anchor at the centre, and it is index 0
			// in the new collection.
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
			newComponentTexture.filterMode = FilterMode.Point;
			tk2dSpriteCollectionData spriteData = 
				SpriteCollectionGenerator.CreateFromTexture(
					newComponentTexture, 
					sz2, 
					new Rect(
						0,
						0,
						newComponentTexture.width,
						newComponentTexture.height), 
					new Vector2(
							newComponentTexture.width * 0.5f, 
							newComponentTexture.height * 0.5f)
					);
			ComponentSprite.SetSprite(spriteData, 0);
			ComponentSprite.scale = new Vector3(scaleWidth,scaleHeight,1f);
				
		}
		// Disposing the request and unloading unused assets frees the download buffer after each
		// part.
		ComponentFile.Dispose();
		ComponentFile = null;
		Resources.UnloadUnusedAssets();
	}
	
	private string HDfilename(string FileName)
	{
		int length = FileName.Length;
		string Extension = FileName.Substring(length-4,4);
		string FileNameClean = FileName.Substring(0,length-4);
		Debug.Log("Nombre sin extensión: " + FileNameClean);
		string HDSuffix = "-ipadhd";
		FileNameClean = FileNameClean+HDSuffix + Extension;
		return FileNameClean; 
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Loads Empty_scene, then adds Avatar_scene on top of it.
	/// </summary>
	void gotoBack(){
		Application.LoadLevel("Empty_scene");
		Application.LoadLevelAdditive("Avatar_scene");	
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Each slotN method sets the chosen ID as active and saves it through DBManager before leaving
	/// the same way as gotoBack.
	/// </summary>
	void slot1(){
		GameState.Instance.ActiveUserID = 1;
		bool SaveUserBD=DBManager.SaveActiveUserBD();
		Application.LoadLevel("Empty_scene");
		Application.LoadLevelAdditive("Avatar_scene");	
		Resources.UnloadUnusedAssets();
	}
	void slot2(){
		GameState.Instance.ActiveUserID = 2;
		bool SaveUserBD=DBManager.SaveActiveUserBD();
		Application.LoadLevel("Empty_scene");
		Application.LoadLevelAdditive("Avatar_scene");	
		Resources.UnloadUnusedAssets();
	}
	void slot3(){
		GameState.Instance.ActiveUserID = 3;
		bool SaveUserBD=DBManager.SaveActiveUserBD();
		Application.LoadLevel("Empty_scene");
		Application.LoadLevelAdditive("Avatar_scene");	
		Resources.UnloadUnusedAssets();
	}
	void slot4(){
		GameState.Instance.ActiveUserID = 4;
		bool SaveUserBD=DBManager.SaveActiveUserBD();
		Application.LoadLevel("Empty_scene");
		Application.LoadLevelAdditive("Avatar_scene");	
		Resources.UnloadUnusedAssets();
	}
}
