using UnityEngine;
/// <summary>
/// Tracks one finger's per-frame movement as a fraction of the screen size; more than one finger is
/// ignored and the last values stay.
/// </summary>
public class touchControl : MonoBehaviour
{
	public float slideMagnitudeX;
	public float slideMagnitudeY;
	
	private Vector2 leftFingerPos = Vector2.zero;
	private Vector2 leftFingerLastPos = Vector2.zero;
	private Vector2 leftFingerMovedBy = Vector2.zero;
	void Start()
	{}
	void Update()
	{
		// Was there a touch?
		if(Input.touchCount > 0)
		{
			// Was there exactly one finger? If so track movement.
			if(Input.touchCount == 1)
			{
				// Store both touches.
				Touch touch1 = Input.GetTouch(0);
				
				// Handle finger 1 (e.g. left finger) movement:
				// What phase of touch is occuring on finger 1?
				if(touch1.phase == TouchPhase.Began) //<-- If it is just starting, clear all vars:
				{
					leftFingerPos = Vector2.zero;
					leftFingerLastPos = Vector2.zero;
					leftFingerMovedBy = Vector2.zero;
					slideMagnitudeX = 0;
					slideMagnitudeY = 0;
					// The start position is stored so the first Moved frame measures from where
					// the finger went down.
					leftFingerPos = touch1.position;
				}
				else if(touch1.phase == TouchPhase.Moved) //<-- Else if it is moving, track the movment:
				{
					leftFingerMovedBy = touch1.position - leftFingerPos; //<- How much fingerPos changed
					leftFingerLastPos = leftFingerPos; //<- Update the lastFingerPos var.
					leftFingerPos = touch1.position; //<- Update the fingerPos var.
					// e.g. a 50-pixel move on a 1000-wide screen gives 0.05; the value is per
					// frame, not cumulative.
					slideMagnitudeX = leftFingerMovedBy.x/Screen.width; //<- update X val
					slideMagnitudeY = leftFingerMovedBy.y/Screen.height; //<- update Y val
				}
				else if (touch1.phase == TouchPhase.Stationary) //<-- Else if it is stationary, only update:
				{
					leftFingerLastPos = leftFingerPos; //<- Update the lastFingerPos var.
					leftFingerPos = touch1.position; //<- Update the fingerPos var.
					// A finger that stops while still down reports zero movement.
					slideMagnitudeX = 0; //<--kill the cam's speed because finger is stationary.
					slideMagnitudeY = 0; //<--kill the cam's speed because finger is stationary.
				}
				else if(touch1.phase == TouchPhase.Ended || touch1.phase == TouchPhase.Canceled)
				{
					//Only clear slide mags and do nothing else.
					//That way, when you release from a drag, you'll still have some momentum.
					slideMagnitudeX = 0;
					// Release zeroes both values, so readers see no movement once the finger
					// lifts.
					slideMagnitudeY = 0;
				}
			} // End of single finger movement tracking
		}
	}
}
