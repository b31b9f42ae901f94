/*
 * Slides its own object to Y 390 over 0.5 s, after a 0.5 s delay, when it starts.
 */
using UnityEngine;

public class AvatarMovePanel : MonoBehaviour 
{

	void Awake () 
    {
	
	}
	
	void Start () 
    {	
	    Debug.Log(">>>>>>> Ejecutando AvatarMovePanel");
        iTween.MoveTo(gameObject, iTween.Hash("Y", 390D, "time", .5, "delay", .5));
	}

    void Update()
    {
    
    }

}
