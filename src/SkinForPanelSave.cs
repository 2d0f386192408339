/*
 * ModifierSkin applies the save panel's window and title colours, its logo and home sprites and a
 * white close cross; the list background reuses the title colour FondTitre.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelSave : SkinGeneric {
	public Image imFondWindow;
	public Image imFondTitre;
	public Image imLogoTitre;
	public Image imCroixFermer;
	public Image imButtonHome;
	public Image imFondListe;
	public Sprite LogoTitre;
	public Sprite ButtonHome;

	public Color FondWindow;
	public Color FondTitre;

	void Awake(){
	}

	public override void ModifierSkin(){
		imFondWindow.color = FondWindow;
		imFondTitre.color = FondTitre;
		imCroixFermer.color = Color.white;
		imFondListe.color = FondTitre;
		imButtonHome.sprite = ButtonHome;
		imLogoTitre.sprite = LogoTitre;

	}
}
