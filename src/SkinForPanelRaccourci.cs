/*
 * ModifierSkin applies the shortcut panel's window, title and background colours and its icon,
 * with the close cross forced to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelRaccourci : SkinGeneric {
	public Image imFondWindow;
	public Image imFond1;
	public Image imFond2;
	public Image imFondTitre;
	public Image imIcone;
	public Image imCroixFermer;
	public Sprite icone;

	public Color FondWindow, Fond;
	public Color FontTitre;
	void Awake(){
	}

	public override void ModifierSkin(){
		imFondWindow.color = FondWindow;
		imFondTitre.color = FontTitre;
		imFond1.color = Fond;
		imFond2.color = Fond;
		imCroixFermer.color = Color.white;
		imIcone.sprite = icone;
		// The icon is also moved 8 units right of its anchor and resized to 24 by 24, replacing
		// whatever layout it had.
		RectTransform rt = imIcone.GetComponent<RectTransform>();
		rt.anchoredPosition = new Vector2(8,0);
		rt.sizeDelta = new Vector2(24,24);
	}
}
