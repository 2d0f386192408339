using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Re-styles the panels for a partner: each SkinForPanel* component applies the sprites and colours
/// it holds.
/// </summary>
public class SkinManager : MonoBehaviour {
	public List<SkinGeneric> listeSkin;

	public void GenererSkinPelbetecLighting(){
		foreach (SkinGeneric s in listeSkin) {
			s.ModifierSkin ();
		}
	}
}
