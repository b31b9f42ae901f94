/*
 * Builds the user's workbook list. For every persistent-data folder whose name starts with C, each
 * plist inside becomes a WorkbookItem tile under the scroll, filled by CreateWorkbook from the
 * plist's cover, level and Spanish title. The shop button slides in after one second, and on
 * Android the Escape key returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class myWorkbooksController : MonoBehaviour {

	public Transform Workbook;
	public ScrollMenu Scroll;
	public Transform ShopAccess;

	// Use this for initialization
	void Start () {
		StartCoroutine(moveShopAccess());
		StartCoroutine(updateMyWorkbooks());
	}

	void Awake()
	{
		Resources.UnloadUnusedAssets ();
	}

	// Update is called once per frame
	void Update () {

	}

	void OnGUI ()
	{

		if (Application.platform == RuntimePlatform.Android)
		{
			// OnGUI can run several times per frame, so matching only KeyUp makes one press
			// trigger a single return.
			if (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape)
			{
				gotoBack();
				return;
			}
		}
	}

	private void gotoBack(){
		// Each scene change loads Empty_scene, adds the target scene on top, then unloads assets
		// no longer referenced.
		Application.LoadLevel ("Empty_scene");
		Application.LoadLevelAdditive ("MainMenu_scene"); 
		Resources.UnloadUnusedAssets ();
	}

	private void gotoShop(){
		Application.LoadLevel ("Empty_scene");
		Application.LoadLevelAdditive ("Shop_scene"); 
		Resources.UnloadUnusedAssets ();
	}

	IEnumerator moveShopAccess(){
		yield return new WaitForSeconds(1f);
		iTween.MoveBy(ShopAccess.gameObject,new Vector3(-135f,-125f,0), 1f);
		yield return 0;
	}

	IEnumerator updateMyWorkbooks(){
		string RutaLocal = Application.persistentDataPath;
		
		DirectoryInfo dir = new DirectoryInfo(RutaLocal);
		DirectoryInfo[] info = dir.GetDirectories("C*");
		float xPos = 172f;
		float yPos = 530f;
		int seq = 1;
		ScrollMenu menu = Scroll.GetComponent<ScrollMenu>();


		foreach (DirectoryInfo d in info)
		{
			string carpeta = d.Name;
			string rutaCuaderno = RutaLocal+"/"+carpeta;
			DirectoryInfo infoCuaderno = new DirectoryInfo(rutaCuaderno);
			FileInfo[] infoF = infoCuaderno.GetFiles("*.plist");

			foreach (FileInfo f in infoF)
			{  

				Transform item = (Transform)Instantiate(Workbook, new Vector3(xPos,yPos,-1), Quaternion.identity);

				tk2dButton button = item.GetComponent<tk2dButton>();
				// Tiles start hidden; updateImage activates a tile only once its cover loads, so a
				// tile whose cover fails stays hidden.
				item.gameObject.SetActive(false);

				WorkbookItem itemWorkbook = item.GetComponent<WorkbookItem>();
				// Set before the image coroutine starts, so any running download is linked to the
				// tile from the beginning.
				itemWorkbook.IdWorkbook = carpeta;

				CreateWorkbook(itemWorkbook,rutaCuaderno,f.Name,xPos,yPos);
				
				item.transform.parent = Scroll.transform;
			} 
		}
		menu.RepositionChildren();
		yield return 0;
	}

	private void CreateWorkbook(WorkbookItem itemWorkbook, string ruta, string plist, float posX, float posY){

		string rutaPlist = ruta+"/"+plist;
		PList workbookPlist = new PList (rutaPlist);
		string CoverImageName = (string)workbookPlist ["Miniatura"];

		itemWorkbook.CoverPath = "file://"+ruta+"/"+CoverImageName;

		string area = (string)workbookPlist ["Nivel"];
		itemWorkbook.textArea = area;

		Dictionary<object, object> nombreIdiomas = new Dictionary<object, object>();
		nombreIdiomas = (Dictionary<object, object>) workbookPlist ["Titulo"];
		// Only the "ES" entry of Titulo is used; a plist without it throws KeyNotFoundException.
		string titulo = (string)nombreIdiomas["ES"];
		itemWorkbook.textTitle = titulo;


		StartCoroutine(itemWorkbook.updateImage());
	}

}
