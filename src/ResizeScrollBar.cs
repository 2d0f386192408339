using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the view of a scroll list: after the content changed size, shows the scrollbar only when the
/// content is larger than the view, and brings the list back to its start.
/// </summary>
public class ResizeScrollBar : MonoBehaviour {
	public Scrollbar scrollbar;
	public RectTransform contenu;
	// The camera key strip scrolls sideways; the other lists scroll down.
	public bool horizontal = false;

	public void refresh(){
		Rect vue = GetComponent<RectTransform> ().rect;
		if (horizontal) {
			scrollbar.gameObject.SetActive (contenu.rect.width > vue.width);
			scrollbar.value = 0;
		} else {
			scrollbar.gameObject.SetActive (contenu.rect.height > vue.height);
			// 1 is the top of a vertical list.
			scrollbar.value = 1;
		}
	}
}
