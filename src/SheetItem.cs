using UnityEngine;
using System.Collections;

/// <summary>
/// One sheet item. It loads its image and label, handles touch or mouse by SheetItemType, and
/// reports results to the ViewerController on SheetController.
/// </summary>
public class SheetItem : MonoBehaviour {
	private const float marginLabelInf = 20f;
	private const float marginLabelSup = 10f;

	public GameObject SheetController;
	private ViewerController VC;

	public string SheetItemType;

	public string imagePath;
	public tk2dSprite ImageSprite;
	public float AlphaSprite;
	private BoxCollider newCollider;
	
	public string textLabel;
	public string posLabel;
	public string alignLabel;
	public string fontLabel;
	public tk2dFont f20;
	public tk2dFont f21;
	public tk2dFont f24;
	public tk2dFont f26;	
	public tk2dFont f30;
	public tk2dTextMesh Label;

	
	private Camera viewCamera;
	private bool touching;
	public bool locked;
	
	public string SoundPath;
	
	public string idItem;
	public float FinalPositionX;
	public float FinalPositionY;
	public bool HideLabel;	
	public bool HasSustitution;
	
	// SELECCION
	public bool Selection_Correct;
	public string Selection_Efect;
	
	// Escalado de los items
	public float ScaleItem;

	// NUMBEROPERATIONS
	public int NumberContainerValue;
	public int NumberContainerStored;
	
	public int NumberSlideValue;
	private bool NumberSlideActive;
	
	public int NumberBoxType;
	public bool NumberBoxOK;
	
	public int OperationNumber;
	
	public tk2dSpriteAnimator animExplosion;
	public tk2dSpriteAnimator animCheckOK;
	public tk2dSpriteAnimator animCheckError;
	
	
	// Posicion inicial del item
	private float PosXIni, PosYIni;

	// rompecabezas
	public int withPuz;
	public int heigthPuz;

	private Vector3 previusPos;
	public bool disablesPainter = true;
	
	// Initialization
	void Start () {
		// Accessing the camera, used to convert the screen touch positions to world positions
		viewCamera = tk2dCamera.Instance.camera;
		if(viewCamera==null) {
			Debug.Log ("No hay camara.");	
		}
		// At the begining the object is not being touched...
		touching = false;
		// SheetController must carry a ViewerController; every handler below depends on VC.
		VC = SheetController.GetComponent<ViewerController>();
		
		// Guardamos su posición inicial.
		PosXIni = this.transform.position.x;
		// Failed drops tween back to this start position.
		PosYIni = this.transform.position.y;
		
		// Escalado inicial
		ScaleItem = 1f;
		previusPos = new Vector3(0f,0f,0f);
	}
	
