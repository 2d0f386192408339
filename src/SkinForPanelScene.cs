/*
 * ModifierSkin applies the scene panel's logo and the ButtonObjet, ButtonPatch, ButtonPoubelle and
 * ButtonHome sprites, its window, list and title colours, and forces the close cross and resize
 * button to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelScene : SkinGeneric {
	public Image imFondWindow;
	public Image imFondListe;
	public Image imFondInfos;
	public Image imFondInfosLight;
	public Image imFondTitre;
	public Image imCroixFermer;
	public Image imButtonResize;
	public Image imLogoTitre;
	public Image imButtonObjet;
	public Image imButtonPatch;
	public Image imButtonPoubelle;
	public Image imButtonHome;

	public Sprite LogoTitre;
	public Sprite ButtonObjet;
	public Sprite ButtonPatch;
	public Sprite ButtonPoubelle;
	public Sprite ButtonHome;

	public Color FondWindow;
	public Color FondListe;
	public Color FondTitre;

	void Awake(){
	}

	public override void ModifierSkin(){
		imLogoTitre.sprite = LogoTitre;
		imButtonObjet.sprite = ButtonObjet;
		imButtonPatch.sprite = ButtonPatch;
		imButtonPoubelle.sprite = ButtonPoubelle;
		imButtonHome.sprite = ButtonHome;
		imFondWindow.color = FondWindow;
		imFondListe.color = FondListe;
		// The list, info and light-info backgrounds all take FondListe; only the window and the
		// title have their own colours.
		imFondInfos.color = FondListe;
		imFondInfosLight.color = FondListe;
		imFondTitre.color = FondTitre;
		imCroixFermer.color = Color.white;
		imButtonResize.color = Color.white;
	}
}
