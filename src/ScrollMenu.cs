/*
 * Lays out ScrollItem children as a paged grid and drags it along one axis, snapping to pages with
 * iTween. Awake fixes firstPagePosition, the anchor for all page maths. RepositionChildren must
 * run before dragging, because it sets numPages, places items, sizes the backing sprite and masks,
 * and records scrollInitialPosition. Touch input in Update and mouse input in OnGUI both drive
 * initiateScrollDrag, dragScroll and endScrollDrag. A drag longer than 20 units disables item
 * actions until one second after release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 
public class ScrollMenu : MonoBehaviour {
    public enum Axes
    {
        XAxis, YAxis
    }
	
	public Camera viewCamera;
	public float PageWidth;
	public float PageHeight;
	public float NextPagePadding;
	public int ItemsByRow;
	public int ItemsByColumn;
	public int ItemWith;
	public int ItemHeight;
	public tk2dUIMask Mask1, Mask2;
	public bool Continuos;
	public bool SetWidthToScreen;
	public tk2dSprite Background;
	public BoxCollider TouchCollider;
	public Axes scrollAxes = Axes.YAxis;
	public int DragDistance = 60;  //How far must the user drag to move to the next page
	public float scrollInitialOffset = 0f;
	
	
	int currentPage, numPages;
	tk2dSprite sprite;
	Vector3 initialTouch;         
	Vector3 firstPagePosition;
	/// <summary>
	/// The centre of the whole page strip, as set by RepositionChildren. Continuous mode measures
	/// its bounds from here.
	/// </summary>
	public Vector3 scrollInitialPosition;
	Vector3 offset;
	Vector3 currentScreenPos;
	Vector3 currentPos;
	Vector3 lastPos;                 
	bool touching = false;
	float draggedDistance = 0f;
	int sPen;

	void Awake () {
		float bscale = 1.0f;
		float scalePage = 0.5f;
		if (tk2dSystem.CurrentPlatform == "2x") {
			scalePage = 1.0f;
			bscale = 0.5f;
		}
		scalePage = 0.65f;
		float sizeScale = 0.0f;		
		if(SetWidthToScreen){
			// Gives the width of a 768-unit-tall view at the screen's aspect ratio. For example,
			// 1920 x 1080 gives 768 / 1080 * 1920 ≈ 1365.3.
			PageWidth = 768.0f/Screen.currentResolution.height*Screen.currentResolution.width;
		}	
		// Captured before any drag moves the object. Every page position is measured from it.
		firstPagePosition = GetComponent<tk2dSprite>().transform.position;
		Debug.Log("Screen.currentResolution.width ============>"+Screen.currentResolution.width+"Screen.width "+PageWidth);
	}  
	
	
	void Start () {  
		// The background is made 10% larger than the screen in each direction.
		Background.scale = new Vector3(Screen.width*1.1f, Screen.height*1.1f, Background.scale.z);         
		TouchCollider.center = firstPagePosition;
		TouchCollider.size = new Vector3(PageWidth,PageHeight,1);
	} 
      
	void Update () {
		if (Input.touchCount>0){
		  UnityEngine.Touch touch = Input.GetTouch(0);
			// The touching flag allows one drag at a time. Moved and Ended phases are ignored
			// unless the drag began on the collider.
			if (touch.phase == TouchPhase.Began && !touching) {
				initiateScrollDrag(touch.position);
				Debug.Log("initiateScrollDrag: "+touch.position.y+"-"+touch.position.x);
			}
			else if (touch.phase == TouchPhase.Moved && touching) {
				dragScroll(touch.position);
			}
			else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touching) {
				endScrollDrag(touch.position);
			}
		}else{
		}
	}
	
	
	void OnGUI(){
		// OnGUI runs for several events per frame. Only input events are handled, and only with no
		// touches, so touch devices are not handled twice.
		if (Event.current.type!=EventType.Repaint 
			&&Event.current.type!=EventType.Layout
			&&Event.current.type!=EventType.Ignore
			&& Input.touchCount<1){
		   //Logic for mouse down		
			Vector2 mousePosition = Event.current.mousePosition;
			// GUI mouse y grows downward; this flips it against the screen height to match touch
			// coordinates.
			mousePosition.y =(-1 * (mousePosition.y-Screen.height));
			if (Event.current.type==EventType.MouseDown && !touching) {
		   		Debug.Log("initiateScrollDrag: "+mousePosition.y+"-"+mousePosition.x);
		    	initiateScrollDrag(mousePosition);
			}  

			if (Event.current.type==EventType.MouseUp && touching) {
				endScrollDrag(mousePosition);
			}

			if (Event.current.type==EventType.MouseDrag && touching)  {
				dragScroll(mousePosition);
			}
		}
	}

	//Methods bellow are self-explanatory
	void initiateScrollDrag(Vector3 touchPosition){
		// A drag starts only if the ray hits this object's own collider.
		Ray touchRay = viewCamera.ScreenPointToRay(touchPosition);
		draggedDistance = 0f;
		RaycastHit hit;
		if (collider.Raycast( touchRay, out hit, 1e+08f ))
		{
			lastPos = viewCamera.ScreenToWorldPoint( new Vector3( touchPosition.x,touchPosition.y,0) ); 
			initialTouch = lastPos;
			touching = true;
		}
	} 
	

	void dragScroll(Vector3 touchPosition){
		// Moves the menu by the pointer's world movement along the scroll axis only.
		// draggedDistance adds absolute steps, so moving back and forth still counts.
		offset = viewCamera.ScreenToWorldPoint(touchPosition) - lastPos;
		lastPos = viewCamera.ScreenToWorldPoint(touchPosition);

		if(scrollAxes == Axes.YAxis){
			transform.position = new Vector3(transform.position.x,transform.position.y + offset.y,transform.position.z);
			draggedDistance += Mathf.Abs(offset.y);
		}

		if(scrollAxes == Axes.XAxis){
			transform.position = new Vector3(transform.position.x + offset.x,transform.position.y,transform.position.z);
			draggedDistance += Mathf.Abs(offset.x);
		}
		
		//Deactivate children if the user is really trying to drag the container
		//and not trying to press a button
		if(draggedDistance > 20){
			setChildrenActivation(false);
		}
		
	}
	
	void endScrollDrag(Vector3 touchPosition){
		touching = false;
		Vector3 finalTouch = viewCamera.ScreenToWorldPoint(touchPosition);
		float scrollDistance = 0f;

		//If the menu is in 'Continuous mode', we move back to page 1 if the menu is out of bounds
		if (Continuos) {
			if (scrollAxes == Axes.YAxis) {
				if (transform.position.y < scrollInitialPosition.y) {
					moveToPage(0);
				} else if (transform.position.y > scrollInitialPosition.y + (PageHeight * (numPages - 1))) {
					moveToPage(numPages - 1);
				}
			} else if (scrollAxes == Axes.XAxis) {
				// The sign is reversed on X because later pages sit further left in moveToPage.
				if (transform.position.x > scrollInitialPosition.x) {
					moveToPage(0);
				} else if (transform.position.x < scrollInitialPosition.x - (PageWidth * (numPages - 1))) {
					moveToPage(numPages - 1);
				}
			}
		//If it isn't on 'Continuous mode'	
		} else {

			// A positive distance means moving toward the next page: dragging up on Y or left on
			// X. It is compared against DragDistance in world units.
			if(scrollAxes == Axes.YAxis){
				scrollDistance = finalTouch.y - initialTouch.y;
			}
			
			if(scrollAxes == Axes.XAxis){
				scrollDistance = initialTouch.x - finalTouch.x;
			}

			if (scrollDistance > DragDistance) {
				moveToNextPage();
			}else if (scrollDistance < (DragDistance*-1)) {
				moveToPreviousPage();
			}else{
				moveToNearestPage();
			}
		}
		// Items are re-enabled one second after every release, whether or not they were disabled.
		StartCoroutine(activeChildrenAfterSeconds(1));
	}                
	void AddPage()
	{   
		// Scales the object to one page wide and numPages pages tall.
		gameObject.transform.localScale = new Vector3(this.PageWidth,this.PageHeight * numPages,1);
	}
	
	void moveToNearestPage(){
		//Find the nearest page and then call moveToPage()
		Vector3 currentPosition = transform.position;
		
		if(scrollAxes == Axes.YAxis){
			// Inverse of moveToPage, rounded to the nearest page, e.g. 1.9 pages gives page 2.
			currentPage = Mathf.RoundToInt((currentPosition.y - firstPagePosition.y + (PageHeight*0.5f)*(numPages -1))/PageHeight);
		}
		
		if(scrollAxes == Axes.XAxis){
			// Solves moveToPage's X formula for the page. For example, W = 200, n = 2 and first.x
			// = 0 put pages at 100 and -100; x = -60 gives (60 + 100) / 200 = 0.8, which rounds to
			// page 1.
			currentPage = Mathf.RoundToInt(((-1 * currentPosition.x) + firstPagePosition.x + (PageWidth/2)*(numPages -1))/PageWidth);
		}
		
		if(currentPage < 0){
			currentPage = 0;
		}
		
		if(currentPage > numPages-1){
			currentPage = numPages -1;
		}	
		
		moveToPage(currentPage);
	}
	
	/// <summary>
	/// Centres the strip on firstPagePosition. On Y, page 0 sits H/2*(n-1) below it and each page
	/// adds H; for H = 100 and n = 3 that gives -100, 0 and 100. The other axis returns to
	/// firstPagePosition. The move is tweened over 0.8 s.
	/// </summary>
	void moveToPage(int pageNumber){
		float scalePage = 0.5f;
		
		if (tk2dSystem.CurrentPlatform == "2x") {
			scalePage = 1.0f;	
		}
		if(scrollAxes == Axes.YAxis){
			float newYPos = firstPagePosition.y - (PageHeight*0.5f)*(numPages -1) + (pageNumber * PageHeight);      
			Vector3 targetPos = new Vector3(firstPagePosition.x,newYPos,firstPagePosition.z);
			iTween.MoveTo(gameObject,targetPos,0.8f);
		}
		
		if(scrollAxes == Axes.XAxis){
			float newXPos = firstPagePosition.x + (PageWidth/2)*(numPages -1) - (pageNumber * PageWidth);      
			Vector3 targetPos = new Vector3(newXPos,firstPagePosition.y,firstPagePosition.z);
			iTween.MoveTo(gameObject,targetPos,0.8f);
		}
	}
	
	void moveToNextPage(){
		currentPage += 1;
	
		// The page is clamped, so at the last page this simply re-centres the same page.
		if(currentPage > numPages-1){
			currentPage = numPages-1;
		}
		moveToPage(currentPage);
	}
	
	void moveToPreviousPage(){
		currentPage -= 1;
	
		if(currentPage < 0){
			currentPage = 0;
		}		
		
		moveToPage(currentPage);
	}
	
	public void RepositionChildren() {                            
		// Starts from page 0 at the anchor before items are counted and placed.
		transform.position = firstPagePosition; 
		currentPage=0;
		int itemsPerPage = ItemsByRow * ItemsByColumn;
		// Ceiling division over the ScrollItem children, the ones laid out below: 7 at 3 items per
		// page give 3 pages. itemsPerPage of 0 throws.
		int numItems = 0;
		foreach (Transform child in transform) {
			if(child.GetComponent<ScrollItem>() != null) numItems++;
		}
		numPages = (numItems + itemsPerPage - 1)/itemsPerPage;
		Debug.Log("Posicion X actual : "+transform.position.x+" Posicion Y actual : "+transform.position.y+" Items por pagina : "+itemsPerPage+" Numero de paginas : "+numPages);
		
		/********************SET BACKGROUND SIZE ********************/
		
		float scalePage = 0.5f;
		if (tk2dSystem.CurrentPlatform == "2x") {
			scalePage = 1.0f;	
		}
		// The sprite belongs to this object, so positioning it also moves the menu to page 0's
		// place plus scrollInitialOffset. The scale is halved except on the "2x" platform.
		sprite = GetComponent<tk2dSprite>();
		
		if(scrollAxes == Axes.YAxis){
			sprite.scale = new Vector3(PageWidth*scalePage, PageHeight*numPages*scalePage, 1);
			sprite.transform.position = new Vector3(firstPagePosition.x,
			                                        firstPagePosition.y - (PageHeight*0.5f) *(numPages - 1) + scrollInitialOffset,
			                                        firstPagePosition.z);
		}
		
		if(scrollAxes == Axes.XAxis){
			sprite.scale = new Vector3(PageWidth*numPages*scalePage, PageHeight*scalePage, 1);
			sprite.transform.position = new Vector3((firstPagePosition.x) + (PageWidth/2)*(numPages-1) + scrollInitialOffset,
			                                        firstPagePosition.y,
			                                        firstPagePosition.z);
		}
		scrollInitialPosition = sprite.transform.position;

		float cameraHeight = viewCamera.GetComponent<tk2dCamera>().nativeResolutionHeight;
		float cameraWidth = viewCamera.GetComponent<tk2dCamera>().nativeResolutionWidth;  

      if(scrollAxes == Axes.YAxis){
			// Mask1 covers the space from the page's top edge up to the camera's native height,
			// centred half its height above that edge. Mask2 covers the space from y 0 to the
			// page's bottom edge, shifted down by NextPagePadding.
			Mask1.size = new Vector2(Screen.currentResolution.width *1.1f,cameraHeight-(PageHeight*0.5f) -firstPagePosition.y);
			Mask1.Build();               
			Mask1.transform.position = new Vector3(firstPagePosition.x,firstPagePosition.y + (PageHeight*0.5f) +(Mask1.size.y*0.5f) ,Mask1.transform.position.z);
			Mask2.size = new Vector2(Screen.width *1.1f,firstPagePosition.y-(PageHeight*0.5f));
			Mask2.Build();               
			Mask2.transform.position = new Vector3(firstPagePosition.x,(firstPagePosition.y-(PageHeight*0.5f)) /2- (NextPagePadding),Mask1.transform.position.z);
		}else{
			Mask1.size = new Vector2(Screen.width*1.1f,cameraHeight-(PageHeight*0.5f)- firstPagePosition.y );
			Mask1.Build();
			Mask2.size = new Vector2(Screen.width*1.1f,firstPagePosition.y-(PageHeight*0.5f));
			Mask2.Build();               
			
			Mask1.transform.position = new Vector3(firstPagePosition.x,firstPagePosition.y + (PageHeight*0.5f) +(Mask1.size.y*0.5f) ,Mask1.transform.position.z);
			Mask2.transform.position = new Vector3(firstPagePosition.x,(firstPagePosition.y-(PageHeight*0.5f)) /2- (NextPagePadding),Mask1.transform.position.z);
		}
		
		/*************************END SET BACKGROUND SIZE ********************/
		float horizontalPadding = (PageWidth - (ItemWith*ItemsByRow))/(ItemsByRow+1);
		float verticalPadding = (PageHeight - (ItemHeight*ItemsByColumn))/(ItemsByColumn);
	
		int childCounter = 0;
		foreach (Transform child in transform) {
			if(child.GetComponent<ScrollItem>() != null) {
				//Numero de pagina en la que esta el elemento child
				int childPage = childCounter/itemsPerPage;
				//Columna del elemento child en formatopor 
				int childColumn = childCounter % ItemsByRow;
				//Fila del elemento child
				int childRow = (childCounter % (itemsPerPage))/ItemsByRow;
				
				float childPosX = 0;
				float childPosY = 0;
				if(scrollAxes == Axes.YAxis){
					// Items run from the page's left edge and top edge. Later pages are stacked
					// below by PageHeight, which moveToPage offsets by moving the menu up.
					childPosX = firstPagePosition.x - PageWidth/2 + horizontalPadding + (ItemWith*0.5f) + (childColumn * (ItemWith + horizontalPadding));
					childPosY = (PageHeight/2) + firstPagePosition.y - verticalPadding / 2 - ItemHeight*0.5f - (childRow * (ItemHeight + verticalPadding))
						- (childPage * PageHeight);
				}
				
				if(scrollAxes == Axes.XAxis){
					// On X, later pages are placed to the right, and moveToPage moves the menu
					// left to reach them.
					childPosX = firstPagePosition.x - PageWidth/2 + horizontalPadding + (ItemWith*0.5f) + (childColumn * (ItemWith + horizontalPadding)) 
						+ (childPage * PageWidth);
					childPosY = (PageHeight/2) + firstPagePosition.y - verticalPadding / 2 - ItemHeight*0.5f - (childRow * (ItemHeight + verticalPadding));
				}
				
				child.transform.position = new Vector3(childPosX,childPosY,child.transform.position.z);
				
				childCounter++;
			}
		}
		
		//Siempre recolocar a la misma pag. guardada
		moveToPage(currentPage);
		
	}
    
	/// <summary>
	/// Sets actionEnabled on every ScrollItem child, turning their actions on or off.
	/// </summary>
	void setChildrenActivation(bool active){
		foreach (Transform child in transform) {
			if(child.GetComponent<ScrollItem>() != null) {
				ScrollItem scrollItemClass = child.GetComponent<ScrollItem>();
				scrollItemClass.actionEnabled = active;
			}
		}		
	}
	
	IEnumerator activeChildrenAfterSeconds(float waitTime){
		yield return new WaitForSeconds(waitTime);
		setChildrenActivation(true);
	}
	
	public void RemoveAllChildren(){
		int count = 1;
		List<Transform> deleteList = new List<Transform>();
		// The children are copied first because detaching them changes the child list during
		// enumeration. Setting parent to null removes them from the hierarchy at once, while
		// Destroy takes effect later.
		foreach (Transform child in transform) {
			deleteList.Add(child);
			count++;
		}
		count = 1;
		foreach (Transform child in deleteList) {
        	child.parent = null; 
			Destroy(child.gameObject);
			count++;	
		}
	}	
	/* This method searches for whatever camera your first mesh object belongs to
	This way, you don't need to specify the viewCamera directly when using this class.
	*/
	void searchDefaultCamera ()
	{
		Transform target = this.transform;
		// Walks up from this object to the first ancestor with a camera. It falls back to
		// tk2dCamera.Instance, then Camera.main.
		while (target && target.camera == null)
			target = target.parent;
		
		if (target && target.camera)
			viewCamera = target.camera;
	
		if (viewCamera == null && tk2dCamera.Instance)
			viewCamera = tk2dCamera.Instance.camera;
	
		if (viewCamera == null)
			viewCamera = Camera.main;
	}
  
    //This method sets the width and height of the sprite in pixels
       void SetSize(tk2dBaseSprite sprite, Vector2 pixelSize)
       {
               tk2dSpriteDefinition def = sprite.CurrentSprite;
               // texelSize converts pixels to sprite units. Dividing by the untrimmed bounds entry
               // gives the scale; for example, 64 px at texelSize 1 against bounds 32 gives scale
               // 2.
               Vector2 targetSize = new Vector2(def.texelSize.x * pixelSize.x, def.texelSize.y * pixelSize.y);
               Vector3 boundsVisualSize = def.untrimmedBoundsData[1];
               Vector3 scale = new Vector3(targetSize.x / boundsVisualSize.x, targetSize.y / boundsVisualSize.y, 1);
               sprite.scale = scale;
       }
       //This method gets the size of the sprite in pixels
       Vector2 GetSourcePixelSize(tk2dBaseSprite sprite)
       {
               tk2dSpriteDefinition def = sprite.CurrentSprite;
               Vector3 boundsVisualSize = def.untrimmedBoundsData[1];
               // Reverses SetSize's conversion, giving the sprite's pixel size at scale 1.
               Vector2 currentSize = new Vector2(boundsVisualSize.x / def.texelSize.x, boundsVisualSize.y / def.texelSize.y);
               return currentSize;
       }  

}
