using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Builds the prize row and sheet cards for the current workbook and unlocks prizes by stars
/// earned.
/// </summary>
public class ThumbnailController : MonoBehaviour {

	public Transform Thumbnail; 
	public Transform Prize;
	
	Workbook currentWorkbook;
	
	public tk2dTextMesh WorkbookTitle;
		
	public tk2dSpriteAnimator animExplosion;
	
	public List<ItemPrize> itemPrizes;
	
	void Start () {
	
	 	
	  	Resources.UnloadUnusedAssets();
		
		currentWorkbook = new Workbook(GameState.Instance.CurrentWorkbookCode);
		
		//limpiamos posibles operaciones en la lista después de haber acabado con un cuaderno anterior
		GameState.Instance.Operations.Clear();
		// Clears leftovers from a previously played workbook before this one starts.
		GameState.Instance.FailsOps = 0;
			
		WorkbookTitle.text = currentWorkbook.Titulo;
		
		WorkbookTitle.ForceBuild();
		
		StartCoroutine(createItemPrizes());
		
		
		
		
	}
	
	void Update () {
	
	}
	
	IEnumerator updateThumbnails() {
		string RutaLocal = Application.persistentDataPath + "/" + currentWorkbook.WorkbokId;
    		
		DirectoryInfo dir = new DirectoryInfo(RutaLocal);
		
		// Only subfolders starting with "C" are sheets, and each needs a plist named after its
		// folder.
		DirectoryInfo[] info = dir.GetDirectories("C*");
		
		// First row starts at x 127, y 530, cards 200 apart; after the fifth card the rest go on a
		// row at y 310.
		float xPos = 127f;
		float yPos = 530f;
		int i = 1;
		float retraso = 0.2f;
		float duracion = 1.0f;
		foreach (DirectoryInfo d in info)
		{
			//Se obtiene el nombre de la carpeta.
			string carpeta = d.Name;
			string rutaFicha = RutaLocal+ "/" + carpeta;
			DirectoryInfo c = new DirectoryInfo(rutaFicha);
			FileInfo[] infoF = c.GetFiles (carpeta + ".plist");
			foreach (FileInfo f in infoF)
			{	
					// Creamos el objeto Thumbnail
					Transform item = (Transform)Instantiate(Thumbnail, new Vector3(512f, -150f, -1f), Quaternion.identity);
					Thumbnail itemThumbnail = item.GetComponent<Thumbnail>();
					// Cargamos en el objeto la información necesitada
					itemThumbnail.idSheet = carpeta;
					itemThumbnail.idWorkbook = GameState.Instance.CurrentWorkbookCode;
					itemThumbnail.delay = retraso;
					itemThumbnail.duration = duracion;
					CreateThumbnail(itemThumbnail, rutaFicha, f.Name, xPos, yPos);
					// Modificamos la posición donde debe aparecer la próxima ficha
					xPos = xPos+200;
					
					if(i==5) {
						xPos = 127f;
						yPos = 310f;
					}
					
					// Modificamos parámetros para controlar la animación del desplazamiento
					i++;
					// Each card starts moving 0.2 s after the previous one.
					retraso +=0.2f;
				}
		}
	    yield return 0;
		
	}
	
