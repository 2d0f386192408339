/*
 * ModifierSkin applies the open-file panel's logo and home sprites and its three background
 * colours; the cancel button takes the list colour and the resize handle is forced to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelOpenfile : SkinGeneric {
	public Image imFondWindow;
	public Image imFondListe;
	public Image imFondTitre;
	public Image imButtonAnnuler;
	public Image imResize;
	public Image imLogoTitre;
	public Image imHome;

	public Sprite LogoTitre;
	public Sprite Home;

	public Color FondWindow, FondListe, FondTitre;

	void Awake(){
	}

	public override void ModifierSkin(){
		imLogoTitre.sprite = LogoTitre;
		imHome.sprite = Home;
		imFondWindow.color = FondWindow;
		imFondListe.color = FondListe;
		imFondTitre.color = FondTitre;
		imButtonAnnuler.color = FondListe;
		imResize.color = Color.white;
	}
}
