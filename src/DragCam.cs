using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Drag source on a camera-key thumbnail: records where the key sits in the strip (posDepart, read
/// by DropCam to reorder the keys) and moves a copy of the thumbnail with the pointer.
/// </summary>
public class DragCam : DragWindow {
	public Vector2 posDepart;

	public override void OnBeginDrag(PointerEventData data){
		// Position in the strip, 105 units per key (CameraAnimator.GetIndexImage).
		posDepart = GetComponent<RectTransform> ().anchoredPosition;
		base.OnBeginDrag (data);
	}

	protected override void copierImage(GameObject icone){
		icone.AddComponent<RawImage> ().texture = GetComponentInChildren<RawImage> ().texture;
	}
}