	void unlockAchievedPrizes() {
		
		
		int stars = DBManager.CalculateStarsWorkbook(GameState.Instance.CurrentWorkbookCode);
		int maxStars = Utilities.numMaxStarsWorkbook(GameState.Instance.CurrentWorkbookCode);
		
		// Prize i unlocks at (i+1)/numPrizes of maxStars. With 3 prizes and 7 of 10 stars (0.7),
		// thresholds 0.333, 0.667 and 1 unlock the first two.
		float factor = (float)stars / (float)maxStars;
		
		
		
		int numPrizes = itemPrizes.Count;
		
		float factorPerPrize = (float)1 / (float)numPrizes;
		
		for(int i = 0; i < numPrizes; i++) {
			
			ItemPrize itemPrize = itemPrizes[i];
			float minimo = factorPerPrize * (i+1);
			
			// Keeps float rounding from pushing the last threshold above 1.
			if(minimo > 1) {
				minimo = 1;
			}
			
			Debug.Log("------PREMIO: " + itemPrize.prize.Name + " PORCENTAJE " + factor + " ESCALON " + minimo);
			//desbloqueamos los premios que correspondan
			if(factor >= minimo) {
				
				// Prizes already saved unlock silently; newly reached ones are saved and play the
				// effect.
				if(DBManager.isUnlockedPrizeForCurrentUser(itemPrize.prize)) { 
					//el premio ya está desbloqueado
					itemPrize.unlockPrize();
				}
				
				else {
					DBManager.SavePrizeCurrentUser(itemPrize.prize);
					itemPrize.unlockPrize();
					itemPrize.unlockEffect();
				}
			}
		}
		
	}
	
	// Definimos el método para crear los objetos Thumbnails
	void CreateThumbnail(Thumbnail itemThumbnail, string ruta, string plist, float posX, float posY)
	{
		
		string fpath = ruta + "/" + plist;	
		PList pl = new PList(fpath);
	
		Dictionary<object,object> keyCabecera = new Dictionary<object,object>();
		// The plist must hold a "Cabecera" dictionary with a "Miniatura" image name.
		keyCabecera = (Dictionary<object,object>)pl["Cabecera"];
	
		//Se asigna la imagen de portada
		string imagenMiniatura = (string)keyCabecera["Miniatura"];
		itemThumbnail.CoverPath = "file://" + ruta + "/" + imagenMiniatura;
		
		// Pasamos a la fución de actualización de imágenes la posición final, en lugar establecer un número de Thumnails por fila,
		// consideramos que la pantalla entra en 30 porciones aproximadas por las que podemos colocar las fichas sin que 
		// queden vacíos en la pantalla
		itemThumbnail.xFinal = posX;
		itemThumbnail.yFinal = posY;
		
		// Score lookup uses the first 9 characters of the plist name; shorter names throw.
		itemThumbnail.numberStars = DBManager.ScoreForSheet(plist.Substring(0,9));
		
		StartCoroutine(itemThumbnail.updateImage());
		
		itemThumbnail.updateActiveStars();
		
	}
	
	/// <summary>
	/// Prizes are placed 192 units apart from x 129.
	/// </summary>
	IEnumerator createItemPrizes() {
		
		//initial X pos prize
		float posPrize_X = 129f;
		float posPrize_Y = 92.62f;
		
		float distance = 192f;
		
		itemPrizes = new List<ItemPrize>();
		
		for(int i = 0; i < currentWorkbook.Prizes.Count; i++ ) {
			
			Prize prize = currentWorkbook.Prizes[i] ;
			
			Debug.Log ("---Creando premio: " + prize.Name);
			
			Transform item = (Transform)Instantiate(Prize, new Vector3(posPrize_X, posPrize_Y, -4), Quaternion.identity);
			
			ItemPrize itemPrize = item.GetComponent<ItemPrize>();
			
			itemPrize.prize = prize;

			StartCoroutine(itemPrize.updateImage());
			
			item.gameObject.SetActive(true);
			
			itemPrizes.Add(itemPrize);
			//left position for next thumbnail
			posPrize_X = posPrize_X+distance;

			
		}
		// Runs while cover downloads may still be pending; updateImage reads prize.Unlocked when
		// it ends, so the dimming stays consistent.
		unlockAchievedPrizes();
		
		yield return new WaitForSeconds(0.2f);
		
		StartCoroutine(updateThumbnails());

		yield return 0;
	}

	void OnGUI() {
		// Android back key returns to the workbooks list.
		if((Application.platform == RuntimePlatform.Android) && 
			 (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape) )
		{
			gotoBack();
			return;
		}
		

	}

	void gotoBack() { 
	
		Application.LoadLevel("Empty_scene");
		Application.LoadLevelAdditive("MyWorkbooks_scene");
		
		Resources.UnloadUnusedAssets();
	}
}
