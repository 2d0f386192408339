/*
 * ModifierSkin applies the options panel's window and title colours, the title logo, the ButtonOk,
 * ButtonGeneral, ButtonReseaux and ButtonGraphisme sprites and the icon, and forces the close
 * cross to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelOptions : SkinGeneric {
	public Image imFondWindow;
	public Image imFondTitre;
	public Image imLogoTitre;
	public Image imCroixFermer;
	public Image ImageFond1, ImageFond2, ImageFond3,ImageFond4,ImageFond5;

	public Image imButtonOk;
	public Image imButtonGeneral;
	public Image imButtonReseaux;
	public Image imButtonGraphisme;
	public Image imIcone;

	public Sprite LogoTitre;
	public Sprite ButtonOk;
	public Sprite ButtonGeneral;
	public Sprite ButtonReseaux;
	public Sprite ButtonGraphisme;
	public Sprite icone;



	public Color FondWindow ;
	public Color FondTitre ;
	public Color FondWin;

	void Awake(){
	}

	public override void ModifierSkin(){
		imFondWindow.color = FondWindow;
		imFondTitre.color = FondTitre;
		imLogoTitre.sprite = LogoTitre;
		imCroixFermer.color = Color.white;
		imButtonOk.sprite = ButtonOk;
		imIcone.sprite = icone;
		imButtonGeneral.sprite = ButtonGeneral;
		imButtonReseaux.sprite = ButtonReseaux;
		imButtonGraphisme.sprite = ButtonGraphisme;
		// All five ImageFond images share FondWin, which is separate from the window colour
		// FondWindow.
		ImageFond1.color = FondWin;
		ImageFond2.color = FondWin;
		ImageFond3.color = FondWin;
		ImageFond4.color = FondWin;
		ImageFond5.color = FondWin;
	}
}
