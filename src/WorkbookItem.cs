/*
 * Each instance is one tile in the workbook list. Setting IdWorkbook links the tile to any running
 * download, whose progress Update shows as a bar and a percentage. updateImage loads the cover,
 * fades it in, and fills the title and level texts. It then shows the stars earned, either as a
 * clipped fill or as a completed ribbon. gotoSheets opens the workbook only when scrolling allows
 * it and no download bar is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorkbookItem : MonoBehaviour {

	public string CoverPath;
	public string textTitle;
	public string textArea;


	private string idWorkbook;


	public tk2dTextMesh WorkbookTitle;
	public tk2dTextMesh WorkbookArea;
	public tk2dSprite WorkbookCover;
	public HealthBar progressBar;
	public tk2dTextMesh ProgressText;
	public tk2dSprite ProgressMask;
	public tk2dSprite DownloadMask;

	public tk2dClippedSprite clippedProgress;

	Download activeDownload;

	public Transform objProgress;
	public Transform objRibbon;
	public Transform objCompleted;
	// Use this for initialization
	void Start () {
		tk2dClippedSprite clip = objProgress.transform.GetComponent<tk2dClippedSprite>();
		// A top-right y of 0 clips the whole height, so the star fill starts empty.
		clip.clipTopRight = new Vector2(1,0f);
	}
	
	// Update is called once per frame
	void Update () {

		if(progressBar.gameObject.activeSelf && activeDownload != null){
			progressBar.SetBar(activeDownload.DownloadProgress);

			// DownloadProgress is read as a 0 to 1 fraction; 0.426 shows "42%" because the cast
			// truncates.
			ProgressText.text = ((int)(activeDownload.DownloadProgress * 100))+"%";
			ProgressText.ForceBuild();
		}
	}

	void ReadSolvedProgress(){

		int num_current_stars  = DBManager.CalculateStarsWorkbook(idWorkbook);
		Debug.Log("Avance del cuaderno: "+num_current_stars);
	

		int num_max_stars = Utilities.numMaxStarsWorkbook(idWorkbook);
		tk2dClippedSprite clip = objProgress.transform.GetComponent<tk2dClippedSprite>();

		if(num_max_stars > 0){
			// Fill height is the share of stars earned, for example 6 of 8 gives 0.75. The check
			// avoids dividing by zero.
			clip.clipTopRight = new Vector2(1f,(float)num_current_stars / (float)num_max_stars);
		}
		// With zero maximum and zero earned this still matches, so such a workbook shows as
		// completed.
		if(num_max_stars == num_current_stars){
			//pone la cinta
			objRibbon.gameObject.SetActive(true);
			objProgress.gameObject.SetActive(false);
			objCompleted.gameObject.SetActive(true);
		}
	}

	public string IdWorkbook {
		get {
			return this.idWorkbook;
		}
		set {
			idWorkbook = value;
			// The found download receives a back reference to this tile.
			activeDownload = DownloadsManager.Instance.isDownloadingWorkbookWithId(idWorkbook);

			if(activeDownload != null){
				activeDownload.WorkBookParent = this;

				if(activeDownload!=null)
				{
					ProgressMask.gameObject.SetActive(true);
					progressBar.gameObject.SetActive(true);
					DownloadMask.gameObject.SetActive(true);
				}
			}
		}
	}

	public IEnumerator updateImage(){

		if(tk2dSystem.CurrentPlatform.Equals("2x")){
			CoverPath = HDfilename(CoverPath);
		}
	
		WWW coverFile = new WWW(CoverPath);
		yield return coverFile;
		if (coverFile.error != null) {
			Debug.Log("URL ERROR*********"+coverFile.error);
		} else {
			Texture2D newCoverTexture = coverFile.texture;
			if(newCoverTexture == null){
				Debug.Log("imagen vacia");
			}
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
			newCoverTexture.filterMode = FilterMode.Point;
			tk2dSpriteCollectionData	spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(newCoverTexture, sz2,	new Rect(0,0, newCoverTexture.width, newCoverTexture.height),new Vector2(newCoverTexture.width*0.5f, newCoverTexture.height*0.5f));
			spriteData.premultipliedAlpha  = true;
			spriteData.material = new Material(Shader.Find("tk2d/PremulVertexColor"));
			spriteData.materials[0] = spriteData.material;
			// Scale comes from the cover's bounds before the new sprite is set, so the texture is
			// stretched to the placeholder's size on each axis.
			float scaleWidth = WorkbookCover.GetBounds().size.x /newCoverTexture.width;
			float scaleHeight = WorkbookCover.GetBounds().size.y /newCoverTexture.height;
			WorkbookCover.SetSprite (spriteData,0);
			WorkbookCover.scale = new Vector3(
				scaleWidth,
				scaleHeight,
				1f
				);
			float Alpha = 0f;
			WorkbookCover.color = new Color(255f, 255f, 255f, Alpha);
			gameObject.SetActive(true);
			// Fades in over 21 steps of 0.025 seconds. Alpha rises by 0.05 per step and reaches 1
			// at step 20.
			for (int i=0;i <= 20; i++) {
				
				WorkbookCover.color = new Color(255f, 255f, 255f, Alpha);
				yield return new WaitForSeconds(0.025f);
				Alpha = (i + 1) * 0.05f;
			} 
		

			WorkbookTitle.text = textTitle;
			WorkbookTitle.ForceBuild();

			if(isVacacionesArea(textArea)){
				WorkbookArea.gameObject.SetActive(false);
			}else{
				WorkbookArea.gameObject.SetActive(true);
				WorkbookArea.text = textArea;
				WorkbookArea.ForceBuild();
			}
		}
		coverFile.Dispose(); 
		coverFile = null;
		Resources.UnloadUnusedAssets ();
		// Runs even when loading failed, so star progress still updates.
		ReadSolvedProgress();
	}

	bool isVacacionesArea(string area){
		if(textArea == "VACACIONES" || textArea == "VACACIONES2" || textArea == "VACACIONES3")
			return true;

		return false;
	}

	void gotoSheets(){
		
		ScrollItem scrollItem = GetComponent<ScrollItem>();
		if(scrollItem.actionEnabled && !progressBar.gameObject.activeSelf){

			GameState.Instance.CurrentWorkbookCode = idWorkbook;
			Application.LoadLevel("SheetsWorkbook_scene");

		}
		
	}

	private string HDfilename(string FileName){
		int fileLength = FileName.Length;
		// Takes the last four characters as the extension, so "cover.png" becomes
		// "cover-ipadhd.png".
		string extension = FileName.Substring(fileLength-4,4);
		Debug.Log ("Extensión: "+extension);
		string name = FileName.Substring(0,fileLength-4);
		Debug.Log ("Nombre sin extensión: "+name);
		string hdSuffix = "-ipadhd";
		return name + hdSuffix + extension;
	}

	public void disableProgress(){
		ProgressMask.gameObject.SetActive(false);
		progressBar.gameObject.SetActive(false);
		DownloadMask.gameObject.SetActive(false);
	}

}
