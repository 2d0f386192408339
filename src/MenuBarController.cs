using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Diagnostics;

/// <summary>
/// Drives the menu bar. Open panels are tracked in lastPanelVisible, and opening one menu panel
/// first hides every tracked one through CacherPanel.
/// </summary>
public class MenuBarController : MonoBehaviour {
	
	/* On crée des game objects pour chaque type de panel (fichier, inserer, outils, aide).
	 * A chaque fois qu'on clique sur un panel on enregistre dans une liste tous les panels visible
	 * Lorsqu'on change de panel on cache tous les panels présent dans la liste et on incremente la liste d'un nouveau panel.
	 * Cette fonction simple permet de cliquer discretement entre les différents panel sans fermer systématiquement celui ouvert
	 */
	
	// les gameobject des différents panel a activer ou désactiver
	public GameObject panelMenuBar;
	public GameObject panelFichier;
	public GameObject panelPatch;
	public GameObject panelScene;
	public GameObject panelCamera;
	public GameObject panelOutils;
	public GameObject panelAide;
	public GameObject panelLangue;
	
	//panel about pour obtenir les infos au sujet du logiciel
	public GameObject panelAbout;
	public GameObject panelAbout2;
	
	//Panel permettant de créer une nouvelle scène
	public GameObject panelNouvelScene;
	
	//Liste d'objet pour connaitre les panels visibles en cours
	private List<GameObject> lastPanelVisible;
	
	//différentes managers
	public CameraManager camManager;
	public SceneManager sceneManager;
	public movePositionCam moveCam;
	public captureEcran capturer;
	public LangueManager langueManager;
	
	//Panel pour changer la position de la camera
	public GameObject panelButtonCam;
	
	// pour verrouiller la barre d'outils
	public bool VerrousBarre = false;
	public Sprite cadenas;
	public Sprite cadenasLock;
	public Image image;
	public Sprite cadenasPelbetec;
	public Sprite cadenasLockPelbetec;
	
	// images pour connaitre le mode de la camera actuelle
	public GameObject gaoImageOrtho;
	public GameObject gaoImagePersp;	
	
	//Images de fonds pour changer la langue
	public GameObject fondFrancais;
	public GameObject fondAnglais;
	public GameObject fondChinois;
	public GameObject fondJaponais;
	public GameObject fondEspagnol;
	public GameObject fondRusse;
	public GameObject fondNeerlandais;
	public GameObject fondAllemand;
	
	//images colorisant les fleches de la caméra d'animation
	public GameObject gaoImageFlecheCam1;
	public GameObject gaoImageFlecheCam2;
	
	//game objects pour afficher les pdf de manuels des 2 langues
	public GameObject gaoManuelFr;
	public GameObject gaoManuelEn;	
	
	//gestion de la visibilité des changements dans les images
	public GameObject panelObjetSimple;
	
	//pour manager la sauvegarde
	public ObjectManager managerObj;
	
	//gestion du panel montrant les images de textures
	public PanelWindowTextureScript texturePanel;
	
	//gestion des bars
	public TrussManager managerTruss;
	
	//boolean permettant de définir si la fenetre est au premier plan ou pas
	public bool bWindowTop = false;
	
	//gestion de la fenetre
	public WindowOnTop windowOnTop;
	public GameObject imageOnTop;
	public GameObject gaoOnTop;
	
	//toggle pour définir l'unité en cours
	public Toggle toggleUniteMetre;
	public OEMManager managerOEM;

