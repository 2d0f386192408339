using UnityEngine;
using UnityEngine.UI;

// Cette classe permet de ne pas bloquer les raycast sur le sol si l'on cliquer sur une image ne contenant pas de screen
public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter {	

	//fonction hérité de Repond si un point est bloquant ou pas
	public bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera) {  
		// This always returns false, so the graphic never blocks a UI raycast and clicks reach
		// what lies behind it.
		return false;
	}

}
