/*
 * Fills the backgrounds scroll menu once, at start. It clears the scroll and adds a
 * Background_MenuItem for each thumbnail PNG in the Fondos folder under persistent data. It then
 * adds one for each background prize the current user has unlocked, and repositions the children.
 * Each item loads its image in a coroutine, so images can appear after the layout is done.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class BackgroundsScroll : MonoBehaviour {

	public ScrollMenu scroll;
	public Transform Background_Menu_Item_Object;

	void Start () {
	
		LoadBackgrounds();
	}
	

	void Update () {
	
	}

	void LoadBackgrounds(){
		Debug.Log("Empezamos a buscar fondos");

		string auxText = string.Empty;

		scroll.RemoveAllChildren();
		
		DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath );
		// The pattern has no wildcard, so at most the one folder named Fondos matches.
		DirectoryInfo[] info = dir.GetDirectories("Fondos");
		
		foreach (DirectoryInfo d in info)
		{
			string rutaAux = Application.persistentDataPath+"/"+d.Name;
			
			DirectoryInfo dir2 = new DirectoryInfo(rutaAux);
			
			FileInfo[] info2 = dir2.GetFiles("*.png");
			
			foreach (FileInfo d2 in info2)
			{    
				// Keeps only names containing "menu" and skips the "-ipadhd" copies, so each
				// thumbnail is listed once.
				if(!d2.Name.Contains("-ipadhd") && d2.Name.Contains("menu")){

					Transform item = (Transform)Instantiate(Background_Menu_Item_Object, new Vector3(0,0,-1), Quaternion.identity);
					Background_MenuItem backgroundItem = item.GetComponent<Background_MenuItem>();
					StartCoroutine(backgroundItem.createBackgroundItem("file://"+rutaAux+"/"+d2.Name));
					item.transform.parent = scroll.transform;
				}
				
			}        
		}  


		List<Prize> unlockedPrizes = new List<Prize>();
		unlockedPrizes = DBManager.UnlockedPrizesForCurrentUser((int)tPrizeElementType.kPremioBackground);
		Debug.Log("BACKGROUNDS  DESBLOQUEADOS "+ unlockedPrizes.Count);
		foreach(Prize prize in unlockedPrizes){
			Debug.Log("Elemento desbloqueado : "+prize.Name);
			Debug.Log("PATH"+ prize.Path.Replace(".png","_menu.png"));

			Transform item = (Transform)Instantiate(Background_Menu_Item_Object, new Vector3(0,0,-1), Quaternion.identity);
			Background_MenuItem backgroundItem = item.GetComponent<Background_MenuItem>();
			// Prize paths are appended to persistentDataPath and switched to their thumbnail name,
			// so "/x/bg.png" becomes "/x/bg_menu.png".
			StartCoroutine(backgroundItem.createBackgroundItem("file://"+Application.persistentDataPath+prize.Path.Replace(".png","_menu.png")));
			item.transform.parent = scroll.transform;
		}

		scroll.RepositionChildren();
	}
		
	private void CreateStickerMenuItem(Sticker_MenuItem item, string path){
	}
}