	void OnGUI() {
		
		// Depending on the platform touch events will be managed in a differenta way...
		if(Input.touchCount>0) { // We don't have touches as in the iDevices, touching on desktop or mouse will be managed through Input.GetMouseButtonDown, GetMouseButton, GetMouseButtonUp events...
			Touch myTouch = Input.GetTouch(0);
			
			// If the finger is on the screen, move the object smoothly to the touch position
			if(myTouch.phase  ==  TouchPhase.Began && !touching) {
				
				// This runs before the hit test, so any touch while the header is extended reaches
				// moveHeader, even one that misses this item.
				if(VC.ExtendedHeader){
					VC.moveHeader();
				}
				// If the screen is touched...
				Ray touchRay = viewCamera.ScreenPointToRay(myTouch.position); // The camera converts the touch position to a 2D ray
				RaycastHit touchPosition;
				
				// To know if an object has been touched we launch the ray and detect if it overlaps with this particular object
				if(collider != null && this.collider.Raycast(touchRay, out touchPosition, Mathf.Infinity) ) {
					
					if(disablesPainter){
						Debug.Log("LLAMAMOS AOT DEACTIVAR EL PAINTER");
						SheetController.SendMessage("DeactivatePainter");
					}
					touching = true;
					previusPos = new Vector3(touchRay.GetPoint(0).x, touchRay.GetPoint(0).y, this.transform.position.z);
					if (SheetItemType.Equals("SELECTION")) {
						StartCoroutine(HandleSelectionTouchBegin(myTouch.fingerId));
					}	
					if (SheetItemType.Equals("SLIDE")) {
						StartCoroutine(HandleSlideTouchBegin(myTouch.fingerId));
					}	
					if (SheetItemType.Equals("NUMBERSLIDE")) {
						Debug.Log(">>>>>>>> He tocado un numero de la barra.");
						StartCoroutine(HandleNumberSlideTouchBegin(myTouch.fingerId));
					}
					if (SheetItemType.Equals("NUMBERCONTAINER")) {
						StartCoroutine(HandleNumberContainerTouchBegin(myTouch.fingerId));
					}	
					if (SheetItemType.Equals("OPERATION")) {
						StartCoroutine(HandleOperationTouchBegin(myTouch.fingerId));
					}	
				}
			}
			// If the finger is dragging the object, update its position on the screen
			else if(myTouch.phase  ==  TouchPhase.Moved && touching) {
				if( SheetItemType.Equals("SLIDE") && !locked ) {
					Ray touchRay = viewCamera.ScreenPointToRay(myTouch.position); // The camera converts the touch position to a 2D ray
					// A locked SLIDE item, one already dropped correctly, no longer follows the
					// pointer.
					Vector3 itemPos = new Vector3(touchRay.GetPoint(0).x, touchRay.GetPoint(0).y, this.transform.position.z);
					this.transform.position = itemPos;
				}
				if( SheetItemType.Equals("NUMBERSLIDE") || SheetItemType.Equals("NUMBERCONTAINER") ) {
					Ray touchRay = viewCamera.ScreenPointToRay(myTouch.position); // The camera converts the touch position to a 2D ray
					Vector3 itemPos = new Vector3(touchRay.GetPoint(0).x, touchRay.GetPoint(0).y, this.transform.position.z);
					VC.FloatingNumber.position = itemPos;
				}
				if( SheetItemType.Equals("DRAW") ) {
					Ray touchRay = viewCamera.ScreenPointToRay(myTouch.position); // The camera converts the touch position to a 2D ray
					Vector3 itemPos = new Vector3(touchRay.GetPoint(0).x, touchRay.GetPoint(0).y, this.transform.position.z);
					// Calculamos distancia
					float increX = Mathf.Abs(itemPos.x-previusPos.x);
					float increY = Mathf.Abs(itemPos.y-previusPos.y);
					VC.DrawQuantity += Mathf.Sqrt(increX*increX+increY*increY);
					previusPos = itemPos;
				}
			}
			// In the case we detect the touch has finished the object will not be moving...
			else if(myTouch.phase  ==  TouchPhase.Ended && touching) {
				// ActivatePainter is sent on every release, including when disablesPainter left
				// the painter on.
				SheetController.SendMessage("ActivatePainter");
				if(SheetItemType.Equals("SLIDE") ) {
					StartCoroutine(HandleSlideTouchEnd(myTouch.fingerId));
				}
				if( SheetItemType.Equals("NUMBERSLIDE") || SheetItemType.Equals("NUMBERCONTAINER") ) {
					StartCoroutine(HandleNumberSlideTouchEnd(myTouch.fingerId));
				}			
				touching = false;
				print(myTouch.position);
				
			}
		} else {
			// Repaint, Layout and Ignore events carry no pointer action, so they are passed over.
			if(	(Event.current.type != EventType.Repaint) && 
				(Event.current.type != EventType.Layout) && 
				(Event.current.type != EventType.Ignore)) {
				
				// The mouse press event start event...
				if(Event.current.type==EventType.mouseDown) {
					if(VC.ExtendedHeader){
						VC.moveHeader();
					}
					Ray touchRay = viewCamera.ScreenPointToRay(Input.mousePosition); // The camera converts the touch position to a 2D ray
					// Items without a collider are skipped here. These are SHADOW items and items
					// whose image has not loaded yet, since updateImage adds the collider.
					RaycastHit touchPosition;
					
					// Comprobamos que realmente ha tocado ese item
					if(collider != null &&  this.collider.Raycast(touchRay, out touchPosition, Mathf.Infinity) ) {
						if(disablesPainter){
							SheetController.SendMessage("DeactivatePainter");
						}
						touching = true;
						previusPos = new Vector3(touchRay.GetPoint(0).x, touchRay.GetPoint(0).y, this.transform.position.z);
						if (SheetItemType.Equals("SELECTION")) {
							StartCoroutine(HandleSelectionTouchBegin(-1));
						}
						if (SheetItemType.Equals("SLIDE")) {
							StartCoroutine(HandleSlideTouchBegin(-1));
						}
						if (SheetItemType.Equals("NUMBERSLIDE")) {
							StartCoroutine(HandleNumberSlideTouchBegin(-1));
						}
						if (SheetItemType.Equals("NUMBERCONTAINER")) {
							StartCoroutine(HandleNumberContainerTouchBegin(-1));
						}
						if (SheetItemType.Equals("OPERATION")) {
							StartCoroutine(HandleOperationTouchBegin(-1));
						}
					}
				}
				
				// When the item is being draged, we move it with the mouse...
				if(Event.current.type==EventType.mouseDrag && touching) {
					if(SheetItemType.Equals("SLIDE") && !locked) {
						Ray touchRay = viewCamera.ScreenPointToRay(Input.mousePosition); // The camera converts the touch position to a 2D ray
						Vector3 itemPos = new Vector3(touchRay.GetPoint(0).x, touchRay.GetPoint(0).y, this.transform.position.z);
						this.transform.position = itemPos;
					}
					if(SheetItemType.Equals("NUMBERSLIDE") || SheetItemType.Equals("NUMBERCONTAINER") )  {
						Ray touchRay = viewCamera.ScreenPointToRay(Input.mousePosition); // The camera converts the touch position to a 2D ray
						// Unlike the touch path, the floating number is held at z=-6, the same
						// depth used when it is created.
						Vector3 itemPos = new Vector3(touchRay.GetPoint(0).x, touchRay.GetPoint(0).y, -6f);
						VC.FloatingNumber.position = itemPos;
					}	
					if( SheetItemType.Equals("DRAW") ) {
						Ray touchRay = viewCamera.ScreenPointToRay(Input.mousePosition); // The camera converts the touch position to a 2D ray
						Vector3 itemPos = new Vector3(touchRay.GetPoint(0).x, touchRay.GetPoint(0).y, this.transform.position.z);
						
						// Calculamos distancia
						float increX = Mathf.Abs(itemPos.x-previusPos.x);
						float increY = Mathf.Abs(itemPos.y-previusPos.y);
						VC.DrawQuantity += Mathf.Sqrt(increX*increX+increY*increY);
						previusPos = itemPos;
					}
				}
				
				//When the mouse has been released and the item was being touched...
				if(Event.current.type==EventType.mouseUp && touching) {
					SheetController.SendMessage("ActivatePainter");
					if(SheetItemType.Equals("SLIDE")) {
						StartCoroutine(HandleSlideTouchEnd(-1));
					}	
					if(SheetItemType.Equals("NUMBERSLIDE") || SheetItemType.Equals("NUMBERCONTAINER") ) {
						StartCoroutine(HandleNumberSlideTouchEnd(-1));
					}				
					touching = false;					
				}
			}
		}
	}
	
