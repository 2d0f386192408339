using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the visible area of the scene list: keeps the row buttons and lets only the rows inside that
/// area take clicks.
/// </summary>
public class ButtonSystem : MonoBehaviour {
	public List<Button> listeBouton;

	public void AddButton(Button b){
		listeBouton.Add (b);
		clipper (b);
	}

	public void vider(){
		listeBouton.Clear ();
	}

	/// <summary>
	/// Called after the window or the list was resized.
	/// </summary>
	public void resize(){
		foreach (Button b in listeBouton) {
			clipper (b);
		}
	}

	// A row's top, measured from the top of this area, is its y in the list plus the list's
	// scroll offset; the row is clickable when any part of it lies within the area's height.
	void clipper(Button b){
		RectTransform ligne = b.GetComponent<RectTransform> ();
		RectTransform liste = b.transform.parent.GetComponent<RectTransform> ();
		float haut = ligne.anchoredPosition.y + liste.anchoredPosition.y;
		b.interactable = haut > -GetComponent<RectTransform> ().rect.height && haut - ligne.rect.height < 0;
	}
}
