/*
 * Downloads the workbook archives of a catalog pack and keeps track of the downloads that are
 * running. DownloadsManager creates a Download component on a new GameObject, sets its pack and
 * owner, and calls startDownload. The coroutine adds itself to the shared ActiveDownloads list,
 * then fetches each workbook id's zip from the server, saves and extracts it under persistent
 * data, and records the versions and the pack. Finally it notifies its owner and destroys its
 * GameObject, and OnDestroy removes it from the list. Other screens ask the manager, by pack or by
 * workbook id, for a download in progress and read its DownloadProgress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;



public class Download :MonoBehaviour{
	public WWW fileDownload;
	public ShopItem ShopItemParent;
	public WorkbookItem WorkBookParent;
	public CatalogPack pack;
	
	public float DownloadProgress;
	
	bool downloading;
	bool downloaded;
	
	int numFiles = 1;
	/// <summary>
	/// Starts at -1 so that the first increment inside the loop makes it 0.
	/// </summary>
	int currentIndexFileDownloading = -1;
	bool failed;
	
	
	void Update () {
		
		// Each finished file counts 1/numFiles, the current file adds its own share, and 0.01 is
		// added on top; e.g. with 3 files, the second file (index 1) at 0.5 gives 0.167 + 0.333 +
		// 0.01 = 0.51.
		if(downloading)
			DownloadProgress = (fileDownload.progress/numFiles) + ((1/(float)numFiles)*currentIndexFileDownloading) + 0.01f;
		else if(this.downloaded)
           	DownloadProgress = 1F;
	}
	
	public void startDownload() {
		this.StartCoroutine(beginDownload());

		// Keeps the download alive across scene changes, because the coroutine runs on this
		// component.
		DontDestroyOnLoad(this);
	}
	

   IEnumerator beginDownload()
    {
		downloading = true;
		
		Debug.Log ("Empezamos la descarga de los cuadernos: " + pack.IdsCuadernos);
		
		string[] codsCuadernos = pack.IdsCuadernos.Split('|');
		
		numFiles = codsCuadernos.Length;
		// This runs before the first yield, so the download is already listed when startDownload
		// returns.
		DownloadsManager.Instance.AddItem(this);
		
		for (int i = 0; i < numFiles; i++) 
		{
			currentIndexFileDownloading ++;
			downloading = true;
			
			string urlDescarga = GameState.Instance.SERVER_URL + "/" + codsCuadernos[i] + ".zip";
			Debug.Log("DESCARGANDO FICHERO :" +  urlDescarga);
			fileDownload = new WWW(urlDescarga);
			
				yield return fileDownload;
			
		    		downloading = false;
		
		            if(fileDownload.error != null)
		            {
		                Debug.Log("*********ERROR AL DESCARGAR ===============================> "+ fileDownload.error.ToString());
		            	downloading = false;
		            	// failed stays set for the rest of the loop; the remaining files are still
		            	// tried, but the pack is not saved as downloaded.
		            	failed = true;
		            }// if
		            else
		            {
						Debug.Log("FICHERO DESCARGADO DESDE :" + urlDescarga);
		                //Indicamos donde guardaremos nuestro zip
		                string cachedZip = Application.persistentDataPath + "/" + codsCuadernos[i] + ".zip";
						
						//Descargamos el código cache DEL ZIP
		                FileStream cache = new FileStream(cachedZip, FileMode.Create);
		            	//Escribimos el fichero descargado ccon el WWW en el FileStream previamente descargado.
						cache.Write(fileDownload.bytes, 0, fileDownload.bytes.Length);
		                //Cerramos la secuencia de cache.
						cache.Close();
		                Debug.Log("Cache saved: " + cachedZip);
		                //Descomprimimos el cachedZip
						Zipit.ExtractZipFile(cachedZip, string.Empty, Application.persistentDataPath + "/" + codsCuadernos[i]);
							DBManager.updateWorkbookVersion(codsCuadernos[i], Utilities.getWorkBookVersion(Utilities.getWorkbokPlistPath(codsCuadernos[i])));
						
							downloaded = true;
		            }// else
	            
	    }// for
		
		if(!failed)
			DBManager.SaveDownloadedPack(pack.PackId);
		
		
		if(this.ShopItemParent != null) {
			this.ShopItemParent.checkDownloaded();
		}
		if(this.WorkBookParent != null) {
			this.WorkBookParent.disableProgress();
		}
		
		// Destroying the object triggers OnDestroy, which removes this download from
		// ActiveDownloads.
		Destroy(gameObject);
		yield return 0;
    }// IEnumerator

	void OnDestroy() {
		DownloadsManager.Instance.RemoveItem(this);
	}

}


public class DownloadsManager {

	private static DownloadsManager instance;

	/// <summary>
	/// Holds Download instances only; the lookups below cast each entry to Download.
	/// </summary>
	public List<object> ActiveDownloads = new List<object>();
	
	public DownloadsManager()
	{
		// A second construction only logs and leaves the existing instance in place.
		if (instance != null)
		{
			Debug.LogError("Cannot have two instances of singleton. Self destruction in 3...");
			return;
		}
		
		instance = this;
	}

	public static DownloadsManager Instance
	{
		get
		{
			if (instance == null)
			{
				Debug.Log("NUEVO DOWNLOAD MANAGER*************************************************");
				new DownloadsManager();
			}
			
			return instance;
		}
	}

	public void AddItem(Download download) {
		this.ActiveDownloads.Add(download);
	}

	public void RemoveItem(Download download) {
		this.ActiveDownloads.Remove(download);
	}

	//esta función nos devuelve la descarga en curso del paquete de cuadernos que recibe como parámetro
	public Download isDownloadingPack(CatalogPack pack) {
		foreach(Download down in this.ActiveDownloads) {
			if(down.pack.PackId == pack.PackId)
				return down;
		}

		return null;
	}

	public Download isDownloadingWorkbookWithId(string workbookId) {
		foreach(Download down in this.ActiveDownloads) {

			// The first running download whose pipe-separated workbook ids contain the id is
			// returned.
			string[] codWorkbooks = down.pack.IdsCuadernos.Split('|');
			for(int i = 0; i < codWorkbooks.Length; i++) {
				if(codWorkbooks[i] == workbookId) return down;
			}
		}
		
		return null;
	}

	public void checkUpdates() {
		GameObject updater = new GameObject();
		updater.AddComponent<VersionsUpdater>();
		updater.GetComponent<VersionsUpdater>().startUpdating();
	}

	public Download StartNewDownload(ShopItem item) {
		GameObject newItem = new GameObject();
		newItem.AddComponent<Download>();
		newItem.GetComponent<Download>().pack = item.Pack;
		newItem.GetComponent<Download>().ShopItemParent = item;
		newItem.GetComponent<Download>().startDownload();

		return newItem.GetComponent<Download>();
	}

	/// <summary>
	/// The pack built here has only its workbook id set and has no ShopItemParent. The parents are
	/// read only when the coroutine ends, so a WorkBookParent set after this returns is still
	/// notified.
	/// </summary>
	public Download StartWorkBookDownload(string workbookId) {
		GameObject newItem = new GameObject();
		

		CatalogPack pack = new CatalogPack();
		pack.IdsCuadernos = workbookId;

		newItem.AddComponent<Download>();
		newItem.GetComponent<Download>().pack = pack;
		newItem.GetComponent<Download>().startDownload();

		return newItem.GetComponent<Download>();
		
	}


}
