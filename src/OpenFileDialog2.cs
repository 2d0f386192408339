using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// In-app file browser used to open or save a scene or patch and to import an image. It lists the
/// sub-folders of the current folder and its files whose extension is in listeExtension; OK hands
/// the full path of the chosen name to its owner, closing gives the keyboard shortcuts back.
/// </summary>
public class OpenFileDialog2 : MonoBehaviour {

	public enum TypeDialog { _Charger, _Sauvegarder, _Texture }

	// _Charger: SceneManager.charger, _Sauvegarder: SceneManager.sauvegarder,
	// _Texture: PanelWindowTextureScript.copierTexture.
	public TypeDialog type = TypeDialog._Charger;
	public SceneManager sceneManager;
	public PanelWindowTextureScript panelTexture;

	// Element 0 is assigned by the callers before the panel opens, so one element must exist.
	public List<string> listeExtension = new List<string> { ".csd" };

	public string dossierCourant = string.Empty;
	public List<string> listeDossiers = new List<string> ();
	public List<string> listeFichiers = new List<string> ();
	public string nomFichier = string.Empty;

	void OnEnable(){
		if (dossierCourant.Length == 0) {
			dossierCourant = Environment.GetFolderPath (Environment.SpecialFolder.Personal);
		}
		UpdateListe ();
	}

	public void initExtension(string[] ext){
		listeExtension = new List<string> (ext);
	}

	public void UpdateListe(){
		listeDossiers.Clear ();
		listeFichiers.Clear ();
		DirectoryInfo d = new DirectoryInfo (dossierCourant);
		foreach (DirectoryInfo dd in d.GetDirectories ()) {
			listeDossiers.Add (dd.Name);
		}
		foreach (FileInfo ff in d.GetFiles ()) {
			if (listeExtension.Contains (Path.GetExtension (ff.Name))) {
				listeFichiers.Add (ff.Name);
			}
		}
		listeDossiers.Sort ();
		listeFichiers.Sort ();
	}

	public void AllerA(string dossier){
		dossierCourant = Path.Combine (dossierCourant, dossier);
		UpdateListe ();
	}

	public void AllerParent(){
		DirectoryInfo parent = new DirectoryInfo (dossierCourant).Parent;
		if (parent != null) {
			dossierCourant = parent.FullName;
			UpdateListe ();
		}
	}

	public void allerHome(){
		dossierCourant = Environment.GetFolderPath (Environment.SpecialFolder.Personal);
		UpdateListe ();
	}

	/// <summary>
	/// The name typed in the name field; a save adds its own extension when it is missing.
	/// </summary>
	public void ModifierNom(string nom){
		nomFichier = nom;
	}

	public void Valider(){
		if (nomFichier.Length == 0) {
			return;
		}
		string chemin = Path.Combine (dossierCourant, nomFichier);
		// Closed first, so a panel the owner opens keeps the keyboard off.
		Fermer ();
		switch (type) {
		case TypeDialog._Charger:
			sceneManager.charger (chemin);
			break;
		case TypeDialog._Sauvegarder:
			sceneManager.sauvegarder (chemin);
			break;
		case TypeDialog._Texture:
			panelTexture.copierTexture (chemin, Path.GetFileName (chemin));
			break;
		}
	}

	public void Fermer(){
		gameObject.SetActive (false);
		sceneManager.reactiveClavier ();
	}
}
