using UnityEngine;
using UnityEngine.UI;

// Cette classe est une relation entre le nom du game object, l'objet cible et le GO contenu dans l'arbre de la scène
public class ElementInfos : MonoBehaviour {

	public Text nomObjet;
	public GameObject target;
	public InputField inputNameGroupe;
	public Button boutonDegrouper;

	public void renommer(){
		// Only the target GameObject is renamed; the nomObjet label is not touched here.
		target.name = inputNameGroupe.text.ToString ();
	}

}
