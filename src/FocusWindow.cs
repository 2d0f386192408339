using UnityEngine;
using UnityEngine.EventSystems;

// Cette classe comment windowmanager isWindow à true ou false est permet de ne pas cliquer à travers une fenetre
public class FocusWindow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	public void OnPointerEnter(PointerEventData data){
		ModeManager.isWindow = true;
	}
	public void OnPointerExit(PointerEventData data){
		ModeManager.isWindow = false;
	}

	/// <summary>
	/// Clearing on disable means a window closed under the pointer cannot leave isWindow stuck at
	/// true.
	/// </summary>
	public void OnDisable(){
		ModeManager.isWindow = false;
	}
}