	void Awake(){
		// The list is created in Awake, so it exists before any button callback can run.
		lastPanelVisible = new List<GameObject> ();

		// On macOS and Linux players the pin-on-top button is hidden and its WindowOnTop component
		// is turned off.
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer) {
			gaoOnTop.SetActive (false);
			windowOnTop.enabled = false;
		}
	}
	
	//Fonction permettant de cacher les panels visibles
	public void CacherPanel(){
		if (lastPanelVisible != null) {
			foreach (GameObject go in lastPanelVisible) {
				go.SetActive (false);
			}
			// The list is cleared after the loop, because removing items inside the foreach would
			// throw.
			lastPanelVisible.Clear ();
		}

		// These are the values for a closed menu. The Afficher methods call CacherPanel first and
		// then overwrite them with 150 and -100, so that order matters.
		camManager.limiteHaute = 40f;
		texturePanel.adapter (-50f);
		managerTruss.AdapterY (-50f);
	}

	//Fonction appelée pour savoir si un des deux pdf de manuel est toujours ouvert
	//Si l'un des 2 est toujours en fonctionnement, alors il est fermé
	public void verifierPanelManuel(){
		// The manuals are removed one by one, so other tracked panels stay open.
		if (lastPanelVisible.Contains (gaoManuelFr)) {
			gaoManuelFr.SetActive (false);
			lastPanelVisible.Remove (gaoManuelFr);
		}
		if (lastPanelVisible.Contains (gaoManuelEn)) {
			gaoManuelEn.SetActive (false);
			lastPanelVisible.Remove (gaoManuelEn);
		}
	}
	
	public void AfficherPanelObjetSimple(){
		panelObjetSimple.SetActive (true);
	}


	#region PANELS
	public void AfficherPanelFichier(){
		CacherPanel ();

		lastPanelVisible.Add (panelFichier);
		panelFichier.SetActive (true);

		camManager.limiteHaute = 150f;
		texturePanel.adapter (-100f);
		managerTruss.AdapterY (-100f);
	}
	public void AfficherPanelScene(){
		CacherPanel ();
	
		lastPanelVisible.Add (panelScene);
		panelScene.SetActive (true);

		camManager.limiteHaute = 150f;
		texturePanel.adapter (-100f);
		// Unlike the other panels, the scene panel leaves the truss offset at -50.
		managerTruss.AdapterY (-50f);
	}
	public void AfficherPanelPatch(){
		CacherPanel ();
		
		lastPanelVisible.Add (panelPatch);
		panelPatch.SetActive (true);

		camManager.limiteHaute = 150f;
		texturePanel.adapter (-100f);
		managerTruss.AdapterY (-100f);
	}
	public void AfficherPanelCamera(){
		CacherPanel ();
		
		lastPanelVisible.Add (panelCamera);
		panelCamera.SetActive (true);

		camManager.limiteHaute = 150f;
		texturePanel.adapter (-100f);
		managerTruss.AdapterY (-100f);
	}
	public void AfficherPanelOutils(){
		CacherPanel ();
		
		lastPanelVisible.Add (panelOutils);
		panelOutils.SetActive (true);

		camManager.limiteHaute = 150f;
		texturePanel.adapter (-100f);
		managerTruss.AdapterY (-100f);
	}
	public void AfficherPanelAide(){
		CacherPanel ();
		
		lastPanelVisible.Add (panelAide);
		panelAide.SetActive (true);

		camManager.limiteHaute = 150f;
		texturePanel.adapter (-100f);
		managerTruss.AdapterY (-100f);
	}
	public void AfficherPanelLangue(){
		// There is no CacherPanel call here, so the language panel opens on top of the current
		// menu panel. Choosing a language then closes both.
		lastPanelVisible.Add (panelLangue);
		panelLangue.SetActive (true);

		camManager.limiteHaute = 150f;
		texturePanel.adapter (-100f);
		managerTruss.AdapterY (-100f);
	}
	#endregion REGION PANELS
	#region CHANGEMENT DE LANGUE
	public void ChangerLangueFrancais(){
		// Each language method shows only its own background and hides the others, then closes the
		// menus.
		langueManager.ChangeCurrentLangue (LangueManager.TypeLangue._Francais);
		fondFrancais.SetActive (true);
		fondAnglais.SetActive (false);
		fondChinois.SetActive (false);
		fondJaponais.SetActive (false);
		fondEspagnol.SetActive (false);
		fondRusse.SetActive (false);
		fondNeerlandais.SetActive (false);
		CacherPanel();
	}
	public void ChangerLangueAnglais(){
		langueManager.ChangeCurrentLangue (LangueManager.TypeLangue._Anglais);
		fondFrancais.SetActive (false);
		fondAnglais.SetActive (true);
		fondChinois.SetActive (false);
		fondJaponais.SetActive (false);
		fondEspagnol.SetActive (false);
		fondRusse.SetActive (false);
		fondNeerlandais.SetActive (false);
		CacherPanel();
	}
	public void ChangerLangueChinois(){
		langueManager.ChangeCurrentLangue (LangueManager.TypeLangue._Chinois);
		fondFrancais.SetActive (false);
		fondAnglais.SetActive (false);
		fondChinois.SetActive (true);
		fondJaponais.SetActive (false);
		fondEspagnol.SetActive (false);
		fondRusse.SetActive (false);
		fondNeerlandais.SetActive (false);
		CacherPanel();
	}	
	public void ChangerLangueJaponais(){
		langueManager.ChangeCurrentLangue (LangueManager.TypeLangue._Japonais);
		fondFrancais.SetActive (false);
		fondAnglais.SetActive (false);
		fondChinois.SetActive (false);
		fondJaponais.SetActive (true);
		fondEspagnol.SetActive (false);
		fondRusse.SetActive (false);
		fondNeerlandais.SetActive (false);
		CacherPanel();
	}
	public void ChangerLangueEspagnol(){
		langueManager.ChangeCurrentLangue (LangueManager.TypeLangue._Espagnol);
		fondFrancais.SetActive (false);
		fondAnglais.SetActive (false);
		fondChinois.SetActive (false);
		fondJaponais.SetActive (false);
		fondEspagnol.SetActive (true);
		fondNeerlandais.SetActive (false);
		fondRusse.SetActive (false);
		CacherPanel();
	} 
	public void ChangerLangueRusse(){
		langueManager.ChangeCurrentLangue (LangueManager.TypeLangue._Russe);
		fondFrancais.SetActive (false);
		fondAnglais.SetActive (false);
		fondChinois.SetActive (false);
		fondJaponais.SetActive (false);
		fondEspagnol.SetActive (false);
		fondNeerlandais.SetActive (false);
		fondRusse.SetActive (true);
		CacherPanel();
	} 
	public void ChangerLangueAllemand()
	{
		fondFrancais.SetActive (false);
		fondAnglais.SetActive (false);
		fondChinois.SetActive (false);
		fondJaponais.SetActive (false);
		fondEspagnol.SetActive (false);
		fondRusse.SetActive (false);
		fondNeerlandais.SetActive (false);
		CacherPanel();
	}
	public void ChangerLangueNeerlandais(){
		langueManager.ChangeCurrentLangue (LangueManager.TypeLangue._Neerlandais);
		fondFrancais.SetActive (false);
		fondAnglais.SetActive (false);
		fondChinois.SetActive (false);
		fondJaponais.SetActive (false);
		fondEspagnol.SetActive (false);
		fondRusse.SetActive (false);
		fondNeerlandais.SetActive (true);
		CacherPanel();
	} 
	#endregion CHANGEMENT DE LANGUE
	#region A PROPOS
	public void CloseAbout(){
		// The choice between the two about panels rests on nomLogiciel. OpenAbout and CloseAbout
		// must use the same test.
		if (sceneManager.nomLogiciel.Contains("Studio DMX")) {
			panelAbout.SetActive (false);
		} else {
			panelAbout2.SetActive(false);
		}
	}
	public void OpenAbout(){
		if (sceneManager.nomLogiciel.Contains("Studio DMX")) {
			panelAbout.SetActive (true);
		} else {
			panelAbout2.SetActive(true);
		}
		// The about panel is not tracked, so it stays open when CacherPanel runs right after it.
		CacherPanel ();
	}  
	#endregion REGION A PROPOS
	#region FONCTIONS AUX BOUTON DU MENU
	public void ChangeModeCamera(){
		camManager.ChangeModeCamera ();
	}
	
	//fonction appelée en tant que callback lors du changement de mode de camera
	public void changeCouleurModeCam(bool ortho){
		if (ortho) {
			gaoImageOrtho.SetActive (true);
			gaoImagePersp.SetActive (false);
		} else {
			gaoImageOrtho.SetActive (false);
			gaoImagePersp.SetActive (true);
		}
	}
	
	public void ChangePositionCameraDessus(){
		// While the bar is locked, camera views change without closing the open panel.
		if(!VerrousBarre)
			CacherPanel ();
		moveCam.camDestination = movePositionCam.PositionCam.vue_dessus;
		moveCam.changeCamera();
	}
	public void ChangePositionCameraDessous(){
		if(!VerrousBarre)
			CacherPanel ();
		moveCam.camDestination = movePositionCam.PositionCam.vue_dessous;
		moveCam.changeCamera();
	}
	public void ChangePositionCameraGauche(){
		if(!VerrousBarre)
			CacherPanel ();
		moveCam.camDestination = movePositionCam.PositionCam.vue_gauche;
		moveCam.changeCamera();
	}
	public void ChangePositionCameraDroit(){
		if(!VerrousBarre)
			CacherPanel ();
		moveCam.camDestination = movePositionCam.PositionCam.vue_droite;
		moveCam.changeCamera();
	}
	public void ChangePositionCameraFond(){
		if(!VerrousBarre)
			CacherPanel ();
		moveCam.camDestination = movePositionCam.PositionCam.vue_dos;
		moveCam.changeCamera();
	}
	public void ChangePositionCameraFace(){
		if(!VerrousBarre)
			CacherPanel ();
		moveCam.camDestination = movePositionCam.PositionCam.vue_face;
		moveCam.changeCamera();
	}	
	
	//fonction appelée pour capturer l'image de la scène
	public void capturerImage(){
		CacherPanel ();
		capturer.capturer();
	}
	
	
	//AfficherNouvelleScene
	public void AfficherNouvelleScene(){
		CacherPanel ();
		
		// The save prompt appears only when the scene is unsaved and has objects; an empty scene
		// goes straight through.
		if (!ConfigManager.dejaSauvegarderScene && managerObj.listeObjets.Count > 0) {
			sceneManager.initActionSuivante (SceneManager.ActionSuivante._Nouveau);
			//proposer de sauvegarder l'ancienne scene avant de créer la nouvelle
			sceneManager.afficherChoixSauvegarde (gameObject, "ActiverNouvelleScene");
		} else {
			ActiverNouvelleScene ();
		}
	}
	
	public void ActiverNouvelleScene(){
		managerObj.DeSelectionner ();
		panelNouvelScene.SetActive (true);
		sceneManager.actionNext = SceneManager.ActionSuivante._None;
	}
	
	public void newScene(){
		// The unit is set before NouvelleScene runs.
		if (toggleUniteMetre.isOn) {
			ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Metrique;
			sceneManager.SceneUnitee(true);
		} else {
			ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Pieds;
			sceneManager.SceneUnitee(false);
		}

		// The trusses are cleared before NouvelleScene.
		managerTruss.Structure.Clear ();
		panelNouvelScene.SetActive (false);
		sceneManager.NouvelleScene ();
		
		// When the environment button image is inactive, the scene is opened. Otherwise the number
		// cubes are shown only for an indoor environment.
		if (sceneManager.gaoImageButtonEnv.activeSelf == false) {
			sceneManager.OuvrirScene ();
		} else {
			if (sceneManager.sceneReg.interieurEnv == true) {
				sceneManager.sceneReg.afficheCubeChiffre ();			
			} else {
				sceneManager.sceneReg.cacherCubeChiffre ();
			}
		}

		//Ouvrir la boite de texture dans le nouveau projet.
		texturePanel.OuvrirWindow ();
	}
	//Afficher et fermer le panel des boutons
	public void showButtonCam(){
		if(panelButtonCam.activeSelf){
			panelButtonCam.SetActive(false);
		}else{
			panelButtonCam.SetActive(true);
		}
	}
	
	//lance le pdf du manuel
	public void afficherFenetreManuel(){
		// Only French gets the French manual; every other language falls back to English.
		if (langueManager.currentLangue == LangueManager.TypeLangue._Francais ) {
			afficherFenetreFr();
		} else {
			afficherFenetreEn();
		}
	}
	public void afficherFenetreFr(){
		gaoManuelFr.SetActive (true);
	}
	public void afficherFenetreEn(){
		gaoManuelEn.SetActive (true);
	}
	
	//Methode appelée par le panel d'aide lors du clique sur le bouton manuel.
	public void activerFenetreAide(){
		// The French manual opens only in French and outside the OEM_PELBETEC_LIGHTING id. It is
		// tracked so CacherPanel closes it, and limiteHaute is raised to 250 while it is open.
		if (langueManager.currentLangue == LangueManager.TypeLangue._Francais && managerOEM.idOem != IdOEM.OEM_PELBETEC_LIGHTING) {
			gaoManuelFr.SetActive (true);
			lastPanelVisible.Add(gaoManuelFr);
		} else {
			gaoManuelEn.SetActive (true);
			lastPanelVisible.Add(gaoManuelEn);
		}
		camManager.limiteHaute = 250f;
	}
	
	/*Methode appelée par les differentes fenetre manuel (Fr, En)
	 * Cette méthode affiche les PDF de manuel assiscié au clic où l'on est
	 */
	public void afficherManual(int indice){
		string chemin = string.Empty;
		string add = string.Empty;
		string dossierManuel =  string.Empty;
		string remonterLangue = string.Empty;
		
		// On macOS, dataPath points inside the app bundle, so one more level is climbed to reach
		// the folder beside the app.
		if(Application.platform == RuntimePlatform.OSXPlayer){
			add = "/..";
		}
		// For this OEM the en/../ segment cancels out, so the file resolves directly under
		// Manuals.
		if(managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING){
			dossierManuel = string.Empty;
			remonterLangue = "../";
		} else {
			dossierManuel = "studio/";
		}
		
		//Switch pour charger le bonne manuel par rapport au click fait dans le panel Aide dans le mode anglais.
		switch (indice) {
		case 0:
			if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
				chemin = Application.dataPath + add + "/../Manuals/How to create a stage.pdf";
			} else {
				// For example, on Windows without that OEM, index 0 gives dataPath +
				// "/../Manuals/studio/en/How to create a stage.pdf".
				chemin = Application.dataPath + add + "/../Manuals/" + dossierManuel + "en/" + remonterLangue + "How to create a stage.pdf";
			}
			break;
			
		case 1:
			string fichierProjecteurs = "How to manage 3D lighting fixtures.pdf";
			if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
				fichierProjecteurs = "How to manage fixtures.pdf";
				chemin = Application.dataPath + add + "/../Manuals/" + fichierProjecteurs;
			} else {
				chemin = Application.dataPath + add + "/../Manuals/" + dossierManuel + "en/" + remonterLangue + fichierProjecteurs;
			}
			break;
		case 2:
			string fichierStructures = "How to assembly trusses.pdf";
			if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
				fichierStructures = "How to assemble trusses.pdf";
				chemin = Application.dataPath + add + "/../Manuals/" + fichierStructures;
			} else {
				chemin = Application.dataPath + add + "/../Manuals/" + dossierManuel + "en/" + remonterLangue + fichierStructures;
			}
			break;
		case 3: 
			string fichierAnimation = "How to create a camera animation.pdf";
			if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
				fichierAnimation = "How to animate a stage.pdf";
				chemin = Application.dataPath + add + "/../Manuals/" + fichierAnimation;
			} else {
				chemin = Application.dataPath + add + "/../Manuals/" + dossierManuel + "en/" + remonterLangue + fichierAnimation;
			}
			break;
		// Indices outside 0 to 3 leave chemin empty, and it is still passed to Process.Start.
		default:
			break;
		}
		CacherPanel ();
		if(Application.platform == RuntimePlatform.OSXPlayer){
			// On macOS the path is turned into a file URL before Process.Start hands it to the
			// system to open.
			chemin = "File:///" + chemin;
		}
		UnityEngine.Debug.Log (" chemin : " + chemin);
		System.Diagnostics.Process.Start(chemin);
	}
	
	/*Methode appelée par les differentes fenetre manuel
	 * Cette méthode affiche les PDF de manuel assiscié au clic où l'on est
	 */	
	public void afficherManualFr(int indice){
		// Same layout as afficherManual but with fixed French file names. For example, index 2 on
		// Windows without the OEM gives dataPath + "/../Manuals/studio/fr/Comment assembler des
		// structures.pdf".
		string chemin = string.Empty;
		string add = string.Empty;
		string dossierManuel = string.Empty;
		if(Application.platform == RuntimePlatform.OSXPlayer){
			add = "/..";
		}
		if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
			dossierManuel = "SceniQ 3D/";
		} else {
			dossierManuel = "studio/";
		}
		//Switch pour charger le bonne manuel par rapport au click fait dans le panel Aide dans le mode français.
		switch (indice) {
		case 0:
			chemin = Application.dataPath + add + "/../Manuals/" + dossierManuel + "fr/Comment creer une scene.pdf";
			break;
			
		case 1:
			chemin = Application.dataPath + add + "/../Manuals/" + dossierManuel + "fr/Comment gerer les projecteurs.pdf";
			break;
		case 2:
			chemin = Application.dataPath + add + "/../Manuals/" + dossierManuel + "fr/Comment assembler des structures.pdf";
			break;
		case 3: 
			chemin = Application.dataPath + add + "/../Manuals/" + dossierManuel + "fr/Comment animer la scene 3D.pdf";
			break;
		default:
			break;
		}
		CacherPanel ();
		if(Application.platform == RuntimePlatform.OSXPlayer){
			chemin = "File:///" + chemin;
		}
		System.Diagnostics.Process.Start(chemin);
	}
	
	//verrouille la barre des outils pour ne plus rien changer dans les panel de la scène
	public void verrouillerBarre () {
		// Each call flips the lock. The sprite pair used depends on the OEM id.
		VerrousBarre = !VerrousBarre;
		if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
			if (VerrousBarre) {
				image.sprite = cadenasLockPelbetec;
			} else {
				image.sprite = cadenasPelbetec;
			}
		} else {
			if (VerrousBarre) {
				image.sprite = cadenasLock;
			} else {
				image.sprite = cadenas;
			}
		}
	}
	//cette fonction force le verrouillage de la barre
	public void verrouillerBarreForcing(){
		// The lock is always true here, so only the locked sprites are ever applied.
		VerrousBarre = true;
		if (managerOEM.idOem == IdOEM.OEM_PELBETEC_LIGHTING) {
			if (VerrousBarre) {
				image.sprite = cadenasLockPelbetec;
			}
		} else {
			if (VerrousBarre) {
				image.sprite = cadenasLock;
			}
		}
	}

	//fonction affichant le panel des structures truss
	public void afficherPanelTruss(){
		//fermer le panel afin de ne pas cacher la structure truss
		texturePanel.FermerWindow ();
		managerTruss.afficherPanelTruss ();
		// CacherPanel runs last, so its reset of the texture and truss offsets to -50 is what
		// stays in effect.
		CacherPanel();
	}
	
	//Epingler la fenetre pour ne plus un passer d'une fenetre a une autre afin c dessinner
	public void EpinglerWindows(){
		// With no WindowOnTop, the pin state and its indicator stay unchanged.
		if (windowOnTop == null) {
			return;
		}
		
		// bWindowTop mirrors the pin state, and imageOnTop is shown only while the window is
		// pinned.
		if(bWindowTop == true){
			windowOnTop.DePingler();
			bWindowTop = false;
			imageOnTop.SetActive(false);
		} else {
			windowOnTop.Epingler();
			bWindowTop = true;
			imageOnTop.SetActive(true);
		}
	}
	#endregion FONCTION AUX BOUTON DU MENU
}
