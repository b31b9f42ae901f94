/*
 * Slides its own object to Y 72.5 over 0.5 s, after a 0.5 s delay, when it starts.
 */
using UnityEngine;

public class AvatarMoveMenu : MonoBehaviour 
{

	void Awake () 
    {
	
	}
	
	void Start () 
    {
	
        Debug.Log(">>>>>>> Ejecutando AvatarMoveMenu");
        iTween.MoveTo(gameObject, iTween.Hash("Y", 72.5, "time", .5, "delay", .5));

	}

    void Update()
    {
    
    }
}
