/*
 * Runs an exercise viewer in one of two modes chosen by ViewerType. In SHEETVIEWER mode it reads
 * the sheet's plist from persistent storage, fills the header, and then, based on the header's
 * "Tipo", starts coroutines that clone prefabs into SheetItem objects for drag, selection,
 * drawing, puzzle, counting or operation-thumbnail exercises. In OPVIEWER mode it lays out one
 * arithmetic operation as rows of digit boxes with an empty answer row. The loaders append to the
 * public lists, and the *End methods scan those lists before ShowSuccess or ShowCheck runs. Start
 * must run first, because it sets idWorkbook, idSheet and the lists that everything else uses;
 * GameState carries the current codes, the operation records and the fail count across scenes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One controller per viewer scene; most public fields are scene references (prefabs, sprites,
/// fonts, animations) that the loaders clone or toggle.
/// </summary>
public class ViewerController : MonoBehaviour {
	
	/// <summary>
	/// Width and height of a number box, used only by the operation layout; scaled by FactorScale
	/// they give 42 and 53 per box in GetOperationData's centring offsets.
	/// </summary>
	private const float widthNumberBox = 84;
	private const float heightNumberBox = 106;
	
	/// <summary>
	/// Header y position when it is extended; moveHeader tweens objHeader back to this value.
	/// </summary>
	public const float PosHeaderVisible = 683;
	/// <summary>
	/// Halves sizes: it scales "-ipadhd" images on the 2x platform, text offsets, puzzle bounds and
	/// the operation layout.
	/// </summary>
	private const float FactorScale = 0.5f;
	
	/// <summary>
	/// Must be exactly "SHEETVIEWER" or "OPVIEWER"; any other value makes Start do nothing, and
	/// gotoBack and CountEnd also branch on it.
	/// </summary>
	public string ViewerType;
	private string idSheet;
	private string idWorkbook;
	/// <summary>
	/// Index into the plist's "Operaciones" list, taken from GameState in OPVIEWER mode.
	/// </summary>
	private int OpNumber;
	
	public tk2dTextMesh SheetTitle;
	public tk2dTextMesh SheetDescription;
	public tk2dSprite SheetHeader;
	public tk2dSprite Fondo;
	
	public Transform SlideItem;
	public Transform ContainerItem;
	public Transform TextItem;
	public Transform PuzzleItem;
	public Transform MathBar;
	public Transform NumberBox;
	public Transform FloatingNumber;
	public Transform Operator;
	public Transform OpLine;
	
	
	public GameObject PaintToolBox;
	public GameObject go_ActiveTool;
	
	public tk2dSpriteAnimator animExplosion;
	public tk2dSpriteAnimator animCheck;
	
	public tk2dSprite leftPanel;
	public tk2dSprite rightPanel;
	
	public Transform SuccessItem;
	
	public tk2dSpineSkeleton VirutilloMal1;
	public tk2dSpineSkeleton VirutilloMal2;
	public tk2dSpineSkeleton VirutilloMal3;
	
	public tk2dSpineSkeleton VirutilloBien1;
	public tk2dSpineSkeleton VirutilloBien2;
	public tk2dSpineSkeleton VirutilloBien3;
	public tk2dSpineSkeleton VirutilloBien4;
	public tk2dSpineSkeleton VirutilloBien5;
	
	public GameObject objHeader;
	public GameObject objRibbon;
	/// <summary>
	/// Toggled by moveHeader; Start sets it to true in sheet mode because the header begins in its
	/// extended position.
	/// </summary>
	public bool ExtendedHeader;
	
	public bool HasHeader;
	
	/// <summary>
	/// Set from the header's "Tipo" in showSheet; gotoBack and GetStarsNumber compare it with
	/// "Dibujo".
	/// </summary>
	public string SheetType;
	/// <summary>
	/// Seconds ShowSuccess waits before showing the result; showSheet sets it per sheet type (1.3,
	/// 1.0 or 0).
	/// </summary>
	private float delaySuccess;
	/// <summary>
	/// Centre position for the check animation; GetOperationData moves it beside the answer row
	/// before ShowCheck uses it.
	/// </summary>
	private float posCheckX = 512;
	private float posCheckY = 384;
	
	public tk2dFont f20;
	public tk2dFont f21;
	public tk2dFont f24;
	public tk2dFont f26;
	public tk2dFont f30;
	
	/// <summary>
	/// Filled by the Load coroutines. SlideEnd, SelectionEnd and CountEnd scan the slide, selection
	/// and number-container lists to decide whether the sheet is finished.
	/// </summary>
	public List<SheetItem> Containers_Array;
	public List<SheetItem> Sustitution_Array;
	public List<SheetItem> SlideItems_Array;
	public List<SheetItem> SelectionItems_Array;
	public List<SheetItem> StaticSlideItems_Array;
	public List<Vector2> PuzzlePositions_Array;
	public List<SheetItem> NumberContainers_Array;
	public List<SheetItem> CountItems_Array;
	public List<SheetItem> Operations_Array;
	
	public Transform Pencil;
	public Transform Eraser;
	public Transform Painter;
	
	public AudioClip ErrorSound;
	public AudioClip SuccessSound;
	
	/// <summary>
	/// URL of the header narration; it stays empty when the narration file name contains ".mp3",
	/// and moveHeader replays it only while NarrationExist is true.
	/// </summary>
	private string pathNarration;
	private bool NarrationExist;
	
	/// <summary>
	/// Set by ShowSuccess; once true, moveHeader and ActivatePainter do nothing.
	/// </summary>
	private bool EndedSheet;
	
	/// <summary>
	/// Drawing inputs for GetStarsNumber on "Dibujo" sheets; showSheet resets them to 0 and 1
	/// before loading the drawing.
	/// </summary>
	public float DrawQuantity;
	public int ColorsNumber;
	public bool endDraw;
	public bool OnlyText;
	
	private Workbook actualWorkbook;
	
	void Start () {
		// Reset so that sheet types that set no delay show success at once.
		delaySuccess = 0f;
		if (ViewerType.Equals("SHEETVIEWER")) {
			idWorkbook = GameState.Instance.CurrentWorkbookCode;
			idSheet = GameState.Instance.CurrentSheetCode;
			// Built before ChooseHeaderColor, which reads its Type to choose the header sprites.
			actualWorkbook = new Workbook (GameState.Instance.CurrentWorkbookCode);
			ExtendedHeader = true;
			// The lists are created before any loader coroutine starts, because the loaders only
			// Add to them.
			Containers_Array = new List<SheetItem>();
			SlideItems_Array = new List<SheetItem>();
			SelectionItems_Array = new List<SheetItem>();
			NumberContainers_Array = new List<SheetItem>();
			CountItems_Array = new List<SheetItem>();
			Operations_Array = new List<SheetItem>();
			Sustitution_Array = new List<SheetItem>();
			ChooseHeaderColor ();
			StartCoroutine(showSheet());
		}
		if (ViewerType.Equals("OPVIEWER")) {
			idWorkbook = GameState.Instance.CurrentWorkbookCode;
			idSheet = GameState.Instance.CurrentSheetCode;
			OpNumber = GameState.Instance.CurrentOperationNumber;
			// Only number boxes are built for an operation, so this is the only list allocated in
			// this mode.
			NumberContainers_Array = new List<SheetItem>();
			HasHeader = false;
			// The toolbox must be active first, because ActivatePainter does nothing while
			// PaintToolBox is inactive.
			PaintToolBox.SetActive(true);
			ActivatePainter();
			SelectPencil();
			StartCoroutine(GetOperationData());
		}
	}

	/// <summary>
	/// Maps the workbook area to a matching header and ribbon sprite pair. Each group of enum
	/// values shares one pair, and an area outside every group leaves the prefab sprites unchanged.
	/// </summary>
	private void ChooseHeaderColor () {
		if (actualWorkbook.Type == WorkbookArea.CIENCIAS || actualWorkbook.Type == WorkbookArea.CIENCIAS2) {
			tk2dSprite spriteHeader = objHeader.GetComponent<tk2dSprite>();
			spriteHeader.SetSprite("fi_cab_ciencias");
			tk2dSprite spriteRibbon = objRibbon.GetComponent<tk2dSprite>();
			spriteRibbon.SetSprite("fi_pes_ciencias");
		}
		if (actualWorkbook.Type == WorkbookArea.MATEMATICAS || actualWorkbook.Type == WorkbookArea.MATEMATICAS2) {
			tk2dSprite spriteHeader = objHeader.GetComponent<tk2dSprite>();
			spriteHeader.SetSprite("fi_cab_matematicas");
			tk2dSprite spriteRibbon = objRibbon.GetComponent<tk2dSprite>();
			spriteRibbon.SetSprite("fi_pes_matematicas");
		}
		if (actualWorkbook.Type == WorkbookArea.LENGUA || actualWorkbook.Type == WorkbookArea.LENGUA2) {
			tk2dSprite spriteHeader = objHeader.GetComponent<tk2dSprite>();
			spriteHeader.SetSprite("fi_cab_lengua");
			tk2dSprite spriteRibbon = objRibbon.GetComponent<tk2dSprite>();
			spriteRibbon.SetSprite("fi_pes_lengua");
		}
		if (actualWorkbook.Type == WorkbookArea.INGLES || actualWorkbook.Type == WorkbookArea.INGLES1 || actualWorkbook.Type == WorkbookArea.INGLES2 ||actualWorkbook.Type == WorkbookArea.INGLES3) {
			tk2dSprite spriteHeader = objHeader.GetComponent<tk2dSprite>();
			spriteHeader.SetSprite("fi_cab_ingles");
			tk2dSprite spriteRibbon = objRibbon.GetComponent<tk2dSprite>();
			spriteRibbon.SetSprite("fi_pes_ingles");
		}
		if (actualWorkbook.Type == WorkbookArea.VACACIONES || actualWorkbook.Type == WorkbookArea.VACACIONES2 || actualWorkbook.Type == WorkbookArea.VACACIONES3) {
			tk2dSprite spriteHeader = objHeader.GetComponent<tk2dSprite>();
			spriteHeader.SetSprite("fi_cab_vacaciones");
			tk2dSprite spriteRibbon = objRibbon.GetComponent<tk2dSprite>();
			spriteRibbon.SetSprite("fi_pes_vacaciones");
		}
	}
	
	void OnGUI()
	{
		// On Android the hardware back key arrives as Escape; reacting on KeyUp handles one press
		// once instead of on every OnGUI pass.
		if (Application.platform == RuntimePlatform.Android && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape) {
			gotoBack();
			return;
		}
	}

	/// <summary>
	/// Loads the empty scene and then adds the destination scene. An operation returns to the sheet
	/// viewer; a sheet returns to the workbook list.
	/// </summary>
	private void gotoBack() {
		if (ViewerType.Equals("OPVIEWER")) {
			Application.LoadLevel ("Empty_scene");
			Application.LoadLevelAdditive ("SheetViewer_scene");
			Resources.UnloadUnusedAssets();
		}
		
		if (ViewerType.Equals("SHEETVIEWER")) {
			// The first back press on an unfinished drawing shows the result through DrawEnd
			// instead of leaving; DrawEnd sets endDraw, so a second press leaves.
			if (SheetType.Equals ("Dibujo") && !endDraw) {
				DrawEnd();
			} else {
				Application.LoadLevel ("Empty_scene");
				Application.LoadLevelAdditive ("SheetsWorkbook_scene");
				Resources.UnloadUnusedAssets();
			}
		}
	}
	
	/// <summary>
	/// Plays the check animation at posCheckX/posCheckY and records the current operation as
	/// completed. After 1.5 seconds it reloads the sheet viewer, whose thumbnails then show a check
	/// for that operation.
	/// </summary>
	IEnumerator ShowCheck() {
		animCheck.gameObject.SetActive(true);
		animCheck.transform.position = new Vector3(posCheckX,posCheckY,-5);
		animCheck.AnimationCompleted = FinCheck;
		animCheck.Play();

		bool found = false;

		// Looks for an existing completed record with the same id, so that repeating an operation
		// adds no second entry; OperationsEnd compares the number of entries with 6.
		for (int i = 0; i < GameState.Instance.Operations.Count; i ++) {
			Operation oper = GameState.Instance.Operations [i];
			if (oper.OperationID.Equals (GameState.Instance.CurrentOperationNumber) && oper.Completed) {
				found = true;
			}
		}

		if (!found) {
			Operation op = new Operation ();
			op.Completed = true;
			op.OperationID = GameState.Instance.CurrentOperationNumber;
			GameState.Instance.Operations.Add (op);
		}

		yield return new WaitForSeconds(1.5f);

		Application.LoadLevel ("Empty_scene");
		Application.LoadLevelAdditive ("SheetViewer_scene");
		Resources.UnloadUnusedAssets();
		yield return 0;
	}
	
	void FinCheck(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
	}
	
	/// <summary>
	/// Plays only once the clip is loaded, and replaces whatever clip the object's AudioSource
	/// holds.
	/// </summary>
	public void PlayErrorSound() {
		if (ErrorSound.isReadyToPlay) {
			audio.clip = ErrorSound;
			audio.Play ();
		}
	}
	
	public void PlaySuccessSound() {
		Debug.Log ("Preparando sonido de exito!!!");
		if (SuccessSound.isReadyToPlay) {
			Debug.Log ("Listo sonido de exito!!!");
			audio.clip = SuccessSound;
			audio.Play ();
		}
	}
	
	/// <summary>
	/// The loop flag stays on the shared AudioSource, so later plays through PlayErrorSound,
	/// PlaySuccessSound or loadAudio inherit it.
	/// </summary>
	public void PlayAudioClip (AudioClip snd, bool loop) {
		if (snd.isReadyToPlay) {
			audio.loop = loop;
			audio.clip = snd;
			audio.Play();
		}
	}
	
	private IEnumerator showSheet() {
		// Sheet files live at persistentDataPath/workbook/sheet/, and the descriptor is the sheet
		// code plus ".plist"; every loader builds the same folder path.
		string SheetPath = Application.persistentDataPath + "/" + idWorkbook + "/" + idSheet + "/";
		string sheetInfo = SheetPath + idSheet + ".plist";
		PList hsPlist = new PList(sheetInfo);
		
		Dictionary<object, object> Header = new Dictionary<object, object>();
		// "Cabecera" must contain "Titulo" and "Enunciado" dictionaries with an "ES" entry; a
		// missing key throws here.
		Header = (Dictionary<object, object>)hsPlist["Cabecera"];
		
		Dictionary<object, object> Title = new Dictionary<object, object>();
		Title = (Dictionary<object, object>)Header["Titulo"];
		string EspTitle = (string)Title["ES"];
		
		Dictionary<object, object> Description = new Dictionary<object, object>();
		Description = (Dictionary<object, object>)Header["Enunciado"];
		string EspDescription = (string)Description["ES"];
		
		SheetTitle.text = EspTitle;
		SheetTitle.ForceBuild();
		SheetDescription.text = EspDescription;
		SheetDescription.ForceBuild();
		
		string narracion = string.Empty;
		pathNarration = string.Empty;
		string audioPath = string.Empty;
		NarrationExist = false;
		
		if (Header.ContainsKey("Narracion") && Header.ContainsKey("Narracion")) {
			narracion = (string)Header["Narracion"];
			audioPath = "file://" + SheetPath + narracion;
			pathNarration = audioPath;
			NarrationExist = true;
			// Any narration path containing ".mp3" switches narration off again.
			if (audioPath.Contains (".mp3")) {
				pathNarration = string.Empty;
				NarrationExist = false;
			}
		}
		HasHeader = true;
		
		// "Fondo" is required; an empty string means no background, and otherwise the image is
		// loaded and faded in by updatespriteImage.
		string fondo_str = (string)Header["Fondo"];
		string fondoPath = "file://" + SheetPath + fondo_str;
		if (!fondo_str.Equals (string.Empty)) {
			StartCoroutine(updatespriteImage(fondoPath,Fondo));
		}
		
		if (NarrationExist) {
			StartCoroutine(loadAudio (pathNarration));
		}
		
		// The checks below are separate ifs on one value, so at most one branch applies, apart
		// from the else on "Dibujo" that hides the active tool for every other type; an unknown
		// type loads no items.
		SheetType = (string)Header["Tipo"];
		
		if (SheetType.Equals("Arrastre") || SheetType.Equals ("arrastrePuzzle")) {
			// The loaders run up to their first yield inside StartCoroutine, so shadows are
			// created before the slide items, and the slide items before the containers and texts.
			StartCoroutine(LoadSlideItemsShadow (hsPlist));
			StartCoroutine(LoadSlideItems (hsPlist));
			StartCoroutine(LoadContainerItems (hsPlist));
			StartCoroutine(LoadTextItems (hsPlist));
			delaySuccess = 1.3f;
			PaintToolBox.SetActive(false);
		}
		if (SheetType.Equals("Seleccion")) {
			StartCoroutine (LoadSelectionItems (hsPlist));
			StartCoroutine (LoadTextItems (hsPlist));
			delaySuccess = 1.3f;
			PaintToolBox.SetActive(false);
		}
		if (SheetType.Equals("Dibujo")) {
			leftPanel.gameObject.SetActive(true);
			rightPanel.gameObject.SetActive(true);
			ActivatePainter();
			DrawQuantity = 0f;
			ColorsNumber = 1;
			endDraw = false;
			OnlyText = false;
			StartCoroutine(LoadDibujo (hsPlist));
			delaySuccess = 0f;
		} else {
			go_ActiveTool.SetActive(false);
		}
		// Puzzle sheets hide the paint toolbox, and LoadPuzzleItems fills both Containers_Array
		// and SlideItems_Array.
		if (SheetType.Equals("Puzzle")) {
			PaintToolBox.SetActive(false);
			StartCoroutine(LoadPuzzleItems (hsPlist));
			delaySuccess = 1.3f;
		}
		// Counting sheets show the math bar and enable painting with the pencil selected.
		if (SheetType.Equals("Contar")) {
			StartCoroutine(ShowMathBar());
			StartCoroutine(LoadCountItems (hsPlist));
			StartCoroutine(LoadTextItems(hsPlist));
			delaySuccess = 1.3f;
			PaintToolBox.SetActive(true);
			ActivatePainter();
			SelectPencil();
		}
		if (SheetType.Equals("Operaciones")) {
			PaintToolBox.SetActive(false);
			// LoadOperationThumbs calls OperationsEnd once all thumbnails exist, so coming back
			// after the sixth completed operation shows the success screen.
			StartCoroutine(LoadOperationThumbs (hsPlist));
			delaySuccess = 1.0f;
		}
		yield return 0;
	}

	/// <summary>
	/// Lays out one operation, centred from (512,384). Example: operands 47 and 125 with "+" give
	/// Result 172 and maxBoxes 3, so the start x is 512-3*84*0.5=386 and the start y is
	/// 384+3*106*0.5=543. The operand rows sit at y 543 and 423, the operator at (302,423), the
	/// line at y 323 with x scale 8.5, and the answer row at y 223.
	/// </summary>
	private IEnumerator GetOperationData() {
		string SheetPath = Application.persistentDataPath + "/" + idWorkbook + "/" + idSheet + "/";
		string sheetInfo = SheetPath + idSheet + ".plist";
		PList hsPlist = new PList(sheetInfo);

		List<object> Operations = (List<object>)hsPlist["Operaciones"];
		Dictionary<object, object> op = (Dictionary<object, object>)Operations[OpNumber];
		int Result = SolveOperation(op);
		
		float OperationXIni = 512f;
		float OperationYIni = 384f;
		
		List<object> OpItems = (List<object>)op["operandos"];
		string OperationType = op["operador"].ToString();

		// maxBoxes is the longest digit count among the result and all operands, so every row is
		// right-aligned to the same number of columns.
		int maxBoxes = Result.ToString().Length;

		for (int i = 0; i < OpItems.Count; i ++) {
			Dictionary<object, object> OpItem = (Dictionary<object, object>)OpItems [i];
			if (OpItem ["valor"].ToString ().Length > maxBoxes) {
				maxBoxes = OpItem ["valor"].ToString ().Length;
			}
		}

		OperationXIni -= ((float)maxBoxes) * widthNumberBox * FactorScale;
		OperationYIni += ((float)OpItems.Count + 1) * heightNumberBox * FactorScale;

		
		for (int i = 0; i < OpItems.Count; i ++) {
			Dictionary<object, object> OpItem = (Dictionary<object, object>)OpItems [i];
			// Parsing and re-printing removes leading zeros, so "007" is drawn as one box.
			int OpValue = int.Parse(OpItem ["valor"].ToString());
			
			StartCoroutine (CreateNumberContainersOP (OpValue.ToString(), OperationXIni, OperationYIni, true,maxBoxes));
			// Fixed spacing of 120 between rows; the lines below add 120 back to reach the last
			// operand row.
			OperationYIni -= 120;
		}
		
		Operator.position = new Vector3(OperationXIni - widthNumberBox, OperationYIni + 120f, 1f);
		tk2dSprite OperatorSprite = Operator.GetComponent<tk2dSprite>();
		if (OperationType.Equals ("+")) {
			OperatorSprite.SetSprite ("fo_suma");
		}
		if (OperationType.Equals ("-")) {
			OperatorSprite.SetSprite ("fo_resta");
		}
		if (OperationType.Equals ("x") || OperationType.Equals ("*")) {
			OperatorSprite.SetSprite ("fo_multipricacion");
		}
		
		OperationYIni += 20;
		OpLine.transform.position = new Vector3(OperationXIni - 105f,OperationYIni,1f);
		// The line width grows with the column count: maxBoxes*2+2.5, for example 8.5 for three
		// columns.
		OpLine.transform.localScale = new Vector3(maxBoxes*2 + 2.5f,0.25f,1f);
		
		
		OperationYIni -= 100;
		
		int ResultLong = Result.ToString().Length;
		string strResult = Result.ToString();
		
		// Pads the answer with leading zeros up to maxBoxes, for example 5 with maxBoxes 2 becomes
		// "05", so the answer row has the same columns as the operands and each padded zero is a
		// box that must also be filled.
		for (int i = ResultLong; i < maxBoxes; i ++) {
			strResult = "0" + strResult;
		}
		
		// Moves the check to the right of the answer row: with maxBoxes 3, 512+4*0.5*84=680.
		posCheckX += ((float)maxBoxes + 1) * 0.5f * widthNumberBox;
		posCheckY = OperationYIni;
		
		StartCoroutine (CreateNumberContainersOP(strResult, OperationXIni, OperationYIni,false, maxBoxes));
		yield return 0;
	}

	/// <summary>
	/// Creates one box per digit of num. Operand rows show the digit sprite; answer rows show a
	/// place-value sprite and are registered as number containers that CountEnd checks.
	/// </summary>
	private IEnumerator CreateNumberContainersOP(string num, float posXIni, float posYIni, bool ViewNumber, int maxBoxes) {
		int xMargin = 15;
		int yMargin = 10;
		int spaces = maxBoxes - num.Length;
		for(int i = 0; i < num.Length; i++) {
			int numValue = int.Parse(num[i].ToString());
			// BoxType is the digit's index from the right (0 for the last digit), so only 0, 1 and
			// 2 get a place sprite; higher positions keep the prefab sprite.
			int BoxType = num.Length - 1 - i;
			Transform box = (Transform) Instantiate(NumberBox, new Vector3(0,0,0),Quaternion.identity);
			tk2dSprite boxSprite = box.GetComponent<tk2dSprite>();
			if (!ViewNumber) {
				switch(BoxType) {
				case 0:
					boxSprite.SetSprite("fo_1_unidad");
					break;
					
				case 1:
					boxSprite.SetSprite("fo_1_decena");
					break;
					
				case 2:
					boxSprite.SetSprite("fo_1_centena");
					break;
				}
			} else {
				boxSprite.SetSprite("fo_numero_" + numValue.ToString());
			}
			SheetItem boxObject = box.GetComponent<SheetItem>();
			boxObject.NumberBoxType = BoxType;
			// On the first digit the start moves right by one step of 99 (84+15) per missing
			// column. Example: "47" with maxBoxes 3 from x 386 starts at 485, so its boxes land at
			// 542 and 641, under the last two digits of "125" (443, 542, 641).
			if (i == 0) {
				posXIni += (widthNumberBox + ((float)xMargin)) * spaces;
			}
			Vector3 newPos = new Vector3(posXIni + (42f + ((float)xMargin)) + (widthNumberBox + ((float)xMargin)) * i, posYIni, -1f);
			box.gameObject.transform.position = newPos;
			box.gameObject.SetActive(true);
			
			if (!ViewNumber) {
				boxObject.SheetItemType = "NUMBERCONTAINER";
				// -1 marks a container that holds no number yet; NumberContainerValue is the digit
				// it expects.
				boxObject.NumberContainerStored = -1;
				boxObject.NumberContainerValue = numValue;
				NumberContainers_Array.Add(boxObject);
			}
		}
		yield return 0;
	}
	
	/// <summary>
	/// Folds the operands left to right with the single operator. Example: "-" over 20, 5, 3 gives
	/// 12. An unknown operator returns the first operand, and an empty operand list throws at index
	/// 0.
	/// </summary>
	private int SolveOperation(Dictionary<object, object> op) {
		List <object> OpItems = (List<object>)op["operandos"];
		string OperationType = (string)op["operador"];
		int result = 0;
		Dictionary <object, object> item = (Dictionary<object, object>)OpItems[0];
		int value = int.Parse(item["valor"].ToString());
		
		result = value;
		
		for (int i = 1; i < OpItems.Count; i ++) {
			item = (Dictionary<object, object>)OpItems[i];
			value = int.Parse(item["valor"].ToString());
			
			if (OperationType.Equals ("+")) {
				result += value;
			}
			if (OperationType.Equals ("-")) {
				result -= value;
			}
			if (OperationType.Equals ("x") || OperationType.Equals ("*")) {
				result *= value;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// On the 2x platform it loads the "-ipadhd" variant and scales it by 0.5 to keep the on-screen
	/// size. A load error hides the sprite; otherwise it builds a one-sprite collection anchored at
	/// the texture centre and fades it in.
	/// </summary>
	public IEnumerator updatespriteImage(string pathImage, tk2dSprite spriteImage) {
		
		float scaleWidth = 1f;
		float scaleHeight = 1f;
		if (tk2dSystem.CurrentPlatform.Equals ("2x")) {
			pathImage = HDfilename(pathImage);
			scaleWidth = FactorScale;
			scaleHeight = FactorScale;
		}
		WWW imageFile = new WWW(pathImage);
		yield return imageFile;
		if (imageFile.error != null) {
			spriteImage.gameObject.SetActive(false);
		} else {
			Texture2D newspriteImageTexture = imageFile.texture;
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera ();
			tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture (
				newspriteImageTexture,
				sz2,
				new Rect (0, 0, newspriteImageTexture.width, newspriteImageTexture.height),
				new Vector2 (newspriteImageTexture.width * 0.5f, newspriteImageTexture.height * 0.5f)
				);
			
			spriteImage.SetSprite (spriteData, 0);
			
			spriteImage.scale = new Vector3(scaleWidth,scaleHeight,1f);
			float Alpha = 0.0f;
			// 21 steps with alpha 0, 0.05, … 1.0, each 0.025 seconds apart, about half a second in
			// total.
			for (int i = 0; i <= 20; i ++) {
				spriteImage.color = new Color(255, 255, 255, Alpha);
				yield return new WaitForSeconds(0.025f);
				Alpha = (i + 1) * 0.05f;
			}
		}
		// Runs on both outcomes, releasing the download and any textures no longer referenced.
		imageFile.Dispose();
		imageFile = null;
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Inserts "-ipadhd" before the last four characters, treated as the extension with its dot:
	/// "img/a.png" becomes "img/a-ipadhd.png". Names shorter than four characters throw.
	/// </summary>
	private string HDfilename(string FileName) {
		int FNL = FileName.Length;
		string ext = FileName.Substring(FNL-4, 4);
		string rem = FileName.Substring(0, FNL-4);
		string add = "-ipadhd";
		rem = rem + add + ext;
		return rem;
	}
	
	public IEnumerator ShowMathBar() {
		MathBar.gameObject.SetActive(true);
		yield return 0;
	}
	
	/// <summary>
	/// For each entry in "ElementosContar", creates a COUNT image item and starts
	/// CreateNumberContainers for its "resultado" digits. z maps to -z+1, so z 2 becomes -1.
	/// </summary>
	public IEnumerator LoadCountItems(Dictionary<object, object> plist) {
		string SheetPath = Application.persistentDataPath + "/" + idWorkbook + "/" + idSheet + "/";
		List<object> items = (List<object>)plist["ElementosContar"];
		for (int i = 0; i < items.Count; i++) {
			Dictionary<object, object> itemArr = (Dictionary<object, object>)items[i];
			
			string imgArr = (string)itemArr["imagen"];
			Dictionary<object, object> label_dic = null;
			if(itemArr.ContainsKey("etiqueta")) {
				label_dic = (Dictionary<object, object>)itemArr["etiqueta"];
			}
			
			float posX = float.Parse(itemArr["x"].ToString());
			float posY = float.Parse(itemArr["y"].ToString());
			int posZ = int.Parse(itemArr["z"].ToString())*-1 + 1;
			
			string NumberValue = itemArr["resultado"].ToString();
			string PosResult = itemArr["posicionResultado"].ToString();
			
			Transform item_transform = (Transform) Instantiate(SlideItem, new Vector3(posX,posY,((float)posZ)),Quaternion.identity);
			SheetItem itemObject = item_transform.GetComponent<SheetItem>();
			itemObject.imagePath = "file://" + SheetPath + imgArr;
			
			// A label is applied only when "posicionEtiqueta" is present, not null, and neither
			// "NINGUNO" nor "NINGUNA"; the font defaults to "20" when "fuente" is absent.
			if (itemArr.ContainsKey("posicionEtiqueta") && itemArr["posicionEtiqueta"] != null && !itemArr["posicionEtiqueta"].Equals("NINGUNO") && !itemArr["posicionEtiqueta"].Equals("NINGUNA")) {
				itemObject.textLabel = label_dic["ES"].ToString();
				itemObject.posLabel = itemArr["posicionEtiqueta"].ToString();
				itemObject.alignLabel = itemArr["alineacion"].ToString();
				itemObject.fontLabel = "20";
				if (itemArr.ContainsKey("fuente") && itemArr["fuente"] != null) {
					itemObject.fontLabel = itemArr["fuente"].ToString();
				}
			}
			
			itemObject.SheetItemType = "COUNT";
			itemObject.AlphaSprite = 1f;
			
			StartCoroutine(itemObject.updateImage());
			StartCoroutine(CreateNumberContainers(itemObject,NumberValue,PosResult));
			
			CountItems_Array.Add(itemObject);
			
		}
		yield return 0;
	}

	/// <summary>
	/// Waits for the item's image size, then places one expected-digit box per character of num,
	/// registering each as a number container.
	/// </summary>
	private IEnumerator CreateNumberContainers(SheetItem itemObject,string num, string PosResult) {
		int xMargin = 5;
		int yMargin = 10;
		yield return (StartCoroutine(itemObject.imageDimensions ()));
		Vector2 dim = new Vector2(itemObject.withPuz,itemObject.heigthPuz);
		
		for(int i = 0; i < num.Length; i++) {
			int numValue = int.Parse(num[i].ToString());
			int BoxType = num.Length - 1 - i;
			Transform box = (Transform) Instantiate(NumberBox, new Vector3(0,0,0),Quaternion.identity);
			tk2dSprite boxSprite = box.GetComponent<tk2dSprite>();
			switch(BoxType) {
			case 0:
				boxSprite.SetSprite("fi_unidad");
				break;
				
			case 1:
				boxSprite.SetSprite("fi_decena");
				break;
				
			case 2:
				boxSprite.SetSprite("fi_centena");
				break;
			}
			SheetItem boxObject = box.GetComponent<SheetItem>();
			boxObject.NumberBoxType = BoxType;
			Vector3 newPos;
			// DERECHA puts the row to the right of the image, starting half an image width plus
			// half a box plus 5 from its centre, and keeps the image's y.
			if(PosResult.Equals("DERECHA")) {
				newPos = new Vector3(itemObject.transform.position.x + (dim.x/2f) + (boxSprite.GetUntrimmedBounds().size.x/2f + ((float)xMargin)) + (boxSprite.GetUntrimmedBounds().size.x + ((float)xMargin)) * i, itemObject.transform.position.y,itemObject.transform.position.z);
			} else {
				// Otherwise the row sits below the image, shifted left by (half box + 5) per extra
				// digit, which roughly centres it: two boxes of width 80 land at centre-45 and
				// centre+40.
				newPos = new Vector3(itemObject.transform.position.x - (boxSprite.GetUntrimmedBounds().size.x/2f + ((float)xMargin))*((float)(num.Length-1)) + (boxSprite.GetUntrimmedBounds().size.x + ((float)xMargin)) * i, itemObject.transform.position.y - ((dim.y/2f) + boxSprite.GetUntrimmedBounds().size.y/2f + ((float)yMargin)),itemObject.transform.position.z);
			}
			
			box.gameObject.transform.position = newPos;
			box.gameObject.SetActive(true);
			
			boxObject.SheetItemType = "NUMBERCONTAINER";
			boxObject.NumberContainerStored = -1;
			boxObject.NumberContainerValue = numValue;
			NumberContainers_Array.Add(boxObject);
		}
		yield return 0;
	}

	/// <summary>
	/// Creates a clickable OPERATION thumbnail for each entry in "Operaciones". Only the wrap after
	/// the third thumbnail is coded, so the layout is three per row over two rows, and any seventh
	/// thumbnail would continue along the second row.
	/// </summary>
	public IEnumerator LoadOperationThumbs(Dictionary<object, object> plist) {
		string SheetPath = Application.persistentDataPath + "/" + idWorkbook + "/" + idSheet + "/";
		float posX = 230.57f;
		float posY = 501.77f;
		float offsetX = 283.93f;
		float offsetY = 191.84f;
		int pageOps = 6;
		
		List<object> Operations = (List<object>)plist["Operaciones"];
		
		for (int i = 0; i < Operations.Count; i ++) {
			Dictionary<object, object> op = (Dictionary<object, object>)Operations[i];
			
			string thumb = op["miniatura"].ToString();
			
			// Adds a static check over each thumbnail whose index matches a completed record in
			// GameState.Operations.
			for (int k = 0; k < GameState.Instance.Operations.Count; k ++) {
				Operation oper = GameState.Instance.Operations [k];
				if (oper.OperationID.Equals (i) && oper.Completed) {
					tk2dSpriteAnimator check = (tk2dSpriteAnimator) Instantiate(animCheck, new Vector3(posX, posY, -4f),Quaternion.identity);
					check.gameObject.SetActive(true);
					tk2dSprite sprCheck = check.GetComponent<tk2dSprite>();
					sprCheck.SetSprite("check_bien_11");
				}
			}
			
			Transform item_transform = (Transform) Instantiate(SlideItem, new Vector3(posX, posY, -2f),Quaternion.identity);
			SheetItem itemObject = item_transform.GetComponent<SheetItem>();
			itemObject.imagePath = "file://" + SheetPath + thumb;
			itemObject.SheetItemType = "OPERATION";
			itemObject.AlphaSprite = 1f;
			
			// The thumbnail remembers its index, which matches OperationID in the GameState
			// records and OpNumber in OPVIEWER mode.
			itemObject.OperationNumber = i;
			
			posX += offsetX;
			
			if (i == 2) {
				posX = 230.57f;
				posY -= offsetY;
			}
			Operations_Array.Add(itemObject);
			StartCoroutine(itemObject.updateImage());
		}
		OperationsEnd();
		yield return 0;
	}
	
	/// <summary>
	/// For each non-static entry in "ElementosArrastre", creates a SHADOW copy at 0.3 alpha on the
	/// item's start position, with z of -z+1, one more than the SLIDE copy's -z. Static items get
	/// no shadow.
	/// </summary>
	public IEnumerator LoadSlideItemsShadow(Dictionary<object, object> plist) {
		string SheetPath = Application.persistentDataPath + "/" + idWorkbook + "/" + idSheet + "/";
		bool staticItem = false;
		List<object> items = (List<object>)plist["ElementosArrastre"];
		for (int i = 0; i < items.Count; i++) {
			Dictionary<object, object> itemArr = (Dictionary<object, object>)items[i];
			
			string imgArr = itemArr["imagen"].ToString();
			bool LabelExist = true;
			Dictionary<object, object> label_dic = null;
			if(!itemArr.ContainsKey("etiqueta")) {
				LabelExist = false;
			}
			if (LabelExist) {
				label_dic = (Dictionary<object, object>)itemArr["etiqueta"];
			}
			staticItem = false;
			if (itemArr.ContainsKey("estatico")) {
				if (itemArr ["estatico"] != null) {
					// "estatico" counts as true only when its text is exactly "True", which is how
					// a boxed bool true prints; a missing, null or other value means movable.
					if (itemArr ["estatico"].ToString ().Equals ("True")) {
						staticItem = true;
					} else {
						staticItem = false;
					}
				} else {
					staticItem = false;
				}
			}
			//Comprobar si es estático
			if (!staticItem) {
				float posX = float.Parse(itemArr["x"].ToString());
				float posY = float.Parse(itemArr["y"].ToString());
				int posZ = int.Parse(itemArr["z"].ToString())*-1 + 1;
				
				Transform item_transform = (Transform) Instantiate(SlideItem, new Vector3(posX,posY,((float)posZ)),Quaternion.identity);
				SheetItem itemObject = item_transform.GetComponent<SheetItem>();
				itemObject.imagePath = "file://" + SheetPath + imgArr;
				// When "etiqueta" exists and the position is not NINGUNO/NINGUNA,
				// "posicionEtiqueta", "alineacion" and "fuente" must all be present.
				if (LabelExist && !itemArr ["posicionEtiqueta"].Equals ("NINGUNO") && !itemArr["posicionEtiqueta"].Equals("NINGUNA")) {
					itemObject.textLabel = label_dic["ES"].ToString();
					itemObject.posLabel = itemArr["posicionEtiqueta"].ToString();
					itemObject.alignLabel = itemArr["alineacion"].ToString();
					itemObject.fontLabel = itemArr["fuente"].ToString();
				}
				itemObject.SheetItemType = "SHADOW";
				itemObject.AlphaSprite = 0.3f;
				
				StartCoroutine(itemObject.updateImage());
			}
		}
		yield return 0;
	}
	
	/// <summary>
	/// Creates a draggable SLIDE item for each entry in "ElementosArrastre". A missing x, y, z,
	/// xFinal or yFinal defaults to 0. "idContenedor" links the item to a container id, and the
	/// top-level "OcultarEtiquetasExito" value 1 sets HideLabel on labelled items.
	/// </summary>
	public IEnumerator LoadSlideItems(Dictionary<object, object> plist) {
		string SheetPath = Application.persistentDataPath + "/" + idWorkbook + "/" + idSheet + "/";
		
		bool staticItem = false;
		int HideLabel = 0;
		if (plist.ContainsKey("OcultarEtiquetasExito") && plist["OcultarEtiquetasExito"] != null) {
			HideLabel = int.Parse (plist ["OcultarEtiquetasExito"].ToString ());
		}

		Debug.Log (">>>>>>Ocultar etiquetas" + HideLabel.ToString ());
		List<object> items = null;
		if (plist.ContainsKey ("ElementosArrastre")) {
			items = (List<object>)plist ["ElementosArrastre"];
		}
		for (int i = 0; i < items.Count; i++) {
			Dictionary<object, object> itemArr = (Dictionary<object, object>)items[i];
			
			string imgArr = (string)itemArr["imagen"];
			bool LabelExist = true;
			Dictionary<object, object> label_dic = null;
			if(!itemArr.ContainsKey("etiqueta")) {
				LabelExist = false;
			}
			if (LabelExist) {
				label_dic = (Dictionary<object, object>)itemArr["etiqueta"];
			}
			
			Debug.Log (">>>>>Arrastre:" + imgArr + ", LabelExist: " + LabelExist);
			
			float posX = 0f;
			if (itemArr.ContainsKey ("x")) {
				posX = float.Parse (itemArr ["x"].ToString ());
			}
			
			float posY = 0f;
			if (itemArr.ContainsKey ("y")) {
				posY = float.Parse (itemArr ["y"].ToString ());
			}
			
			int posZ = 0;
			if (itemArr.ContainsKey ("z")) {
				posZ = int.Parse (itemArr ["z"].ToString ()) * -1;
			}
			
			float posXFinal = 0f;
			if (itemArr.ContainsKey ("xFinal") && itemArr ["xFinal"] != null) {
				posXFinal = float.Parse (itemArr ["xFinal"].ToString ());
			}
			
			float posYFinal = 0f;
			if (itemArr.ContainsKey ("yFinal") && itemArr ["yFinal"] != null) {
				posYFinal = float.Parse (itemArr ["yFinal"].ToString ());
			}

			staticItem = false;
			if (itemArr.ContainsKey("estatico")) {
				if (itemArr ["estatico"] != null) {
					if (itemArr ["estatico"].ToString ().Equals ("True")) {
						staticItem = true;
					} else {
						staticItem = false;
					}
				} else {
					staticItem = false;
				}
			}
			
			//Sonido
			string sndPath = string.Empty;
			if (itemArr.ContainsKey ("sonido") && itemArr ["sonido"] != null) {
				sndPath = itemArr ["sonido"].ToString ();
			}
			
			Transform item_transform = (Transform) Instantiate(SlideItem, new Vector3(posX,posY,((float)posZ)),Quaternion.identity);
			SheetItem itemObject = item_transform.GetComponent<SheetItem>();
			itemObject.imagePath = "file://" + SheetPath + imgArr;
			if (LabelExist && itemArr ["posicionEtiqueta"] != null && !itemArr ["posicionEtiqueta"].Equals ("NINGUNO") && !itemArr["posicionEtiqueta"].Equals("NINGUNA")) {
				itemObject.textLabel = label_dic["ES"].ToString();
				itemObject.posLabel = itemArr["posicionEtiqueta"].ToString();
				itemObject.alignLabel = itemArr["alineacion"].ToString();
				itemObject.fontLabel = "20";
				if (itemArr.ContainsKey("fuente") && itemArr["fuente"] != null) {
					itemObject.fontLabel = itemArr["fuente"].ToString();
				}
				// Only the value 1 hides labels; 0, other numbers or a missing key keep them.
				if(HideLabel.Equals(1)) {
					itemObject.HideLabel = true;
				} else {
					itemObject.HideLabel = false;
				}
			}
			itemObject.SheetItemType = "SLIDE";
			itemObject.AlphaSprite = 1f;
			
			itemObject.idItem = (string)itemArr["idContenedor"];
			itemObject.FinalPositionX = posXFinal;
			itemObject.FinalPositionY = posYFinal;
			
			// SheetPath always ends in "/", so SoundPath is always a file URL; without "sonido" it
			// points at the sheet folder itself.
			if (!SheetPath.Equals (string.Empty)) {
				itemObject.SoundPath = "file://" + SheetPath + sndPath;
			}else {
				itemObject.SoundPath = string.Empty;
			}
			
            // Static items start locked; SlideEnd counts locked items as done.
            if (!staticItem) {
                itemObject.locked = false;
            }
            else {
                itemObject.locked = true;
            }
			
            SlideItems_Array.Add(itemObject);
			
			
			StartCoroutine(itemObject.updateImage());
		}
		yield return 0;
	}
	
	/// <summary>
	/// Creates a CONTAINER for each entry in "Contenedores", identified by "id". An optional
	/// "sustitucion" image adds a SUSTITUTION copy with the same id one z unit lower, kept in
	/// Sustitution_Array.
	/// </summary>
	public IEnumerator LoadContainerItems(Dictionary<object, object> plist) {
		string SheetPath = Application.persistentDataPath + "/" + idWorkbook + "/" + idSheet + "/";
		
		List<object> items = (List<object>)plist["Contenedores"];
		for (int i = 0; i < items.Count; i++) {
			Dictionary<object, object> itemArr = (Dictionary<object, object>)items[i];
			string imgArr = (string)itemArr["imagen"];
			
			string imgSustitutionArr = string.Empty;
			if (itemArr.ContainsKey("sustitucion") && itemArr["sustitucion"] != null) {
				imgSustitutionArr = (string)itemArr["sustitucion"];
			}

			bool LabelExist = true;
			Dictionary<object, object> label_dic = null;
			if(!itemArr.ContainsKey("etiqueta")) {
				LabelExist = false;
			}
			if (LabelExist) {
				label_dic = (Dictionary<object, object>)itemArr["etiqueta"];
			}
			
			float posX = float.Parse(itemArr["x"].ToString());
			float posY = float.Parse(itemArr["y"].ToString());
			int posZ = int.Parse(itemArr["z"].ToString())*-1;
			
			//Sonido
			string sndPath = string.Empty;
			if (itemArr.ContainsKey ("sonido") && itemArr ["sonido"] != null) {
				sndPath = itemArr ["sonido"].ToString ();
			}

			Transform item_transform = (Transform) Instantiate(ContainerItem, new Vector3(posX,posY,((float)posZ)),Quaternion.identity);
			SheetItem itemObject = item_transform.GetComponent<SheetItem>();
			itemObject.imagePath = "file://" + SheetPath + imgArr;

			//Sustituir imagen
            if (!imgSustitutionArr.Equals(string.Empty))
            {
                Transform sus_transform = (Transform)Instantiate(ContainerItem, new Vector3(posX, posY, posZ - 1f), Quaternion.identity);
                SheetItem susObject = sus_transform.GetComponent<SheetItem>();
                susObject.imagePath = "file://" + SheetPath + imgSustitutionArr;
                susObject.SheetItemType = "SUSTITUTION";
                susObject.idItem = (string)itemArr["id"];
                susObject.AlphaSprite = 1f;
                // Each label field is copied only if its own key exists, so partial label data
                // leaves the remaining SheetItem fields at their defaults.
                if (LabelExist && itemArr.ContainsKey("posicionEtiqueta") && itemArr["posicionEtiqueta"] != null && !itemArr["posicionEtiqueta"].Equals("NINGUNO") && !itemArr["posicionEtiqueta"].Equals("NINGUNA"))
                {
                    if (label_dic.ContainsKey("ES"))
                    {
                        susObject.textLabel = label_dic["ES"].ToString();
                    }
                    if (itemArr.ContainsKey("posicionEtiqueta"))
                    {
                        susObject.posLabel = itemArr["posicionEtiqueta"].ToString();
                    }
                    if (itemArr.ContainsKey("alineacion"))
                    {
                        susObject.alignLabel = itemArr["alineacion"].ToString();
                    }
                    if (itemArr.ContainsKey("fuente"))
                    {
                        susObject.fontLabel = itemArr["fuente"].ToString();
                    }
                }

                Sustitution_Array.Add(susObject);

                StartCoroutine(susObject.updateImage());
            }
			
			if (LabelExist && itemArr ["posicionEtiqueta"] != null && !itemArr ["posicionEtiqueta"].Equals ("NINGUNO") && !itemArr["posicionEtiqueta"].Equals("NINGUNA")) {
				if(label_dic.ContainsKey("ES")) {
					itemObject.textLabel = label_dic["ES"].ToString();
				}
				if(itemArr.ContainsKey("posicionEtiqueta")) {
					itemObject.posLabel = itemArr["posicionEtiqueta"].ToString();
				}
				if(itemArr.ContainsKey("alineacion")) {
					itemObject.alignLabel = itemArr["alineacion"].ToString();
				}
				if(itemArr.ContainsKey("fuente")) {
					itemObject.fontLabel = itemArr["fuente"].ToString();
				}
			}
			
			if (!SheetPath.Equals (string.Empty)) {
				itemObject.SoundPath = "file://" + SheetPath + sndPath;
			}else {
				itemObject.SoundPath = string.Empty;
			}
			
			itemObject.SheetItemType = "CONTAINER";
			itemObject.AlphaSprite = 1f;
			
			itemObject.idItem = (string)itemArr["id"];
			
			Containers_Array.Add(itemObject);
			
			StartCoroutine(itemObject.updateImage());
		}
		yield return 0;
	}
	
	/// <summary>
	/// Creates a SELECTION item for each entry in "ElementosSeleccionables", using the list index
	/// as idItem. "correcto" must be a boxed bool, because it is cast directly.
	/// </summary>
	public IEnumerator LoadSelectionItems(Dictionary<object, object> plist) {
		string SheetPath = Application.persistentDataPath + "/" + idWorkbook + "/" + idSheet + "/";
		
		List<object> items = (List<object>)plist["ElementosSeleccionables"];
		string EfectoSeleccion = (string)plist["efectoSeleccionCorrecta"];
		
		for (int i = 0; i < items.Count; i++) {
			Dictionary<object, object> itemArr = (Dictionary<object, object>)items[i];
			
			string imgArr = (string)itemArr["imagen"];

			bool LabelExist = true;
			Dictionary<object, object> label_dic = null;
			if(!itemArr.ContainsKey("etiqueta")) {
				LabelExist = false;
			}
			if (LabelExist) {
				label_dic = (Dictionary<object, object>)itemArr["etiqueta"];
			}
			
			string imgSustitutionArr = string.Empty;
			if (itemArr.ContainsKey("sustitucion") && itemArr["sustitucion"] != null) {
				imgSustitutionArr = (string)itemArr["sustitucion"];
			}
			
			float posX = float.Parse(itemArr["x"].ToString());
			float posY = float.Parse(itemArr["y"].ToString());
			int posZ = int.Parse(itemArr["z"].ToString())*-1;
			
			Transform item_transform = (Transform) Instantiate(ContainerItem, new Vector3(posX,posY,((float)posZ)),Quaternion.identity);
			SheetItem itemObject = item_transform.GetComponent<SheetItem>();
			itemObject.imagePath = "file://" + SheetPath + imgArr;
			itemObject.SheetItemType = "SELECTION";
			itemObject.AlphaSprite = 1f;
			itemObject.Selection_Correct = (bool)itemArr["correcto"];
			itemObject.idItem = i.ToString ();
			itemObject.Selection_Efect = EfectoSeleccion;

			if (LabelExist && itemArr ["posicionEtiqueta"] != null && !itemArr ["posicionEtiqueta"].Equals ("NINGUNO") && !itemArr["posicionEtiqueta"].Equals("NINGUNA")) {
				itemObject.textLabel = label_dic["ES"].ToString();
				itemObject.posLabel = itemArr["posicionEtiqueta"].ToString();
				itemObject.alignLabel = itemArr["alineacion"].ToString();
				itemObject.fontLabel = itemArr["fuente"].ToString();
			}

			SelectionItems_Array.Add(itemObject);
			StartCoroutine(itemObject.updateImage());


			//Sustituir imagen
			if (EfectoSeleccion.Equals("SUSTITUCION") && !imgSustitutionArr.Equals(string.Empty)) {
				Transform sus_transform = (Transform) Instantiate(ContainerItem, new Vector3(posX,posY,((float)posZ)),Quaternion.identity);
				SheetItem susObject = sus_transform.GetComponent<SheetItem>();
				susObject.imagePath = "file://" + SheetPath + imgSustitutionArr;
				susObject.SheetItemType = "SUSTITUTION";
				susObject.idItem = i.ToString ();
				susObject.AlphaSprite = 1f;
				
				if (itemArr ["posicionEtiqueta"] != null && !itemArr ["posicionEtiqueta"].Equals ("NINGUNO") && !itemArr["posicionEtiqueta"].Equals("NINGUNA")) {
					susObject.textLabel = label_dic["ES"].ToString();
					susObject.posLabel = itemArr["posicionEtiqueta"].ToString();
					susObject.alignLabel = itemArr["alineacion"].ToString();
					susObject.fontLabel = itemArr["fuente"].ToString();
				}
				
				Sustitution_Array.Add(susObject);
				StartCoroutine(susObject.updateImage());
			}
		}
		yield return 0;
	}
	
	/// <summary>
	/// Creates the single DRAW image from "Dibujo" at z 1; "SoloTexto" equal to "1" sets OnlyText,
	/// which switches GetStarsNumber to its text thresholds.
	/// </summary>
	public IEnumerator LoadDibujo(Dictionary<object, object> plist) {
		string SheetPath = Application.persistentDataPath + "/" + idWorkbook + "/" + idSheet + "/";
		
		Dictionary<object, object> DrawData = (Dictionary<object, object>)plist["Dibujo"];
		if (plist.ContainsKey ("SoloTexto") && plist["SoloTexto"] != null && plist["SoloTexto"].ToString().Equals("1")) {
			OnlyText = true;
		}
		string imgArr = (string)DrawData["imagen"];
		
		float posX = float.Parse(DrawData["x"].ToString());
		float posY = float.Parse(DrawData["y"].ToString());
		
		Transform item_transform = (Transform) Instantiate(ContainerItem, new Vector3(posX,posY,1f),Quaternion.identity);
		SheetItem itemObject = item_transform.GetComponent<SheetItem>();
		itemObject.disablesPainter = false;
		itemObject.imagePath = "file://" + SheetPath + imgArr;
		itemObject.SheetItemType = "DRAW";
		itemObject.AlphaSprite = 1f;
		
		StartCoroutine(itemObject.updateImage());

		yield return 0;
	}
	
	/// <summary>
	/// Builds Pieces scatter positions around the puzzle. It starts left of it at y
	/// YCenter+H/2-300, steps down by half a piece height plus 15 to the bottom bound, then right
	/// to the right bound, then up to the top bound; after that every further position repeats the
	/// last corner.
	/// </summary>
	public void CreatePuzzlePositions(int Pieces, float XCenter, float YCenter, float PuzzleWidth, float PuzzleHeight, float PieceWidth, float PieceHeight) {
		
		PuzzlePositions_Array = new List<Vector2>();
		float posPiezaX = XCenter - (PuzzleWidth/2f) - (PieceWidth/2f)*FactorScale;
		float posPiezaY = YCenter + (PuzzleHeight/2f) - 300f;
		bool DirDerecha = false;
		bool DirAbajo = true;
		bool DirArriba = false;
		for (int i = 0; i < Pieces; i ++) {
			PuzzlePositions_Array.Add(new Vector2(posPiezaX, posPiezaY));
			if (DirAbajo) {
				posPiezaY -= (PieceHeight/2f) + 15f;
				// When the bottom bound is passed the position is clamped, and DirDerecha turns on
				// in the same pass, so the next stored point is already one step right. Example:
				// YCenter 384, H 400, piece 100 gives y 284, 219, then clamps to 159.
				if (posPiezaY < (YCenter - (PuzzleHeight/2f) - (PieceHeight/2f)*FactorScale)) {
					posPiezaY = (YCenter - (PuzzleHeight/2f) - (PieceHeight/2f)*FactorScale);
					DirAbajo = false;
					DirDerecha = true;
				} else {
					DirAbajo = true;
					DirDerecha = false;
				}
			}
			if (DirDerecha) {
				posPiezaX += (PieceWidth/2f) + 15f;
				if (posPiezaX > (XCenter + (PuzzleWidth/2f) + (PieceWidth/2f)*FactorScale)) {
					posPiezaX = (XCenter + (PuzzleWidth/2f) + (PieceWidth/2f)*FactorScale);
					DirDerecha = false;
					DirAbajo = false;
					DirArriba = true;
				} 
			}
			if (DirArriba) {
				posPiezaY += (PieceHeight/2f) + 15f;
				if (posPiezaY > (YCenter + (PuzzleHeight/2f) + (PieceHeight/2f)*FactorScale)) {
					posPiezaY = (YCenter + (PuzzleHeight/2f) + (PieceHeight/2f)*FactorScale);
					DirAbajo = false;
					DirDerecha = false;
					DirArriba = false;
				} 
			}
		}
	}
	
	/// <summary>
	/// Draws and removes a random remaining position, so each piece gets its own spot; it needs at
	/// least one left, since Random.Range(0,0) returns 0 and the index then throws.
	/// </summary>
	private Vector2 RandomPosition () {
		//Aleatoria
		int RandomItem = UnityEngine.Random.Range (0, PuzzlePositions_Array.Count);
		
		Vector2 ItemVector = PuzzlePositions_Array [RandomItem];
		PuzzlePositions_Array.Remove (ItemVector);
		return ItemVector;
	}
	
	//Carga pieza del puzzle
	public IEnumerator LoadPuzzleItems(Dictionary<object, object> plist) {
		// "Puzzle" must give x, y, anchoPiezas, altoPiezas and imagenPuzzle.
		Dictionary<object, object> PuzzleData = (Dictionary<object, object>)plist["Puzzle"];
		
		string SheetPath = Application.persistentDataPath + "/" + idWorkbook + "/" + idSheet + "/";
		//Imagen completa
		float posX = float.Parse(PuzzleData["x"].ToString());
		float posY = float.Parse(PuzzleData["y"].ToString());

		
		float PieceWidth = float.Parse(PuzzleData["anchoPiezas"].ToString());
		float PieceHeight = float.Parse(PuzzleData["altoPiezas"].ToString());
		
		
		Transform item_transform = (Transform) Instantiate(PuzzleItem, new Vector3(posX,posY,-1f),Quaternion.identity);
		SheetItem itemObject = item_transform.GetComponent<SheetItem>();
		itemObject.imagePath = "file://" + SheetPath + PuzzleData["imagenPuzzle"].ToString();
		
		// Waits until the full image reports its size before the grid is computed.
		yield return (StartCoroutine(itemObject.puzzleDimensions ()));
		Vector2 puzzleDim = new Vector2(itemObject.withPuz,itemObject.heigthPuz);
		
		// Nuevo añadido para el tema de los hd
		if(tk2dSystem.CurrentPlatform.Equals("2x")) {
			puzzleDim = new Vector2 (puzzleDim.x * 2f, puzzleDim.y * 2f);
			PieceWidth = PieceWidth * 2;
			PieceHeight = PieceHeight * 2;
		}
		
		// Integer division after rounding: a 600x450 image with 150x150 pieces gives 4 columns and
		// 3 rows, 12 pieces, and any leftover pixels are dropped.
		int Columns = Mathf.RoundToInt(puzzleDim.x)/Mathf.RoundToInt(PieceWidth);
		int Rows = Mathf.RoundToInt(puzzleDim.y)/Mathf.RoundToInt(PieceHeight);
		
		int Pieces = Columns * Rows;
		
		if(tk2dSystem.CurrentPlatform.Equals("2x")) {
			CreatePuzzlePositions(Pieces, posX, posY, puzzleDim.x * FactorScale, puzzleDim.y * FactorScale, PieceWidth * FactorScale, PieceHeight * FactorScale);
		} else {
			CreatePuzzlePositions(Pieces, posX, posY, puzzleDim.x, puzzleDim.y, PieceWidth, PieceHeight);
		}
		
		//Posición origen de cada pieza
		float xIni = 0;
		float yIni = 0;
		
		// Nuevo añadido para el tema de los hd
		float scalePos = 0.5f;
		if(tk2dSystem.CurrentPlatform.Equals("2x")) {
			scalePos = 0.25f;
		}
		// Centre of the first cell: left edge plus half a piece. Example without 2x: x 512, width
		// 600, piece 150 gives 512-300+75=287, then 437, 587 and 737.
		posX = posX - puzzleDim.x * scalePos + PieceWidth * scalePos;
		posY = posY + puzzleDim.y * scalePos - PieceHeight * scalePos;
		// Fin nuevo añadido
		
		
		//Se crean todas las piezas
		for (int i = 0; i < Pieces; i++) {
			
			// Each piece is a hidden CONTAINER on its grid cell plus a half-scale SLIDE on a
			// random scatter position; both share idItem and the texture offset (xIni, yIni).
			Transform New_item_transform = (Transform) Instantiate(PuzzleItem, new Vector3(posX,posY,-1f),Quaternion.identity);
			SheetItem NewitemObject = New_item_transform.GetComponent<SheetItem>();
			NewitemObject.imagePath = "file://" + SheetPath + PuzzleData["imagenPuzzle"].ToString();
			NewitemObject.SheetItemType = "CONTAINER";
			NewitemObject.AlphaSprite = 0f;
			NewitemObject.ScaleItem = 1f;
			NewitemObject.idItem = i.ToString();
			
			StartCoroutine(NewitemObject.updatePiece (xIni, yIni, PieceWidth, PieceHeight));
			
			Containers_Array.Add (NewitemObject);
			
			Vector2 posPiece = RandomPosition();
			
			Transform New_item_transformP = (Transform) Instantiate(PuzzleItem, new Vector3(posPiece.x,posPiece.y,-2f),Quaternion.identity);
			SheetItem NewitemObjectP = New_item_transformP.GetComponent<SheetItem>();
			NewitemObjectP.imagePath = "file://" + SheetPath + PuzzleData["imagenPuzzle"].ToString();
			NewitemObjectP.SheetItemType = "SLIDE";
			NewitemObjectP.AlphaSprite = 1f;
			NewitemObjectP.ScaleItem = 0.5f;
			NewitemObjectP.idItem = i.ToString();
			
			StartCoroutine(NewitemObjectP.updatePiece (xIni, yIni, PieceWidth, PieceHeight));
			
			SlideItems_Array.Add (NewitemObjectP);
			
			// Nuevo añadido para el tema de los hd
			if(tk2dSystem.CurrentPlatform.Equals("2x")) {
				xIni = xIni + PieceWidth;
				posX = posX + PieceWidth * FactorScale;
			} else {
				xIni = xIni + PieceWidth;
				posX = posX + PieceWidth;
			}
			// Fin nuevo añadido
			
			if (xIni >= Columns * PieceWidth) {
				xIni = 0;
				posX = float.Parse(PuzzleData["x"].ToString()) - puzzleDim.x * scalePos + PieceWidth * scalePos;
				// Nuevo añadido para el tema de los hd
				if(tk2dSystem.CurrentPlatform.Equals("2x")) {
					yIni = yIni + PieceHeight;
					posY = posY - PieceHeight * FactorScale;
				} else {
					yIni = yIni + PieceHeight;
					posY = posY - PieceHeight;
				}
				// Fin nuevo añadido
			}
			
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// Creates a text mesh for each entry in "Textos". "alto" and "ancho" must be present, because
	/// parsing an empty string throws. y is raised by alto*0.5; IZQUIERDA and DERECHA shift x by
	/// ancho*0.5 and set the matching upper anchor.
	/// </summary>
	public IEnumerator LoadTextItems(Dictionary<object, object> plist) {
		List<object> TextItems = (List<object>)plist["Textos"];
		for (int i = 0; i < TextItems.Count; i++) {
			Dictionary<object, object> itemArr = (Dictionary<object, object>)TextItems[i];
			
			string TextHeight = string.Empty;
			if(itemArr.ContainsKey ("alto")) {
				TextHeight = itemArr["alto"].ToString ();
			}
			
			string TextWidth = string.Empty;
			if(itemArr.ContainsKey ("ancho")) {
				TextWidth = itemArr["ancho"].ToString ();
			}
			
			float posX = float.Parse(itemArr["x"].ToString());
			float posY = float.Parse(itemArr["y"].ToString()) + (float.Parse (TextHeight) * FactorScale);
			
			//Z del texto
			int posZ = -1;
			if (itemArr.ContainsKey("z") && itemArr["z"] != null) {
				posZ = int.Parse(itemArr["z"].ToString())*-1;
			}

			string TextAlign = string.Empty;
			if (itemArr.ContainsKey ("alineacion")) {
				TextAlign = (string) itemArr["alineacion"];
			}

            if (TextAlign.Equals("IZQUIERDA"))
            {
                posX -= float.Parse(TextWidth) * FactorScale;
            }
            if (TextAlign.Equals("DERECHA"))
            {
                posX += float.Parse(TextWidth) * FactorScale;
            }
            
            Transform TextTransform = (Transform)Instantiate(TextItem, new Vector3(posX, posY, ((float)posZ)), Quaternion.identity);
            tk2dTextMesh textMesh = TextTransform.GetComponent<tk2dTextMesh>();
			
			if (TextAlign.Equals ("IZQUIERDA")) {
				textMesh.anchor = TextAnchor.UpperLeft;
			}

			if (TextAlign.Equals ("CENTRO")) {
				textMesh.anchor = TextAnchor.UpperCenter;
			}

			if (TextAlign.Equals ("DERECHA")) {
				textMesh.anchor = TextAnchor.UpperRight;
			}
			
			// The wrap width is the raw "ancho" value, while the position shift uses it halved.
			textMesh.wordWrapWidth = int.Parse(TextWidth);

			// Fonts exist only for "20", "21", "24", "26" and "30"; any other size keeps the
			// prefab font.
			string TextSize = itemArr["fuente"].ToString();
			
			if (TextSize.Equals ("20")) {
				textMesh.font = f20.data;
			}
			
			if (TextSize.Equals ("21")) {
				textMesh.font = f21.data;
			}

			if (TextSize.Equals ("24")) {
				textMesh.font = f24.data;
			}

			if (TextSize.Equals ("26")) {
				textMesh.font = f26.data;
			}
			
			if (TextSize.Equals ("30")) {
				textMesh.font = f30.data;
			}
			
			if (itemArr.ContainsKey("texto")) {
				Dictionary<object, object> TextString = (Dictionary<object, object>)itemArr["texto"];
				textMesh.text = (string)TextString["ES"];
				textMesh.Commit();
			}			
		}
		yield return 0;
	}
	
	//Mover la cabecera
	public void moveHeader() {
		// Toggles the header while the sheet is not ended. Collapsing tweens it to y 883 and
		// selects the brush; expanding replays the narration, returns to PosHeaderVisible and
		// deselects painting. The paint calls run only when the toolbox is shown.
		if (!EndedSheet) {
			if(ExtendedHeader) {
				ExtendedHeader = false;
				iTween.MoveTo(objHeader, iTween.Hash("y", 883, "time", 0.6f));
				iTween.MoveTo(objRibbon, iTween.Hash("y", 743, "time", 0.5f));
				if(PaintToolBox.gameObject.activeSelf) {
					Painter.SendMessage("SelectBrush");
					ControllerPaintMenu painterOff = PaintToolBox.GetComponent<ControllerPaintMenu>();
				}
			} else {
				ExtendedHeader = true;
				if(NarrationExist) {
					StartCoroutine(loadAudio (pathNarration));
				}
				
				iTween.MoveTo(objHeader, iTween.Hash("y", PosHeaderVisible, "time", 0.6f));
				iTween.MoveTo(objRibbon, iTween.Hash("y", 623, "time", 0.4f));
				if(PaintToolBox.gameObject.activeSelf) {
					Painter.SendMessage("SelectNone");
				}
			}
		}
	}
	
	/// <summary>
	/// Empty paths return at once. Otherwise it downloads the file as MPEG, stops any clip that is
	/// playing, and plays the new one on the shared AudioSource.
	/// </summary>
	public IEnumerator loadAudio(string audioPath) {
		
		if (audioPath.Equals (string.Empty)) {
			Debug.Log ("No reproducimos nada");
			yield break;
		}
		Debug.Log ("Reproduzco: " + audioPath);
		WWW audioF = new WWW (audioPath);
		
		yield return audioF;
		AudioClip soundToPlay = audioF.GetAudioClip (false, false,AudioType.MPEG);
		if (soundToPlay.isReadyToPlay) {
			if (audio.isPlaying) {
				audio.Stop();
			}
			audio.clip = soundToPlay;
			audio.Play ();
			
		}
		yield return 0;
	}
	
	/// <summary>
	/// After delaySuccess it hides the painter, shows the success panel, and sets EndedSheet. It
	/// then reveals one to three stars 0.3 s apart, saves the star count for the user, workbook and
	/// sheet, and after 0.6 s activates one random character animation.
	/// </summary>
	private IEnumerator ShowSuccess() {
		yield return new WaitForSeconds(delaySuccess);
		
		if (Painter.gameObject.activeSelf) {
			Painter.gameObject.SetActive(false);
		}
		
		SuccessItem.gameObject.SetActive(true);
		EndedSheet = true;
		
		// SuccessItem must have children named "Message", "Star1Anim", "Star2Anim" and
		// "Star3Anim", or the lookups return null.
		Transform objMsg = SuccessItem.FindChild("Message");
		tk2dTextMesh ssMesage = objMsg.GetComponent<tk2dTextMesh>();
		SuccessAudio sndSuccess = SuccessItem.GetComponent<SuccessAudio> ();
		
		Transform objStar1 = SuccessItem.FindChild ("Star1Anim");
		Transform objStar2 = SuccessItem.FindChild ("Star2Anim");
		Transform objStar3 = SuccessItem.FindChild ("Star3Anim");
		
		tk2dAnimatedSprite AnimStar1 = objStar1.GetComponent<tk2dAnimatedSprite> ();
		tk2dAnimatedSprite AnimStar2 = objStar2.GetComponent<tk2dAnimatedSprite> ();
		tk2dAnimatedSprite AnimStar3 = objStar3.GetComponent<tk2dAnimatedSprite> ();
		
		if (GetStarsNumber().Equals(1)) {
			ssMesage.text = "Bien";
			AnimStar1.gameObject.SetActive(true);
			sndSuccess.PlayAudioClip1();
		}
		if (GetStarsNumber().Equals(2)) {
			ssMesage.text = "Genial";
			sndSuccess.PlayAudioClip2();
			AnimStar1.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			AnimStar2.gameObject.SetActive(true);
		}
		if (GetStarsNumber().Equals(3)) {
			ssMesage.text = "Perfecto";
			sndSuccess.PlayAudioClip3();
			AnimStar1.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			AnimStar2.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			AnimStar3.gameObject.SetActive(true);
		}
		
		ssMesage.Commit();
		
		RecordScore rec = new RecordScore();
		RecordScore recDevuelto = new RecordScore();
		rec.UserID = GameState.Instance.ActiveUserID;
		rec.Workbook = GameState.Instance.CurrentWorkbookCode;
		rec.Sheet = GameState.Instance.CurrentSheetCode;
		rec.Stars = GetStarsNumber();

		bool ok = DBManager.SaveRecordScore (rec);

		yield return new WaitForSeconds(0.6f);

		// Random.Range with int bounds excludes the maximum, so 1..3 picks among the three Mal
		// variants and 1..5 among the five Bien variants.
		if (GetStarsNumber() < 2) {
			int anim_number = UnityEngine.Random.Range (1, 4);
			switch(anim_number) {
			case 1:
				VirutilloMal1.gameObject.SetActive(true);
				break;
				
			case 2:
				VirutilloMal2.gameObject.SetActive(true);
				break;
				
			case 3:
				VirutilloMal3.gameObject.SetActive(true);
				break;
			}
		} else {
			int anim_number = UnityEngine.Random.Range (1, 6);
			switch(anim_number) {
			case 1:
				VirutilloBien1.gameObject.SetActive(true);
				break;
				
			case 2:
				VirutilloBien2.gameObject.SetActive(true);
				break;
				
			case 3:
				VirutilloBien3.gameObject.SetActive(true);
				break;
				
			case 4:
				VirutilloBien4.gameObject.SetActive(true);
				break;
				
			case 5:
				VirutilloBien5.gameObject.SetActive(true);
				break;
			}
		}
		yield return 0;
	}
	
	/// <summary>
	/// Sets endDraw so the next back press leaves, clears EndedSheet, and starts the success
	/// sequence, which sets EndedSheet again.
	/// </summary>
	public void DrawEnd() {
		endDraw = true;
		EndedSheet = false;
		StartCoroutine(ShowSuccess());
	}
	
	/// <summary>
	/// The sheet is finished when every slide item has idItem "-1" or is locked; an empty list
	/// counts as finished.
	/// </summary>
	public void SlideEnd() {
		bool Ended = true;
		for (int d = 0; d < SlideItems_Array.Count; d ++) {
			SheetItem item = SlideItems_Array [d];
			if (!item.idItem.Equals ("-1") && !item.locked) {
				Ended = false;
				break;
			}
		}
		
		if(Ended == true) {
			StartCoroutine(ShowSuccess());
		}
	}
	
	/// <summary>
	/// Only correct items matter: the sheet ends when every correct one is locked, whatever the
	/// wrong ones hold.
	/// </summary>
	public void SelectionEnd() {
		bool Ended = true;
		for (int s = 0; s < SelectionItems_Array.Count; s ++) {
			SheetItem item = SelectionItems_Array [s];
			if (item.Selection_Correct && !item.locked) {
				Ended = false;
				break;
			}
		}
		
		if(Ended == true) {
			StartCoroutine(ShowSuccess());
		}
	}
	
	/// <summary>
	/// Success needs exactly 6 entries in GameState.Operations, whatever the number of operations
	/// in the sheet.
	/// </summary>
	public void OperationsEnd() {
		bool Ended = true;
		if (!GameState.Instance.Operations.Count.Equals (6)) {
			Ended = false;
		}
		if(Ended == true) {
			StartCoroutine(ShowSuccess());
		}
	}
	
	/// <summary>
	/// Every number container must report NumberBoxOK; the loop has no break, and an empty list
	/// counts as finished. A sheet shows success, while an operation shows the check and returns.
	/// </summary>
	public void CountEnd() {
		bool Ended = true;
		for (int n = 0; n < NumberContainers_Array.Count; n ++) {
			SheetItem item = NumberContainers_Array [n];
			if (!item.NumberBoxOK) {
				Ended = false;
			}
		}
		
		if(Ended == true) {
			if (ViewerType.Equals ("SHEETVIEWER")) {
				StartCoroutine(ShowSuccess());
			}
			if (ViewerType.Equals ("OPVIEWER")) {
				StartCoroutine(ShowCheck());
			}
		}
	}

	/// <summary>
	/// Shared fail count read by GetStarsNumber for every sheet type except drawings.
	/// </summary>
	public void addFail () {
		GameState.Instance.FailsOps ++;
	}
	
	/// <summary>
	/// For drawings with two or more colours: at least 8000 gives 3, 4000 to 8000 gives 2, below
	/// 4000 gives 1. One colour always gives 1. Text-only drawings: at least 5000 gives 3, 2000 to
	/// 5000 gives 2, less gives 1. Other types: 0 fails gives 3, 1 or 2 gives 2, anything else
	/// gives 1.
	/// </summary>
	private int GetStarsNumber() {
		int numStars = 1;
		if (SheetType.Equals ("Dibujo")) {
			if (!OnlyText) {
				if (DrawQuantity >= 8000f && ColorsNumber >= 2) {
					numStars = 3;
				}
				if (DrawQuantity < 8000f && ColorsNumber >= 2) {
					numStars = 2;
				}
				// Checked last, so it overrides the two-star case below 4000.
				if (DrawQuantity < 4000f && ColorsNumber >= 1) {
					numStars = 1;
				}
			} else {
				if (DrawQuantity >= 5000) {
					numStars = 3;
				}
				if (DrawQuantity < 5000) {
					numStars = 2;
				}
				if (DrawQuantity < 2000) {
					numStars = 1;
				}
			}
		} else {
			switch (GameState.Instance.FailsOps) {
			case 0:
				numStars = 3;
				break;
				
			case 1: 
				numStars = 2;
				break;
				
			case 2: 
				numStars = 2;
				break;
			}
		}
			
		return numStars;
	}
	
	public void DeactivatePainter() {
		// Sends SelectNone only when the toolbox is visible.
		if(PaintToolBox.gameObject.activeSelf) {
			Painter.SendMessage("SelectNone");
		}
	}
	
	public void ActivatePainter() {
		// Restores the tool last chosen: the big eraser if the eraser icon is active, otherwise
		// the brush; ignored after the sheet has ended.
		if(PaintToolBox.gameObject.activeSelf && !EndedSheet) {
			Painter.gameObject.SetActive (true);
			Painter.SendMessage (Eraser.gameObject.activeSelf ? "SelectBigEraser" : "SelectBrush");
		}
	}
	
	//Eraser & pencil methods
	public void SelectEraser() {
		// The eraser icon's active state is what ActivatePainter later reads to pick the tool.
		Painter.gameObject.SetActive (true);
		Eraser.gameObject.SetActive (true);
		Pencil.gameObject.SetActive (false);
		Painter.SendMessage ("SelectBigEraser");
	}
	
	public void SelectPencil() {
		// Mirrors SelectEraser: pencil icon on, eraser icon off, brush selected.
		Painter.gameObject.SetActive (true);
		Pencil.gameObject.SetActive (true);
		Eraser.gameObject.SetActive (false);
		Painter.SendMessage ("SelectBrush");
	}
	
}
