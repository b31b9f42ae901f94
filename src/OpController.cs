/*
 * Builds the screen for one arithmetic exercise. Start reads the workbook, sheet and operation
 * index from GameState. GetOperationData then loads that operation from the sheet plist, computes
 * its answer with SolveOperation, and lays out operands, operator sign, rule line and empty answer
 * boxes, right-aligned around (512, 384). CreateNumberContainers places one box per digit; the
 * answer boxes are collected in NumberContainers_Array, which Start resets before the layout runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class OpController : MonoBehaviour {

	string idSheet;
	string idWorkbook;
	int OpNumber;

	private const float widthNumberBox = 84f;
	private const float heightNumberBox = 106f;
	
	public bool HasHeader;

	public List<SheetItem> NumberContainers_Array;

	public Transform NumberBox;
	public Transform FloatingNumber;
	public Transform MathBar;
	public Transform Operator;
	public Transform OpLine;

	public AudioClip ErrorSound;
	public AudioClip SuccessSound;

	public List<SheetItem> Containers_Array;
	public List<SheetItem> SlideItems_Array;
	public List<SheetItem> SelectionItems_Array;
	public List<SheetItem> StaticSlideItems_Array;
	public List<SheetItem> PuzzlePositions_Array;
	public List<SheetItem> CountItems_Array;
	public List<SheetItem> Operations_Array;

	// Use this for initialization
	void Start () {

		idWorkbook = GameState.Instance.CurrentWorkbookCode;
		idSheet = GameState.Instance.CurrentSheetCode;
		OpNumber = GameState.Instance.CurrentOperationNumber;

		NumberContainers_Array = new List<SheetItem>();

		HasHeader = false;

		StartCoroutine(GetOperationData());

	}
	

	void gotoBack(){
		Application.LoadLevel ("SheetViewer_scene");
	}

	public void PlayErrorSound(){
	
		// A clip that has not finished loading is skipped rather than played.
		if(ErrorSound.isReadyToPlay){
			Debug.Log("Sonido de error!!!");
			audio.clip = ErrorSound;
			audio.Play();
		}
	}

	public void PlaySuccessSound(){
		
		if(SuccessSound.isReadyToPlay){
			Debug.Log("Sonido de exito!!!");
			audio.clip = SuccessSound;
			audio.Play();
		}
		
	}

	IEnumerator GetOperationData(){

		// The sheet plist lives at persistentDataPath/workbook/sheet/sheet.plist, and OpNumber
		// indexes its "Operaciones" list.
		string SheetPath = Application.persistentDataPath+ "/" + idWorkbook+ "/" + idSheet + "/";
		string sheetInfo = SheetPath + idSheet+ ".plist";
		
		PList hsPlist = new PList (sheetInfo);
		
		List<object> Operations = (List<object>) hsPlist ["Operaciones"];
		Dictionary<object, object> op = (Dictionary<object, object>)Operations[OpNumber];

		int Result = SolveOperation(op);
		Debug.Log("Resultado de la operacion: "+Result);

		float OperationXIni = 512f;
		float OperationYIni = 384f;

		List<object> OpItems = (List<object>)op["operandos"];
		string OperationType = op["operador"].ToString();

		// maxBoxes is the largest digit count among the answer and all operands, for example 3 for
		// 125 + 7 = 132.
		int maxBoxes = Result.ToString().Length;

		for(int i=0;  i<OpItems.Count; i++){

			Dictionary<object,object> OpItem = (Dictionary<object, object>)OpItems[i];
			if(OpItem["valor"].ToString().Length > maxBoxes){
				maxBoxes = OpItem["valor"].ToString().Length;
			}
		}

		// Moves the start left by half the widest number and up by half of operands plus answer
		// rows. With 3 boxes and 2 operands, x = 512 - 126 = 386 and y = 384 + 159 = 543.
		OperationXIni -= (maxBoxes*widthNumberBox*0.5f);
		OperationYIni += ((OpItems.Count+1)*heightNumberBox*0.5f);


		for(int i=0; i < OpItems.Count; i++){
			Dictionary<object,object> OpItem = (Dictionary<object, object>)OpItems[i];	

			int OpValue = int.Parse(OpItem["valor"].ToString());
			StartCoroutine(CreateNumberContainers(OpValue.ToString(),OperationXIni,OperationYIni,true,maxBoxes));
			OperationYIni -=120f;
		}
	
		// After the loop, OperationYIni is one 120 step below the last operand, so adding 120 back
		// puts the sign beside that last operand.
		Operator.position = new Vector3(OperationXIni-widthNumberBox,OperationYIni+120f,1f);

		tk2dSprite OperatorSprite = Operator.GetComponent<tk2dSprite>();
		
		if(OperationType.Equals("+")){
			OperatorSprite.SetSprite("fo_suma");			
		}
		if(OperationType.Equals("-")){
			OperatorSprite.SetSprite("fo_resta");		
		}
		if(OperationType.Equals("x") || OperationType.Equals("*")){
			OperatorSprite.SetSprite("fo_multipricacion");		
		}

		// The line sits 20 above the next row position, and the answer row 100 below the line,
		// that is 80 under where another operand would go.
		OperationYIni +=20f;
		OpLine.transform.position = new Vector3(OperationXIni-105f,OperationYIni,1f);
		OpLine.transform.localScale = new Vector3(maxBoxes*2f +2.5f,0.25f,1f);

		OperationYIni -= 100f;

		StartCoroutine(CreateNumberContainers(Result.ToString(),OperationXIni,OperationYIni,false,maxBoxes));


		yield return 0;
	}

	IEnumerator CreateNumberContainers(string num, float posXIni, float posYIni, bool ViewNumber, int maxBoxes){
	
		float xMargin = 15f;
		float yMargin = 10f;

		// spaces counts missing leading digits so shorter numbers right-align. A 1-digit number
		// with maxBoxes 3 starts 2 x 99 units further right.
		int spaces =  maxBoxes - num.Length; 

		for(int btnNumber=0; btnNumber<num.Length; btnNumber++){

			int numValue = int.Parse(num[btnNumber].ToString());
			// BoxType is the digit's place from the right: 0 units, 1 tens, 2 hundreds.
			int BoxType = num.Length-1-btnNumber;

			Transform box = (Transform)Instantiate(NumberBox, new Vector3(0,0,0), Quaternion.identity);
			tk2dSprite boxSprite = box.GetComponent<tk2dSprite>();

			if(!ViewNumber){
				// Answer boxes show a place-value sprite for units, tens or hundreds; higher
				// places keep the NumberBox prefab's sprite.
				switch(BoxType){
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
			}else{
				boxSprite.SetSprite("fo_numero_"+numValue);
			}
			SheetItem boxObject = box.GetComponent<SheetItem>();
			boxObject.NumberBoxType = BoxType;

			if(btnNumber ==0){
				posXIni+=(widthNumberBox+xMargin)*spaces; 
			}

			Vector3 newPos = new Vector3(posXIni+(42f+xMargin)+(widthNumberBox+xMargin)*btnNumber, posYIni, -1);
			Debug.Log("Posicion de la caja "+btnNumber +" X: "+newPos.x+" Y: "+newPos.y);
			box.gameObject.transform.position = newPos;
			box.gameObject.SetActive(true);

			if(!ViewNumber){
				boxObject.SheetItemType = "NUMBERCONTAINER";
				// Answer boxes start with -1 stored and hold their expected digit in
				// NumberContainerValue.
				boxObject.NumberContainerStored = -1;
				boxObject.NumberContainerValue = numValue;
				
				NumberContainers_Array.Add(boxObject);
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Folds the operands left to right with one operator, so 20 - 5 - 3 gives 12. An unrecognised
	/// operator leaves the first operand as the result, and an empty list returns 0.
	/// </summary>
	int SolveOperation(Dictionary<object,object> op){
	
		List<object> OpItems  = (List<object>) op["operandos"];

		string operador = (string) op["operador"];
		int Result=0;
		for(int i=0; i < OpItems.Count; i++){
			Dictionary<object,object> OpItem = (Dictionary<object, object>)OpItems[i];	
			int OpValue = int.Parse(OpItem["valor"].ToString());

			if(i == 0){
				Result = OpValue;
				continue;
			}
			if(operador.Equals("+")){
				Result +=OpValue;
			}
			if(operador.Equals("-")){
				Result -=OpValue;
			}
			if(operador.Equals("x") || operador.Equals("*")){
				Result *=OpValue;
			}
		}
		return Result;
	}
}
