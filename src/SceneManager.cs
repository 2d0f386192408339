/*
 * Runs the editor's scene lifecycle. It resets the scene, opens and saves scene files (.csd) and
 * patch files (.cfx) as tab-indented XML, and slides the object and environment panels with
 * coroutines. Saving walks objetManager.listeObjets: plain objects and group members tagged OBJET
 * go under a scene element, and lights tagged LIGHT go into a patch section that is also written
 * as its own .cfx file. Loading walks the XML recursively through GetChildrenScene and
 * GetChildrenPatch, which keep the object being rebuilt in GaoForCharger and queue material
 * records in listTmpMat for updateMaterialObjet to apply about 1.2 seconds later. Actions that
 * must wait for a save prompt are queued in actionNext and run once by ExecuterAction. Keyboard
 * shortcuts are paused through clavierActif while a file dialog is open.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Awake reads versionLogiciel, textAbout, textAbout2 and the ReglageScene on gaoEnv straight away,
/// so these must be reachable when the component wakes; every other reference is used only when the
/// matching menu, shortcut or file operation runs.
/// </summary>
public class SceneManager : MonoBehaviour {

	/// <summary>
	/// Deferred action run by ExecuterAction after a save or a save prompt. initActionSuivante(int)
	/// maps indices 0 to 5 to _None, _Nouveau, _Ouvrir, _Quitter, _NouveauPatch, _OuvrirPatch,
	/// which is not the order declared here, so UI indices must follow that switch and not the enum
	/// order.
	/// </summary>
	public enum ActionSuivante{
		_Quitter,
		_Nouveau,
		_Ouvrir,
		_None,
		_NouveauPatch,
		_OuvrirPatch
	}

	/// <summary>
	/// Path of the loaded or saved scene without its extension; Nouveau clears it, and charger and
	/// sauvegarder(string) set it.
	/// </summary>
	public string nomScene = string.Empty;
	/// <summary>
	/// Path of the current patch. When it is empty, sauvegarder() names the patch after the current
	/// scene file before writing the .cfx.
	/// </summary>
	public string nomPatch = string.Empty;



	/// <summary>
	/// True while the importer panel is open: ouvrirImporter sets it and fermerImporter clears it.
	/// </summary>
	public bool fenetreVisible = false;
	public ImportGeneric panelImporter;
	public PreviewManager preview;
	//gameObject 2D Windows
	public GameObject panelCharger;
	public GameObject panelSauvegarde;
	public GameObject panelOptions;
	public GameObject panelExplorer;
	public GameObject panelNewScene;
	/// <summary>
	/// Set true only when panelObjetOuverture reaches its end. panelObjetFermeture animates only
	/// while it is true, and it snaps the panel down even when the panel was never opened.
	/// </summary>
	public bool panelObjetvisible = false;

	XmlWriterSettings fragmentSettings;

	/// <summary>
	/// Dotted version string parsed by isSuperieur and written as the version attribute of the
	/// global element. With "0.1.0" the parts are 0, 1 and 0.
	/// </summary>
	public string version = "0.1.0";
	public GameObject gaoEnv;
	/// <summary>
	/// Chooses between the indoor cube (15x8x20) and the outdoor plane (20x1x200) in NouvelleScene.
	/// It hides the skybox and shows listeAutreFace when true, and it is saved as the typeEnv
	/// element ("interieur" or "exterieur").
	/// </summary>
	public bool interieur;
	public ObjectManager objetManager;
	/// <summary>
	/// True from the start of panelEnvironementOuverture until panelEnvironementFermeture finishes;
	/// AfficherPanelObjet reads it to close the environment panel first.
	/// </summary>
	public bool panelEnvVisible;
	/// <summary>
	/// Written as the qualite attribute of the global element; the scene reader does not read it
	/// back.
	/// </summary>
	public int qualite = 1;
	public ReglageScene sceneReg;
	/// <summary>
	/// Objects shown only for indoor scenes; NouvelleScene and the typeEnv reader set each one
	/// active exactly when interieur is true.
	/// </summary>
	public List<GameObject> listeAutreFace;

	/// <summary>
	/// Saved as uniteeMetrique through bool.ToString ("True" or "False"), and restored through
	/// SceneUnitee, which also switches ConvertisseurManager.unitee.
	/// </summary>
	private bool uniteeMetre = true;

	/// <summary>
	/// Only the red channel is saved. On load that value is copied to r, g and b, so (0.7, 0.7,
	/// 0.7) round-trips as "0.7", while a non-grey colour comes back as the grey of its red part.
	/// </summary>
	public Color ambientEdit = new Color(0.7f,0.7f,0.7f);
	public Color ambientSim = new Color(0.2f,0.2f,0.2f);

	public MouseOrbit camMouseOrbit;

	public PatchManager patchManager;

	/// <summary>
	/// ident, adresseDmx, nomPrj and indicePrefab hold parse state for the patch reader. The Id,
	/// adresseDmx, nomProj and indiceModele elements are written before modele, so when
	/// GetChildrenPatch reaches modele these fields describe the light it must find or create.
	/// </summary>
	int ident;
	int adresseDmx;
	string nomPrj;
	int indicePrefab;

	/// <summary>
	/// Material records collected while parsing. Each one is completed by a color element, applied
	/// later by updateMaterialObjet, and the list is cleared there.
	/// </summary>
	public List<stockageMaterial> listTmpMat;
	/// <summary>
	/// Record being filled. A Gameobjet element starts a new instance, indiceMat, Texture and UV
	/// fill it, and color adds it to listTmpMat. Because a new instance is created each time, the
	/// entries in the list stay distinct.
	/// </summary>
	private stockageMaterial tmpMat;
	public PanelWindowTextureScript windowTexture;

	/// <summary>
	/// Object being rebuilt during loading. Every element after a modele element (nom, position,
	/// collider, materials and so on) applies to it until the next modele replaces it.
	/// </summary>
	GameObject GaoForCharger;
	public RectTransform panelInformations;
	public RectTransform panelEnvironement;

	public CameraAnimator camAnimator;

	TransfoCam transfocam;
	/// <summary>
	/// Set to Application.dataPath in Awake. When saving, it is joined with ajoutChemin and
	/// "/../System/Objects3D/" to locate the system models folder.
	/// </summary>
	public string DossierCourant = string.Empty;
	public string ajoutChemin = string.Empty;

	public GameObject gaoUICam;
	public Skybox sky;


	/// <summary>
	/// Scene and patch paths without extension. An empty string means there is no current file yet,
	/// so SauvegarderAll, sauvegarder() and sauvegarderPatch() open a save dialog instead of
	/// writing.
	/// </summary>
	public string fichierCourantScene = string.Empty;
	public string fichierCourantPatch = string.Empty;

	/// <summary>
	/// Media folder for the scene being saved. creationMedia sets it to the scene path without
	/// extension, and copierMedia creates it and copies models and textures into it; a scene saved
	/// as "D:/shows/demo" uses the folder "D:/shows/demo".
	/// </summary>
	public string cheminSauvegarde;


	/// <summary>
	/// Pending action, reset to _None by ExecuterAction and by the paths that open a dialog
	/// directly.
	/// </summary>
	public ActionSuivante actionNext = ActionSuivante._None;

	public ModeManager mode;
	public ConfigManager config;

	//pour les panel menu bar config
	public GameObject panelRaccourci;
	public GameObject GizmoCanvas;
	public GameObject buttonPersOrtho;

	public GameObject gaoImageButtonEnv;
	public GameObject gaoImageButtonEnv2;
	public GameObject gaoImageButtonObjet;
	public GameObject gaoImageButtonPatch;
	public GameObject gaoImageButtonObjet2;
	public GameObject gaoImageButtonPatch2;
	public GameObject gaoImageGizmo;
	public GameObject gaoImageGizmo2;
	public GameObject panelChoixSave;

	/// <summary>
	/// Vertical offset added to 70 to give the open height of the object and environment panels,
	/// changed by decalerBarreEtat.
	/// </summary>
	public float decalageBarreEtat = 25f;

	public Text versionLogiciel;
	public Text textAbout;
	public Text textAbout2;

	public string nomLogiciel = "Studio DMX v";


	/// <summary>
	/// Ctrl shortcuts in LateUpdate run only while this is true. The dialog openers set it false,
	/// and reactiveClavier sets it back.
	/// </summary>
	public bool clavierActif = true;


	public void Awake () {
		// Base folder from which writeXmlScene locates System/Objects3D.
		DossierCourant = Application.dataPath;
		// On the macOS player the extra path segment is cleared; on other platforms it keeps the
		// value set in the Inspector.
		if (Application.platform == RuntimePlatform.OSXPlayer) {
			ajoutChemin = string.Empty;
		}
		listTmpMat = new List<stockageMaterial> ();
		Debug.Log (nomLogiciel + version);

		// When no environment object is assigned, it is looked up by name; its ReglageScene is
		// needed by almost every environment read and write below.
		if (gaoEnv == null) {
			gaoEnv = GameObject.Find ("Environement");
		}
		sceneReg = gaoEnv.GetComponent<ReglageScene> ();
		// managerTruss is declared at the end of the class; when unassigned it is taken from this
		// same GameObject, and Nouveau relies on it.
		if (managerTruss == null) {
			managerTruss = GetComponent<TrussManager> ();
		}

		// Writes the product name and version into the version label and both about texts.
		renommerLogiciel ();

	}

	public void renommerLogiciel()
	{
		versionLogiciel.text = nomLogiciel + version;
		textAbout2.text = "version " + version;
		textAbout.text = nomLogiciel + version;
	}


	/// <summary>
	/// Returns true only when version is strictly greater than majeur.mineur.debug, comparing
	/// major, then minor, then third part; equal versions give false. With version "0.1.0",
	/// isSuperieur(0,0,9) finds 0 = 0 and then 1 &gt; 0 and returns true, while isSuperieur(0,1,0)
	/// finds all parts equal and returns false. A missing third part counts as 0.
	/// </summary>
	public bool isSuperieur(int majeur,int mineur,int debug)
	{
		string[] temp = version.Split ('.');
		int m = int.Parse (temp [0]);
		int mm = int.Parse (temp [1]);
		int d = 0;
		if (temp.Length > 2) {
			d = int.Parse (temp [2]);
		}
		if (m > majeur) {
			return true;
		} else if (m < majeur) {
			return false;
		}
		//--------
		if (mm > mineur) {
			return true;
		} else if (mm < mineur) {
			return false;
		} 
		//--------
		if (d > debug) {
			return true;
		} else if (d < debug) {
			return false;
		} 
		return false;
	}

	public void LateUpdate()
	{
		if (clavierActif) {
			if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) {
				if (Input.GetKeyDown (KeyCode.I)) {
					ouvrirImporter ();
				}
				if (Input.GetKeyDown (KeyCode.S)) {
					SauvegarderAll ();
				}
				if (Input.GetKeyDown (KeyCode.N)) {
					config.menubar.AfficherNouvelleScene ();
				}
				if (Input.GetKeyDown (KeyCode.O)) {
					ouvrirChargement ();
				}
				if (Input.GetKeyDown (KeyCode.F)) {
					config.pleinEcran.isOn = !config.pleinEcran.isOn;
				}
			}
		}
	}

	/// <summary>
	/// Stores val as the new offset and shifts the camera panel by val, or by -25 when val is 0.
	/// The environment and information panels are shifted the same way only when their y is at
	/// least 0, that is, when they are open. With val 25 the panels move up 25; a later call with 0
	/// moves them back down 25 and stores 0.
	/// </summary>
	public void decalerBarreEtat(float val)
	{
		decalageBarreEtat = val;
		float val2 = val;
		if (val2 == 0f) {
			val2 = -25f;
		}
		camAnimator.panelCamera.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (0, val2);

		if (panelEnvironement.anchoredPosition.y >= 0) {
			float val3 = val;
			if (val3 == 0) {
				val3 = -25;
			}
			panelEnvironement.anchoredPosition += new Vector2 (0, val3);
		}

		if (panelInformations.anchoredPosition.y >= 0) {
			float val4 = val;
			if (val4 == 0) {
				val4 = -25;
			}
			panelInformations.anchoredPosition += new Vector2 (0, val4);
		}
	}



	//--------------------------------------------------------------------------------------------
	void Nouveau(){
		
		// Clears the scene: closes the object panel, forgets the current scene file, destroys
		// every object tagged OBJET and every group left empty, resets the camera animation and
		// the truss structure, and leaves lights and the patch in place.
		CacherPanelObjet ();
		fichierCourantScene = string.Empty;
		//--Detruit tout les objets contenu dans manager Objet--
		GameObject[] tmp=GameObject.FindGameObjectsWithTag("OBJET");
		// Each object is removed from listeObjets before it is destroyed, so the list keeps no
		// destroyed entries. DestroyImmediate makes the group children compare equal to null in
		// this same frame, which the RemoveAll below needs.
		for (int i = 0; i < tmp.Length; i++) {
			objetManager.listeObjets.Remove (tmp [i]);
			DestroyImmediate (tmp [i]);
		}
		GameObject[] tabGroupe=GameObject.FindGameObjectsWithTag("GROUPE");
		for (int i = 0; i < tabGroupe.Length; i++) {
			GroupeManager m = tabGroupe[i].GetComponent<GroupeManager> ();
			m.listeFils.RemoveAll (delegate(GizmoSelect match) {
				return (match == null);
			});
			// Only groups with no children left are removed and their id passed to
			// Identifiant.supprimerIdentifiant; a group still holding a light keeps its remaining
			// members and stays.
			if (m.listeFils.Count == 0) {
				Identifiant.supprimerIdentifiant (m.id);
				objetManager.listeObjets.Remove (tabGroupe [i]);
				Destroy (tabGroupe [i]);
			}
		}
		nomScene = string.Empty;
		// Updates the displayed name with an empty scene name and the current patch name.
		ConfigManager.modifierName (nomScene,nomPatch,false);

		//--Nouveau--
		camAnimator.reinit();
		if (camAnimator.panelCamera.activeSelf) {
			camAnimator.cacherCameraAnimator ();
		}
		// The truss structure is emptied and its identifier counter restarted at 0, so trusses
		// added after the reset are numbered from scratch.
		managerTruss.Structure.Clear ();
		managerTruss.identifiant = 0;
	}

	//---------------------------------------WINDOW 2D

	public void AfficherPanelRaccourci()
	{
		// Both objects take the opposite of the canvas's old state, so the button and the gizmo
		// canvas are always shown or hidden together.
		buttonPersOrtho.SetActive(!GizmoCanvas.activeSelf);
		GizmoCanvas.SetActive (!GizmoCanvas.activeSelf);
	}


	/// <summary>
	/// Stores the target GameObject and a method name of this class on the TypeConfirmation of
	/// panelChoixSave, when that component is present, and then shows the panel. Callers pass
	/// gameObject with names such as "ActiverChargement".
	/// </summary>
	public void afficherChoixSauvegarde(GameObject gao,string name)
	{
		TypeConfirmation conf = panelChoixSave.GetComponent<TypeConfirmation> ();
		if (conf != null) {
			conf.init (0);
			conf.cible = gao;
			conf.nomFonction = name;
		}
		panelChoixSave.SetActive (true);
	}

	//-------------------------------------------------------
	public void ouvrirChargement(){
		// Open is queued, to run after the save prompt is answered.
		initActionSuivante (ActionSuivante._Ouvrir);
		// The prompt appears only when there is unsaved work: scene objects never saved, or
		// projectors not yet saved. Otherwise the open dialog appears at once, and the queued
		// action is cleared because nothing needs to wait for it.
		if ((!ConfigManager.dejaSauvegarderScene && objetManager.listeObjets.Count > 0) || (!ConfigManager.dejaSauvegarderPatch && patchManager.listeProjecteur.Count > 0) ) {
			afficherChoixSauvegarde (gameObject, "ActiverChargement");
		} else {
			ActiverChargement ();
			actionNext = ActionSuivante._None;
		}
	}

	private void ActiverChargement()
	{
		// Sets the first filter to .csd. charger later checks this same list to choose between the
		// scene and patch loaders, so the extension set here decides which loader runs.
		panelCharger.GetComponent<OpenFileDialog2> ().listeExtension [0] = ".csd";
		panelCharger.SetActive (true);
		clavierActif = false;
	}

	public void ActiverChargementPatch()
	{
		// Sets the filter to .cfx, which sends charger down its patch branch.
		panelCharger.GetComponent<OpenFileDialog2> ().listeExtension [0] = ".cfx";
		panelCharger.SetActive (true);
		clavierActif = false;
	}

	public void ouvrirChargementPatch(){
		// Only unsaved projectors matter here. Unlike ouvrirChargement, opening directly leaves
		// actionNext at _OuvrirPatch.
		initActionSuivante (ActionSuivante._OuvrirPatch);
		if (!ConfigManager.dejaSauvegarderPatch && patchManager.listeProjecteur.Count > 0) {
			patchManager.afficherChoixSauvegarde (gameObject, "ActiverChargementPatch");
		} else {
			ActiverChargementPatch ();
		}
	}

	//-------------------------------------------------------
	public void ouvrirSauvegarde(){
		// The extension chosen here is read back by sauvegarder(string) and sauvegarder() to
		// choose between writing a scene and writing a patch.
		panelSauvegarde.GetComponent<OpenFileDialog2> ().listeExtension [0] = ".csd";
		panelSauvegarde.SetActive (true);
		
		clavierActif = false;
	}

	public void ouvrirSauvegardePatch(){
		panelSauvegarde.GetComponent<OpenFileDialog2> ().listeExtension [0] = ".cfx";
		panelSauvegarde.SetActive (true);
		clavierActif = false;
	}

	public void reactiveClavier()
	{
		clavierActif = true;
	}


	//--------------------------------------------------------
	public void ouvrirOptions(int indice)
	{
		// Index 0 opens the options on their first tab, 1 on their second tab, and 2 shows the
		// shortcuts panel; any other index does nothing.
		switch (indice) {
		case 0:
			{
				OngletManager onglet = panelOptions.GetComponent<OngletManager> ();
				onglet.clickButton1 ();
				panelOptions.SetActive (true);
			}
			break;
		case 1:
			OngletManager onglet2 = panelOptions.GetComponent<OngletManager> ();
			onglet2.clickButton2 ();
			panelOptions.SetActive (true);
			break;
		case 2:
			
			panelRaccourci.SetActive(true);
			break;
		}
		
	}
	public void CloseOptions()
	{
		panelOptions.SetActive (false);
	}

	//-----------------------------------------------------
	/// <summary>
	/// Panel Explorer //
	/// </summary>
	public void ouvrirExplorer()
	{
		
		// gaoImageButtonObjet serves as the open marker: while it is inactive the explorer opens
		// and lists objects, otherwise it closes. This method does not change that marker; it only
		// clears the two patch markers.
		if (!gaoImageButtonObjet.activeSelf) {
			panelExplorer.SetActive (true);
			WindowScene w = panelExplorer.GetComponent<WindowScene> ();
			w.afficherObjets ();
		} else {
			panelExplorer.SetActive (false);
		}
		gaoImageButtonPatch.SetActive (false);
		gaoImageButtonPatch2.SetActive (false);
	}

	public void ouvrirExplorerPatch()
	{
		// Same toggle as ouvrirExplorer, keyed on gaoImageButtonPatch and listing projectors, and
		// it clears the two object markers instead.
		if (!gaoImageButtonPatch.activeSelf) {
			panelExplorer.SetActive (true);
			WindowScene w = panelExplorer.GetComponent<WindowScene> ();
			w.afficherProjecteurs ();
		} else {
			panelExplorer.SetActive (false);
		}
	
		gaoImageButtonObjet.SetActive (false);
		gaoImageButtonObjet2.SetActive (false);
	}

	public void fermerExplorer()
	{
		gaoImageButtonObjet.SetActive (false);
		gaoImageButtonPatch.SetActive (false);
		gaoImageButtonObjet2.SetActive (false);
		gaoImageButtonPatch2.SetActive (false);
	}
	//  fin panel explorer ///

	public void cacherAllWindow()
	{
		// Starts both closing animations; each one only moves its panel down and snaps it to -70.
		FermerScene ();
		CacherPanelObjet ();
	}

	//-----------------------------------------------------PANEL IMPORTER-------------------
	public void ouvrirImporter(){
		// Sets the importer to model import before showing it; fermerImporter undoes both the
		// panel and fenetreVisible.
		fenetreVisible = true;
		panelImporter.typeImport = ImportGeneric.TypeImport._Models;
		panelImporter.gameObject.SetActive (true);
		panelImporter.afficherImporter ();
	}
	public void Importer(){
		// The preview does the import, then the importer's temporary content is destroyed and the
		// panel hidden.
		preview.importer ();
		fermerImporter ();
	}
	public void fermerImporter(){
		panelImporter.detruire ();
		panelImporter.gameObject.SetActive (false);
		fenetreVisible = false;
	}
	//-----------------------------------------------------FIN PANEL IMPORTER-------------------

	//---------------------------------------------PANEL CAMERA
	public void fermerCamera()
	{
		gaoUICam.SetActive (false);
	}

	//---------------------------------------Panel Environement
	////////////////////////////////////////////////////////////////////////
	public void OuvrirScene(){ 
		// gaoImageButtonEnv and gaoImageButtonEnv2 mark the environment panel as open. When
		// closed, the object panel is closed first, the slide-in starts, the numbered cubes are
		// shown for indoor environments, and both markers are set; otherwise FermerScene closes
		// it. The camera animator panel is hidden in both cases.
		if (!gaoImageButtonEnv.activeSelf) {
			CacherPanelObjet ();
			StartCoroutine ("panelEnvironementOuverture");
			if(sceneReg.interieurEnv){
				sceneReg.afficheCubeChiffre();
				}
			gaoImageButtonEnv.SetActive (true);
			gaoImageButtonEnv2.SetActive (true);

		} else {
			FermerScene ();

		}
		if (camAnimator.panelCamera.activeSelf) {
			camAnimator.cacherCameraAnimator ();
		}
	} //fonction qui ouvre le panel de l'environement
	public void FermerScene(){
		
		// The coroutine is started by name. If the panel is already closed, the loop does not run
		// and the panel is only snapped to -70 and marked not visible.
		StartCoroutine ("panelEnvironementFermeture");
		sceneReg.cacherCubeChiffre();

		gaoImageButtonEnv.SetActive (false);
		gaoImageButtonEnv2.SetActive (false);
	} //fonction qui cache le panel de l'environement

	/////////////////////////////////////Panel Objet
	public void AfficherPanelObjet()
	{
		// Keeps only one bottom panel open: the environment panel and the camera animator panel
		// are closed before the object panel slides in.
		if (panelEnvVisible) {
			FermerScene ();
		}
		if (camAnimator.panelCamera.activeSelf) {
			camAnimator.cacherCameraAnimator ();
		}

		StartCoroutine ("panelObjetOuverture");
	} //AFFICHER PANEL FIXTURE

	public void CacherPanelObjet()
	{
		StartCoroutine ("panelObjetFermeture");
	}  //CACHER PANEL FIXTURE
							
	/// <summary>
	/// Waits one frame, then raises panelInformations by Time.deltaTime * 500 per frame until its y
	/// reaches 70 + decalageBarreEtat, and finally snaps it to that exact height so frame-time
	/// overshoot does not remain. With an offset of 25 the target is 95; at 60 frames per second
	/// each step moves about 8.3.
	/// </summary>
	public IEnumerator panelObjetOuverture ()
	{
		yield return null;
		float vitesse = 500;

		while (panelInformations.anchoredPosition.y < 70f + decalageBarreEtat) {
			panelInformations.Translate (0, Time.deltaTime * vitesse, 0);
			yield return null;
		}
		panelInformations.anchoredPosition = new Vector2 (0, 70f + decalageBarreEtat);
		panelObjetvisible = true;
		yield return null;
	}

	public IEnumerator panelObjetFermeture ()
	{
		yield return null;
		float vitesse = -500;

		// The slide-down runs only while panelObjetvisible is true. Either way the panel ends
		// snapped at -70 and is marked hidden.
		while (panelInformations.anchoredPosition.y > -70 && panelObjetvisible) {
			panelInformations.Translate (0, Time.deltaTime * vitesse, 0);
			yield return null;
		}
		panelInformations.anchoredPosition = new Vector2 (0, -70f);
		panelObjetvisible = false;
		yield return null;
	}

	/////////////////////////////////////////

	public IEnumerator panelEnvironementOuverture ()
	{
		yield return null;
		float vitesse = 500;
		// The environment panel is marked visible at the start of the slide, not at the end as the
		// object panel is.
		panelEnvVisible = true;
		while (panelEnvironement.anchoredPosition.y < 70f + decalageBarreEtat) {
			panelEnvironement.Translate (0, Time.deltaTime * vitesse, 0);
			yield return null;
		}

		panelEnvironement.anchoredPosition = new Vector2 (0, 70f + decalageBarreEtat);
		yield return null;
	}

	public IEnumerator panelEnvironementFermeture ()
	{
		// Unlike the other three animations, this one starts moving in the same frame, with no
		// initial yield.
		float vitesse = -500;
		while (panelEnvironement.anchoredPosition.y > -70) {
			panelEnvironement.Translate (0, Time.deltaTime * vitesse, 0);
			yield return null;
		}
		panelEnvironement.anchoredPosition = new Vector2 (0, -70);
		panelEnvVisible = false;
		yield return null;
	}
//-----------------------
	public void NouvelleScene()
	{
		// Builds an empty scene for the environment type chosen in the new-scene panel: Nouveau
		// clears the objects, then either the indoor cube or the outdoor plane gets its default
		// size before reinitEnv, the skybox and the extra faces follow interieur.
		Nouveau ();

		if (interieur) {
			
			sceneReg.cube.transform.localScale = new Vector3(15,8,20);
		} else {
			sceneReg.plan.transform.localScale = new Vector3(20,1,200);
		}
		sceneReg.reinitEnv (interieur);

		sky.enabled = !interieur;
		foreach (GameObject g in listeAutreFace) {
			g.SetActive (interieur);
		}
	}

	public void FermerPanelNewScene()
	{
		panelNewScene.SetActive (false);
	}

	//-----------CHARGEMENT------
	public void charger(string fichier)
	{
		// Receives the file chosen in panelCharger. A .csd filter loads a scene: the extension is
		// removed, the scene cleared, the XML read, materials scheduled, and the scene and, when
		// embedded, the patch marked saved. When the scene held no Patch element, a sibling .cfx
		// with the same base name is loaded. Example: "D:/shows/demo.csd" becomes "D:/shows/demo",
		// and "D:/shows/demo.cfx" is loaded if it exists.
		if (panelCharger.GetComponent<OpenFileDialog2> ().listeExtension.Contains (".csd")) {
			
			// Replace removes every ".csd" in the path, not just the final extension.
			fichier = fichier.Replace(".csd",string.Empty);
			Nouveau ();
			fichierCourantScene = fichier;
			readXmlScene (fichier);
			panelImporter.detruire ();
			objetManager.DeSelectionner ();
			sceneReg.UpdateInfos ();
			// Colours and textures of the loaded objects are applied by this coroutine after its
			// 1.2 s wait, not during parsing.
			StartCoroutine ("updateMaterialObjet");
			mode.ModifierAmbient ();
			nomScene = fichier;

			ConfigManager.dejaSauvegarderScene = true;
			if( SceneWithPatch) {
				ConfigManager.dejaSauvegarderPatch = true;
			}

			ConfigManager.modifierName (fichierCourantScene,fichierCourantPatch,SceneWithPatch);

			actionNext = ActionSuivante._None;

			if (!SceneWithPatch) {
				fichier += ".cfx";
				if( File.Exists(fichier)){
					chargerPatch(fichier);
				}
			}
		
		} else {
			// The patch branch passes the path with its extension; chargerPatch removes ".cfx"
			// itself.
			chargerPatch (fichier);
			actionNext = ActionSuivante._None;
		}
		if (camAnimator.panelCamera.activeSelf) {
			camAnimator.cacherCameraAnimator ();
		}
	}

	/// <summary>
	/// Applies the queued material records. For each record whose parent still exists, the renderer
	/// is found by GameObject name in the parent's GizmoSelect.arrayRenderer, and the material at
	/// indiceMat is given the saved colour, texture or movie and UV scale. The matching entry of
	/// couleurParDefaut is then updated. Finally listTmpMat and ActionManager.listeActions are
	/// cleared, so actions recorded during the load are dropped.
	/// </summary>
	[ContextMenu("Materialiser")]
	public IEnumerator updateMaterialObjet()
	{

		// Waits 1.2 seconds before touching the materials.
		yield return new WaitForSeconds (1.2f);
		for (int i=0; i<listTmpMat.Count; i++) {
			if (listTmpMat [i] != null) {
				if (listTmpMat [i].parent) {
					GizmoSelect giz = listTmpMat [i].parent.GetComponent<GizmoSelect> ();
					// Fills the default colour list when it is empty, so the index written below
					// has entries to land in.
					if (giz.couleurParDefaut.Count == 0) {
						giz.initmaterial ();
					}
					// The saved target indexes the MeshRenderers of the GizmoSelect.
					Renderer[] tabRend = giz.arrayRenderer;
					int indMat=-1;
					// Returns the first renderer whose GameObject has the saved name, or -1; when
					// names repeat, only the first renderer receives the record.
					indMat=getRenderer(listTmpMat[i].target,giz.arrayRenderer);
					if (indMat >= 0) {
						if (indMat >=0 && listTmpMat [i].indiceMat >= 0 && listTmpMat [i].indiceMat < tabRend [indMat].materials.Length) {
							// Only materials using the Diffuse or Specular shaders are changed. An
							// alpha strictly between 0.05 and 1 switches the material to
							// Transparent/Diffuse: 0.5 switches, while 0.03 or 1 leave the shader
							// as it is.
							if (tabRend [indMat].materials [listTmpMat [i].indiceMat].shader.name.Equals ("Diffuse") || tabRend [indMat].materials [listTmpMat [i].indiceMat].shader.name.Equals ("Specular")) {
								tabRend [indMat].materials [listTmpMat [i].indiceMat].color = listTmpMat [i].coul;
								if (listTmpMat [i].coul.a > 0.05f && listTmpMat [i].coul.a < 1f) {
									tabRend [indMat].materials [listTmpMat [i].indiceMat].shader = Shader.Find ("Transparent/Diffuse");
								}

								// The name is first looked up as a texture. If none is found and
								// the extension is .ogg or .ogv, it is looked up as a movie; other
								// names leave the texture unchanged.
								Texture2D tex = windowTexture.getTexture (listTmpMat [i].nameTexture);
								if (tex) {
									tabRend [indMat].materials [listTmpMat [i].indiceMat].mainTexture = tex;
									tabRend [indMat].materials [listTmpMat [i].indiceMat].mainTextureScale = listTmpMat [i].uvTexture;
								} else {
									string ext=Path.GetExtension(listTmpMat [i].nameTexture);
									if(ext==".ogg" || ext==".ogv"){
										MovieTexture texM=	windowTexture.getMovie(listTmpMat [i].nameTexture);
										if(texM){
											tabRend [indMat].materials [listTmpMat [i].indiceMat].mainTexture = texM;
											tabRend [indMat].materials [listTmpMat [i].indiceMat].mainTextureScale = listTmpMat [i].uvTexture;
										}
									}
								}



								// couleurParDefaut runs over the materials of all the renderers
								// (projector and glow ones left out, as in initmaterial).
								int indCoul = listTmpMat [i].indiceMat;
								// Turns a per-renderer material index into a flat index. Renderers
								// A with 2 materials and B with 3, followed by the target C at
								// material 1, give 1 + 2 + 3 = 6; renderers on the projector or
								// glow layers add nothing.
								for (int k = 0; k < indMat; k++) {
									if (tabRend [k].gameObject.layer != LayerMask.NameToLayer ("projector") && tabRend [k].gameObject.layer != LayerMask.NameToLayer ("glow")) {
										indCoul += tabRend [k].materials.Length;
									}
								}
								// An index past the end of couleurParDefaut is skipped, so a
								// record that does not fit leaves the defaults untouched.
								if (indCoul < giz.couleurParDefaut.Count && i < listTmpMat.Count) {
									giz.couleurParDefaut [indCoul] = listTmpMat [i].coul;
								}
								panelImporter.initTexture (giz.gameObject);
							}
						}
					}
					// Copies the texture names recorded by TmpTexture into
					// GizmoSelect.nametexture, which writeXmlScene later uses to copy texture
					// files next to the scene. This is redone for every record that has the same
					// parent.
					TmpTexture tmpTexture = giz.gameObject.GetComponent<TmpTexture> ();
					if (tmpTexture != null) {
						giz.nametexture = new string[tmpTexture.texName.Count];
						int ind = 0;
						foreach (string n in tmpTexture.texName) {
							giz.nametexture [ind] = n;
							ind++;
						}

					}
					
				}
			}
		}
		listTmpMat.Clear ();
		ActionManager.listeActions.Clear ();
		yield return null;
	}

	/// <summary>
	/// Linear search over the renderers by GameObject name; returns the first matching index or -1.
	/// </summary>
	private int getRenderer(string name,Renderer[] tabRend)
	{
		for (int i = 0; i < tabRend.Length; i++) {
			if (tabRend [i].gameObject.name.Equals (name)) {
				return i;
			}
		}
		return -1;
	}

	//-------------SAUVEGARDE----------
	public void sauvegarder(string fichier){
		
		// Handles the file chosen in the save dialog. A .csd filter saves the scene: the extension
		// is removed, the path becomes the current file, the media folder is set to it, and the
		// XML is written with the patch embedded. Otherwise the path is stored as the current
		// patch and the patch file is written through sauvegarderPatch(string).
		objetManager.DeSelectionner ();
		if (panelSauvegarde.GetComponent<OpenFileDialog2> ().listeExtension[0].Equals (".csd")) {
			fichier = fichier.Replace (".csd", string.Empty);
			fichierCourantScene = fichier;
			nomScene = fichier;
			creationMedia (fichier);
			writeXmlScene (fichier);
			ConfigManager.modifierName (nomScene,nomPatch,false);
		} else {
			fichierCourantPatch = fichier;
			nomPatch = fichier;
			ConfigManager.modifierName (fichierCourantScene,nomPatch,false);
			sauvegarderPatch (fichier);
		}
	}

	public void SauvegarderAll()
	{
		// Ctrl+S writes only the scene file, which already embeds the lights in its Patch section.
		// With no current scene file, the save dialog opens and any queued action is dropped.
		objetManager.DeSelectionner ();
		if (fichierCourantScene.Length > 0) {
			creationMedia (fichierCourantScene);
			writeXmlScene (fichierCourantScene);
			ConfigManager.modifierName (fichierCourantScene,nomPatch,false);
		} else {
			ouvrirSauvegarde ();
			actionNext = ActionSuivante._None;
		}
	}

	public void sauvegarder(){
		// Saves from the save prompt, then runs the queued action. In scene mode the scene is
		// written and, when projectors exist, also a separate .cfx named after nomPatch or, if
		// empty, after the scene path. With no current scene file, only the save dialog opens and
		// the queued action is cleared.
		objetManager.DeSelectionner ();
		if (panelSauvegarde.GetComponent<OpenFileDialog2> ().listeExtension[0].Equals (".csd")) {
			if (fichierCourantScene.Length > 0) {
				creationMedia (fichierCourantScene);
				writeXmlScene (fichierCourantScene);
				if (patchManager.listeProjecteur.Count > 0) {
					if (nomPatch.Length == 0) {
						nomPatch = fichierCourantScene;
					}
					writeXmlPatch (nomPatch);
				}
				ExecuterAction ();
			} else {
				ouvrirSauvegarde ();
				actionNext = ActionSuivante._None;
			}
		} else {
			sauvegarderPatch ();
			// Without a current patch file only the save dialog opened: nothing to run yet.
			if (fichierCourantPatch.Length > 0) {
				ExecuterAction ();
			}
		}
	}

	/// <summary>
	/// Queues the action to run after saving, given directly (used by the quit path).
	/// </summary>
	public void initActionSuivante(ActionSuivante action)
	{
		actionNext = action;
	}

	/// <summary>
	/// Mapping used by UI buttons. Indices outside 0 to 5 leave actionNext as it is.
	/// </summary>
	public void initActionSuivante(int indice)
	{
		switch (indice) {
		case 0:
			actionNext = ActionSuivante._None;
			break;
		case 1:
			actionNext = ActionSuivante._Nouveau;
			break;
		case 2:
			actionNext = ActionSuivante._Ouvrir;
			break;
		case 3:
			actionNext = ActionSuivante._Quitter;
			break;
		case 4:
			actionNext = ActionSuivante._NouveauPatch;
			break;
		case 5:
			actionNext = ActionSuivante._OuvrirPatch;
			break;

		}
	}

	/// <summary>
	/// Runs the queued action once. _Nouveau shows the new-scene panel, _Ouvrir and _OuvrirPatch
	/// show the open dialog with the right filter, _Quitter confirms quitting after a one second
	/// wait, and _NouveauPatch asks the patch manager for a new patch.
	/// </summary>
	public void ExecuterAction()
	{
		switch (actionNext) {
		case ActionSuivante._None:
			break;
		case ActionSuivante._Nouveau:
			panelNewScene.SetActive (true);
			break;
		case ActionSuivante._Ouvrir:
			ActiverChargement ();
			break;
		case ActionSuivante._Quitter:
			StartCoroutine ("patienterQuitter");
			break;
		case ActionSuivante._NouveauPatch:
			patchManager.NewPatch ();
			break;
		case ActionSuivante._OuvrirPatch:
			ActiverChargementPatch ();
			break;
		}
		// Reset after every call, so a queued action cannot run a second time.
		actionNext = ActionSuivante._None;
	}

	public IEnumerator patienterQuitter()
	{
		// Waits one second before confirming the quit through config.confirmationQuitterOK.
		yield return new WaitForSeconds (1f);
		config.confirmationQuitterOK ();
		yield return null;
	}

	//-----------------------Chargement .cfx--------
	public void chargerPatch( string fichier)
	{
		// An empty path only calls patchManager.client.EnvoiDemandePatchCible and returns, leaving
		// the current lights in place.
		if (fichier == string.Empty) {
			patchManager.client.EnvoiDemandePatchCible ();
			return;
		}
		// Loads a patch file over the current one: the path is stripped of ".cfx", all projectors
		// are destroyed, the XML read, the displayed name updated, and the same client request
		// sent once the lights exist.
		fichier = fichier.Replace (".cfx", string.Empty);
		fichierCourantPatch = fichier;
		patchManager.DetruireAllProjecteur(true);
		readXmlPatch (fichier);
		objetManager.DeSelectionner ();
		nomPatch = fichier;
		ConfigManager.modifierName (fichierCourantScene,fichierCourantPatch,false);
		actionNext = ActionSuivante._None;
		patchManager.client.EnvoiDemandePatchCible ();
		if (camAnimator.panelCamera.activeSelf) {
			camAnimator.cacherCameraAnimator ();
		}
	}
	public void modifierParametre()
	{
		
			// Forwards the call to each projector in the patch list.
			foreach (Projecteur p in patchManager.listeProjecteur) {
				p.modifierParametre ();
			}
			
	}

	public void sauvegarderPatch( string fichier)
	{
		objetManager.DeSelectionner ();
		// Nothing is written when there are no projectors, but the queued action is cleared in
		// every case. The current patch path is stored without ".cfx".
		if (patchManager.listeProjecteur.Count > 0) {
			nomPatch = fichier;
			fichier = fichier.Replace (".cfx", string.Empty);
			fichierCourantPatch = fichier;

			writeXmlPatch (fichier);
			nomPatch = fichier;
		}

		actionNext = ActionSuivante._None;
	}

	public void sauvegarderPatch()
	{
		objetManager.DeSelectionner ();
		// Rewrites the current patch file when there is one and it has projectors; with no current
		// patch file it opens the save dialog with the .cfx filter.
		if (fichierCourantPatch.Length > 0) {
			if (patchManager.listeProjecteur.Count > 0) {
				writeXmlPatch (fichierCourantPatch);
			}

		} else {
			ouvrirSauvegardePatch ();

		}
	}

	//----------
	private void writeXmlScene(string nomFichier){
		
		// Writes the scene as global, holding environement, camera, then scene (objects, then the
		// animated Camera keys) and Patch (the lights). The element names and their order match
		// the cases in GetChildrenScene and GetChildrenPatch, so a renamed element here is
		// silently ignored on load.
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		settings.IndentChars = ("\t");
		// The file name is the given path plus ".csd"; XmlWriter.Create replaces an existing file.
		string wrappername =  string.Empty + nomFichier + ".csd";
		using(XmlWriter writer = XmlWriter.Create(wrappername, settings))
		{
			writer.WriteStartDocument();
			writer.WriteStartElement("global");

			writer.WriteAttributeString("version",version);
			writer.WriteAttributeString ("qualite", qualite.ToString ());

			// Only the red channels of the two ambient colours are written; the reader rebuilds
			// grey colours from them.
			writer.WriteAttributeString ("ambientEdit", ambientEdit.r.ToString ());
			writer.WriteAttributeString ("ambientSim",ambientSim.r.ToString());

			// bool.ToString writes "True" or "False", the spelling the reader compares against.
			writer.WriteAttributeString ("uniteeMetrique",uniteeMetre.ToString());

			writer.WriteStartElement ("environement");
				writer.WriteStartElement ("typeEnv");
			if (interieur) {
				writer.WriteValue ("interieur");
			} else {
				writer.WriteValue ("exterieur");
			}
				writer.WriteEndElement ();
				writer.WriteStartElement ("scaleEnv");
				// The environment scale always comes from the indoor cube, even for an outdoor
				// scene.
				string sca = sceneReg.cube.transform.localScale.x.ToString() + "|" + sceneReg.cube.transform.localScale.y.ToString() + "|" + sceneReg.cube.transform.localScale.z.ToString(); 
				writer.WriteValue (sca);
				writer.WriteEndElement ();
			writer.WriteStartElement("matSolTexture");
			if(sceneReg.sol.mainTexture !=null){
				// Texture names are the file paths set by chargerDyn when the scene was loaded, so
				// the same path is written back here.
				string mat = sceneReg.sol.GetTexture ("_MainTex").name;
					writer.WriteValue (mat);
			}else{
				writer.WriteValue (string.Empty);
			}
			writer.WriteEndElement ();
			writer.WriteStartElement("matSolUV");
				// Numbers are joined with "|" using the current culture's number format; the
				// reader splits on "|" and parses each part with float.Parse in the same way.
				writer.WriteValue (sceneReg.sol.GetTextureScale("_MainTex").x+ "|"+sceneReg.sol.GetTextureScale("_MainTex").y);
				writer.WriteEndElement ();
			writer.WriteStartElement ("matSolColor");
				writer.WriteValue (sceneReg.sol.color.r + "|" + sceneReg.sol.color.g + "|" + sceneReg.sol.color.b + "|" + sceneReg.sol.color.a);
				writer.WriteEndElement ();

			writer.WriteStartElement("matPlafondTexture");
			if(sceneReg.plafond.mainTexture !=null){
				writer.WriteValue (sceneReg.plafond.mainTexture.name);
				}else{
					writer.WriteValue (string.Empty);
					}
				writer.WriteEndElement ();
			writer.WriteStartElement("matPlafondUV");
					writer.WriteValue (sceneReg.plafond.GetTextureScale("_MainTex").x+ "|"+sceneReg.plafond.GetTextureScale("_MainTex").y);
					writer.WriteEndElement ();
			writer.WriteStartElement ("matPlafondColor");
					writer.WriteValue (sceneReg.plafond.color.r + "|" + sceneReg.plafond.color.g + "|" + sceneReg.plafond.color.b + "|" + sceneReg.plafond.color.a);
					writer.WriteEndElement ();

			writer.WriteStartElement("matGaucheTexture");
			if(sceneReg.murGauche.mainTexture !=null){
				writer.WriteValue (sceneReg.murGauche.mainTexture.name);
						}else{
							writer.WriteValue (string.Empty);
						}
						writer.WriteEndElement ();
			writer.WriteStartElement("matGaucheUV");
							writer.WriteValue (sceneReg.murGauche.GetTextureScale("_MainTex").x+ "|"+sceneReg.murGauche.GetTextureScale("_MainTex").y);
							writer.WriteEndElement ();
			writer.WriteStartElement ("matGaucheColor");
							writer.WriteValue (sceneReg.murGauche.color.r + "|" + sceneReg.murGauche.color.g + "|" + sceneReg.murGauche.color.b + "|" + sceneReg.murGauche.color.a);
							writer.WriteEndElement ();

			writer.WriteStartElement("matDroitTexture");
			if(sceneReg.murDroit.mainTexture !=null){
				writer.WriteValue (sceneReg.murDroit.mainTexture.name);
							}else{
								writer.WriteValue (string.Empty);
							}
							writer.WriteEndElement ();
			writer.WriteStartElement("matDroitUV");
								writer.WriteValue (sceneReg.murDroit.GetTextureScale("_MainTex").x+ "|"+sceneReg.murDroit.GetTextureScale("_MainTex").y);
								writer.WriteEndElement ();
			writer.WriteStartElement ("matDroitColor");
								writer.WriteValue (sceneReg.murDroit.color.r + "|" + sceneReg.murDroit.color.g + "|" + sceneReg.murDroit.color.b + "|" + sceneReg.murDroit.color.a);
								writer.WriteEndElement ();

			writer.WriteStartElement("matFondTexture");
			if(sceneReg.fond.mainTexture !=null){
				writer.WriteValue (sceneReg.fond.mainTexture.name);
								}else{
									writer.WriteValue (string.Empty);
								}
								writer.WriteEndElement ();
			writer.WriteStartElement("matFondUV");
									writer.WriteValue (sceneReg.fond.GetTextureScale("_MainTex").x+ "|"+sceneReg.fond.GetTextureScale("_MainTex").y);
									writer.WriteEndElement ();
			writer.WriteStartElement ("matFondColor");
									writer.WriteValue (sceneReg.fond.color.r + "|" + sceneReg.fond.color.g + "|" + sceneReg.fond.color.b + "|" + sceneReg.fond.color.a);
									writer.WriteEndElement ();

			writer.WriteStartElement("matFaceTexture");
			if(sceneReg.face.mainTexture !=null){
				writer.WriteValue (sceneReg.face.mainTexture.name);
								}else{
									writer.WriteValue (string.Empty);
								}
								writer.WriteEndElement ();
			writer.WriteStartElement("matFaceUV");
										writer.WriteValue (sceneReg.face.GetTextureScale("_MainTex").x+ "|"+sceneReg.face.GetTextureScale("_MainTex").y);
										writer.WriteEndElement ();
			// This element is spelled matfaceColor; the reader accepts both this spelling and
			// matFaceColor.
			writer.WriteStartElement ("matfaceColor");
										writer.WriteValue (sceneReg.face.color.r + "|" + sceneReg.face.color.g + "|" + sceneReg.face.color.b + "|" + sceneReg.face.color.a);
										writer.WriteEndElement ();

				writer.WriteEndElement ();
			//camera

			writer.WriteStartElement("camera");

				// Orthographic flag as "True" or "False"; the reader restores orthographicSize
				// only when it reads "True".
				writer.WriteAttributeString ("type", Camera.main.orthographic.ToString ());

				Vector3 v = Camera.main.gameObject.transform.position;
				string camPosCam = v.x + "|" + v.y + "|" + v.z;
				Quaternion q = Camera.main.gameObject.transform.rotation;

				// The main camera's rotation is saved as a quaternion x|y|z|w, while objects below
				// save Euler angles.
				string camRotCam = q.x + "|" + q.y + "|" + q.z+ "|" + q.w;
			writer.WriteAttributeString ("position", camPosCam);
			writer.WriteAttributeString ("rotation", camRotCam);
			writer.WriteAttributeString("size",Camera.main.orthographicSize.ToString());

			writer.WriteEndElement();


			//--------Sauvegarde Scene---
			writer.WriteStartElement("scene");
			foreach(GameObject g in objetManager.listeObjets){
				// Only objects tagged OBJET are written here; lights tagged LIGHT go to the Patch
				// section through writePatchDansScene.
				if(g.tag=="OBJET"){
					writer.WriteStartElement("objets");
					GizmoSelect Gizselect = g.GetComponent<GizmoSelect> ();
					writer.WriteStartElement ("modele");
						// Full path of the system models folder, used to decide whether a model
						// must be copied into the scene's media folder.
						string path = DossierCourant + ajoutChemin + "/../System/Objects3D/";
						path = Path.GetFullPath (path);


						// When the stored path plus name is not an existing file, the model is
						// treated as relative to the system models folder. Unless the path already
						// contains that folder or is "Resources", the model and each listed
						// texture found there are copied into the media folder.
						if (!File.Exists(Gizselect.path + Gizselect.nomObjet)) {
							if (!Gizselect.path.Contains (path) && !Gizselect.path.Equals ("Resources")) {
								copierMedia (path + Gizselect.path + Gizselect.nomObjet, Gizselect.nomObjet);
								foreach (string s in Gizselect.nametexture) {
									if (File.Exists (path + Gizselect.path + s)) {
										copierMedia (path + Gizselect.path + s, s);
									}
								}
							}
						} else {

							copierMedia (Gizselect.path + Gizselect.nomObjet, Gizselect.nomObjet);
							string chaine = string.Empty;
							if(Gizselect.nametexture != null){
							foreach (string s in Gizselect.nametexture) {
								chaine = s.Replace ("file://", string.Empty);
								chaine = Path.GetFullPath (chaine);
								if (File.Exists (chaine)) {
									copierMedia (chaine, Path.GetFileName(chaine));
								}
							}
							}
						string dossierApplication = Path.GetFullPath (Application.dataPath + "/../");

						Gizselect.path = cheminSauvegarde.Replace (dossierApplication, "#PATH") + "/";
						}




					// Truss attachments are encoded in two strings. attach lists each active
					// orientation as "i|j|". attacher lists each inactive orientation that holds
					// an attached object as "i,j,path|". Point 0 orientation 1 active and point 2
					// orientation 0 attached give "0|1|" and "2,0,<path>|".
					TrussAuto t = g.GetComponent<TrussAuto> ();
					if (t != null) {

						string at=string.Empty;
						string atr=string.Empty;
						for (int i = 0; i < t.ListeAttach.Count; i++) {
							for (int j = 0; j < t.ListeAttach [i].ListeOrientation.Count; j++) {
								if (t.ListeAttach [i].ListeOrientation [j].gameObject.activeSelf) {
									at += i + "|" + j+"|";
								}  else if(t.ListeAttach[i].ListeOrientation[j].attacher != null){
									atr += i + "," + j +"," +t.getPath(t.ListeAttach [i].ListeOrientation [j].attacher)+"|";
								}
							}
						}
						writer.WriteAttributeString ("attach",at);
						writer.WriteAttributeString ("attacher",atr);
						if (t.target != null) {
							writer.WriteAttributeString ("target", t.getPath ());
						} 


					}
						// Path and nameobj are what the reader joins to reload the model, after
						// replacing "#PATH".
						writer.WriteAttributeString ("Path", Gizselect.path);
						writer.WriteAttributeString ("nameobj", Gizselect.nomObjet);

					writer.WriteEndElement ();
					writer.WriteStartElement("nom");
					writer.WriteValue(g.name);
					writer.WriteEndElement();
					writer.WriteStartElement("position");
						string valeur = g.transform.position.x +"|"+g.transform.position.y+"|"+g.transform.position.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();
					writer.WriteStartElement("rotation");
					valeur = g.transform.rotation.eulerAngles.x + "|" +g.transform.rotation.eulerAngles.y+"|"+g.transform.rotation.eulerAngles.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();
					writer.WriteStartElement("scale");
					valeur = g.transform.localScale.x +"|"+g.transform.localScale.y+"|"+g.transform.localScale.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();
					writer.WriteStartElement("affecterParLight");
					writer.WriteValue(Gizselect.AffecterParLight);
					writer.WriteEndElement();

					writer.WriteStartElement("colliderPosition");
					BoxCollider c=g.GetComponent<BoxCollider>();
					valeur = c.center.x +"|"+c.center.y+"|"+c.center.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();
					writer.WriteStartElement("colliderSize");
					valeur = c.size.x +"|"+c.size.y+"|"+c.size.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();
					writer.WriteStartElement("sizeDepart");
					valeur = Gizselect.dimDepart.x +"|"+Gizselect.dimDepart.y+"|"+Gizselect.dimDepart.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();
					writer.WriteStartElement("sizeActuel");
					valeur = Gizselect.dimActuel.x +"|"+Gizselect.dimActuel.y+"|"+Gizselect.dimActuel.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();

					writer.WriteStartElement("selectionnable");
					writer.WriteValue (Gizselect.Selectionnable);
					writer.WriteEndElement();

					// Objects outside any group write nom "-1", which the reader treats as no
					// group.
					writer.WriteStartElement("groupe");
					writer.WriteAttributeString("nom","-1");
					writer.WriteAttributeString("identif","-1");
					writer.WriteEndElement();

					// One Material element per material of each renderer, with an index that
					// restarts at 0 for each renderer; the reader pairs the renderer's GameObject
					// name with that index.
					foreach(Renderer rend in Gizselect.arrayRenderer){
						int indexMat = 0;
						foreach(Material mat in rend.materials){
							writer.WriteStartElement("Material");
							writer.WriteStartElement("Gameobjet");
							writer.WriteValue(rend.gameObject.name);
							writer.WriteEndElement();
							writer.WriteStartElement ("indiceMat");
							writer.WriteValue (indexMat);
							writer.WriteEndElement ();
							indexMat++;
							if (mat.mainTexture != null) {
								writer.WriteStartElement ("Texture");
								writer.WriteValue (mat.mainTexture.name);
								writer.WriteEndElement ();
								writer.WriteStartElement ("UV");
								writer.WriteValue (mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
								writer.WriteEndElement ();
							}
							writer.WriteStartElement ("color");
							writer.WriteValue (mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
							writer.WriteEndElement ();

							writer.WriteEndElement();
						}
					}


					writer.WriteEndElement();
				}

				// Group members tagged OBJET are written with a groupe element naming their group,
				// its id and position. Their materials come from GetComponentsInChildren rather
				// than arrayRenderer, and their path is written as it stands, with no media
				// copied.
				if (g.tag == "GROUPE") {
					GroupeManager m = g.GetComponent<GroupeManager> ();
					if (m != null) {
						foreach (GizmoSelect Gizselect in m.listeFils) {
							if (Gizselect.gameObject.tag == "OBJET") {
								writer.WriteStartElement ("objets");
								writer.WriteStartElement ("modele");
								TrussAuto t = Gizselect.GetComponent<TrussAuto> ();
								if (t != null) {

									string at = string.Empty;
									string atr = string.Empty;
									for (int i = 0; i < t.ListeAttach.Count; i++) {
										for (int j = 0; j < t.ListeAttach [i].ListeOrientation.Count; j++) {
											if (t.ListeAttach [i].ListeOrientation [j].gameObject.activeSelf) {
												at += i + "|" + j + "|";
											} else if (t.ListeAttach [i].ListeOrientation [j].attacher != null) {
												atr += i + "," + j + "," + t.getPath (t.ListeAttach [i].ListeOrientation [j].attacher) + "|";
											}
										}
									}
									writer.WriteAttributeString ("attach", at);
									writer.WriteAttributeString ("attacher", atr);
									if (t.target != null) {
										writer.WriteAttributeString ("target", t.getPath ());
									} 


								}
								writer.WriteAttributeString ("Path", Gizselect.path);
								writer.WriteAttributeString ("nameobj", Gizselect.nomObjet);
								writer.WriteEndElement ();
								writer.WriteStartElement ("nom");
								writer.WriteValue (Gizselect.gameObject.name);
								writer.WriteEndElement ();
								writer.WriteStartElement ("position");
								string valeur = Gizselect.gameObject.transform.position.x + "|" + Gizselect.gameObject.transform.position.y + "|" + Gizselect.gameObject.transform.position.z;
								writer.WriteValue (valeur);
								writer.WriteEndElement ();
								writer.WriteStartElement ("rotation");
								valeur = Gizselect.gameObject.transform.rotation.eulerAngles.x + "|" + Gizselect.gameObject.transform.rotation.eulerAngles.y + "|" + Gizselect.gameObject.transform.rotation.eulerAngles.z;
								writer.WriteValue (valeur);
								writer.WriteEndElement ();
								writer.WriteStartElement ("scale");
								valeur = Gizselect.gameObject.transform.localScale.x + "|" + Gizselect.gameObject.transform.localScale.y + "|" + Gizselect.gameObject.transform.localScale.z;
								writer.WriteValue (valeur);
								writer.WriteEndElement ();

								writer.WriteStartElement("affecterParLight");
								writer.WriteValue(Gizselect.AffecterParLight);
								writer.WriteEndElement();

								writer.WriteStartElement("colliderPosition");
								BoxCollider c=Gizselect.gameObject.GetComponent<BoxCollider>();
								valeur = c.center.x +"|"+c.center.y+"|"+c.center.z;
								writer.WriteValue(valeur);
								writer.WriteEndElement();
								writer.WriteStartElement("colliderSize");
								valeur = c.size.x +"|"+c.size.y+"|"+c.size.z;
								writer.WriteValue(valeur);
								writer.WriteEndElement();
								writer.WriteStartElement("sizeDepart");
								valeur = Gizselect.dimDepart.x +"|"+Gizselect.dimDepart.y+"|"+Gizselect.dimDepart.z;
								writer.WriteValue(valeur);
								writer.WriteEndElement();
								writer.WriteStartElement("sizeActuel");
								valeur = Gizselect.dimActuel.x +"|"+Gizselect.dimActuel.y+"|"+Gizselect.dimActuel.z;
								writer.WriteValue(valeur);
								writer.WriteEndElement();

								writer.WriteStartElement("selectionnable");
								writer.WriteValue (Gizselect.Selectionnable);
								writer.WriteEndElement();

								writer.WriteStartElement ("groupe");
								writer.WriteAttributeString ("nom", g.name);
								writer.WriteAttributeString ("identif", m.id.ToString ());
								// The group's own world position is stored so the reader can
								// rebuild the group where it was.
								valeur = g.transform.position.x + "|" + g.transform.position.y + "|" + g.transform.position.z;
								writer.WriteAttributeString ("Position", valeur);
								writer.WriteEndElement ();

								Renderer[]	tabRend=Gizselect.gameObject.GetComponentsInChildren<Renderer>();
								foreach(Renderer rend in tabRend){
									int indexMat = 0;
									foreach(Material mat in rend.materials){
										writer.WriteStartElement("Material");
										writer.WriteStartElement("Gameobjet");
										writer.WriteValue(rend.gameObject.name);
										writer.WriteEndElement();
										writer.WriteStartElement ("indiceMat");
										writer.WriteValue (indexMat);
										writer.WriteEndElement ();
										indexMat++;
										if (mat.mainTexture != null) {
											writer.WriteStartElement ("Texture");
											writer.WriteValue (mat.mainTexture.name);
											writer.WriteEndElement ();
											writer.WriteStartElement ("UV");
											writer.WriteValue (mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
											writer.WriteEndElement ();
										}
										writer.WriteStartElement ("color");
										writer.WriteValue (mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
										writer.WriteEndElement ();

										writer.WriteEndElement();
									}
								}
								writer.WriteEndElement ();
							}
						}
					}
				}
			}

			//Sauvegarde camera Animee
			writer.WriteStartElement("Camera");
				writer.WriteAttributeString("loop",camAnimator.loop.ToString());
			foreach(TransfoCam cam in camAnimator.listeKey){
				writer.WriteStartElement("key");
					writer.WriteStartElement("position");
							string camPos = cam.position.x +"|"+cam.position.y+"|"+cam.position.z;
							writer.WriteValue(camPos);
					writer.WriteEndElement();
					writer.WriteStartElement ("rotation");
							string camRot = cam.rotation.x + "|" + cam.rotation.y + "|" + cam.rotation.z + "|" + cam.rotation.w;
							writer.WriteValue(camRot);
					writer.WriteEndElement ();
					writer.WriteStartElement ("transition");
					writer.WriteValue(cam.TempsTransition);
					writer.WriteEndElement ();
					writer.WriteStartElement ("attente");
					writer.WriteValue(cam.TempsAttente);
					writer.WriteEndElement ();
				writer.WriteEndElement ();
			}
			writer.WriteEndElement();

			writer.WriteEndElement();


			writer.WriteStartElement("Patch");

				// Embeds the lights in the scene file. On load this element sets SceneWithPatch,
				// which stops the loaders from also reading a sibling .cfx.
				writePatchDansScene(writer);
				
			writer.WriteEndElement();



			writer.WriteEndElement();

			writer.WriteEndDocument();
			writer.Close();
			// Called after the file is closed, once the whole document is written.
			ConfigManager.sauverScene ();
		}
	}

	/// <summary>
	/// Writes a scene element containing one light element per light, in the same format as
	/// writeXmlPatch. Within each light, Id, adresseDmx, nomProj and indiceModele come before
	/// modele, because the reader uses those values when it reaches modele.
	/// </summary>
	private void writePatchDansScene(XmlWriter writer)
	{
		//--------Sauvegarde Scene---
		writer.WriteStartElement("scene");
		foreach(GameObject g in objetManager.listeObjets){
			// Lights outside groups carry no groupe element, so loading them never calls
			// MettreDansGroupe.
			if (g.tag == "LIGHT") {
				
					Projecteur p = g.GetComponent<Projecteur> ();
					GizmoSelect gizSel = g.GetComponent<GizmoSelect> ();
					writer.WriteStartElement ("light");
					writer.WriteStartElement ("Id");
					writer.WriteValue (p.identif);
					writer.WriteEndElement ();
					writer.WriteStartElement ("adresseDmx");
					writer.WriteValue (p.adresseDmxDepart);
					writer.WriteEndElement ();
					writer.WriteStartElement ("nomProj");
					writer.WriteValue (p.nomProj);
					writer.WriteEndElement ();
					writer.WriteStartElement ("indiceModele");
					writer.WriteValue (p.indicePrefab);
					writer.WriteEndElement ();
					writer.WriteStartElement ("modele");
					writer.WriteAttributeString ("Path", gizSel.path);
					writer.WriteAttributeString ("nameobj", gizSel.nomObjet);
					if (gizSel.path.Equals ("Surface")) {
						Debug.Log ("sauvegarderSurfaceObjet" + gizSel.nomObjet);
					}
					writer.WriteEndElement ();
					writer.WriteStartElement ("beamVisible");
					writer.WriteValue (gizSel.BeamVisible);
					writer.WriteEndElement ();
					writer.WriteStartElement ("nom");
					writer.WriteValue (g.name);
					writer.WriteEndElement ();
					writer.WriteStartElement ("intensite");
					writer.WriteValue (p.prof3D.puissanceLampe);
					writer.WriteEndElement ();
					writer.WriteStartElement ("resizable");
					writer.WriteValue (gizSel.lockSize);
					writer.WriteEndElement ();
					writer.WriteStartElement ("OpenBeam");
					writer.WriteValue (p.prof3D.BeamOpening);
					writer.WriteEndElement ();

					writer.WriteStartElement ("TimePan");
					writer.WriteValue (p.prof3D.TimePan);
					writer.WriteEndElement ();
					writer.WriteStartElement ("TimeTilt");
					writer.WriteValue (p.prof3D.TimeTilt);
					writer.WriteEndElement ();
					writer.WriteStartElement ("ampliPan");
					writer.WriteValue (p.prof3D.AmpliPan);
					writer.WriteEndElement ();
					writer.WriteStartElement ("ampliTilt");
					writer.WriteValue (p.prof3D.AmpliTilt);
					writer.WriteEndElement ();

					writer.WriteStartElement ("position");
					string valeur = g.transform.position.x + "|" + g.transform.position.y + "|" + g.transform.position.z;
					writer.WriteValue (valeur);
					writer.WriteEndElement ();


					writer.WriteStartElement ("rotation");
					valeur = g.transform.rotation.eulerAngles.x + "|" + g.transform.rotation.eulerAngles.y + "|" + g.transform.rotation.eulerAngles.z;
					writer.WriteValue (valeur);
					writer.WriteEndElement ();
					writer.WriteStartElement ("scale");
					valeur = g.transform.localScale.x + "|" + g.transform.localScale.y + "|" + g.transform.localScale.z;
					writer.WriteValue (valeur);
					writer.WriteEndElement ();

				writer.WriteStartElement("colliderPosition");
				BoxCollider c=g.GetComponent<BoxCollider>();
				valeur = c.center.x +"|"+c.center.y+"|"+c.center.z;
				writer.WriteValue(valeur);
				writer.WriteEndElement();
				writer.WriteStartElement("colliderSize");
				valeur = c.size.x +"|"+c.size.y+"|"+c.size.z;
				writer.WriteValue(valeur);
				writer.WriteEndElement();
				writer.WriteStartElement("sizeDepart");
				valeur = gizSel.dimDepart.x +"|"+gizSel.dimDepart.y+"|"+gizSel.dimDepart.z;
				writer.WriteValue(valeur);
				writer.WriteEndElement();
				writer.WriteStartElement("sizeActuel");
				valeur = gizSel.dimActuel.x +"|"+gizSel.dimActuel.y+"|"+gizSel.dimActuel.z;
				writer.WriteValue(valeur);
				writer.WriteEndElement();

					// Matrix data is written only for lights with an idMatrix other than -1: the
					// matrix size and spacing from its MatriceManager entry, and the light's cell.
					// The reader expects idMatrix before sizeMat, and sizeMat before indexMatrice.
					if (p.idMatrix != -1) {
						writer.WriteStartElement ("idMatrix");
						writer.WriteValue (p.idMatrix);
						writer.WriteEndElement ();
						int index = objetManager.getMatrixInfoIndex (p.idMatrix);
						writer.WriteStartElement ("sizeMat");
						string tailleMat = objetManager.MatriceManager[index].nbX+"|"+objetManager.MatriceManager[index].nbY;
						writer.WriteValue (tailleMat);
						writer.WriteEndElement ();
						writer.WriteStartElement ("indexMatrice");
						string celluleMat = p.matricePosX + "|" + p.matricePosY;
						writer.WriteValue (celluleMat);
						writer.WriteEndElement ();
						writer.WriteStartElement ("ecartXYMatrice");
						string ecartMat = objetManager.MatriceManager[index].interDistX + "|" + objetManager.MatriceManager[index].interDistY;
						writer.WriteValue (ecartMat);
						writer.WriteEndElement ();


					}

					// The local Euler angles of each sub-object, keyed by its position in
					// listeSousObjet; the reader uses Indice to find the same sub-object again.
					int SousObjindex = 0;
					foreach (RotationXobjet sousObj in p.listeSousObjet) {
						writer.WriteStartElement ("sousObjet");
						writer.WriteAttributeString ("Indice", SousObjindex.ToString());
						string angles = sousObj.transform.localRotation.eulerAngles.x + "|" + sousObj.transform.localRotation.eulerAngles.y + "|" + sousObj.transform.localRotation.eulerAngles.z;
						writer.WriteAttributeString ("Angle", angles);
						writer.WriteEndElement ();
						SousObjindex++;
					}
					// The beam count is written only when the light has a MultiBeam component; the
					// reader applies it only when it exceeds 1.
					MultiBeam multiB = g.GetComponent<MultiBeam> ();
					if (multiB != null) {
						writer.WriteStartElement ("nbBeam");
						writer.WriteValue (multiB.NbBeam);
						writer.WriteEndElement ();
					}

					//DEBUT SAUVEGARDE TEXTURE - COULEUR
					foreach(Renderer rend in gizSel.arrayRenderer){
						int indexMat = 0;
						foreach(Material mat in rend.materials){
							writer.WriteStartElement("Material");
							writer.WriteStartElement("Gameobjet");
							writer.WriteValue(rend.gameObject.name);
							writer.WriteEndElement();
							writer.WriteStartElement ("indiceMat");
							writer.WriteValue (indexMat);
							writer.WriteEndElement ();
							indexMat++;
							if (mat.mainTexture != null) {
								writer.WriteStartElement ("Texture");
								writer.WriteValue (mat.mainTexture.name);
								writer.WriteEndElement ();
								writer.WriteStartElement ("UV");
								writer.WriteValue (mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
								writer.WriteEndElement ();
							}
							writer.WriteStartElement ("color");
							writer.WriteValue (mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
							writer.WriteEndElement ();

							writer.WriteEndElement();
						}
					}
					//fin sauvegarde texture

				
				writer.WriteEndElement();
			}
			// Lights inside groups are written like the others, plus a groupe element with the
			// group's name, id and position.
			if (g.tag == "GROUPE") {
				GroupeManager m = g.GetComponent<GroupeManager> ();
				if (m != null) {
					foreach (GizmoSelect gizSel in m.listeFils) {
						if (gizSel.gameObject.tag == "LIGHT") {
							Projecteur p = gizSel.gameObject.GetComponent<Projecteur> ();

							writer.WriteStartElement ("light");
							writer.WriteStartElement ("Id");
							writer.WriteValue (p.identif);
							writer.WriteEndElement ();
							writer.WriteStartElement ("adresseDmx");
							writer.WriteValue (p.adresseDmxDepart);
							writer.WriteEndElement ();
							writer.WriteStartElement ("nomProj");
							writer.WriteValue (p.nomProj);
							writer.WriteEndElement ();
							writer.WriteStartElement ("indiceModele");
							writer.WriteValue (p.indicePrefab);
							writer.WriteEndElement ();
							writer.WriteStartElement ("modele");
							writer.WriteAttributeString ("Path", gizSel.path);
							writer.WriteAttributeString ("nameobj", gizSel.nomObjet);
							if (gizSel.path.Equals ("Surface")) {
								Debug.Log ("sauvegarderSurfaceObjet" + gizSel.nomObjet);
							}
							writer.WriteEndElement ();
							writer.WriteStartElement ("beamVisible");
							writer.WriteValue (gizSel.BeamVisible);
							writer.WriteEndElement ();
							writer.WriteStartElement ("nom");
							writer.WriteValue (gizSel.gameObject.name);
							writer.WriteEndElement ();
							writer.WriteStartElement ("intensite");
							writer.WriteValue (p.prof3D.puissanceLampe);
							writer.WriteEndElement ();
							writer.WriteStartElement ("resizable");
							writer.WriteValue (gizSel.lockSize);
							writer.WriteEndElement ();
							writer.WriteStartElement ("OpenBeam");
							writer.WriteValue (p.prof3D.BeamOpening);
							writer.WriteEndElement ();

							writer.WriteStartElement ("TimePan");
							writer.WriteValue (p.prof3D.TimePan);
							writer.WriteEndElement ();
							writer.WriteStartElement ("TimeTilt");
							writer.WriteValue (p.prof3D.TimeTilt);
							writer.WriteEndElement ();
							writer.WriteStartElement ("ampliPan");
							writer.WriteValue (p.prof3D.AmpliPan);
							writer.WriteEndElement ();
							writer.WriteStartElement ("ampliTilt");
							writer.WriteValue (p.prof3D.AmpliTilt);
							writer.WriteEndElement ();

							writer.WriteStartElement ("position");
							string valeur = gizSel.gameObject.transform.position.x + "|" + gizSel.gameObject.transform.position.y + "|" + gizSel.gameObject.transform.position.z;
							writer.WriteValue (valeur);
							writer.WriteEndElement ();
							writer.WriteStartElement ("rotation");
							valeur = gizSel.gameObject.transform.rotation.eulerAngles.x + "|" + gizSel.gameObject.transform.rotation.eulerAngles.y + "|" + gizSel.gameObject.transform.rotation.eulerAngles.z;
							writer.WriteValue (valeur);
							writer.WriteEndElement ();
							writer.WriteStartElement ("scale");
							valeur = gizSel.gameObject.transform.localScale.x + "|" + gizSel.gameObject.transform.localScale.y + "|" + gizSel.gameObject.transform.localScale.z;
							writer.WriteValue (valeur);
							writer.WriteEndElement ();

							writer.WriteStartElement("colliderPosition");
							BoxCollider c=gizSel.gameObject.GetComponent<BoxCollider>();
							valeur = c.center.x +"|"+c.center.y+"|"+c.center.z;
							writer.WriteValue(valeur);
							writer.WriteEndElement();
							writer.WriteStartElement("colliderSize");
							valeur = c.size.x +"|"+c.size.y+"|"+c.size.z;
							writer.WriteValue(valeur);
							writer.WriteEndElement();
							writer.WriteStartElement("sizeDepart");
							valeur = gizSel.dimDepart.x +"|"+gizSel.dimDepart.y+"|"+gizSel.dimDepart.z;
							writer.WriteValue(valeur);
							writer.WriteEndElement();
							writer.WriteStartElement("sizeActuel");
							valeur = gizSel.dimActuel.x +"|"+gizSel.dimActuel.y+"|"+gizSel.dimActuel.z;
							writer.WriteValue(valeur);
							writer.WriteEndElement();

							writer.WriteStartElement ("groupe");
							writer.WriteAttributeString ("nom", g.name);
							writer.WriteAttributeString ("identif", m.id.ToString ());
							valeur = g.transform.position.x + "|" + g.transform.position.y + "|" + g.transform.position.z;
							writer.WriteAttributeString ("Position", valeur);
							writer.WriteEndElement ();

							if (p.idMatrix != -1) {
								writer.WriteStartElement ("idMatrix");
								writer.WriteValue (p.idMatrix);
								writer.WriteEndElement ();
								int index = objetManager.getMatrixInfoIndex (p.idMatrix);
								writer.WriteStartElement ("sizeMat");
								string tailleMat = objetManager.MatriceManager[index].nbX + "|" + objetManager.MatriceManager[index].nbY;
								writer.WriteValue (tailleMat);
								writer.WriteEndElement ();
								writer.WriteStartElement ("indexMatrice");
								string celluleMat = p.matricePosX + "|" + p.matricePosY;
								writer.WriteValue (celluleMat);
								writer.WriteEndElement ();
								writer.WriteStartElement ("ecartXYMatrice");
								string ecartMat = objetManager.MatriceManager[index].interDistX + "|" + objetManager.MatriceManager[index].interDistY;
								writer.WriteValue (ecartMat);
								writer.WriteEndElement ();


							}

							int SousObjindex = 0;
							foreach (RotationXobjet sousObj in p.listeSousObjet) {
								writer.WriteStartElement ("sousObjet");
								writer.WriteAttributeString ("Indice", SousObjindex.ToString());
								string angles = sousObj.transform.localRotation.eulerAngles.x + "|" + sousObj.transform.localRotation.eulerAngles.y + "|" + sousObj.transform.localRotation.eulerAngles.z;
								writer.WriteAttributeString ("Angle", angles);
								writer.WriteEndElement ();
								SousObjindex++;
							}
							MultiBeam multiB = gizSel.GetComponent<MultiBeam> ();
							if (multiB != null) {
								writer.WriteStartElement ("nbBeam");
								writer.WriteValue (multiB.NbBeam);
								writer.WriteEndElement ();
							}

							//DEBUT SAUVEGARDE TEXTURE - COULEUR
							foreach(Renderer rend in gizSel.arrayRenderer){
								int indexMat = 0;
								foreach(Material mat in rend.materials){
									writer.WriteStartElement("Material");
									writer.WriteStartElement("Gameobjet");
									writer.WriteValue(rend.gameObject.name);
									writer.WriteEndElement();
									writer.WriteStartElement ("indiceMat");
									writer.WriteValue (indexMat);
									writer.WriteEndElement ();
									indexMat++;
									if (mat.mainTexture != null) {
										writer.WriteStartElement ("Texture");
										writer.WriteValue (mat.mainTexture.name);
										writer.WriteEndElement ();
										writer.WriteStartElement ("UV");
										writer.WriteValue (mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
										writer.WriteEndElement ();
									}
									writer.WriteStartElement ("color");
									writer.WriteValue (mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
									writer.WriteEndElement ();

									writer.WriteEndElement();
								}
							}
							//fin sauvegarde texture

							writer.WriteEndElement ();
						}
					}
				}
			}

		}
		writer.WriteEndElement();
	}


	/// <summary>
	/// Writes a standalone patch file: a scene root with one light element per light, lights inside
	/// groups included, in the same format as the Patch section of a scene file.
	/// </summary>
	private void writeXmlPatch(string nomFichier)
	{
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		settings.IndentChars = ("\t");
		// The file name is the given path plus ".cfx", replacing any existing file.
		string wrappername =  string.Empty + nomFichier + ".cfx";
		Debug.Log ("wrappername : " + wrappername);
		using(XmlWriter writer = XmlWriter.Create(wrappername, settings))
		{
			writer.WriteStartElement("scene");
			foreach(GameObject g in objetManager.listeObjets){
				if (g.tag == "LIGHT") {

					Projecteur p = g.GetComponent<Projecteur> ();
					GizmoSelect gizSel = g.GetComponent<GizmoSelect> ();
					writer.WriteStartElement ("light");
					writer.WriteStartElement ("Id");
					writer.WriteValue (p.identif);
					writer.WriteEndElement ();
					writer.WriteStartElement ("adresseDmx");
					writer.WriteValue (p.adresseDmxDepart);
					writer.WriteEndElement ();
					writer.WriteStartElement ("nomProj");
					writer.WriteValue (p.nomProj);
					writer.WriteEndElement ();
					writer.WriteStartElement ("indiceModele");
					writer.WriteValue (p.indicePrefab);
					writer.WriteEndElement ();
					writer.WriteStartElement ("modele");
					writer.WriteAttributeString ("Path", gizSel.path);
					writer.WriteAttributeString ("nameobj", gizSel.nomObjet);
					if (gizSel.path.Equals ("Surface")) {
						Debug.Log ("sauvegarderSurfaceObjet" + gizSel.nomObjet);
					}
					writer.WriteEndElement ();
					writer.WriteStartElement ("beamVisible");
					writer.WriteValue (gizSel.BeamVisible);
					writer.WriteEndElement ();
					writer.WriteStartElement ("nom");
					writer.WriteValue (g.name);
					writer.WriteEndElement ();
					writer.WriteStartElement ("intensite");
					writer.WriteValue (p.prof3D.puissanceLampe);
					writer.WriteEndElement ();
					writer.WriteStartElement ("resizable");
					writer.WriteValue (gizSel.lockSize);
					writer.WriteEndElement ();
					writer.WriteStartElement ("OpenBeam");
					writer.WriteValue (p.prof3D.BeamOpening);
					writer.WriteEndElement ();

					writer.WriteStartElement ("TimePan");
					writer.WriteValue (p.prof3D.TimePan);
					writer.WriteEndElement ();
					writer.WriteStartElement ("TimeTilt");
					writer.WriteValue (p.prof3D.TimeTilt);
					writer.WriteEndElement ();
					writer.WriteStartElement ("ampliPan");
					writer.WriteValue (p.prof3D.AmpliPan);
					writer.WriteEndElement ();
					writer.WriteStartElement ("ampliTilt");
					writer.WriteValue (p.prof3D.AmpliTilt);
					writer.WriteEndElement ();

					writer.WriteStartElement ("position");
					string valeur = g.transform.position.x + "|" + g.transform.position.y + "|" + g.transform.position.z;
					writer.WriteValue (valeur);
					writer.WriteEndElement ();
					writer.WriteStartElement ("rotation");
					valeur = g.transform.rotation.eulerAngles.x + "|" + g.transform.rotation.eulerAngles.y + "|" + g.transform.rotation.eulerAngles.z;
					writer.WriteValue (valeur);
					writer.WriteEndElement ();
					writer.WriteStartElement ("scale");
					valeur = g.transform.localScale.x + "|" + g.transform.localScale.y + "|" + g.transform.localScale.z;
					writer.WriteValue (valeur);
					writer.WriteEndElement ();

					writer.WriteStartElement("colliderPosition");
					BoxCollider c=g.GetComponent<BoxCollider>();
					valeur = c.center.x +"|"+c.center.y+"|"+c.center.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();
					writer.WriteStartElement("colliderSize");
					valeur = c.size.x +"|"+c.size.y+"|"+c.size.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();
					writer.WriteStartElement("sizeDepart");
					valeur = gizSel.dimDepart.x +"|"+gizSel.dimDepart.y+"|"+gizSel.dimDepart.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();
					writer.WriteStartElement("sizeActuel");
					valeur = gizSel.dimActuel.x +"|"+gizSel.dimActuel.y+"|"+gizSel.dimActuel.z;
					writer.WriteValue(valeur);
					writer.WriteEndElement();

					if (p.idMatrix != -1) {
						writer.WriteStartElement ("idMatrix");
						writer.WriteValue (p.idMatrix);
						writer.WriteEndElement ();
						int index = objetManager.getMatrixInfoIndex (p.idMatrix);
						writer.WriteStartElement ("sizeMat");
						string tailleMat = objetManager.MatriceManager[index].nbX+"|"+objetManager.MatriceManager[index].nbY;
						writer.WriteValue (tailleMat);
						writer.WriteEndElement ();
						writer.WriteStartElement ("indexMatrice");
						string celluleMat = p.matricePosX + "|" + p.matricePosY;
						writer.WriteValue (celluleMat);
						writer.WriteEndElement ();
						writer.WriteStartElement ("ecartXYMatrice");
						string ecartMat = objetManager.MatriceManager[index].interDistX + "|" + objetManager.MatriceManager[index].interDistY;
						writer.WriteValue (ecartMat);
						writer.WriteEndElement ();


					}

					int SousObjindex = 0;
					foreach (RotationXobjet sousObj in p.listeSousObjet) {
						writer.WriteStartElement ("sousObjet");
						writer.WriteAttributeString ("Indice", SousObjindex.ToString());
						string angles = sousObj.transform.localRotation.eulerAngles.x + "|" + sousObj.transform.localRotation.eulerAngles.y + "|" + sousObj.transform.localRotation.eulerAngles.z;
						writer.WriteAttributeString ("Angle", angles);
						writer.WriteEndElement ();
						SousObjindex++;
					}
					MultiBeam multiB = g.GetComponent<MultiBeam> ();
					if (multiB != null) {
						writer.WriteStartElement ("nbBeam");
						writer.WriteValue (multiB.NbBeam);
						writer.WriteEndElement ();
					}

					//DEBUT SAUVEGARDE TEXTURE - COULEUR
					foreach(Renderer rend in gizSel.arrayRenderer){
						int indexMat = 0;
						foreach(Material mat in rend.materials){
							writer.WriteStartElement("Material");
							writer.WriteStartElement("Gameobjet");
							writer.WriteValue(rend.gameObject.name);
							writer.WriteEndElement();
							writer.WriteStartElement ("indiceMat");
							writer.WriteValue (indexMat);
							writer.WriteEndElement ();
							indexMat++;
							if (mat.mainTexture != null) {
								writer.WriteStartElement ("Texture");
								writer.WriteValue (mat.mainTexture.name);
								writer.WriteEndElement ();
								writer.WriteStartElement ("UV");
								writer.WriteValue (mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
								writer.WriteEndElement ();
							}
							writer.WriteStartElement ("color");
							writer.WriteValue (mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
							writer.WriteEndElement ();

							writer.WriteEndElement();
						}
					}
					//fin sauvegarde texture

					writer.WriteEndElement();
				}
				if (g.tag == "GROUPE") {
					GroupeManager m=g.GetComponent<GroupeManager>();
					if (m != null) {
						foreach (GizmoSelect gizSel in m.listeFils) {
							if (gizSel.gameObject.tag == "LIGHT") {
								Projecteur p = gizSel.gameObject.GetComponent<Projecteur> ();

								writer.WriteStartElement ("light");
								writer.WriteStartElement ("Id");
								writer.WriteValue (p.identif);
								writer.WriteEndElement ();
								writer.WriteStartElement ("adresseDmx");
								writer.WriteValue (p.adresseDmxDepart);
								writer.WriteEndElement ();
								writer.WriteStartElement ("nomProj");
								writer.WriteValue (p.nomProj);
								writer.WriteEndElement ();
								writer.WriteStartElement ("indiceModele");
								writer.WriteValue (p.indicePrefab);
								writer.WriteEndElement ();
								writer.WriteStartElement ("modele");
								writer.WriteAttributeString ("Path", gizSel.path);
								writer.WriteAttributeString ("nameobj", gizSel.nomObjet);
								if (gizSel.path.Equals ("Surface")) {
									Debug.Log ("sauvegarderSurfaceObjet" + gizSel.nomObjet);
								}
								writer.WriteEndElement ();
								writer.WriteStartElement ("beamVisible");
								writer.WriteValue (gizSel.BeamVisible);
								writer.WriteEndElement ();
								writer.WriteStartElement ("nom");
								writer.WriteValue (gizSel.gameObject.name);
								writer.WriteEndElement ();
								writer.WriteStartElement ("intensite");
								writer.WriteValue (p.prof3D.puissanceLampe);
								writer.WriteEndElement ();
								writer.WriteStartElement ("resizable");
								writer.WriteValue (gizSel.lockSize);
								writer.WriteEndElement ();
								writer.WriteStartElement ("OpenBeam");
								writer.WriteValue (p.prof3D.BeamOpening);
								writer.WriteEndElement ();

								writer.WriteStartElement ("TimePan");
								writer.WriteValue (p.prof3D.TimePan);
								writer.WriteEndElement ();

								writer.WriteStartElement ("TimeTilt");
								writer.WriteValue (p.prof3D.TimeTilt);
								writer.WriteEndElement ();
								writer.WriteStartElement ("ampliPan");
								writer.WriteValue (p.prof3D.AmpliPan);
								writer.WriteEndElement ();
								writer.WriteStartElement ("ampliTilt");
								writer.WriteValue (p.prof3D.AmpliTilt);
								writer.WriteEndElement ();

								writer.WriteStartElement ("position");
								string valeur = gizSel.gameObject.transform.position.x + "|" + gizSel.gameObject.transform.position.y + "|" + gizSel.gameObject.transform.position.z;
								writer.WriteValue (valeur);
								writer.WriteEndElement ();
								writer.WriteStartElement ("rotation");
								valeur = gizSel.gameObject.transform.rotation.eulerAngles.x + "|" + gizSel.gameObject.transform.rotation.eulerAngles.y + "|" + gizSel.gameObject.transform.rotation.eulerAngles.z;
								writer.WriteValue (valeur);
								writer.WriteEndElement ();
								writer.WriteStartElement ("scale");
								valeur = gizSel.gameObject.transform.localScale.x + "|" + gizSel.gameObject.transform.localScale.y + "|" + gizSel.gameObject.transform.localScale.z;
								writer.WriteValue (valeur);
								writer.WriteEndElement ();
								writer.WriteStartElement("colliderPosition");
								BoxCollider c=gizSel.gameObject.GetComponent<BoxCollider>();
								valeur = c.center.x +"|"+c.center.y+"|"+c.center.z;
								writer.WriteValue(valeur);
								writer.WriteEndElement();
								writer.WriteStartElement("colliderSize");
								valeur = c.size.x +"|"+c.size.y+"|"+c.size.z;
								writer.WriteValue(valeur);
								writer.WriteEndElement();
								writer.WriteStartElement("sizeDepart");
								valeur = gizSel.dimDepart.x +"|"+gizSel.dimDepart.y+"|"+gizSel.dimDepart.z;
								writer.WriteValue(valeur);
								writer.WriteEndElement();
								writer.WriteStartElement("sizeActuel");
								valeur = gizSel.dimActuel.x +"|"+gizSel.dimActuel.y+"|"+gizSel.dimActuel.z;
								writer.WriteValue(valeur);
								writer.WriteEndElement();

								writer.WriteStartElement ("groupe");
								writer.WriteAttributeString ("nom", g.name);
								writer.WriteAttributeString ("identif", m.id.ToString ());
								valeur = g.transform.position.x + "|" + g.transform.position.y + "|" + g.transform.position.z;
								writer.WriteAttributeString ("Position", valeur);
								writer.WriteEndElement ();

								if (p.idMatrix != -1) {
									writer.WriteStartElement ("idMatrix");
									writer.WriteValue (p.idMatrix);
									writer.WriteEndElement ();
									int index = objetManager.getMatrixInfoIndex (p.idMatrix);
									writer.WriteStartElement ("sizeMat");
									string tailleMat = objetManager.MatriceManager[index].nbX + "|" + objetManager.MatriceManager[index].nbY;
									writer.WriteValue (tailleMat);
									writer.WriteEndElement ();
									writer.WriteStartElement ("indexMatrice");
									string celluleMat = p.matricePosX + "|" + p.matricePosY;
									writer.WriteValue (celluleMat);
									writer.WriteEndElement ();
									writer.WriteStartElement ("ecartXYMatrice");
									string ecartMat = objetManager.MatriceManager[index].interDistX + "|" + objetManager.MatriceManager[index].interDistY;
									writer.WriteValue (ecartMat);
									writer.WriteEndElement ();


								}

								int SousObjindex = 0;
								foreach (RotationXobjet sousObj in p.listeSousObjet) {
									writer.WriteStartElement ("sousObjet");
									writer.WriteAttributeString ("Indice", SousObjindex.ToString());
									string angles = sousObj.transform.localRotation.eulerAngles.x + "|" + sousObj.transform.localRotation.eulerAngles.y + "|" + sousObj.transform.localRotation.eulerAngles.z;
									writer.WriteAttributeString ("Angle", angles);
									writer.WriteEndElement ();
									SousObjindex++;
								}
								MultiBeam multiB = gizSel.GetComponent<MultiBeam> ();
								if (multiB != null) {
									writer.WriteStartElement ("nbBeam");
									writer.WriteValue (multiB.NbBeam);
									writer.WriteEndElement ();
								}

								//DEBUT SAUVEGARDE TEXTURE - COULEUR
								foreach(Renderer rend in gizSel.arrayRenderer){
									int indexMat = 0;
									foreach(Material mat in rend.materials){
										writer.WriteStartElement("Material");
										writer.WriteStartElement("Gameobjet");
										writer.WriteValue(rend.gameObject.name);
										writer.WriteEndElement();
										writer.WriteStartElement ("indiceMat");
										writer.WriteValue (indexMat);
										writer.WriteEndElement ();
										indexMat++;
										if (mat.mainTexture != null) {
											writer.WriteStartElement ("Texture");
											writer.WriteValue (mat.mainTexture.name);
											writer.WriteEndElement ();
											writer.WriteStartElement ("UV");
											writer.WriteValue (mat.mainTextureScale.x + "|" + mat.mainTextureScale.y);
											writer.WriteEndElement ();
										}
										writer.WriteStartElement ("color");
										writer.WriteValue (mat.color.r + "|" + mat.color.g + "|" + mat.color.b + "|" + mat.color.a);
										writer.WriteEndElement ();

										writer.WriteEndElement();
									}
								}
								//fin sauvegarde texture

								writer.WriteEndElement ();
							}
						}
					}
				}

			}

			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Close();
			// Called after the patch file is fully written and closed.
			ConfigManager.sauverPatch ();
		}
	}




	

	//------

	public void readXmlScene(string nomFichier)
	{
		
		// Adds ".csd" when the path does not contain it anywhere.
		if(!nomFichier.Contains(".csd")){
			nomFichier += ".csd";
		}
		string wrappername =  string.Empty + nomFichier;
		XmlDocument xmlDoc = new XmlDocument(); // xmlDoc is the new xml document.
		// Setting XmlResolver to null keeps the parser from resolving external resources such as
		// DTDs that the file may reference.
		xmlDoc.XmlResolver = null;
		// As in chargementScene: only a Patch element of this file marks the scene as carrying its patch.
		SceneWithPatch = false;
		xmlDoc.Load(wrappername);

		foreach(XmlNode node in xmlDoc.ChildNodes)
		{
			GetChildrenScene (node);
			
		}
		// Trusses are linked only after every object is loaded, because attachments refer to other
		// objects by path.
		objetManager.initTruss ();
	}

	public void chargementScene(string nomFichier)
	{
		
		// Loads a scene file on top of whatever is present: unlike charger, it does not call
		// Nouveau first. The camera keys are reset, the current scene name is set from the path,
		// and the patch is taken from the file or from a sibling .cfx.
		camAnimator.reinit();
		XmlDocument xmlDoc = new XmlDocument(); // xmlDoc is the new xml document.
		xmlDoc.XmlResolver = null;
		fichierCourantScene = nomFichier;
		fichierCourantScene = fichierCourantScene.Replace(".csd",string.Empty);
		nomScene = fichierCourantScene;

		if (!nomFichier.EndsWith (".csd")) {
			nomFichier += ".csd";
		}

		SceneWithPatch = false;//Tant qu'on ne detecte pas le tag <Patch> dans la scene, SceneWithPatch=false

		// A missing .csd file is skipped without error; the patch, truss and material steps below
		// still run.
		if (File.Exists (nomFichier)) {
			xmlDoc.Load("file://" + nomFichier); // load the file.
			foreach(XmlNode node in xmlDoc.ChildNodes)
			{
				GetChildrenScene (node);
			}
		}

		nomFichier = nomFichier.Replace (".csd", string.Empty);

		// Example: for "D:/shows/demo.csd" with no Patch element inside, "D:/shows/demo.cfx" is
		// read when it exists.
		if (!SceneWithPatch && File.Exists(nomFichier + ".cfx")) {
			XmlDocument xmlDoc2 = new XmlDocument(); // xmlDoc is the new xml document.
			xmlDoc2.XmlResolver = null;
			xmlDoc2.Load("file://" + nomFichier + ".cfx");
			foreach(XmlNode node in xmlDoc2.ChildNodes)
			{
				GetChildrenPatch (node);
			}
		}

		objetManager.initTruss ();
		// Unlike charger, this loader also calls patchManager.initialise once the lights are in
		// place.
		patchManager.initialise ();
		StartCoroutine ("updateMaterialObjet");
		mode.ModifierAmbient ();

		ConfigManager.dejaSauvegarderScene = true;

		ConfigManager.modifierName (fichierCourantScene,fichierCourantPatch,SceneWithPatch);

	}
	private void readXmlPatch(string nomFichier)
	{
		
		// Reads path plus ".cfx" and walks every node through GetChildrenPatch.
		string wrappername =  string.Empty + nomFichier + ".cfx";
		XmlDocument xmlDoc = new XmlDocument(); // xmlDoc is the new xml document.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(wrappername);

		foreach(XmlNode node in xmlDoc.ChildNodes)
		{
			GetChildrenPatch (node);
		}
	} 

	private void GetChildrenPatch(XmlNode node)
	{

		// Dispatches on the element name. Known elements update GaoForCharger or the parse state
		// and do not recurse; any other element, such as scene, Patch or light, falls to default
		// and has its children walked in order.
		switch (node.LocalName) {

		case "modele":
			// Looks for a projector already in the patch with the same positive id, DMX address
			// and name, using the values read from the elements just before modele.
			int ind = ExisteDeja();
			if (ind == -1) {
				string path = node.Attributes ["Path"].InnerText;
				string nameobj = node.Attributes ["nameobj"].InnerText;

				// The Path attribute chooses how the light is built: "Resources" instantiates a
				// prefab by name, "dataPath" loads an OBJ through the importer and instantiates
				// it, and "Surface" builds an empty object with TubeRenderer, GizmoSelect and
				// BoxCollider and loads the surface data into it.
				if (path.Equals ("Resources")) {
					GaoForCharger = Instantiate (patchManager.getPrefabViaXml (nameobj)) as GameObject;
				} else if (path.Equals ("dataPath")) {
					panelImporter.chargerOBJ (nameobj, true);
					GaoForCharger = Instantiate (panelImporter.theGameObject) as GameObject;
					Debug.LogWarning ("chargement patch dans dataPath : " + nameobj);
				} else if (path.Equals ("Surface")) {
					GaoForCharger = new GameObject (nameobj);
					TubeRenderer trc = GaoForCharger.AddComponent<TubeRenderer> ();
					GaoForCharger.AddComponent<GizmoSelect> ();
					GaoForCharger.AddComponent<BoxCollider> ();
					trc.chargerSurfaceObjet (nameobj);
				}
				// The new object must carry a Projecteur, which receives the id, DMX address, name
				// and prefab index parsed before this element.
				Projecteur proj = GaoForCharger.GetComponent<Projecteur> ();
				proj.adresseDmxDepart = adresseDmx;
				proj.identif = ident;

				// A negative id marks the light as a clone.
				if (ident < 0) {
					proj.isClone = true;
				}

				proj.nomProj = nomPrj;
				proj.indicePrefab = indicePrefab;
				if (ModeManager.bShowBeam) {
					proj.ActiverProjector ();
				}
				patchManager.listeProjecteur.Add (proj);
				// The light is added to the patch list and to the object manager, then placed
				// under the objects root.
				objetManager.AjouterProjecteur (GaoForCharger, false, true);
				GaoForCharger.transform.parent = objetManager.racineObjets.transform;

				GizmoSelect sel = GaoForCharger.GetComponent<GizmoSelect> ();
				sel.path = path;
				panelImporter.detruire ();

			} else { //LE projecteur existe deja dans manager Projecteur
				// An existing projector becomes the target, so the elements that follow overwrite
				// its name, transform and settings instead of creating a duplicate.
				GaoForCharger = patchManager.listeProjecteur [ind].gameObject;
			}


			break;
		case "nom":
			GaoForCharger.name = node.InnerText;

			break;
		case "Id":
			// int.TryParse leaves 0 when the text is not a number; an id of 0 never matches in
			// ExisteDeja.
			int.TryParse (node.InnerText, out ident);
			break;
		case "nomProj":
			nomPrj = node.InnerText;
			break;
		case "adresseDmx":
			int.TryParse (node.InnerText, out adresseDmx);
			break;
		case "indiceModele":
			int.TryParse (node.InnerText, out indicePrefab);
			break;
		case "groupe":
			
			string nomGroupe = node.Attributes ["nom"].InnerText;
			int idGroupe = -1;
			int.TryParse (node.Attributes ["identif"].InnerText, out idGroupe);
			Vector3 posGroupe=Vector3.zero;
			if (node.Attributes ["Position"] != null) {
				string[] temp = node.Attributes ["Position"].InnerText.Split ('|');
				posGroupe = new Vector3 (float.Parse (temp [0]), float.Parse (temp [1]), float.Parse (temp [2]));
			}
			// "-1" is the name written for objects outside any group; only a real name calls
			// MettreDansGroupe.
			if (nomGroupe != "-1") {
				objetManager.MettreDansGroupe (nomGroupe, GaoForCharger, idGroupe,posGroupe);
			}

			break;
		case "position":
			
			// Position, rotation and scale each hold three numbers joined by "|". Rotation holds
			// world Euler angles rebuilt through Quaternion.Euler.
			string[] tabPosition = node.InnerText.Split ('|');
			Vector3 position = new Vector3 (float.Parse (tabPosition [0]), float.Parse (tabPosition [1]), float.Parse (tabPosition [2]));
			GaoForCharger.transform.position = position;
			break;
		case "rotation":
			
			string[] tabRotation = node.InnerText.Split ('|');
			Vector3 angles = new Vector3 (float.Parse (tabRotation [0]), float.Parse (tabRotation [1]), float.Parse (tabRotation [2]));
			Quaternion q=Quaternion.Euler(angles);
			GaoForCharger.transform.rotation = q;
			break;
		case "scale":
								
			string[] tabEchelle = node.InnerText.Split ('|');
			Vector3 echelle = new Vector3 (float.Parse (tabEchelle [0]), float.Parse (tabEchelle [1]), float.Parse (tabEchelle [2]));
			GaoForCharger.transform.localScale = echelle;
			break;
		
		case "colliderPosition":
			
			string[] tabCentre = node.InnerText.Split ('|');
			Vector3 centre = new Vector3 (float.Parse (tabCentre [0]), float.Parse (tabCentre [1]), float.Parse (tabCentre [2]));
			GaoForCharger.GetComponent<BoxCollider>().center=centre;
			break;
		case "colliderSize":
			
			string[] tabTaille = node.InnerText.Split ('|');
			Vector3 tailleCollider = new Vector3 (float.Parse (tabTaille [0]), float.Parse (tabTaille [1]), float.Parse (tabTaille [2]));
			GaoForCharger.GetComponent<BoxCollider>().size=tailleCollider;
			break;
		case "sizeDepart":
			
			string[] tabDimDepart = node.InnerText.Split ('|');
			Vector3 sdepart = new Vector3 (float.Parse (tabDimDepart [0]), float.Parse (tabDimDepart [1]), float.Parse (tabDimDepart [2]));
			GaoForCharger.GetComponent<GizmoSelect>().dimDepart=sdepart;
			break;
		case "sizeActuel":
						
			string[] tabDimActuel = node.InnerText.Split ('|');
			Vector3 sactu = new Vector3 (float.Parse (tabDimActuel [0]), float.Parse (tabDimActuel [1]), float.Parse (tabDimActuel [2]));
			GaoForCharger.GetComponent<GizmoSelect>().dimActuel=sactu;
			break;

		case "resizable":
			GaoForCharger.GetComponent<GizmoSelect>().lockSize=bool.Parse(node.InnerText);
			break;
		case "beamVisible":
			GaoForCharger.GetComponent<GizmoSelect>().BeamVisible =bool.Parse(node.InnerText);
			break;
		case "intensite":
			int intensite;
			int.TryParse(node.InnerText,out intensite);
			Projecteur pr = GaoForCharger.GetComponent<Projecteur> ();
			pr.prof3D.puissanceLampe = intensite;
			// The lamp power is stored as an int, so a fractional value in the file fails TryParse
			// and becomes 0; ParamValide is set in either case.
			pr.prof3D.ParamValide=true;
			break;
		case "OpenBeam":
			int ouverture;
			int.TryParse(node.InnerText,out ouverture);
			Projecteur projOuverture = GaoForCharger.GetComponent<Projecteur> ();
			projOuverture.prof3D.BeamOpening = ouverture;
			// The profile index is the last position in the patch list, which is the light just
			// added when modele created one.
			projOuverture.prof3D.index = patchManager.listeProjecteur.Count - 1;
			break;
		case "TimeTilt":
			int tempsTilt;
			int.TryParse(node.InnerText,out tempsTilt);
			Projecteur pt = GaoForCharger.GetComponent<Projecteur> ();
			pt.prof3D.TimeTilt=tempsTilt;

			break;
		case "TimePan":
			int tempsPan;
			int.TryParse(node.InnerText,out tempsPan);
			Projecteur projTempsPan = GaoForCharger.GetComponent<Projecteur> ();
			projTempsPan.prof3D.TimePan = tempsPan;
			break;
		case "ampliTilt":
			int ampliTilt;
			int.TryParse(node.InnerText,out ampliTilt);
			Projecteur projAmpliTilt = GaoForCharger.GetComponent<Projecteur> ();
			projAmpliTilt.prof3D.AmpliTilt = ampliTilt;
			break;
		case "ampliPan":
			int ampliPan;
			int.TryParse(node.InnerText,out ampliPan);
			Projecteur projAmpliPan = GaoForCharger.GetComponent<Projecteur> ();
			projAmpliPan.prof3D.AmpliPan = ampliPan;
			break;
		case "idMatrix":
			
			int idMatrice;
			int.TryParse(node.InnerText,out idMatrice);
			Projecteur projId = GaoForCharger.GetComponent<Projecteur> ();
			projId.idMatrix=idMatrice;
			break;
		// Needs idMatrix to have been read first. It updates the size of the existing MatrixInfo
		// or creates a new one, so it must also come before indexMatrice and ecartXYMatrice, which
		// change only an existing entry.
		case "sizeMat":
						
				string[] tabTailleMat = node.InnerText.Split ('|');
				Projecteur projTaille = GaoForCharger.GetComponent<Projecteur> ();
				if (projTaille.idMatrix != -1) {
					
					int size1 = int.Parse (tabTailleMat [0]);
					int size2=int.Parse(tabTailleMat[1]);
					int index = objetManager.getMatrixInfoIndex (projTaille.idMatrix);
					if (index != -1) {
						objetManager.MatriceManager [index].nbX = size1;
						objetManager.MatriceManager [index].nbY = size2;
					} else {
						objetManager.MatriceManager.Add( new MatrixInfo (projTaille.idMatrix, size1, size2));
					}

				}
			break;
		case "indexMatrice":



			// Places the light in cell [x, y] of its matrix and stores those coordinates on the
			// light; without a matching MatrixInfo nothing is recorded.
			string[] tabCellule = node.InnerText.Split ('|');
			Projecteur projCellule = GaoForCharger.GetComponent<Projecteur> ();
			int xMat=int.Parse(tabCellule[0]);
			int y=int.Parse(tabCellule[1]);

			int index2=objetManager.getMatrixInfoIndex(projCellule.idMatrix);
			if (index2 != -1) {
				objetManager.MatriceManager[index2].positionProj[xMat,y]=projCellule;
				projCellule.matricePosX=xMat;
				projCellule.matricePosY=y;
			}
			break;
		case "ecartXYMatrice":


			string[] tabEcart = node.InnerText.Split ('|');
			Projecteur projEcart = GaoForCharger.GetComponent<Projecteur> ();
			float x2Mat=float.Parse(tabEcart[0]);
			float y2=float.Parse(tabEcart[1]);

			int index5=objetManager.getMatrixInfoIndex(projEcart.idMatrix);
			if (index5 != -1) {
			
				objetManager.MatriceManager[index5].interDistX=x2Mat;
				objetManager.MatriceManager[index5].interDistY=y2;
			}
			break;
		case "sousObjet":
			// Indice selects the sub-object in the light's listeSousObjet. Its local rotation is
			// restored from the three angles, and its angle field takes the first angle.
			int indiceSous=int.Parse(node.Attributes ["Indice"].InnerText);
			string[] tabAngle = node.Attributes ["Angle"].InnerText.Split ('|');
			float angle1 = float.Parse (tabAngle [0]);
			Vector3 anglesSousObjet = new Vector3 (angle1, float.Parse (tabAngle [1]), float.Parse (tabAngle [2]));
			Quaternion quatSousObj=Quaternion.Euler(anglesSousObjet);
			Projecteur projSousObjet = GaoForCharger.GetComponent<Projecteur> ();
			projSousObjet.listeSousObjet[indiceSous].transform.localRotation=quatSousObj;
			projSousObjet.listeSousObjet [indiceSous].angle = angle1;
			break;

		case "nbBeam":
			
			int nb;
			int.TryParse(node.InnerText,out nb);
			// Only counts above 1 call MultiBeam.init, so a saved count of 0 or 1 keeps the
			// component as built.
			if (nb > 1) {
				MultiBeam multiB = GaoForCharger.GetComponent<MultiBeam> ();
				if (multiB != null) {
					multiB.init (nb);
				}
			}
		
			break;

		case "Gameobjet":
			// Each Gameobjet element starts a new record tied to the object being loaded. The
			// texture name starts empty so records without a Texture element look up an empty
			// name.
			tmpMat = new stockageMaterial ();
			tmpMat.nameTexture = string.Empty;
			tmpMat.parent = GaoForCharger;
			tmpMat.target = node.InnerText;
			break;
		case "indiceMat":
			tmpMat.indiceMat = int.Parse (node.InnerText);
			break;
		case "Texture":
			tmpMat.nameTexture = node.InnerText;
			break;
		case "UV":
			if (node.InnerText != string.Empty) {
				string[] tempUV = node.InnerText.Split ('|');
				tmpMat.uvTexture = new Vector2 (float.Parse(tempUV[0]), float.Parse (tempUV[1]));
			}
			break;
		case "color":
			string[] tempcolor = node.InnerText.Split ('|');
			tmpMat.coul = new Color (float.Parse (tempcolor [0]),  float.Parse (tempcolor [1]),  float.Parse (tempcolor [2]), float.Parse (tempcolor [3]));
			// color is the last element of a material record, so this is where the finished record
			// is queued for updateMaterialObjet.
			listTmpMat.Add (tmpMat);
			break;

		default:
			foreach(XmlNode nod in node.ChildNodes)
			{
				GetChildrenPatch (nod);

			}
			break;
		
		} //fin du switch node.LocalName


	}

	/// <summary>
	/// Reset to false before each scene read and set true when a Patch element is met. It decides
	/// whether a sibling .cfx is also loaded and is passed to ConfigManager.modifierName.
	/// </summary>
	public bool SceneWithPatch = false;

	/// <summary>
	/// Scene counterpart of GetChildrenPatch: known elements restore the environment, the camera,
	/// objects and their materials; Patch hands its subtree to GetChildrenPatch, and every other
	/// element recurses into its children.
	/// </summary>
	private void GetChildrenScene(XmlNode node)
	{


		

		switch (node.LocalName) {


		case "global":
			
			// A value that is not a float is logged and becomes 0, giving a black ambient colour;
			// r, g and b all take the single saved value.
			string t=node.Attributes ["ambientEdit"].InnerText; 
			float fl;
			bool isFloat=float.TryParse(t,out fl);
			if (!isFloat) {
				Debug.Log ("ce n'est pas un float : " + t);
			}
			ambientEdit=new Color(fl,fl,fl);
			string t2=node.Attributes ["ambientSim"].InnerText; 
			float fl2;
			bool isFloat2=float.TryParse(t2,out fl2);
			if (!isFloat2) {
				Debug.Log ("ce n'est pas un float : " + t2);
			}
			ambientSim=new Color(fl2,fl2,fl2);

			if (node.Attributes ["uniteeMetrique"] != null) {
				string metrique = node.Attributes ["uniteeMetrique"].InnerText;
				if (metrique == "True") {
					SceneUnitee (true);
				} else {
					SceneUnitee (false);
				}
			}

			// This case does not fall to default, so the children of global must be walked here to
			// reach environement, camera, scene and Patch.
			foreach(XmlNode no in node.ChildNodes)
			{	
				GetChildrenScene(no);
			}
			break;	

		case "typeEnv":
			// Only "exterieur" and "interieur" change the environment; any other text leaves it as
			// it is.
			if (node.InnerText != string.Empty) {
				if (node.InnerText == "exterieur") {
					interieur = false;
					sceneReg.reinitEnv (false);
					foreach (GameObject g in listeAutreFace) {
						g.SetActive (interieur);
					}
				}
				if (node.InnerText == "interieur") {
					interieur = true;
					sceneReg.reinitEnv (true);
					foreach (GameObject g in listeAutreFace) {
						g.SetActive (interieur);
					}
				}

			}
			break;

		case "scaleEnv":
			
			string[] y1 = node.InnerText.Split ('|');
			Vector3 scale =new Vector3(float.Parse(y1[0]), float.Parse(y1[1]), float.Parse(y1[2]));
			sceneReg.changeDim (scale);
			break;


		case "matSolTexture":

				if (node.InnerText != string.Empty) {
					// Index 0 is the floor. StartCoroutine runs chargerDyn up to its first yield
					// at once, so the texture is assigned before the next element is read.
					StartCoroutine (chargerDyn(node.InnerText,0));
				}
				break;
		case "matSolUV":
			string[] sol1 = node.InnerText.Split ('|');
			Vector2 UVsol =new Vector2(float.Parse(sol1[0]), float.Parse(sol1[1]));
				sceneReg.sol.mainTextureScale=UVsol;
				break;
		case "matSolColor":
			string[] sol2 = node.InnerText.Split ('|');
			Color coulSol =new Color(float.Parse(sol2[0]), float.Parse(sol2[1]), float.Parse(sol2[2]), float.Parse(sol2[3]));
			sceneReg.ModifierCouleur (sceneReg.sol,coulSol);

				break;	
		case "matPlafondTexture":
				if (node.InnerText != string.Empty) {
						StartCoroutine (chargerDyn(node.InnerText,1));
					}
					break;
		case "matPlafondUV":
			string[] pla1 = node.InnerText.Split ('|');
			Vector2 UVpla =new Vector2(float.Parse(pla1[0]), float.Parse(pla1[1]));
					sceneReg.plafond.mainTextureScale=UVpla;
					break;
		case "matPlafondColor":
			string[] pla2 = node.InnerText.Split ('|');
			Color coulpla =new Color(float.Parse(pla2[0]), float.Parse(pla2[1]), float.Parse(pla2[2]), float.Parse(pla2[3]));
			sceneReg.ModifierCouleur (sceneReg.plafond,coulpla);

					break;


		case "matGaucheTexture":
			if (node.InnerText != string.Empty) {
							StartCoroutine (chargerDyn(node.InnerText,2));
						}
						break;
		case "matGaucheUV":
			string[] gauche1 = node.InnerText.Split ('|');
			Vector2 UVgauche =new Vector2(float.Parse(gauche1[0]), float.Parse(gauche1[1]));
						sceneReg.murGauche.mainTextureScale=UVgauche;
						break;
		case "matGaucheColor":
			string[] gauche2 = node.InnerText.Split ('|');
			Color coulgauche =new Color(float.Parse(gauche2[0]), float.Parse(gauche2[1]), float.Parse(gauche2[2]), float.Parse(gauche2[3]));
			sceneReg.ModifierCouleur (sceneReg.murGauche,coulgauche);

						break;


		case "matDroitTexture":
			if (node.InnerText != string.Empty) {
								StartCoroutine (chargerDyn(node.InnerText,3));
							}
							break;
		case "matDroitUV":
			string[] droit1 = node.InnerText.Split ('|');
			Vector2 UVdroit =new Vector2(float.Parse(droit1[0]), float.Parse(droit1[1]));
							sceneReg.murDroit.mainTextureScale=UVdroit;
							break;
		case "matDroitColor":
			string[] droit2 = node.InnerText.Split ('|');
			Color coulDroit =new Color(float.Parse(droit2[0]), float.Parse(droit2[1]), float.Parse(droit2[2]), float.Parse(droit2[3]));
			sceneReg.ModifierCouleur (sceneReg.murDroit,coulDroit);

							break;


		case "matFondTexture":
			if (node.InnerText != string.Empty) {
									StartCoroutine (chargerDyn(node.InnerText,4));
								}
								break;
		case "matFondUV":
			string[] fond1 = node.InnerText.Split ('|');
			Vector2 UVfond =new Vector2(float.Parse(fond1[0]), float.Parse(fond1[1]));
								sceneReg.fond.mainTextureScale=UVfond;
								break;
		case "matFondColor":
			string[] fond2 = node.InnerText.Split ('|');
			Color coulFond =new Color(float.Parse(fond2[0]), float.Parse(fond2[1]), float.Parse(fond2[2]), float.Parse(fond2[3]));
			sceneReg.ModifierCouleur (sceneReg.fond,coulFond);
								break;

		case "matFaceTexture":
			
				if (node.InnerText != string.Empty) {
										StartCoroutine (chargerDyn (node.InnerText,5));
									}
									break;
		case "matFaceUV":
			string[] face1 = node.InnerText.Split ('|');
			Vector2 UVface =new Vector2(float.Parse(face1[0]), float.Parse(face1[1]));
									sceneReg.face.mainTextureScale=UVface;
									break;
		// Both spellings are accepted; the writer produces the lowercase matfaceColor.
		case "matfaceColor":
		case "matFaceColor":
			string[] face2 = node.InnerText.Split ('|');
			Color coulFace =new Color(float.Parse(face2[0]), float.Parse(face2[1]), float.Parse(face2[2]), float.Parse(face2[3]));
			sceneReg.ModifierCouleur (sceneReg.face,coulFace);

				break;

		case "camera":
			string typeCam = node.Attributes ["type"].InnerText;
			if (typeCam == "True") {
				Camera.main.orthographic = true;

			} else {
				Camera.main.orthographic = false;
			}

			string camPos=node.Attributes ["position"].InnerText;
			string[] xyz=camPos.Split ('|');
			Vector3 v=new Vector3(float.Parse(xyz[0]),float.Parse(xyz[1]),float.Parse(xyz[2]));

			string camRot=node.Attributes ["rotation"].InnerText;
			string[] xyz2=camRot.Split ('|');
			Quaternion q=new Quaternion(float.Parse(xyz2[0]),float.Parse(xyz2[1]),float.Parse(xyz2[2]),float.Parse(xyz2[3]));
			Camera.main.gameObject.transform.position=v;
			Camera.main.gameObject.transform.rotation=q;
			// The saved size is applied only to orthographic cameras.
			if (node.Attributes ["size"] != null) {
				string taille = node.Attributes ["size"].InnerText;
				if (typeCam == "True") {
					Camera.main.orthographicSize = float.Parse (taille);
				}
			}
			break;



		case "modele":
			string path = node.Attributes ["Path"].InnerText;
			string nameobj = node.Attributes ["nameobj"].InnerText;

			string dossierApplication = Application.dataPath +"/../";
			// "#PATH" is expanded to Application.dataPath + "/../": "#PATHShows/demo/" with data
			// path "D:/App/Data" becomes "D:/App/Data/../Shows/demo/".
			path = path.Replace ("#PATH", dossierApplication);


			string dossierModele = string.Empty;
			// Resources models are loaded by bare name, so their folder stays empty.
			if (!path.Equals ("Resources")) {
				
				dossierModele = path;
			}
			string attach=string.Empty;
			string target = string.Empty;
			string attacher = string.Empty;
			if (node.Attributes ["attach"] != null) {

				attach = node.Attributes ["attach"].InnerText;
			}

			if (node.Attributes ["attacher"] != null) {
				attacher = node.Attributes ["attacher"].InnerText;
			}
			if (node.Attributes ["target"] != null) {

				target = node.Attributes ["target"].InnerText;

			}
				// The importer loads the model, an instance is made of it and given its textures,
				// then it is registered with the object manager and its truss attachments
				// restored. The importer's own copy is destroyed afterwards.
				panelImporter.chargementGeneric (dossierModele + nameobj, false);
				GaoForCharger = Instantiate (panelImporter.theGameObject) as GameObject;
			panelImporter.initTexture (GaoForCharger);
				objetManager.ImporterNewObjet (GaoForCharger, false, true);
				objetManager.ajoutTruss (GaoForCharger, attach, target, attacher);
			// The stored path is the expanded one, so a later save checks the real file location.
			GaoForCharger.GetComponent<GizmoSelect> ().path = path;
			GaoForCharger.GetComponent<GizmoSelect> ().nomObjet = nameobj;
				panelImporter.detruire ();
					
			break;
		case "nom":
			GaoForCharger.name = node.InnerText;

			break;
		case "groupe":


			string nomGroupe = node.Attributes ["nom"].InnerText;
			int idGroupe = -1;
			int.TryParse (node.Attributes ["identif"].InnerText, out idGroupe);
			Vector3 posGroupe=Vector3.zero;
			if (node.Attributes ["Position"] != null) {
				string[] temp = node.Attributes ["Position"].InnerText.Split ('|');
				posGroupe = new Vector3 (float.Parse (temp [0]), float.Parse (temp [1]), float.Parse (temp [2]));
			}
			if (nomGroupe != "-1") {
				objetManager.MettreDansGroupe (nomGroupe, GaoForCharger, idGroupe,posGroupe);
			}
			break;

		case "position":
			
			string[] tabPosition = node.InnerText.Split ('|');
			Vector3 position = new Vector3 (float.Parse (tabPosition [0]), float.Parse (tabPosition [1]), float.Parse (tabPosition [2]));
		
			GaoForCharger.transform.position = position;
			break;
		case "rotation":
			
			string[] tabRotation = node.InnerText.Split ('|');
			Vector3 angles = new Vector3 (float.Parse (tabRotation [0]), float.Parse (tabRotation [1]), float.Parse (tabRotation [2]));
			Quaternion q2 = Quaternion.Euler (angles);
			GaoForCharger.transform.rotation = q2;
			break;
		case "affecterParLight":
			bool b=false;
			// XmlWriter.WriteValue writes booleans as lowercase "true" or "false", which is what
			// both this case and selectionnable compare against.
			if (node.InnerText.Equals ("true")) {
				b = true;
			}
			GaoForCharger.GetComponent<GizmoSelect> ().changeLayer (b);
			break;
		case "scale":
			
			string[] tabEchelle = node.InnerText.Split ('|');
			Vector3 echelle = new Vector3 (float.Parse (tabEchelle [0]), float.Parse (tabEchelle [1]), float.Parse (tabEchelle [2]));
			GaoForCharger.transform.localScale = echelle;
			break;

		case "colliderPosition":
			
			string[] tabCentre = node.InnerText.Split ('|');
			Vector3 centre = new Vector3 (float.Parse (tabCentre [0]), float.Parse (tabCentre [1]), float.Parse (tabCentre [2]));
			BoxCollider col=GaoForCharger.GetComponent<BoxCollider>();
			// Adds a BoxCollider when the model has none; colliderSize, which is written after
			// colliderPosition, relies on it being there.
			if (col == null) {
				col=GaoForCharger.AddComponent<BoxCollider>();
			}
			col.center=centre;
			break;
		case "colliderSize":
			
			string[] tabTaille = node.InnerText.Split ('|');
			Vector3 tailleCollider = new Vector3 (float.Parse (tabTaille [0]), float.Parse (tabTaille [1]), float.Parse (tabTaille [2]));
			GaoForCharger.GetComponent<BoxCollider>().size=tailleCollider;
			break;
		case "sizeDepart":
			
			string[] tabDimDepart = node.InnerText.Split ('|');
			Vector3 sdepart = new Vector3 (float.Parse (tabDimDepart [0]), float.Parse (tabDimDepart [1]), float.Parse (tabDimDepart [2]));
			GaoForCharger.GetComponent<GizmoSelect>().dimDepart=sdepart;
			break;
		case "sizeActuel":
						
			string[] tabDimActuel = node.InnerText.Split ('|');
			Vector3 sactu = new Vector3 (float.Parse (tabDimActuel [0]), float.Parse (tabDimActuel [1]), float.Parse (tabDimActuel [2]));
			GaoForCharger.GetComponent<GizmoSelect>().dimActuel=sactu;
			break;
		case "selectionnable":
			bool b2=false;
			if (node.InnerText.Equals ("true")) {
				b2 = true;
			}
			GaoForCharger.GetComponent<GizmoSelect>().changeSelection(b2);
			break;
		case "Gameobjet":
			tmpMat = new stockageMaterial ();
			tmpMat.nameTexture = string.Empty;
			tmpMat.parent = GaoForCharger;
			tmpMat.target = node.InnerText;
			break;
		case "indiceMat":
			tmpMat.indiceMat = int.Parse (node.InnerText);
			break;
		case "Texture":
			tmpMat.nameTexture = node.InnerText;
			break;
		case "UV":
			if (node.InnerText != string.Empty) {
				string[] tempUV = node.InnerText.Split ('|');
				tmpMat.uvTexture = new Vector2 (float.Parse(tempUV[0]), float.Parse (tempUV[1]));

			}
			break;
		case "color":
			string[] tempcolor = node.InnerText.Split ('|');
			tmpMat.coul = new Color (float.Parse (tempcolor [0]),  float.Parse (tempcolor [1]),  float.Parse (tempcolor [2]), float.Parse (tempcolor [3]));
			listTmpMat.Add (tmpMat);
			break;
		case "Camera":
			string loop = node.Attributes ["loop"].InnerText;
			// The loop flag is read with bool.Parse, which accepts the "True" and "False" written
			// by the saver.
			camAnimator.loop = bool.Parse (loop);

			foreach (XmlNode no in node.ChildNodes) {

				// chargerKey is called before each key element is read, and chargemementCameraKey
				// then fills the last entry of listeKey, so both calls must stay in this order.
				if (no.LocalName.Equals ("key")) {
					camAnimator.chargerKey ();
					chargemementCameraKey (no);
				}
			}
			break;

		case "Patch":
			// Marks the scene as carrying its own patch, so charger and chargementScene skip the
			// sibling .cfx.
			SceneWithPatch = true;
			GetChildrenPatch (node);
			break;

		default:
			// Unknown elements, including the scene, objets and Material wrappers, are walked so
			// their children reach the cases above.
			foreach(XmlNode no in node.ChildNodes)
			{

				GetChildrenScene (no);
			}
			break;
		
		} //fin du switch node.LocalName
	}

	/// <summary>
	/// Fills the most recently appended camera keyframe from a key element and its children.
	/// </summary>
	public void chargemementCameraKey(XmlNode node)
	{
		// Rotation is restored as a raw quaternion x|y|z|w, the same form the writer uses for
		// keys.
		switch (node.LocalName) {

		case "position":

			string[] tabPosition = node.InnerText.Split ('|');
			Vector3 position = new Vector3 (float.Parse (tabPosition [0]), float.Parse (tabPosition [1]), float.Parse (tabPosition [2]));
			camAnimator.listeKey [camAnimator.listeKey.Count - 1].position = position;
			break;
		case "rotation":

			string[] tabRotation = node.InnerText.Split ('|');
			Quaternion rotation = new Quaternion (float.Parse (tabRotation [0]), float.Parse (tabRotation [1]), float.Parse (tabRotation [2]),float.Parse (tabRotation [3]));
			camAnimator.listeKey [camAnimator.listeKey.Count - 1].rotation = rotation;
			break;
		case "transition":


			float nb = float.Parse(node.InnerText);
			camAnimator.listeKey [camAnimator.listeKey.Count - 1].TempsTransition = nb;
			break;
			case "attente":

			float nb2 = float.Parse(node.InnerText);
			camAnimator.listeKey [camAnimator.listeKey.Count - 1].TempsAttente = nb2;
			break;
			// The key element itself has no value; its children are walked so each of them lands
			// in a case above.
			case "key":
			foreach(XmlNode no in node.ChildNodes)
			{
				chargemementCameraKey (no);
			}
			break;
			default:
			break;
		
		}
	}





	/// <summary>
	/// The texture is named after its path so that saving the scene writes the same name back. A
	/// missing texture makes texture null, and setting its name would then fail.
	/// </summary>
	private IEnumerator chargerDyn(string path,int indice)
	{

		// The texture is looked up by name in the texture window before it is assigned to a
		// surface.
		Texture2D texture = windowTexture.getTexture (path);
				// Indices 0 to 5 select floor, ceiling, left wall, right wall, back and face, in
				// the order GetChildrenScene passes them; other indices change nothing.
				switch (indice) {
				case 0:
			
					sceneReg.sol.mainTexture = texture;
					sceneReg.sol.mainTexture.name=path;
					break;
				case 1:
					sceneReg.plafond.mainTexture = texture;
					sceneReg.plafond.mainTexture.name=path;
					break;
				case 2:
					sceneReg.murGauche.mainTexture = texture;
					sceneReg.murGauche.mainTexture.name=path;
					break;
				case 3:
					sceneReg.murDroit.mainTexture = texture;
					sceneReg.murDroit.mainTexture.name=path;
					break;
				case 4:
					sceneReg.fond.mainTexture = texture;
					sceneReg.fond.mainTexture.name=path;
					break;
				case 5:
					sceneReg.face.mainTexture = texture;
					sceneReg.face.mainTexture.name=path;
					break;
				
				}
		yield return null;
	}

	private IEnumerator chargerDyn(string path,Material mat)
	{
		// Downloads the path with WWW and waits for it to finish, then assigns the texture to mat
		// and names it after the path, as the other overload does.
		WWW www = new WWW (path);
		yield return www;
		mat.mainTexture = www.texture;
		mat.mainTexture.name=path;
			
		yield return null;
	}




	#region Membre privée
	private int ExisteDeja()
	{
		// Matches only positive ids: a light read with id 0 or a negative id is always created
		// anew. With ident 12, address 1 and name "Par", only a projector with all three equal is
		// reused.
		for(int i=0;i< patchManager.listeProjecteur.Count;i++){
			if (ident>0 && patchManager.listeProjecteur[i].identif == ident && patchManager.listeProjecteur[i].adresseDmxDepart == adresseDmx &&  patchManager.listeProjecteur[i].nomProj == nomPrj) {
				return i;
			}
		}
		return -1;
	}
	#endregion
	public void SceneInterieur(bool b)
	{
		// interieur changes only while the new-scene panel is open, so the value used by
		// NouvelleScene comes from that panel.
		if (panelNewScene.activeSelf) {
			interieur=b;
		}
	}

	public void SceneUnitee(bool b)
	{
		// Stores the choice saved as uniteeMetrique and switches ConvertisseurManager between
		// metric and feet.
		uniteeMetre = b;
		if (b) {
			ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Metrique;
		} else {
			ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Pieds;
		}

	}

	public void creationMedia(string s)
	{
		// Only records the media folder; copierMedia creates it on first use.
		cheminSauvegarde = s;
	}

	public void copierMedia(string s,string nom)
	{
		// Creates the media folder when missing.
		if (!Directory.Exists (cheminSauvegarde)) {
			Directory.CreateDirectory (cheminSauvegarde);
		}

		s=s.Replace ("file://", string.Empty);

		// A file already present under the same name is left as it is and not copied again. For an
		// .obj, the sibling .mtl is copied too when it exists: "D:/models/chair.obj" named
		// "chair.obj" also brings "D:/models/chair.mtl" as "chair.mtl".
		if (!File.Exists (cheminSauvegarde + "/" + nom)) {
			if (Path.GetExtension (s) == ".obj") {
				string pathMat = s.Replace (".obj", ".mtl");
				string nomMat = nom.Replace (".obj", ".mtl");
				if (File.Exists (pathMat)) {
					File.Copy (pathMat, cheminSauvegarde + "/" + nomMat, false);
				}
			}
			File.Copy (s, cheminSauvegarde + "/" + nom);
		}


	}
	/// <summary>
	/// Truss manager whose Structure list and identifiant counter Nouveau resets; Awake takes it
	/// from this GameObject when it is not assigned.
	/// </summary>
	public TrussManager managerTruss;
}
