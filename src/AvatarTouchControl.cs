/*
 * Closes the avatar panel when a tap or click ends on none of the menu backgrounds, option buttons
 * or the panel. On release, it raycasts from the main camera and checks each listed object against
 * the first hit; if none matches, it starts hidePanel on the AvatarController found in Start. The
 * touching flag pairs one press with one release, so a release with no recorded press is ignored.
 * Touch input is used when multitouch is enabled, and the mouse otherwise.
 */
using UnityEngine;

public class AvatarTouchControl : MonoBehaviour
{
    public float slideMagnitudeX;
    public float slideMagnitudeY;
   
    /// <summary>
    /// Must carry an AvatarController; Start looks it up once.
    /// </summary>
    public GameObject Controller;

    /// <summary>
    /// The twelve objects checked on release; each must be assigned, because the check dereferences
    /// it.
    /// </summary>
    public GameObject FondoMenu;
    public GameObject FondoOp1; 
    public GameObject BtnOp1; 
    public GameObject FondoOp2; 
    public GameObject BtnOp2; 
    public GameObject FondoOp3; 
    public GameObject BtnOp3; 
    public GameObject FondoOp4; 
    public GameObject BtnOp4; 
    public GameObject FondoOp5; 
    public GameObject BtnOp5; 
    public GameObject Panel;

    private AvatarController AC;
    private Camera viewCamera;
    private bool touching;
    private float speed;
    private float FondoX;
    private float FondoY;

    private Vector2 leftFingerPos = Vector2.zero;
    private Vector2 leftFingerLastPos = Vector2.zero;
    private Vector2 leftFingerMovedBy = Vector2.zero;

	// Use this for initialization
	void Start ()
    {
        speed = 50.0f;
        touching = false;
        AC = Controller.GetComponent<AvatarController>();
	}
	
	void Update () 
    {
        //Android
        if(Input.multiTouchEnabled)
        {
            // Each touch in the frame is examined, but touching is shared, so the first Began
            // claims it and any finger's Ended releases it.
            for(int i = 0; i < Input.touchCount; i++) 
            {
                Touch touch = Input.GetTouch(i);
                
                if(touch.phase == TouchPhase.Began && !touching)
                {
                    touching = true;

                }
                else if(touch.phase == TouchPhase.Moved && touching)
                {
                    // Moved phases are skipped, so a drag counts as a tap where the finger lifts.
                    continue;
                }
                else if(touch.phase == TouchPhase.Ended && touching)
                {
                    // The && chain stops at the first object that was hit, so later objects are
                    // not raycast or given colliders.
                    if(    !VerifyTouch(FondoMenu, touch) 
                        && !VerifyTouch(FondoOp1, touch) 
                        && !VerifyTouch(BtnOp1, touch) 
                        && !VerifyTouch(FondoOp2, touch) 
                        && !VerifyTouch(BtnOp2, touch) 
                        && !VerifyTouch(FondoOp3, touch) 
                        && !VerifyTouch(BtnOp3, touch) 
                        && !VerifyTouch(FondoOp4, touch) 
                        && !VerifyTouch(BtnOp4, touch) 
                        && !VerifyTouch(FondoOp5, touch) 
                        && !VerifyTouch(BtnOp5, touch) 
                        && !VerifyTouch(Panel,touch))
                    {
                        StartCoroutine(AC.hidePanel());    
                    }
                    touching = false;
                }
            }
        }
        else //PC
        {
            if(Input.GetMouseButtonDown(0) && !touching)
            {
                touching = true;
            }
            if(Input.GetMouseButtonUp(0) && touching)
            {
                // Same test as the touch path, using the mouse position.
                if(    !VerifyTouchMouse(FondoMenu) 
                    && !VerifyTouchMouse(FondoOp1) 
                    && !VerifyTouchMouse(BtnOp1) 
                    && !VerifyTouchMouse(FondoOp2) 
                    && !VerifyTouchMouse(BtnOp2) 
                    && !VerifyTouchMouse(FondoOp3) 
                    && !VerifyTouchMouse(BtnOp3) 
                    && !VerifyTouchMouse(FondoOp4) 
                    && !VerifyTouchMouse(BtnOp4) 
                    && !VerifyTouchMouse(FondoOp5) 
                    && !VerifyTouchMouse(BtnOp5) 
                    && !VerifyTouchMouse(Panel))
                {
                    StartCoroutine(AC.hidePanel());    
                }
                touching = false;
            }
        }
    }
   
    public int TouchInside()
    {
        int retVal = 0;
        Vector3 toque = Camera.main.ScreenToViewportPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,0));
        Debug.Log("Toque : " + toque + "Fondo X : " + FondoX + "FondoY" + FondoY);
        // Either test can set 1, and both always run. The second uses raw screen pixels: for
        // example, a mouse at (500, 300) has x between 445 and 852 and y below 475, so the result
        // is 1.
        if(toque.x > FondoX && toque.x< (FondoX+(780)) && toque.y < FondoY)
            {
                retVal = 1;
            }
            //Edicion Tablet
            if(Input.mousePosition.x > 445 )
            {                    
                if(Input.mousePosition.x< 852 )
                {                    
                    if(Input.mousePosition.y< 475)
                    {
                        retVal = 1;
                    }
                }
            }
        return retVal;
    }

    private bool VerifyTouch( GameObject ObjTouch, Touch touch)
    {
        Ray ray = Camera.main.ScreenPointToRay(touch.position);
        if(ObjTouch.collider == null)
        {
            // Objects without a collider get a BoxCollider on their first check, so they can be
            // hit from then on.
            ObjTouch.gameObject.AddComponent(typeof(BoxCollider));
        }
        RaycastHit hit;
        // Only the nearest hit counts, so an object behind another collider is reported as not
        // touched.
        if(Physics.Raycast(ray, out hit) && hit.collider.gameObject == ObjTouch.gameObject)
        {
            return true;
        }
        return false;
    }

    private bool VerifyTouchMouse( GameObject ObjTouch)
    {
        // Same as VerifyTouch, but the ray starts from the current mouse position.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if(ObjTouch.collider == null)
        {
            ObjTouch.gameObject.AddComponent(typeof(BoxCollider));
        }
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit) && hit.collider.gameObject == ObjTouch.gameObject)
        {
            return true;
        }
        return false;
    }
}
