using System.Reflection;
using UnityEngine;

/// <summary>
/// The "save changes?" panel. Yes saves and then runs the queued action, No runs the method
/// nomFonction of cible without saving, Cancel drops the queued action.
/// </summary>
public class TypeConfirmation : MonoBehaviour {
	public SceneManager sceneManager;
	public GameObject cible;
	public string nomFonction;

	/// <summary>
	/// 0 for the scene, 1 for the patch: SceneManager.sauvegarder() picks what to save from the
	/// save panel's first extension.
	/// </summary>
	public void init(int kind){
		sceneManager.panelSauvegarde.GetComponent<OpenFileDialog2> ().listeExtension [0] = kind == 0 ? ".csd" : ".cfx";
	}

	public void Oui(){
		gameObject.SetActive (false);
		sceneManager.sauvegarder ();
	}

	/// <summary>
	/// Calls nomFonction, public or private, on every component of cible that has it.
	/// </summary>
	public void Non(){
		gameObject.SetActive (false);
		foreach (MonoBehaviour m in cible.GetComponents<MonoBehaviour> ()) {
			MethodInfo mi = m.GetType ().GetMethod (nomFonction, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (mi != null) {
				mi.Invoke (m, null);
			}
		}
	}

	public void Annuler(){
		gameObject.SetActive (false);
		sceneManager.actionNext = SceneManager.ActionSuivante._None;
		sceneManager.reactiveClavier ();
	}
}
