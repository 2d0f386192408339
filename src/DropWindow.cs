using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// Cette classe regroupe tous les objets par groupe lorsqu'on dépose une rotule dans l'angle inférieur gauche
public class DropWindow : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler {

	public Image containerImage;

	public Color highlightColor;
	private Color normalColor;

	public string message;

	public WindowScene windowScene;

	public void OnEnable() {
		if (containerImage != null) {
			normalColor = containerImage.color;
		}
	}

	// Fonction appelée lorsque l'image est déposée
	public void OnDrop(PointerEventData data) {

		// Selection runs before the message checks, so the dragged element is selected even when
		// message matches neither action.
		windowScene.Selectionner (data.pointerDrag);

		//Si la poubelle contient groupe alors il regroupe tous les fils du GO
		if (message == "grouper") {
			ElementInfos ef =  gameObject.GetComponent<ElementInfos> ();
			// The dragged object must carry an ElementInfos, and so must this drop zone.
			windowScene.Grouper(ef, data.pointerDrag.GetComponent<ElementInfos> ().target);
			containerImage.color = normalColor;
		}

		//Si la poubelle contient supprimer l'objet est directement supprimé
		if (message == "supprimer") {
			DragWindow dw = data.pointerDrag.GetComponent<DragWindow> ();
			if (dw != null) {
				Destroy (dw.m_DraggingIcon);
			}
			// Supprimer takes no argument. It acts on what Selectionner picked above, so that call
			// has to stay first.
			windowScene.Supprimer ();
			containerImage.color = normalColor;
		}
	}  

	public void OnPointerEnter(PointerEventData data) {
		containerImage.color = highlightColor;
	}
	public void OnPointerExit(PointerEventData data) {
		containerImage.color = normalColor;
	}
}
