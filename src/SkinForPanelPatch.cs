/*
 * ModifierSkin applies the patch panel's window colour and its ButtonNon and ButtonOui sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinForPanelPatch : SkinGeneric {
	public Image imFondWindow;


	public Image imButtonNon;
	public Image imButtonOui;

	public Sprite ButtonNon, ButtonOui;

	public Color FondWindow;

	void Awake(){
	}

	public override void ModifierSkin(){
		imFondWindow.color = FondWindow;
		imButtonNon.sprite = ButtonNon;
		imButtonOui.sprite = ButtonOui;

	}
}
