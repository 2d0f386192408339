/*
 * Base class for the panel skins; its ModifierSkin does nothing until a subclass overrides it.
 */
using UnityEngine;

public class SkinGeneric : MonoBehaviour {
	void Awake(){
	}

	public virtual void ModifierSkin(){

	}
}
