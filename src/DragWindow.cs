using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Drag source on a scene-list row: while dragged, a copy of the row's image follows the pointer
/// on top of the interface; a DropWindow zone receives the drop.
/// </summary>
public class DragWindow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public GameObject m_DraggingIcon;

	public virtual void OnBeginDrag(PointerEventData data){
		// The icon goes under the root canvas so no list mask hides it.
		Transform racine = transform;
		while (racine.parent != null) {
			racine = racine.parent;
		}
		m_DraggingIcon = new GameObject ("icon");
		m_DraggingIcon.transform.SetParent (racine, false);
		m_DraggingIcon.transform.SetAsLastSibling ();
		copierImage (m_DraggingIcon);
		// The icon must not catch the drop meant for what lies under the pointer.
		m_DraggingIcon.AddComponent<IgnoreRaycast> ();
		OnDrag (data);
	}

	protected virtual void copierImage(GameObject icone){
		icone.AddComponent<Image> ().sprite = GetComponent<Image> ().sprite;
	}

	public void OnDrag(PointerEventData data){
		if (m_DraggingIcon != null) {
			m_DraggingIcon.transform.position = new Vector3 (data.position.x, data.position.y, 0);
		}
	}

	public void OnEndDrag(PointerEventData data){
		if (m_DraggingIcon != null) {
			Destroy (m_DraggingIcon);
		}
	}
}
