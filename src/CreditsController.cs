/*
 * Turns a code typed into BoxCode into installed workbooks. The code is sent to a web service, and
 * the first JSON value of the reply is read as a country ID. MEX, COL and SAM each select a fixed
 * list of workbook IDs. The install coroutine copies each workbook zip from streaming assets into
 * the persistent folder, extracts it and records it in DBManager. The Downloading flag blocks back
 * navigation until the install finishes and returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using tk2dRuntime;

public class CreditsController : MonoBehaviour
{
	/// <summary>
	/// True while workbooks install. While it is set, gotoBack does nothing.
	/// </summary>
	private bool Downloading;
	public tk2dUIProgressBar progressBar;
	
	public tk2dTextMesh BoxCode;
	
	private float progressBarChaseVelocity;
	
	/// <summary>
	/// Some IDs appear in more than one list. Any workbook whose folder already exists is skipped.
	/// </summary>
	private static List<string> mexicanWorkbooks = new List<string>(new string[] { "C00001", "C00003", "C00004", "C00011", "C00012", "C00016", "C00017", "C00018", "C00019", "C00025"});
	private static List<string> colombianWorkbooks = new List<string>(new string[] { "C00004", "C00005", "C00007", "C00008", "C00010", "C00011", "C00012", "C00018", "C00019", "C00026"});
	private static List<string> quavilorWorkbooks = new List<string>(new string[] { "C00026" });
	
	// Use this for initialization
	void Start ()
	{
		Downloading = false;
	}
	
	void OnGUI(){
		if(Application.platform == RuntimePlatform.Android && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape){
			gotoBack();
			return;
		}
	}
	
	void gotoBack(){
		if(!Downloading){
			Application.LoadLevel("Empty_scene");
			Application.LoadLevelAdditive("MainMenu_scene");	
			Resources.UnloadUnusedAssets();
		}
	}

	void gotoDownloadPack(){
		Debug.Log("Codigo introducido: " + BoxCode.text);
		string Codigo = BoxCode.text;
		// The box is cleared and committed before validation starts, so the user sees it empty at
		// once.
		BoxCode.text=string.Empty;
		BoxCode.Commit();
		StartCoroutine(ValidateCode(Codigo));
	}
	
	private IEnumerator ValidateCode(string code){
		string URLServiceCode = "http://codes.example/checkCode/" + code;
		
		// Stays NOT FOUND when the reply can't be parsed, and becomes -1 on a network error.
		// Neither value matches a country, so nothing installs.
		string IDCountry = "NOT FOUND";
		WWW request = new WWW(URLServiceCode);
		yield return request;
		
		if(request.error != null){
			IDCountry = "-1";
			Debug.Log("*********ERROR AL DESCARGAR ===============================> " + request.error.ToString());
		}else{
			Debug.Log(request.text);
			JSONObject j = new JSONObject(request.text, false);
			if(j){
				Debug.Log(j.type);
				// The country ID is taken from the first element of the parsed reply.
				JSONObject objID = j.list[0];
				if(objID){
					IDCountry=objID.str;
					Debug.Log("JSON encontrado:" + IDCountry);
				}
			}
		}

		if(IDCountry != null){
			if(IDCountry.Equals("MEX")){
				Downloading = true;
				Debug.Log("Descargando paquetes de MEX");
				StartCoroutine(installPreinstalledWorkbooks(mexicanWorkbooks));
			}
			
			if(IDCountry.Equals("COL")){
				Downloading = true;
				Debug.Log("Descargando paquetes de COL");
				StartCoroutine(installPreinstalledWorkbooks(colombianWorkbooks));
			}
			
			if(IDCountry.Equals("SAM")){
				Downloading = true;
				Debug.Log("Descargando paquetes de SAM");
				StartCoroutine(installPreinstalledWorkbooks(quavilorWorkbooks));
			}
			
		}
		yield return 0;
		
	}

	private IEnumerator installPreinstalledWorkbooks (List<string> defaultWorkbooks)
	{

		int numBooksInstall = defaultWorkbooks.Count;
		int actualBookInstall = 0;
		float installProgress = 0;
		
		progressBar.gameObject.SetActive(true);
		
		foreach (string workbookId in defaultWorkbooks)
		{
			// Progress is computed before each book, so with 10 books the bar shows 0, 0.1, and up
			// to 0.9.
			installProgress = (float)actualBookInstall / (float)numBooksInstall;
			StartCoroutine(updateProgressBar(installProgress));
			
			if (System.IO.Directory.Exists(Application.persistentDataPath + "/" + workbookId))
			{
				Debug.Log("LA CARPETA YA EXISTE, NO SE DESCOMPRIME EL CUADERNO");
				// Ya existe la carpeta del cuaderno
			}
			else
			{
				string fileName = workbookId + ".zip";
				string filePath = "";
				// Streaming assets are read through WWW because on Android they sit inside the
				// APK.
				filePath = System.IO.Path.Combine(Application.streamingAssetsPath, fileName);

				Debug.Log("*****DESCARGAMOS   " + filePath);
				
				WWW www = new WWW(filePath);
				yield return www;
				
				string cachedZip = Application.persistentDataPath + "/" + fileName;
				
				// FileMode.Create overwrites any zip left over from an earlier run.
				System.IO.FileStream cache = new System.IO.FileStream(cachedZip, System.IO.FileMode.Create);
				
				Debug.Log("*****HEMOS DESCARGADO   " + www.bytes.Length + " bytes");
				cache.Write(www.bytes, 0, www.bytes.Length);
				cache.Close();
				www.Dispose();
				
				Debug.Log("*****DESCOMPRIMIMOS   " + cachedZip);
				// Extracts into a folder named after the workbook ID, which is the folder checked
				// above.
				Zipit.ExtractZipFile(cachedZip, string.Empty, Application.persistentDataPath + "/" + workbookId);
				
				DBManager.SavePurchasedWorkBook(workbookId);
				DBManager.updateWorkbookVersion(workbookId, Utilities.getWorkBookVersion(Utilities.getWorkbokPlistPath(workbookId)));
				
			}
			
			actualBookInstall++;
		}

		// Comprobar actualizaciones
		DownloadsManager.Instance.checkUpdates();
		
		List<Workbook> PurchasedWorkBooks = new List<Workbook>();
		PurchasedWorkBooks = DBManager.getPurchasedWorkBooks();
		
		
		// Cleared before gotoBack, which would otherwise do nothing.
		Downloading = false;
		gotoBack();
		yield return 0;
	}
	
	private IEnumerator updateProgressBar(float newValue)
	{	
		// Runs at once when started, because the value is set before the first yield.
		progressBar.Value = newValue;
		
		yield return 0;
	}
}