	/// <summary>
	/// This matches tk2dSpriteAnimator's AnimationCompleted signature. It hides the explosion
	/// shared through VC.
	/// </summary>
	private void FinExplosion(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		VC.animExplosion.gameObject.SetActive(false);
	}	
	
	private IEnumerator HandleOperationTouchBegin(int fingerId) {
		// This must be set before LoadLevel, so the value is in GameState when OpViewer_scene
		// starts.
		GameState.Instance.CurrentOperationNumber=OperationNumber;
		Application.LoadLevel("OpViewer_scene");
		yield return 0;
	}
	
	private IEnumerator HandleNumberSlideTouchBegin(int fingerId) {
		// Creamos el numerito flotante.
		Vector3 itemPos = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -6f);
		VC.FloatingNumber.position = itemPos;
		tk2dSprite sprFloatingNumber = VC.FloatingNumber.GetComponent<tk2dSprite>();
		VC.FloatingNumber.gameObject.SetActive(true);
		sprFloatingNumber.SetSprite("fo_1_num_arrastre_"+NumberSlideValue);
		// MathBar needs a child "fondo<value>" for every value that can be dragged; a missing
		// child leaves objBack null.
		Transform objBack = VC.MathBar.FindChild("fondo"+NumberSlideValue);
		objBack.gameObject.SetActive(true);	
		NumberSlideActive=true;
		yield return 0;
	}
	
	private IEnumerator HandleNumberContainerTouchBegin(int fingerId) {
		// Si hemos pulsado la ficha de número.
		// Creamos el numerito flotante.
		Vector3 itemPos = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -6f);
		VC.FloatingNumber.position = itemPos;
		tk2dSprite sprFloatingNumber = VC.FloatingNumber.GetComponent<tk2dSprite>();
		// NumberSlideActive stays false when the box is empty (-1) or already correct. The release
		// that follows then neither fills a box nor explodes.
		NumberSlideActive=false;
		// Si el número está vacío, pues no hacemos nada.
		if(NumberContainerStored!=-1 && NumberBoxOK==false) {			
			// The stored value becomes the dragged value, and the box is emptied before the drag
			// goes on.
			NumberSlideValue=NumberContainerStored;
			VC.FloatingNumber.gameObject.SetActive(true);
			sprFloatingNumber.SetSprite("fo_1_num_arrastre_"+NumberContainerStored);
			Transform objBack = VC.MathBar.FindChild("fondo"+NumberSlideValue);
			objBack.gameObject.SetActive(true);					
			// Vaciamos el contenedor...
			StartCoroutine(ClearNumberBox());
			NumberSlideActive=true;
		}
		yield return 0;
	}
	
	private IEnumerator ClearNumberBox() {
		// Cambiamos la imagen del contenedor
		tk2dSprite sprContainer = this.gameObject.GetComponent<tk2dSprite>();
		// NumberBoxType 0, 1 and 2 pick the unidad, decena and centena sprites. Any other type, or
		// a ViewerType other than the two below, leaves the sprite unchanged.
		switch(NumberBoxType) {
			case 0: 
				if(VC.ViewerType.Equals("SHEETVIEWER")) {
					sprContainer.SetSprite("fi_unidad");
				}
				if(VC.ViewerType.Equals("OPVIEWER")) {
					sprContainer.SetSprite("fo_1_unidad");
				}
			break;
			case 1: 
				if(VC.ViewerType.Equals("SHEETVIEWER")) {
					sprContainer.SetSprite("fi_decena");
				}
				if(VC.ViewerType.Equals("OPVIEWER")) {
					sprContainer.SetSprite("fo_1_decena");
				}
			break;
			case 2: 
				if(VC.ViewerType.Equals("SHEETVIEWER")) {
					sprContainer.SetSprite("fi_centena");
				}
				if(VC.ViewerType.Equals("OPVIEWER")) {
					sprContainer.SetSprite("fo_1_centena");
				}	
			break;
			default:
				break;				
		}
		sprContainer.color = new Color(255f,255f,255f,1f);
		Transform NumberContainer = this.gameObject.transform.FindChild("Number");
		NumberContainer.gameObject.SetActive(false);
		// -1 marks an empty box. HandleNumberContainerTouchBegin refuses to pick up from a box
		// holding -1.
		NumberContainerStored=-1;
		yield return 0;
	}
	
	private IEnumerator FillNumberBox( SheetItem Container ) {
		// No podemos verificar mejor porqu esta corrutina estamos tocando un item 
		// que ha llamado a otro (Container).
		Debug.Log("Tipo contenedor: "+Container.NumberBoxType);
		// Ponerle la figura de check
		tk2dSprite sprContainer = Container.GetComponent<tk2dSprite>();
		switch(Container.NumberBoxType) {
			case 0: 
				if(VC.ViewerType.Equals("SHEETVIEWER")) {
					sprContainer.SetSprite("fi_unidad_ok");
				}
				if(VC.ViewerType.Equals("OPVIEWER")) {
					sprContainer.SetSprite("fo_1_unidad_ok");
				}				
			break;
			case 1: 
				if(VC.ViewerType.Equals("SHEETVIEWER")) {
					sprContainer.SetSprite("fi_decena_ok");
				}
				if(VC.ViewerType.Equals("OPVIEWER")) {
					sprContainer.SetSprite("fo_1_decena_ok");
				}	
			break;
			case 2: 
				if(VC.ViewerType.Equals("SHEETVIEWER")) {
					sprContainer.SetSprite("fi_centena_ok");
				}
				if(VC.ViewerType.Equals("OPVIEWER")) {
					sprContainer.SetSprite("fo_1_centena_ok");
				}				
			break;
			default:
				break;
		}
		// Y el numerito...
		Transform NumberContainer = Container.transform.FindChild("Number");
		NumberContainer.gameObject.SetActive(true);
		tk2dSprite sprNumberContainer = NumberContainer.GetComponent<tk2dSprite>();
		sprNumberContainer.SetSprite("fo_num_resultado_"+NumberSlideValue);
		
		// Corregimos la escala del numerito en el rompecabezas...
		if(VC.ViewerType.Equals("SHEETVIEWER")) {
			sprNumberContainer.scale=new Vector3(0.565f,0.565f,1f);
		}
		
		// La comparamos con la que tenemos actualmente ejecutando...
		Debug.Log("Estas arrastrando un: "+NumberSlideValue+"el valor correcto debe ser:"+Container.NumberContainerValue);
		// A correct value sets NumberBoxOK, which keeps later drops and pick-ups away from this
		// box.
		if(NumberSlideValue==Container.NumberContainerValue) {
			sprContainer.color = new Color(255f,255f,255f,1f);
			VC.PlaySuccessSound();
			Container.NumberBoxOK=true;
			VC.CountEnd();
		}
		else {
			sprContainer.color = new Color(255f,0f,0f,1f);
			VC.PlayErrorSound();
			VC.addFail();
			Container.NumberBoxOK=false;
		}
		
		// The dragged value is stored whether it was right or wrong. A wrong value stays visible
		// and can be dragged out again, because NumberBoxOK stays false.
		Container.NumberContainerStored=NumberSlideValue;
		yield return 0;
	}
	
	// SELECTION events on touching...
	private IEnumerator HandleSelectionTouchBegin(int fingerId) {
		if(Selection_Correct){
			Debug.Log("FICHA SELECCION: ACIERTO!!!");
			
			SheetItem actualItem = this.gameObject.GetComponent<SheetItem>();
			if(Selection_Efect.Equals("DESAPARECER")){				
				actualItem.locked=true;				
				this.gameObject.SetActive(false);
				VC.animExplosion.transform.position = this.gameObject.transform.position;
				VC.animExplosion.gameObject.SetActive(true);
				// The handler is assigned with "=", so it replaces whatever handler a previous use
				// of the shared explosion left behind.
				VC.animExplosion.AnimationCompleted = FinExplosion;
				VC.animExplosion.Play();
			}
			if(Selection_Efect.Equals("CHECK")){
				// Repeated taps on a CHECK item end here, so they spawn no further checkmark and
				// never remove the item from the list twice.
				if(actualItem.locked) { yield break; }
				actualItem.locked=true;
				tk2dSpriteAnimator newAnimCheck = (tk2dSpriteAnimator) Instantiate(animCheckOK, new Vector3(0,0,0), Quaternion.identity);
				newAnimCheck.gameObject.SetActive(true);
				Vector3 itemPos = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z-1f);
				newAnimCheck.transform.position = itemPos;
				newAnimCheck.Play();
			}
			if(Selection_Efect.Equals("SUSTITUCION")){
				actualItem.locked=true;
				this.gameObject.SetActive(false);
				doSustitution(this.idItem);
				VC.PlaySuccessSound();
			}
			
			// Delete the item from the vector...
			SheetItem itemObject = this.gameObject.GetComponent<SheetItem>();
			// Each correct tap removes the item before SelectionEnd runs.
			VC.SelectionItems_Array.Remove(itemObject);
				
			VC.SelectionEnd();
		}
		else {
			Debug.Log("FICHA SELECCION: FALLO!!!");
			VC.addFail();
			// Below, iTween's RotateBy counts whole turns, so z=1 spins the item a full 360
			// degrees over 1 s.
			VC.PlayErrorSound();
			
			// Le hacemos dar media vuelta y ya verás
			iTween.RotateBy(this.gameObject, iTween.Hash("z", 1, "time",1f));
		}
		yield return 0;
	}
	
	// SLIDE events on touching the object...
	private IEnumerator HandleSlideTouchBegin(int fingerId) {
		Debug.Log ("Tocado ARRASTRABLE solo wav. Reproducir audio: "+SoundPath);
		StartCoroutine (VC.loadAudio(SoundPath));		
		// Potenciamos el item para que se vea mejor su pieza.
		if(!locked) {	
		// Cambiamos tamaño solo en rompecabezas
		if(VC.SheetType.Equals("Puzzle") ) {
			// The piece is doubled only on Puzzle sheets. A failed drop sets the scale back to 1.
			this.gameObject.transform.localScale = new Vector3(2f,2f,1f);
		}
		}
		yield return 0;
	}
	
	private IEnumerator HandleSlideTouchMove(int fingerId) {
		
		yield return 0;
	}
	
	private IEnumerator HandleNumberSlideTouchEnd(int fingerId) {
		bool acoplado = false;
		// This hides the same "fondo<value>" highlight that the touch-begin showed.
		Transform objBack = VC.MathBar.FindChild("fondo"+NumberSlideValue);
		objBack.gameObject.SetActive(false);
		int numContainers = VC.NumberContainers_Array.Count;
		for(int i=0; i<numContainers; i++) {
			SheetItem container = VC.NumberContainers_Array[i];
			// The first box that contains the floating number, is not yet correct and has an
			// active drag gets the value; later boxes are not checked.
			if(FloatingNumberInsideContainer(container) && !container.NumberBoxOK && NumberSlideActive) {
				StartCoroutine(FillNumberBox(container));
				VC.FloatingNumber.gameObject.SetActive(false);
				acoplado = true;
				break;
			}
		}
		
		// A drop outside every box explodes at the floating number's position. FinExplosion hides
		// the shared explosion when the clip completes.
		if(!acoplado && NumberSlideActive) { 
			NumberSlideActive=false;
			Debug.Log(">>>>>>>Explotar numero. ");
			// Ponemos una explosion
			VC.animExplosion.gameObject.SetActive(true);
			VC.animExplosion.transform.position = VC.FloatingNumber.gameObject.transform.position;
			VC.FloatingNumber.gameObject.SetActive(false);
			VC.animExplosion.AnimationCompleted = FinExplosion;
			VC.animExplosion.Play();
		}
		
		yield return 0;
	}

	private void doSustitution(string id) {
		int numItems = VC.Sustitution_Array.Count; 
		for (int i=0; i<numItems; i++) {
			SheetItem sustitution_item = VC.Sustitution_Array[i];
			// Every substitution item with a matching id is shown, not only the first.
			if(sustitution_item.idItem.Equals(id)) {
				sustitution_item.gameObject.SetActive(true);
				this.gameObject.SetActive(false);
			}
		}
		
	}
	
	private IEnumerator HandleSlideTouchEnd(int fingerId) {
		bool acoplado = false;
		// El estado del item debe estar desbloqueado.
		Debug.Log("Objeto arrastrable soltado (Bloqueado):"+locked);
		if(!locked) {
			int numItems = VC.Containers_Array.Count;
			for(int i=0; i<numItems; i++) {
				SheetItem container = VC.Containers_Array[i];
				if(ItemInsideContainer(container)) {
					if(container.idItem.Equals(idItem)) {
						// Posición relativa al contenedor para tratar la desviación entre pza y caja.
						// (Sobre todo para el rompecabezas).
						if(FinalPositionX==0f && FinalPositionY==0f){
							// FinalPositionX and FinalPositionY both being 0 means no project
							// position was given. The piece then snaps to the container centre,
							// one unit nearer the camera. A project position of exactly (0,0)
							// therefore cannot be requested.
							Vector3 posContainer = new Vector3(container.transform.position.x, container.transform.position.y, container.transform.position.z-1f);
							this.gameObject.transform.position = posContainer;
						}
						// Posición indicada en proyecto.
						else{
							this.gameObject.transform.position = new Vector3(FinalPositionX,FinalPositionY,this.gameObject.transform.position.z);
						}
						// La sustitución de sprite...
						doSustitution(idItem);
						// Delete the item from the vector...
						SheetItem itemObject = this.gameObject.GetComponent<SheetItem>();
						// The item leaves SlideItems_Array before SlideEnd is called, so whatever
						// SlideEnd reads from that list already lacks it.
						VC.SlideItems_Array.Remove(itemObject);						
						VC.PlaySuccessSound();
						// The container audio runs on the viewer: doSustitution or the Arrastre
						// branch deactivate this object, and an inactive object cannot run coroutines.
						VC.StartCoroutine(VC.loadAudio(container.SoundPath));
						acoplado = true;

						locked = true;
						// Solo en las fichas de arrastre desaparece la ficha
						Debug.Log("Tipo Ficha:"+VC.SheetType);
						if(VC.SheetType.Equals("Arrastre")){
							this.gameObject.SetActive(false);
						}
						
						// Hide the label
						if(HideLabel) {
							Label.color = new Color(0f,0f,0f,0f);
							Label.Commit();
						}
						VC.SlideEnd();
					}
					else{
						Debug.Log("Arrastrable en contenedor equivocado. Bloqueado:"+locked);
						VC.addFail();
						VC.PlayErrorSound();
						// Le volvemos a la escala original...
						this.gameObject.transform.localScale = new Vector3(1f,1f,1f);
						if(!acoplado) {
							// Le hacemos volver...
							iTween.MoveTo(gameObject,iTween.Hash(
								"x", PosXIni,
								"y", PosYIni,
								"easetype", iTween.EaseType.easeOutElastic,
								"time", 0.6f	));
						}
						yield return 0;
					}
					// Only the first container the item lies inside is considered, whether or not
					// its id matches.
					break;
				}
			}
			
			// El elemento no está en ningún contenedor.
			if(!acoplado) {
			// Le hacemos volver...
				iTween.MoveTo(gameObject,iTween.Hash(
					"x", PosXIni,
					"y", PosYIni,
					"easetype", iTween.EaseType.easeOutElastic,
					"time", 0.6f	));
				// Le volvemos a la escala original...
				this.gameObject.transform.localScale = new Vector3(1f,1f,1f);
			}
		}
		yield return 0;
	}
	
	private bool ItemInsideContainer(SheetItem container) {
		float minX, maxX, minY,maxY;
		float posItemX, posItemY;
		// Calculamos los límites del container
		tk2dSprite sizeItem = container.GetComponent<tk2dSprite>();
		// The centre of the dragged item must lie within the container's untrimmed bounds, edges
		// included. A container at x=100 that is 80 wide accepts x from 60 to 140.
		minX = container.transform.position.x - (sizeItem.GetUntrimmedBounds().size.x*0.5f);
		maxX = container.transform.position.x + (sizeItem.GetUntrimmedBounds().size.x*0.5f);
		maxY = container.transform.position.y + (sizeItem.GetUntrimmedBounds().size.y*0.5f);
		minY = container.transform.position.y - (sizeItem.GetUntrimmedBounds().size.y*0.5f);
		// Conocemos la posición central de nuestro item
		posItemX = this.gameObject.transform.position.x;
		posItemY = this.gameObject.transform.position.y;
		// Hacemos la comprobación
		bool insideItem = true;
		if ( posItemX>maxX || posItemX<minX) {
			insideItem = false;
		}
		if ( posItemY>maxY || posItemY<minY) {
			insideItem = false;
		}
		return insideItem;	
	}
	
	private bool FloatingNumberInsideContainer(SheetItem container) {
		float minX, maxX, minY,maxY;
		float posItemX, posItemY;
		// Calculamos los límites del container
		tk2dSprite sizeItem = container.GetComponent<tk2dSprite>();
		// This uses the same test as ItemInsideContainer, but against the floating number's
		// position.
		minX = container.transform.position.x - (sizeItem.GetUntrimmedBounds().size.x*0.5f);
		maxX = container.transform.position.x + (sizeItem.GetUntrimmedBounds().size.x*0.5f);
		maxY = container.transform.position.y + (sizeItem.GetUntrimmedBounds().size.y*0.5f);
		minY = container.transform.position.y - (sizeItem.GetUntrimmedBounds().size.y*0.5f);
		
		// Conocemos la posición central de nuestro item
		posItemX = VC.FloatingNumber.gameObject.transform.position.x;
		posItemY = VC.FloatingNumber.gameObject.transform.position.y;
		
		// Hacemos la comprobación
		bool insideItem = true;
		if ( posItemX>maxX || posItemX<minX) {
			insideItem = false;
		}
		if ( posItemY>maxY || posItemY<minY) {
			insideItem = false;
		}
		return insideItem;	
	}

	public IEnumerator puzzleDimensions(){
		WWW coverFile = new WWW(imagePath);
		yield return coverFile;
		if(coverFile.error != null) {
			Debug.Log("URL ERROR*********"+coverFile.error);
			// Width and height of 0 mean the image could not be read.
			withPuz = 0;
			heigthPuz = 0;
			coverFile.Dispose();
			yield break;
		}			
		Texture2D newCoverTexture = coverFile.texture;				
		if(newCoverTexture==null) {
			Debug.Log ("imagen vacia");
			this.withPuz = 0;
			this.heigthPuz = 0;
			coverFile.Dispose();
			yield break;
		}
		withPuz = newCoverTexture.width;
		heigthPuz = newCoverTexture.height;
		coverFile.Dispose();
		yield break;
		}
	// Read the image dimensions...
	public IEnumerator imageDimensions() {
	
		// Delete this if you have proper 2x assets or if you want the same size of 1x resources...
		float scaleWidth = 1f;
		float scaleHeight = 1f;
		
		if(tk2dSystem.CurrentPlatform.Equals("2x")) { //iPadHD
			scaleWidth = 0.5f;
			scaleHeight = 0.5f;
		}
		
		WWW coverFile = new WWW(imagePath);
		yield return coverFile;
		if(coverFile.error != null) {
			Debug.Log("URL ERROR*********"+coverFile.error);
			withPuz = 0;
			heigthPuz = 0;
			yield break;
		}			
		Texture2D newCoverTexture = coverFile.texture;				
		if(newCoverTexture==null) {
			Debug.Log ("imagen vacia");
			withPuz = 0;
			heigthPuz = 0;
			yield break;
		}
		withPuz = newCoverTexture.width;
		heigthPuz = newCoverTexture.height;
		
	}
	
	// Load a piece of the image...
	public IEnumerator updatePiece( float xIniPiece, float yIniPiece, float widthPiece, float heightPiece ) {
	
		// Delete this if you have proper 2x assets or if you want the same size of 1x resources...
		float scaleWidth = 1f * ScaleItem;
		float scaleHeight = 1f * ScaleItem;
		
		if(tk2dSystem.CurrentPlatform.Equals("2x")) { //iPadHD
			// imagePath is rewritten in place, so every further call on the 2x platform appends
			// "-ipadhd" again.
			imagePath = HDfilename(imagePath);
			scaleWidth = 0.5f * ScaleItem;
			scaleHeight = 0.5f * ScaleItem;
		}
		
		WWW coverFile = new WWW(imagePath);
		yield return coverFile;
		
		if(coverFile.error != null) {
			Debug.Log("URL ERROR*********"+coverFile.error);
		}
		else {
			// Aqui me he tenido que cargar una chapuza, el activo en algunos
			// casos es el padre y no lo encontrado hasta ahora de otra manera.
			gameObject.SetActive(true);
			Texture2D newCoverTexture = coverFile.texture;
			
			if(newCoverTexture==null) {
				Debug.Log ("imagen vacia");
			}
			else {
				// Create a new sprite based on an input image...

				tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
				// The rect is in texture pixels and the pivot is the centre of the piece. A
				// 200x100 piece is anchored at (100,50).
				tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(
					newCoverTexture, sz2, new Rect(xIniPiece,yIniPiece,widthPiece,heightPiece), new Vector2(widthPiece*0.5f, heightPiece*0.5f));
				spriteData.premultipliedAlpha = true;
				spriteData.material = new Material(Shader.Find("tk2d/PremulVertexColor"));
				ImageSprite.SetSprite(spriteData, 0);
				
				// Delete this if you have proper 2x resources or if you want the same size of 1x resource...
				ImageSprite.scale = new Vector3(scaleWidth, scaleHeight, 1);
				ImageSprite.color = new Color(255f,255f,255f,AlphaSprite);
				// A collider is added only once. The z extent of 0.2 gives the flat sprite depth
				// for the raycast.
				if(this.collider==null) {
					newCollider = gameObject.AddComponent<BoxCollider>();
					Vector3 colliderExtents = newCollider.extents;
					colliderExtents.z = 0.2f;
					newCollider.extents = colliderExtents;	
				}
			}
		}
		// Cleanup runs on both the error and the success paths.
		coverFile.Dispose();
		coverFile = null;
		Resources.UnloadUnusedAssets();
	}
	
	// Update image and label...
	public IEnumerator updateImage() {

		// Delete this if you have proper 2x assets or if you want the same size of 1x resources...
		float scaleWidth = 1f;
		float scaleHeight = 1f;

		if(tk2dSystem.CurrentPlatform.Equals("2x")) { //iPadHD			
			// imagePath is rewritten in place, so every further call on the 2x platform appends
			// "-ipadhd" again.
			imagePath = HDfilename(imagePath);
			scaleWidth = 0.5f;
			scaleHeight = 0.5f;
		}

		WWW coverFile = new WWW(imagePath);	
		yield return coverFile;
		if(coverFile.error != null) {
			Debug.Log("URL ERROR*********"+coverFile.error);
		}
		else {
			// Aqui me he tenido que cargar una chapuza, el activo en algunos
			// casos es el padre y no lo encontrado hasta ahora de otra manera.
			gameObject.SetActive(true);
			Texture2D newCoverTexture = coverFile.texture;
			
			if(newCoverTexture==null) {
				Debug.Log ("imagen vacia");
			}
			else {
				// Create a new sprite based on an input image...

				tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
				// Change the filter mode to Point to ensure the image pixels are not smoothened or interpolated
				newCoverTexture.filterMode = FilterMode.Point;
				tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(
					newCoverTexture, sz2, new Rect(0,0,newCoverTexture.width, newCoverTexture.height), new Vector2(newCoverTexture.width*0.5f, newCoverTexture.height*0.5f));
				spriteData.premultipliedAlpha = true;
				spriteData.material = new Material(Shader.Find("tk2d/PremulVertexColor"));	
				spriteData.materials[0] = spriteData.material; 		
				ImageSprite.SetSprite(spriteData, 0);
				// Delete this if you have proper 2x assets or if you want the same size of 1x resources...
				ImageSprite.scale = new Vector3(scaleWidth, scaleHeight, 1);
				
				if(!locked) {
					ImageSprite.color = new Color(255f, 255f, 255f, AlphaSprite);
				}
				// Apareciendo poco a poco algún item que aparece CON EL MOVIMIENTO.
				else {
					float Alpha = 0f;
					// A locked item fades in over 21 waits of 0.025 s, about half a second,
					// raising alpha by 0.05 per step.
					for(int i=0; i<=20; i++) {
						ImageSprite.color = new Color(255f, 255f, 255f, Alpha);
						yield return new WaitForSeconds(0.025f);
						Alpha = (i+1)*0.05f;
					}
				}
				
				// Le quitamos el collider a las sombras...
				if(!SheetItemType.Equals("SHADOW") ){
					if(this.collider==null) {
						newCollider = gameObject.AddComponent<BoxCollider>();
						Vector3 colliderExtents = newCollider.extents;
						colliderExtents.z = 0.2f;
						newCollider.extents = colliderExtents;	
					}
				}
			}
			
			Label.text = textLabel;
			Label.color = new Color(0f,0f,0f,AlphaSprite);
			if(newCoverTexture!=null) {
			// The default wrap width is the texture width minus 12. A 400-pixel image wraps at
			// 388, while header and footer labels wrap at 500.
			Label.wordWrapWidth = newCoverTexture.width - 12;
			// Label offsets are added to the label's current position, so each further call shifts
			// the label again.
			Vector3 newPosition = Label.transform.position;
			
			if(fontLabel.Equals("20")) {
				Label.font = f20.data;
			}
			if(fontLabel.Equals("21")) {
				Label.font = f21.data;
			}
			if(fontLabel.Equals("24")) {
				Label.font = f24.data;
			}
			if(fontLabel.Equals("26")) {
				Label.font = f26.data;
			}
			if(fontLabel.Equals("30")) {
				Label.font = f30.data;
			}
			
			// Example on the 2x platform: a 400x300 texture gives a height offset of 300*0.5*0.5 =
			// 75. A CABECERA label then rises 75+10 and a PIE label drops 75+20.
			float ItemHeightOffset = ((float)(newCoverTexture.height))*0.5f*scaleWidth;
			float ItemWidthOffset = ((float)(newCoverTexture.width))*0.5f*scaleHeight;
			
			if(alignLabel.Equals("IZQUIERDA")) {
				if(posLabel.Equals("CABECERA")) {
					Label.anchor = TextAnchor.MiddleLeft;
					newPosition.y = newPosition.y+ItemHeightOffset+marginLabelSup;
					newPosition.x = newPosition.x-ItemWidthOffset;
					Label.transform.position = newPosition;
					Label.wordWrapWidth = newCoverTexture.width + 100;
				}
				if(posLabel.Equals("CENTRO")) {
					Label.anchor = TextAnchor.MiddleLeft;
					newPosition.x = newPosition.x-ItemWidthOffset;
					Label.transform.position = newPosition;
				}
				if(posLabel.Equals("PIE")) {
					Label.anchor = TextAnchor.MiddleLeft;
					newPosition.y = newPosition.y-ItemHeightOffset-marginLabelInf;
					newPosition.x = newPosition.x-ItemWidthOffset;
					Label.transform.position = newPosition;
					Label.wordWrapWidth = newCoverTexture.width + 100;
				}
			}
			
			if(alignLabel.Equals("CENTRO")) {
				if(posLabel.Equals("CABECERA")) {
					Label.anchor = TextAnchor.MiddleCenter;
					newPosition.y = newPosition.y+ItemHeightOffset+marginLabelSup;
					Label.transform.position = newPosition;
					Label.wordWrapWidth = newCoverTexture.width + 100;
				}
				if(posLabel.Equals("CENTRO")) {
					Label.anchor = TextAnchor.MiddleCenter;
				}
				if(posLabel.Equals("PIE")) {
					Label.anchor = TextAnchor.MiddleCenter;
					newPosition.y = newPosition.y-ItemHeightOffset-marginLabelInf;
					Label.transform.position = newPosition;
					Label.wordWrapWidth = newCoverTexture.width + 100;
				}
			}
			
			if(alignLabel.Equals("DERECHA")) {
				if(posLabel.Equals("CABECERA")) {
					Label.anchor = TextAnchor.MiddleRight;
					newPosition.y = newPosition.y+ItemHeightOffset+marginLabelSup;
					newPosition.x = newPosition.x+ItemWidthOffset;
					Label.transform.position = newPosition;
					Label.wordWrapWidth = newCoverTexture.width + 100;
				}
				if(posLabel.Equals("CENTRO")) {
					Label.anchor = TextAnchor.MiddleRight;
					newPosition.x = newPosition.x+ItemWidthOffset;
					Label.transform.position = newPosition;
				}
				if(posLabel.Equals("PIE")) {
					Label.anchor = TextAnchor.MiddleRight;
					newPosition.y = newPosition.y-ItemHeightOffset-marginLabelInf;
					newPosition.x = newPosition.x+ItemWidthOffset;
					Label.transform.position = newPosition;
					Label.wordWrapWidth = newCoverTexture.width + 100;
				}
			}
			}
			Label.Commit();
		}
		// SUSTITUTION items load hidden, and doSustitution shows them later by matching idItem.
		if(SheetItemType.Equals("SUSTITUTION")) {
			this.gameObject.SetActive(false);
		}
		coverFile.Dispose();
		coverFile = null;
		Resources.UnloadUnusedAssets();
	}
	
	private string HDfilename(string FileName)
	{
		// IMAGE-HD.png
		int length = FileName.Length;
		// FileName needs at least 4 characters, or Substring throws. The last four are taken as
		// the extension, so "img.png" becomes "img-ipadhd.png"; a five-character extension such as
		// ".jpeg" would be split after its first letter.
		string Extension = FileName.Substring(length-4,4);
		string nameWithoutExtention = FileName.Substring(0,length-4);
		string HDSuffix = "-ipadhd";
		string HDName = nameWithoutExtention + HDSuffix + Extension;
		return HDName;
	}
	
}
