using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Cette classe définit l'emplacement de la camera quand on dépose l'icone caméra dans la rubrique bleu personnalisé
public class DropCam : MonoBehaviour, IDropHandler {

	public Image containerImage;

	public Color highlightColor;
	private Color normalColor;

	public string message;

	public CameraAnimator camAnimator;

	public void OnEnable() {
		if (containerImage != null) {
			normalColor = containerImage.color;
		}
	}

	// Fonction déclenchée lors du dépose de l'image
	public void OnDrop(PointerEventData data) {

		// Only a drop tagged "Deplacer" does anything; with any other message the drop is ignored
		// and the highlight colour is left as it is.
		if (message == "Deplacer") {
			// On fait l'animation de la caméra si le drop est une image avec la classe DragCam
			DragCam dCam = data.pointerDrag.GetComponent<DragCam> ();
			if (dCam != null) {
				// The drop uses up the drag icon, so it is destroyed here. The camera then moves
				// from the drag's start point to the release point, in screen pixels.
				Destroy (dCam.m_DraggingIcon);
				Deplacer (dCam.posDepart, data.position);
			}
			containerImage.color = normalColor;
		}
	}  

	public void Deplacer(Vector2 pos, Vector2 dest){
		camAnimator.Deplacer (pos, dest);
	}


}
