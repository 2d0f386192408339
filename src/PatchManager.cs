/*
 * Turns a patch, given as XML text in fichierName, into lighting fixtures in the scene and keeps
 * them fed with DMX values. MiseAJour walks the XML with one shared XmlReader and builds profiles
 * with their channels and presets, matrix descriptions and a list of Fixture entries;
 * lireXmlPreset and readChannelBeam read ahead on the same reader. PatcherCo saves the placement
 * of the patched projectors as Transfo entries and destroys them. It then instantiates a prefab
 * per fixture through AjouterProjecteur, restores or lays out its position, wires matrices and
 * groups, sorts the list by universe and address and rebuilds clones. Building a projector copies
 * each profile channel into ChannelData and PresetData components and attaches one effect
 * component per preset, with shared counters for gobo wheel numbering. Once client.PatchOK is set
 * after the patch, every FixedUpdate copies each projector's channel values from the client's DMX
 * buffer.
 */
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime;


public class PatchManager : MonoBehaviour {

	/// <summary>
	/// Fixtures read by MiseAJour for the patch in progress. PatcherCo empties it at the end, so
	/// ExisteDeja only finds matches while a patch runs.
	/// </summary>
	public List<Fixture> listeFixture;
	/// <summary>
	/// Every projector in the scene, patched or clone. PatcherCo sorts it by universe then start
	/// address; projectors added later by duplication are appended at the end. Run numbering in
	/// selectionner and the show/hide slider follow this order.
	/// </summary>
	public List<Projecteur> listeProjecteur;
	/// <summary>
	/// Saved placements of projectors destroyed by DetruireAllProjecteur or captured by initialise,
	/// looked up by getTransfo. Its count also decides which fixtures PatcherCo treats as new.
	/// </summary>
	public List<Transfo> listeTransfo;

	/// <summary>
	/// Prefabs picked by hard-coded index in getPrefabViaPatch and by name in getPrefabViaXml, so
	/// the order of this array is part of the mapping.
	/// </summary>
	public GameObject[] tabPrefab;
	public int nbCones=10;
	/// <summary>
	/// Channel index of the last gobo preset handled by AjouterComponent. A gobo preset on a
	/// different index starts a new wheel. Reset to -1 before each projector is built.
	/// </summary>
	private int lastIndexChannel=-1;
	/// <summary>
	/// Matrix id of the LPLibrary element being parsed, -1 when it has none. It is copied into each
	/// following LPFixture and used by LPMatrix.
	/// </summary>
	private int LPMatrixId=-1;
	
	public static GameObject prefabForPrisme;

	/// <summary>
	/// Fixture count declared by the LPNumber attribute of LPPatch. It is compared with the
	/// projector count from before the patch to decide whether the patch changed.
	/// </summary>
	public int nbAppareils=0;

	/// <summary>
	/// Parsing state shared by MiseAJour and its helpers: the current library profile, the last
	/// preset built, the current channel and the current fixture. CreationPresetDefault reads
	/// TimePan and AmpliPan from profile, so a library must open before any presets are read.
	/// </summary>
	private Profile profile;
	private Preset preset;
	private Channel channel;
	private Fixture fixture;

	public ObjectManager objManager;
	public SocketClient client;
	public ProfileManager managerProfile;

	private GameObject gaoProjecteur;

	/// <summary>
	/// One reader shared by MiseAJour, every GetParam overload, lireXmlPreset and readChannelBeam.
	/// The helpers advance it, so any element they consume is never seen by the main loop of
	/// MiseAJour.
	/// </summary>
	private XmlReader reader;

	/// <summary>
	/// Set elsewhere to ask for a patch. FixedUpdate clears it and acts once.
	/// </summary>
	public bool necessiteUpdatePatch=false;

	public GameObject windowPatch;
	public RectTransform WorkInProgress;

	public ModeManager modeManager;
	/// <summary>
	/// Holds the patch XML itself, not a path: MiseAJour reads it through a StringReader. An empty
	/// string means no patch.
	/// </summary>
	public string fichierName;


	/// <summary>
	/// Wheel number handed to the next new RoueGobos. It is incremented before use, so the first
	/// wheel of a projector gets 1.
	/// </summary>
	public int numRoue=0;

	public GameObject panelChoixSave;

	public GameObject fenetreDemo;

	/// <summary>
	/// Sum of nbCanaux over the projectors built during a patch, compared with
	/// SocketClient.Limit.nbCanaux to decide on the demo window.
	/// </summary>
	public int nbCanauxUsed=0;
	/// <summary>
	/// Spacing and size of each matrix, saved by nettoyageMatrix at the matrix's index.
	/// GenererMatrix uses them to restore a spacing when the grid size is unchanged.
	/// </summary>
	public List<tmpEcartMat> listeEcart;

	public WindowScene windowScene;
	/// <summary>
	/// Index in MatriceManager of the last matrix that received a fixture with no saved placement.
	/// GenererMatrix starts from it.
	/// </summary>
	private int indiceNewMat;
	public bool newMat = false;

	/// <summary>
	/// Slider fraction at the last show/hide. It starts at 1, with all projectors shown.
	/// </summary>
	private float lastCoef=1f;
	public Slider sliderPourcent;

	// Use this for initialization
	void Start () {
		// The lists are created here, so any content set in the inspector is replaced when the
		// component starts.
		listeFixture = new List<Fixture> ();
		listeProjecteur = new List<Projecteur> ();
		listeTransfo = new List<Transfo> ();
		listeEcart = new List<tmpEcartMat> ();
	}

	
	/// <summary>
	/// Runs every physics step. It handles a pending patch request, then pushes DMX values while
	/// the patch is valid.
	/// </summary>
	void FixedUpdate () {
		if (necessiteUpdatePatch) {
			// The flag is cleared before acting, so a request is handled only once, even while the
			// delayed patch of WaitForPatcher is still waiting.
			necessiteUpdatePatch = false;
			// Without automatic patching, the user confirms through the patch window. Otherwise
			// the patch runs after the 1.5 s wait in WaitForPatcher.
			if (!ConfigManager.patchAuto) {
				AfficherPanelPatch();
			} else {
				StartCoroutine("WaitForPatcher");
			}
		}

		// patienterValiderPatch sets client.PatchOK 0.2 s after a patch, so DMX values reach the
		// projector list only after it has been rebuilt.
		if (client.PatchOK){
			AffecterDmx();
		}

	}

	/// <summary>
	/// Ctrl plus a digit, on the main row or the keypad, selects the projectors of the nth run of
	/// one profile, with 0 standing for 10. The keys are ignored while ModeManager.isWindow is set.
	/// </summary>
	void LateUpdate () {
		if (!ModeManager.isWindow) {
			if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) {
				if (Input.GetKeyDown (KeyCode.Keypad1) || Input.GetKeyDown (KeyCode.Alpha1)) {
					selectionner (1);
				}
				if (Input.GetKeyDown (KeyCode.Keypad2) || Input.GetKeyDown (KeyCode.Alpha2)) {
					selectionner (2);
				}
				if (Input.GetKeyDown (KeyCode.Keypad3) || Input.GetKeyDown (KeyCode.Alpha3)) {
					selectionner (3);
				}
				if (Input.GetKeyDown (KeyCode.Keypad4) || Input.GetKeyDown (KeyCode.Alpha4)) {
					selectionner (4);
				}
				if (Input.GetKeyDown (KeyCode.Keypad5) || Input.GetKeyDown (KeyCode.Alpha5)) {
					selectionner (5);
				}
				if (Input.GetKeyDown (KeyCode.Keypad6) || Input.GetKeyDown (KeyCode.Alpha6)) {
					selectionner (6);
				}
				if (Input.GetKeyDown (KeyCode.Keypad7) || Input.GetKeyDown (KeyCode.Alpha7)) {
					selectionner (7);
				}
				if (Input.GetKeyDown (KeyCode.Keypad8) || Input.GetKeyDown (KeyCode.Alpha8)) {
					selectionner (8);
				}
				if (Input.GetKeyDown (KeyCode.Keypad9) || Input.GetKeyDown (KeyCode.Alpha9)) {
					selectionner (9);
				}
				if (Input.GetKeyDown (KeyCode.Keypad0) || Input.GetKeyDown (KeyCode.Alpha0)) {
					selectionner (10);
				}
			}
		}
	}

	/// <summary>
	/// Walks listeProjecteur in its order and numbers each run of consecutive projectors sharing a
	/// profile, starting at 1. Every projector of run indice is selected. With profiles A, A, B, A
	/// the runs are 1, 1, 2, 3, so indice 3 selects only the last A. Projectors before the first
	/// non-null profile stay in run 0 and are never selected.
	/// </summary>
	public void selectionner(int indice){
		objManager.DeSelectionner ();
		// Multi-select is on during the walk so that each Select2 adds to the selection, and it is
		// turned off again afterwards.
		objManager.gizmoControl.multiSelect = true;
		int i = 0;
		Profile p = null;
		foreach (Projecteur proj in listeProjecteur) {
			if( p != proj.profile){
				i++;
				p = proj.profile;
			}
			if (i == indice) {
				proj.selectG.Select2 ();
			}
		}
		objManager.gizmoControl.multiSelect = false;
	}

	/// <summary>
	/// Selects every projector whose profile has the same nomProfile as pp, wherever it sits in the
	/// list. A null pp returns at once, without even clearing the current selection.
	/// </summary>
	public void selectionner(Profile pp){
		if (pp == null) {
			return;
		}
		objManager.DeSelectionner ();
		objManager.gizmoControl.multiSelect = true;
		foreach (Projecteur proj in listeProjecteur) {
			// A clone not rebuilt by the patch has no profile yet and is not of any type.
			if (proj.profile != null && pp.nomProfile == proj.profile.nomProfile) {
				proj.selectG.Select2 ();
			} 
		}
		objManager.gizmoControl.multiSelect = false;
	}

	/// <summary>
	/// Calls DesactiverProjector on every projector in the list, clones included.
	/// </summary>
	public void DesactiverAllProjector(){
		foreach (Projecteur p in listeProjecteur) {
			p.DesactiverProjector();
		}
	}

	public void ActiverAllProjector(){
		foreach (Projecteur p in listeProjecteur) {
			p.ActiverProjector();
		}
	}

	public void ChangerAdresseDMX(bool showAdresseDMX){
		foreach (Projecteur p in listeProjecteur) {
			p.showAdresse(showAdresseDMX);		
		}
	}

	/// <summary>
	/// Copies each projector's slice of client.bufferTotal into it: nbCanaux values from its
	/// zero-based start address, offset by 512 per universe. For universe 1, address 10 and 3
	/// channels, indexes 522, 523 and 524 are passed. Projectors without a profile are skipped.
	/// </summary>
	public void AffecterDmx(){
		foreach (Projecteur p in listeProjecteur) {
			if (p.profile != null) {
				int end = p.adresseDmxDepart + p.profile.nbCanaux;
				for (int i = p.adresseDmxDepart; i < end; i++) {
					int canal = p.univers*512 + i;
					p.AffecterDmx (canal, client.bufferTotal [canal]);
				}
			}
		}
	}

	public void CacherPanelPatch(){
		windowPatch.SetActive (false);
	}

	public void AfficherPanelPatch(){
		windowPatch.SetActive (true);
	}
	
	/// <summary>
	/// Runs the patch at once, without the wait used by the automatic patch.
	/// </summary>
	public void Patcher(){
		PatcherCo ();
	}

	/// <summary>
	/// Starts an empty patch. When the current patch has projectors and has not been saved, the
	/// save choice panel is shown with this object and the method name NewPatch as its target,
	/// instead of clearing right away.
	/// </summary>
	public void NouveauPatch(){
		SceneManager sceneM = gameObject.GetComponent<SceneManager>();
		// Records _NouveauPatch as the pending scene action before the choice is made. NewPatch
		// sets it back to _None.
		sceneM.initActionSuivante(SceneManager.ActionSuivante._NouveauPatch);
		if (!ConfigManager.dejaSauvegarderPatch && (listeProjecteur.Count > 0)) {
			afficherChoixSauvegarde (this.gameObject, "NewPatch");
		} else {
			NewPatch ();
		}
	}


	/// <summary>
	/// Removes every projector, clones included, and every saved placement, asks the client for the
	/// target patch, and blanks the patch name in the scene configuration.
	/// </summary>
	public void NewPatch(){
		listeTransfo.Clear ();
		// listeTransfo is emptied just before and DetruireAllProjecteur refills it. ExisteDeja
		// only matches entries of listeFixture, which PatcherCo empties when it finishes, so these
		// entries carry no placement.
		DetruireAllProjecteur(true);
		client.EnvoiDemandePatchCible ();

		nbCanauxUsed = 0;

		SceneManager sceneM = GetComponent<SceneManager>();


		if (sceneM != null) {
			sceneM.nomPatch = string.Empty;
			ConfigManager.modifierName (sceneM.nomScene, sceneM.nomPatch, false);
		}

		sceneM.actionNext = SceneManager.ActionSuivante._None;
	}

	/// <summary>
	/// Prepares the TypeConfirmation of panelChoixSave with mode 1, the target object and the
	/// method name, then shows the panel. The panel is shown even when it has no TypeConfirmation.
	/// </summary>
	public void afficherChoixSauvegarde(GameObject gao,string name){

        TypeConfirmation type = panelChoixSave.GetComponent<TypeConfirmation>();


        if (type != null) {
            type.init(1);
            type.cible = gao;
            type.nomFonction = name;
        }

        panelChoixSave.SetActive(true);

    }

	/// <summary>
	/// Saves the spacing and size of each current matrix into listeEcart at the same index, then
	/// empties MatriceManager so that MiseAJour rebuilds the matrices from the XML.
	/// </summary>
	public void nettoyageMatrix(){

		// Only the current matrices are saved: a patch that skipped GenererMatrix left its entries here.
		listeEcart.Clear ();
		for (int i = 0; i < objManager.MatriceManager.Count; i++) {
			listeEcart.Add( new tmpEcartMat (objManager.MatriceManager [i].interDistX, objManager.MatriceManager [i].interDistY,objManager.MatriceManager [i].nbX,objManager.MatriceManager [i].nbY));
		
		}
		objManager.MatriceManager.Clear ();
	}


	/// <summary>
	/// Waits 1.5 s before the automatic patch that FixedUpdate starts, then runs PatcherCo.
	/// </summary>
	public IEnumerator WaitForPatcher(){
		yield return new WaitForSeconds (1.5f);
		PatcherCo ();

		yield return null;
	}

	/// <summary>
	/// Applies the patch XML. The placements of the patched projectors are saved and the projectors
	/// destroyed. Each parsed fixture is then rebuilt, at its saved placement or on a grid.
	/// Matrices, groups and clones are brought into line, and the DMX flow is enabled 0.2 s later.
	/// Clones survive the rebuild and are reattached to patched projectors by start address.
	/// </summary>
	void PatcherCo(){
		listeTransfo.Clear ();
		// Matrix spacing is saved before parsing, because MiseAJour adds fresh MatrixInfo entries
		// for the new patch.
		nettoyageMatrix ();

		// With no XML the scene is emptied, clones included. The patch is marked as changed only
		// if the last parsed patch declared fixtures.
		if (fichierName.Length <= 0) {
			if (nbAppareils > 0) {
				DetruireAllProjecteur(true);
				ConfigManager.modifierPatch();
			}
			CacherPanelPatch ();
			return;
		}

		// Projector count before the patch, clones included, compared with the new declared
		// fixture count at the end.
		int nbProjOld = listeProjecteur.Count;

		// Parsing must come before the destruction: ExisteDeja matches each projector against the
		// new listeFixture to keep its placement.
		MiseAJour ();
		// Only patched projectors are destroyed. Clones stay in listeProjecteur and are checked
		// after the rebuild.
		DetruireAllProjecteur (false);

        string nameProfile = string.Empty;
        string nameFixt = string.Empty;

        Quaternion quater = Quaternion.identity;
        // Grid origin for fixtures without a saved placement. posOrigine keeps it so each new row
        // can start from it again.
        Vector3 position = new Vector3(-2.5f, 0.8f, -2f);
        Vector3 posOrigine = position;
        Profile3D p = null;
        List<Vector3> listeSousObj = new List<Vector3>();
        int[] tabParam = null;
        List<Color> listeCol = new List<Color>();
        nbCanauxUsed = 0;
        indiceNewMat = 0;
        newMat = false;
        // Group of the saved placement, -1 for none. It is reset once the fixture has been put in
        // its group.
        int indiceGrp=-1;
		string nomGrp = string.Empty;
		Vector3 posGrp=Vector3.zero;

        // A negative size tells AjouterProjecteur to use the profile size instead of a saved one.
        Vector3 dimens = new Vector3(-1,-1,-1);

		int compteurX = 0;
		bool finishLimit = false;
		int id = 0;
        for (int i = 0; i < listeFixture.Count; i++)
        {
			// A SocketClient.limited value of 1 or more means no limit. Otherwise only the first
			// Limit.nbProj fixtures are built, and the rest only raise finishLimit.
			if (SocketClient.limited >= 1 || (SocketClient.limited <= 0 && (i < SocketClient.Limit.nbProj))) {
				id = listeFixture [i].id;
				Transfo t = new Transfo ();
				// Only the first listeTransfo.Count fixtures, one per destroyed projector, look up
				// a saved placement by id. Later ones are laid out as new and join no group.
				if (i < listeTransfo.Count) {
					t = getTransfo (id);
				} else {
					indiceGrp = -1;
				}
            
				// A saved placement is recognised by its profil. Without one, the fixture goes to
				// the layout branch.
				if (t.profil != null) {
					// position is shared with the layout branch, so a new fixture placed after a
					// restored one starts next to the restored position.
					position = t.position;
					dimens = t.dimActuel;
					quater = t.rotation;
					p = t.profil;
					if (t.indiceGroupe != -1) {
						indiceGrp = t.indiceGroupe;
						nomGrp = t.nomGrp;
						posGrp = t.positionGrp;
					}

					listeSousObj.Clear ();
					// The six parameters are copied into a new array for this fixture.
					tabParam = new int[6]; 
					for (int j = 0; j < 6; j++) {
						tabParam [j] = t.parametre [j];
					}

					if ((t.listeAlpha != null) && t.listeAlpha.Count > 0) {
						for (int h = 0; h < t.listeAlpha.Count; h++) {
							listeSousObj.Add (t.listeAlpha [h]);
						}
					}

					// Saved default colours are appended to listeCol, which is emptied at the end
					// of every pass.
					if (t.listeCouleur != null) {
						foreach (Color c in t.listeCouleur) {
							listeCol.Add (c);
						}
					}

				} else {
					// The fixture name must contain a dot. The part before the first dot is the
					// profile key compared with the previous laid-out fixture.
					nameProfile = listeFixture [i].name.Substring (0, listeFixture [i].name.IndexOf ("."));
					quater = Quaternion.identity;
					dimens = new Vector3 (-1, -1, -1);
					// A new fixture takes its settings from its profile, not from the fixture
					// restored before it.
					p = null;
					listeSousObj.Clear ();
					listeCol.Clear ();

					// A new profile starts a new row 0.8 higher in y, back at the original x and
					// z. The first fixture (i 0) does not lift the first row. For example, three
					// profile types placed in turn sit at y = 0.8, 1.6 and 2.4.
					if ((i > 0) && (nameProfile != nameFixt)) {
						position.x = posOrigine.x;
						position.y += 0.8f;
						position.z = posOrigine.z;
						compteurX = 0;
					}

					// After ten fixtures in one row, the next one starts a new row 0.8 further in
					// z, back at the starting x. With twelve fixtures of one profile, the 11th and
					// 12th sit on the second row.
					if (compteurX >= 10) {
						position.z += 0.8f;
						position.x = posOrigine.x;
						compteurX = 0;
					}

					// compteurX counts the fixtures in the current row, this one included.
					compteurX++;
				}
				// AjouterProjecteur appends to listeProjecteur only on success, after the clones
				// kept by DetruireAllProjecteur: the fixture just added is the last one.
				AjouterProjecteur (listeFixture [i], position, quater, listeSousObj, tabParam, listeCol, dimens, p);
				Projecteur ajoute = listeProjecteur [listeProjecteur.Count - 1];

				// A fixture of a matrix library is stored in its matrix's positionProj grid at its
				// LPPosX and LPPosY cell, and the projector keeps the matrix id and the cell.
				int indiceMatInfo = objManager.getMatrixInfoIndex (listeFixture [i].idMatrice);
				if(indiceMatInfo>=0){
					newMat = false;
					// A fixture with no saved placement marks the matrix as new and records its
					// index for GenererMatrix. newMat is recomputed for every fixture, so the flag
					// written reflects the last fixture of that matrix.
					if (i >= listeTransfo.Count) {
						indiceNewMat = indiceMatInfo;
						newMat = true;
					}
					objManager.MatriceManager[indiceMatInfo].positionProj[listeFixture[i].indiceXmat,listeFixture[i].indiceYmat] = ajoute;
					ajoute.idMatrix = listeFixture[i].idMatrice;
					ajoute.matricePosX = listeFixture[i].indiceXmat;
					ajoute.matricePosY = listeFixture[i].indiceYmat;
					objManager.MatriceManager[indiceMatInfo].id = listeFixture[i].idMatrice;
					objManager.MatriceManager[indiceMatInfo].nouveau = newMat;
				}

				// The restored group is rebuilt with its saved name, id and position, and the
				// projector is moved into it.
				if (indiceGrp != -1) {
					objManager.MettreDansGroupe (nomGrp, ajoute.gameObject, indiceGrp,posGrp);
					indiceGrp = -1;
				}

				// The next x is one collider width times 1.2, in world scale, to the right of this
				// projector. This also runs for restored fixtures.
				position.x += ajoute.GetComponent<BoxCollider> (). size.x * 1.2f*ajoute.transform.localScale.x;
				// Restored fixtures do not update nameProfile, so nameFixt keeps the profile key
				// of the last laid-out fixture.
				nameFixt = nameProfile;
            } else if(SocketClient.limited <= 0){
				finishLimit = true;
			}

			// Both lists are emptied on every pass, so the colours and angles of one fixture are
			// never passed to the next.
			listeCol.Clear ();
			listeSousObj.Clear();
        }
			
		// Sorting by universe then address sets the order used by run selection and by the
		// show/hide slider.
		MettreDansOrdre ();

		// In limited mode, the demo window opens when the built fixtures use more channels than
		// allowed or when fixtures were skipped.
		if (SocketClient.limited <= 0 && (nbCanauxUsed > SocketClient.Limit.nbCanaux) && fenetreDemo) {
			fenetreDemo.SetActive (true);
		}
		if(finishLimit && fenetreDemo){
			fenetreDemo.SetActive (true);
		}

		// Matrices are laid out only when some fixtures had no saved placement. A fully restored
		// patch keeps the restored positions.
		if (objManager.MatriceManager.Count > 0 && listeTransfo.Count < listeFixture.Count) {
			GenererMatrix ();
		}
        // The fixture list only lives for one patch, so ExisteDeja finds nothing afterwards.
        listeFixture.Clear();

		if (windowScene != null && windowScene.gameObject.activeSelf) {
			windowScene.updateListe ();
		}

		// Each clone not built yet (read from a scene file: no channels) is built from the non-clone
		// at the same start address, with that fixture's profile and channels. Built clones are
		// kept as they are: building again would add a second set of beams, materials and channels.
		foreach (Projecteur p2 in listeProjecteur) {
			if(p2.isClone && p2.listeChannel.Count == 0){
				Projecteur projModelInitial = getProjecteur(p2.adresseDmxDepart,p2.univers);
				if(projModelInitial != null){
					p2.profile = projModelInitial.profile;
					if (p2.prof3D == null) {
						Debug.Log (" pr prof3d est null");
					}
					InitProjecteur(p2, projModelInitial.prof3D);
					
				}
			}
		}

		// This runs after the clones are rebuilt, so clones are checked against the rebuilt,
		// sorted patched projectors.
		SupprimerCloneObsolete ();

		// The coroutine sets client.PatchOK after 0.2 s, which lets FixedUpdate start calling
		// AffecterDmx.
		StartCoroutine ("patienterValiderPatch");


		CacherPanelPatch ();

		// The patch is marked as changed when the declared fixture count differs from the
		// projector count taken before the patch, clones included.
		if (nbProjOld != nbAppareils) {
			ConfigManager.modifierPatch ();
		}
	}

	/// <summary>
	/// Places each matrix from indiceNewMat on through objManager.positionnerMatrixSpecific. The
	/// spacing is the matrix's own interDist, replaced by the spacing saved in listeEcart at the
	/// same index when the grid size is unchanged, and always made positive. When there are fewer
	/// saved placements than cells, the offset is the second dimension of positionProj times pasY:
	/// 3 and 0.5 give 1.5.
	/// </summary>
	public void GenererMatrix(){
		for (int i = indiceNewMat; i < objManager.MatriceManager.Count; i++) {

			float pasX = objManager.MatriceManager [i].interDistX;
			float pasY = objManager.MatriceManager [i].interDistY;

			if (listeEcart.Count > i && listeEcart[i].nbX == objManager.MatriceManager [i].nbX && objManager.MatriceManager [i].nbY == listeEcart[i].nbY) {
				pasX = listeEcart [i].ecartX;
				pasY = listeEcart [i].ecartY;
			}

			if(pasX<0){
				pasX=-pasX;
			}
			if(pasY<0){
				pasY=-pasY;
			}

			int longueurX = objManager.MatriceManager [i].positionProj.GetLength (1);
			float posDeplX=0f;
			int nbMatrix = objManager.MatriceManager [i].nbX * objManager.MatriceManager [i].nbY;
			if (listeTransfo.Count < (nbMatrix)) {
				posDeplX = longueurX * pasY;
			}

			objManager.positionnerMatrixSpecific (pasX, pasY,i,posDeplX);
		}
		// Saved spacings are used once. The next patch saves fresh ones through nettoyageMatrix.
		listeEcart.Clear ();
	}

	/// <summary>
	/// Returns the first saved placement whose indiceProj equals id, or a new Transfo when none
	/// does.
	/// </summary>
	public Transfo getTransfo(int id){		
		foreach (Transfo t in listeTransfo) {
			if (t.indiceProj == id) {
				return t;
			}
		}
		return new Transfo();
	}

	/// <summary>
	/// Replaces listeProjecteur with a new list sorted by universe, then by start address. Equal
	/// keys keep their order, since OrderBy is stable.
	/// </summary>
	void MettreDansOrdre(){
		listeProjecteur = listeProjecteur.OrderBy (e => e.univers).ThenBy (e => e.adresseDmxDepart).ToList ();
	}

	/// <summary>
	/// Sets client.PatchOK after 0.2 s, which starts AffecterDmx in FixedUpdate.
	/// </summary>
	public IEnumerator patienterValiderPatch(){
		yield return new WaitForSeconds (0.2f);
		client.PatchOK = true;
		yield return null;
	}




	// Méthode pour récupérer des chaines de caractéres dans la collection d'attributs
	bool GetParam (string name, out string valeur)
	{
		// Lecture de l'attribut suivant
		valeur = reader.GetAttribute (name);
		// Si l'attribut est manquant
		if (valeur == null){      
			return false; // on retourne faux
		}
		return true; 
	}

	// Méthode pour récupérer des entiers dans la collection d'attributs
	bool GetParam (string name, out int valeur)
	{
		string temp = reader.GetAttribute(name);
		if (temp == null){
			valeur = 0;
			return false;
		}
		// A present attribute that is not an integer makes int.Parse throw, and nothing here
		// catches it.
		valeur = int.Parse (temp);
		return true;
	}

	// Méthode pour récupérer des booléens dans la collection d'attributs
	bool GetParam(string name, out bool valeur)
	{
		string temp = reader.GetAttribute(name);
		if (temp == null){
			valeur = false;
			return false;
		}
		// Booleans are stored as integers: 0 is false and any other number is true. A missing
		// attribute gives false and returns false.
		int v = int.Parse(temp);
		if (v == 0){
			valeur = false;
		} else {
			valeur = true;    
		}
		return true;
	}

	// Méthode pour récupérer des octets dans la collection d'attributs
	bool GetParam(string name, out byte valeur)
	{
		string temp = reader.GetAttribute(name);
		if (temp == null){
			valeur = 0;
			return false;
		}
		// byte.Parse accepts only 0 to 255 and throws on anything else.
		valeur = byte.Parse(temp);
		return true;
	}

	// Méthode pour récupérer des couleurs dans la collection d'attributs
	bool GetParam (string name, out Color valeur)
	{
		string temp = reader.GetAttribute (name);
		if (temp == null){
			// A missing colour defaults to white.
			valeur = Color.white;
			return false;
		}
		valeur = colorFromValue (int.Parse(temp));
		return true;
	}

	/// <summary>
	/// Splits the integer into bytes with BitConverter, whose byte order follows the machine. On
	/// little-endian machines the lowest byte is red, the next green, then blue, and the top byte
	/// is ignored: 255 gives red (1, 0, 0) and 65280 gives green. Alpha is always 1.
	/// </summary>
	Color colorFromValue(int valeur)
	{
		byte[] tab = System.BitConverter.GetBytes(valeur);
		return new Color (tab[0]/255f, tab[1]/255f, tab[2]/255f, 1f);
	}

	/// <summary>
	/// Adds the default presets of a channel whose XML declares none, chosen by channel type.
	/// Channels that can be 16-bit span 0 to 65535 when either half flag is set, and 0 to 255
	/// otherwise. They get a preset only on the MSB half or on a plain 8-bit channel, so an LSB
	/// half gets none. A PAN channel with bMSB gets one PAN preset from 0 to 65535. Types not
	/// listed get nothing.
	/// </summary>
	void CreationPresetDefault(ref Channel canal){
		switch (canal.type) {
		case lpChannelType.LP_CH_PAN:	// 16bits
			int endPan=255;
			if (canal.bLSB || canal.bMSB) {
				endPan = 65535;
			}
			if (canal.bMSB || (!canal.bLSB && !canal.bMSB)) {
				// Pan and tilt defaults take their speed and amplitude from the profile being
				// parsed.
				preset = new Preset (0, endPan, lpPresetType.LP_PR_PAN, 0, profile.TimePan, profile.AmpliPan);
				canal.AjouterPreset (preset);
			}
			break;
		case lpChannelType.LP_CH_TILT:	// 16bits
			int endTilt=255;
			if (canal.bLSB || canal.bMSB) {
				endTilt = 65535;
			}
			if (canal.bMSB || (!canal.bLSB && !canal.bMSB)) {
				preset = new Preset (0, endTilt, lpPresetType.LP_PR_TILT, 0, profile.TimeTilt, profile.AmpliTilt);
				canal.AjouterPreset (preset);
			}
			break;
		case lpChannelType.LP_CH_DIMMER:
			int endDim=255;
			if (canal.bLSB || canal.bMSB) {
				endDim = 65535;
			}
			if (canal.bMSB || (!canal.bLSB && !canal.bMSB)) {
				// Dimmer defaults use white as their colour.
				preset = new Preset (0, endDim, lpPresetType.LP_PR_DIMMER, 0, 1);
				preset.couleur1 = Color.white;
				canal.AjouterPreset (preset);
			}
			break;
		case lpChannelType.LP_CH_COLOR_DIMMER:
			int endDimC=255;
			if (canal.bLSB || canal.bMSB) {
				endDimC = 65535;
			}
			if (canal.bMSB || (!canal.bLSB && !canal.bMSB)) {
				// Colour dimmer defaults use the channel's colorMax, which is read only for
				// COLOR_DIMMER and WHITE channels.
				preset = new Preset (0, endDimC, lpPresetType.LP_PR_COLORDIMMER, 0, 1);
				preset.couleur1 = canal.colorMax;
				canal.AjouterPreset (preset);
			}
			break;
		case lpChannelType.LP_CH_SPEED:
			// The speed default takes its target channel and parameter range from the channel,
			// read from LPChannelParamMin and LPChannelParamMax.
			preset = new Preset (0, 255, lpPresetType.LP_PR_SPEED, 0, 100);
			preset.target = canal.targetChannel;
			preset.ParamMax = canal.ParamMax;
			preset.ParamMin = canal.ParamMin;
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_FOCUS:
			int endFocus=255;
			if (canal.bLSB || canal.bMSB) {
				endFocus = 65535;
			}
			if (canal.bMSB || (!canal.bLSB && !canal.bMSB)) {
				preset = new Preset (0, endFocus, lpPresetType.LP_PR_FOCUS, 0, 1);
				canal.AjouterPreset (preset);
			}
			break;
		case lpChannelType.LP_CH_FROST:
			int endFrost=255;
			if (canal.bLSB || canal.bMSB) {
				endFrost = 65535;
			}
			if(canal.bMSB || (!canal.bLSB && !canal.bMSB)){
				// A frost level in percent, as the Frost effect reads it (0 to 100 widens the beam up to 2x).
				preset = new Preset (0, endFrost, lpPresetType.LP_PR_FROST, 0, 100);
				canal.AjouterPreset (preset);
			}
			break;
		case lpChannelType.LP_CH_RED:
			preset = new Preset (0, 255, lpPresetType.LP_PR_RED, 0, 100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_GREEN:
			preset = new Preset (0, 255, lpPresetType.LP_PR_GREEN, 0, 100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_BLUE:
			preset = new Preset (0, 255, lpPresetType.LP_PR_BLUE, 0, 100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_CYAN:
			preset = new Preset (0, 255, lpPresetType.LP_PR_CYAN, 0, 100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_MAGENTA:
			preset = new Preset (0, 255, lpPresetType.LP_PR_MAGENTA, 0, 100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_YELLOW:
			preset = new Preset (0, 255, lpPresetType.LP_PR_YELLOW, 0, 100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_WHITE:
			preset = new Preset (0, 255, lpPresetType.LP_PR_WHITE, 0, 100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_AMBER:
			preset = new Preset (0, 255, lpPresetType.LP_PR_AMBER, 0, 100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_HUE:
			preset = new Preset (0, 255, lpPresetType.LP_PR_HUE, 0, 100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_SATURATION:
			preset = new Preset (0, 255, lpPresetType.LP_PR_SATURATION, 0, 100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_VALUE:
			preset = new Preset (0, 255, lpPresetType.LP_PR_VALUE, 0, 100);
			canal.AjouterPreset (preset);
			break;

		case lpChannelType.LP_CH_ZOOM:	// 16bits
			int endZoom=255;
			if (canal.bLSB || canal.bMSB) {
				endZoom = 65535;
			}
			if (canal.bMSB || (!canal.bLSB && !canal.bMSB)) {
				preset = new Preset (0, endZoom, lpPresetType.LP_PR_ZOOM, 10,25);
				canal.AjouterPreset (preset);
			}
			break;
		case lpChannelType.LP_CH_IRIS:	// 16bits
			int endIris=255;
			if (canal.bLSB || canal.bMSB) {
				endIris = 65535;
			}
			if (canal.bMSB || (!canal.bLSB && !canal.bMSB)) {
				preset = new Preset (0, endIris, lpPresetType.LP_PR_IRIS, 0,100);
				canal.AjouterPreset (preset);
			}
			break;
		case lpChannelType.LP_CH_SHUTTER:
			// Shutter default: 0 to 10 is open, and 11 to 255 is strobe with parameters 0 to 100.
			preset = new Preset (0, 10, lpPresetType.LP_PR_SHUTTER_OPEN);
			canal.AjouterPreset (preset);
			preset = new Preset (11, 255, lpPresetType.LP_PR_SHUTTER_STROB, 0,100);
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_PRISM:
			// The prism default is 0 to 10 with no prism (no preset: the prism is switched off),
			// then 11 to 255 with prism type 2.
			preset = new Preset (11, 255, lpPresetType.LP_PR_PRISM, 0,100,0);
			preset.nFunction = 0;
			preset.nTypePrisme = 2;
			preset.effectRot = 0;
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_PRISM_ROT:	// 16bits
			int endIPrismRot=255;
			if (canal.bLSB || canal.bMSB) {
				endIPrismRot = 65535;
			}
			if (canal.bMSB || (!canal.bLSB && !canal.bMSB)) {
				preset = new Preset (0, endIPrismRot, lpPresetType.LP_PR_PRISM_ROT, 0,10,0);
				preset.target = canal.targetChannel;
				canal.AjouterPreset (preset);
			}
			break;
		case lpChannelType.LP_CH_PRISM_INDEX:	// 16bits
			int endIPrism=255;
			if (canal.bLSB || canal.bMSB) {
				endIPrism = 65535;
			}
			if (canal.bMSB || (!canal.bLSB && !canal.bMSB)) {
				preset = new Preset (0, endIPrism, lpPresetType.LP_PR_PRISM_INDEX, 0,360,0);
				preset.target = canal.targetChannel;
				canal.AjouterPreset (preset);
			}
			break;
		case lpChannelType.LP_CH_GOBO_SHAKE:
			preset = new Preset (0, 255, lpPresetType.LP_PR_GOBO_SHAKE,0,5,0);
			preset.target = canal.targetChannel;
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_GOBO_ROT:
			preset = new Preset (0, 255, lpPresetType.LP_PR_GOBO_ROT, 0,10,0);
			preset.target = canal.targetChannel;
			canal.AjouterPreset (preset);
			break;
		case lpChannelType.LP_CH_GOBO_INDEX:
			preset = new Preset (0, 255, lpPresetType.LP_PR_GOBO_INDEX, 0,360,0);
			preset.target = canal.targetChannel;
			canal.AjouterPreset (preset);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Reads the presets of one channel by advancing the shared reader until the closing LPPresets
	/// element. Each LPPreset becomes a Preset over LPPresetDmxStart to LPPresetDmxEnd, with fields
	/// chosen by LPPresetType, and is added to canal. Several types are read but add nothing.
	/// </summary>
	void lireXmlPreset(ref Channel canal){
		canal.nbPreset = 0;
		bool trouver = false;
		while (!trouver){
			reader.Read ();
			switch (reader.NodeType) {
			case XmlNodeType.Element:
				switch (reader.Name) {
				// When LPNbPreset is 0 or missing, the defaults are added and reading stops here.
				// An empty LPPresets element has no end tag, so this check is what ends the loop
				// in that case.
				case "LPPresets":
					int nbPreset;
					GetParam("LPNbPreset", out nbPreset);
					if(nbPreset == 0){
						CreationPresetDefault(ref canal);
						trouver = true;
					}
					break;
				case "LPPreset":
					string presetName="";
					GetParam("LPPresetName", out presetName);// -> ne semble pas utile
					string icone = "";
					GetParam("LPPresetIcon", out icone);	// -> ne semble pas utile ?
                    int min = 0;
					GetParam("LPPresetDmxStart", out min);
					int max = 0;
					GetParam("LPPresetDmxEnd", out max);
					int nonUtile = 0;
					GetParam("LPPresetDmxDefault", out nonUtile);
					int nonUtile2 = 0;
					GetParam("LPPresetDefaultPreset", out nonUtile2);

					// LPPresetType is cast straight to the enum, so an unlisted number reaches the
					// default case and adds nothing.
					lpPresetType type;
					int temp;
					GetParam("LPPresetType", out temp);
					type = (lpPresetType)temp;

					switch (type) {
					case lpPresetType.LP_PR_COLOR:
						int c;
						GetParam("LPPresetColor", out c);
						preset = new Preset (min, max, lpPresetType.LP_PR_COLOR, colorFromValue (c));
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_HALFCOLOR:
						int n;
						GetParam("LPPresetEffectType", out n);
						int c1;
						GetParam("LPPresetColor", out c1);
						int c2;
						GetParam("LPPresetColor2", out c2);
						// With more than 2 effect types, a third colour is read and three colours
						// are stored; otherwise the preset holds two.
						if (n > 2) {
							int c3;
							GetParam("LPPresetColor3", out c3);
							preset = new Preset (min, max, lpPresetType.LP_PR_HALFCOLOR, colorFromValue (c1), colorFromValue (c2), colorFromValue (c3));
						} else if (n > 3) {
                            int c4;
                            GetParam("LPPresetColor4", out c4);
							preset = new Preset (min, max, lpPresetType.LP_PR_HALFCOLOR, colorFromValue (c1), colorFromValue (c2));
						} else {
							preset = new Preset (min, max, lpPresetType.LP_PR_HALFCOLOR, colorFromValue (c1), colorFromValue (c2));
						}
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_GOBO:
						int nFunction=0;
						int paramMin=0;
						int paramMax=0;
						int nType=0;
						int nEffectType=0;
						GetParam("LPPresetFunc", out nFunction);
						// Gobo parameters and effect fields are read only when LPPresetFunc is
						// above 0. Otherwise they stay 0, and the preset keeps only its range and
						// icon.
						if(nFunction>0){
							GetParam("LPPresetParamMin", out paramMin);	
							GetParam("LPPresetParamMax", out paramMax);
							GetParam("LPPresetEffectType", out nType);	
							GetParam("LPPresetEffectRot", out nEffectType);
						}
						preset = new Preset (min, max, lpPresetType.LP_PR_GOBO, paramMin, paramMax, icone);
						preset.nFunction =nFunction;
						preset.nType = nType;
						preset.effectRot = nEffectType;
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_PRISM:
						int nFunc=0;
						int pMix=0;
						int pMax=0;
						int nPrismEffType=0;
						int nPrismType=0;
						// The rotation effect stays -1 unless the prism has a function.
						int nEffRot=-1;
						GetParam("LPPresetPrismType", out nPrismType);
						GetParam("LPPresetFunc", out nFunc);
						if(nFunc>0){
							GetParam("LPPresetParamMin", out pMix);	
							GetParam("LPPresetParamMax", out pMax);
							GetParam("LPPresetEffectType", out nPrismEffType);
							GetParam("LPPresetEffectRot", out nEffRot);
						}
						preset = new Preset (min, max, lpPresetType.LP_PR_PRISM, pMix, pMax, nPrismEffType);
						preset.nFunction =nFunc;
						preset.nTypePrisme = nPrismType;
						preset.effectRot = nEffRot;
						canal.AjouterPreset (preset);
						break;
					// Lamp presets are read but add no preset, so the channel has no entry for
					// that range.
					case lpPresetType.LP_PR_LAMP_ON:
					case lpPresetType.LP_PR_LAMP_OFF:
						int nonUtile3;
						GetParam("LPPresetEffectType", out nonUtile3);
						if (nonUtile3==1) {	//Strobe
							int nonUtile4;
							GetParam("LPPresetEffectType", out nonUtile4);
						}
						break;
					case lpPresetType.LP_PR_DIMMER:
						int dimMin = 0;
						GetParam("LPPresetParamMin", out dimMin);
						int dimMax = 0;
						GetParam("LPPresetParamMax", out dimMax);
						// On an MSB channel, a full 8-bit range of 0 to 255 is widened to 0 to
						// 65535. Other ranges stay as given.
						if (canal.bMSB) {
							if (min == 0 && max == 255) {
								max = 65535;
							}
						}
						preset = new Preset (min, max, lpPresetType.LP_PR_DIMMER, dimMin, dimMax);
						preset.couleur1 = Color.white;
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_IRIS:
						int irisMin=0;
						GetParam("LPPresetParamMin", out irisMin);
						int irisMax=0;
						GetParam("LPPresetParamMax", out irisMax);
						preset = new Preset (min, max, lpPresetType.LP_PR_IRIS, irisMin, irisMax);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_ZOOM:
						int zoomMin=0;
						GetParam("LPPresetParamMin", out zoomMin);
						int zoomMax=0;
						GetParam("LPPresetParamMax", out zoomMax);
						preset = new Preset (min, max, lpPresetType.LP_PR_ZOOM, zoomMin, zoomMax);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_FROST:
						int frostMin=0;
						GetParam("LPPresetParamMin", out frostMin);
						int frostMax=0;
						GetParam("LPPresetParamMax", out frostMax);
						preset = new Preset (min, max, lpPresetType.LP_PR_FROST, frostMin, frostMax);
						canal.AjouterPreset (preset);
						break;
					// Filter, smoke, fixed filter and roller presets are only parsed; no preset is
					// added for them.
					case lpPresetType.LP_PR_FILTER:
						int filterMin=0;
						GetParam("LPPresetParamMin", out filterMin);
						int filterMax=0;
						GetParam("LPPresetParamMax", out filterMax);
						break;
					case lpPresetType.LP_PR_SMOKE:
						int SmokeMin=0;
						GetParam("LPPresetParamMin", out SmokeMin);
						int SmokeMax=0;
						GetParam("LPPresetParamMax", out SmokeMax);
						break;
					case lpPresetType.LP_PR_FILTER_FIX:
						int filter2Min=0;
						GetParam("LPPresetParamMin", out filter2Min);
						int filter2Max=0;
						GetParam("LPPresetParamMax", out filter2Max);
						Color couleurFix;
						GetParam("LPPresetColor", out couleurFix);
						break;
					case lpPresetType.LP_PR_COLOR_ROT:
						int CRotParamMin=0;
						int CRotParamMax=0;
						int CRotTrg=0;
						int CRotTop=0;
						int CRotLevel2Min=0;
						int CRotLevel2max=0;
						GetParam("LPPresetTarget", out CRotTrg);
						GetParam("LPPresetParamMin", out CRotParamMin);
						GetParam("LPPresetParamMax", out CRotParamMax);
						GetParam("LPPresetEffectType", out CRotTop);

						// Level values are passed as 0, because colour rotation does not read
						// them.
						preset = new Preset (min, max, lpPresetType.LP_PR_COLOR_ROT, CRotParamMin, CRotParamMax, CRotLevel2Min, CRotLevel2max, CRotTop);
						preset.target = CRotTrg;
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_GOBO_ROT:
						int GRotParamMin=0;
						int GRotParamMax=0;
						int GRotTrg=0;
						int GRotTop=0;
						GetParam("LPPresetTarget", out GRotTrg);
						GetParam("LPPresetParamMin", out GRotParamMin);
						GetParam("LPPresetParamMax", out GRotParamMax);
						GetParam("LPPresetEffectType", out GRotTop);

						preset = new Preset (min, max, lpPresetType.LP_PR_GOBO_ROT,GRotParamMin, GRotParamMax, GRotTop);
						preset.target = GRotTrg;
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_GOBO_INDEX:
						int GIndParamMin=0;
						int GIndParamMax=0;
						
						int GIndTrg=0;
						GetParam("LPPresetTarget", out GIndTrg);
						GetParam("LPPresetParamMin", out GIndParamMin);
						GetParam("LPPresetParamMax", out GIndParamMax);

						int GIndTop;
						GetParam("LPPresetEffectType", out GIndTop);

						preset = new Preset (min, max, lpPresetType.LP_PR_GOBO_INDEX,GIndParamMin, GIndParamMax);
						preset.target = GIndTrg;
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_GOBO_SHAKE:
						int GShParamMin=0;
						int GShParamMax=0;
						
						GetParam("LPPresetParamMin", out GShParamMin);
						GetParam("LPPresetParamMax", out GShParamMax);

						int GShTop;
						GetParam("LPPresetEffectType", out GShTop);

						preset = new Preset (min, max, lpPresetType.LP_PR_GOBO_SHAKE,GShParamMin, GShParamMax);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_GOBO_WHEEL_ROT:
						int GWRotParamMin=0;
						int GWRotParamMax=0;
						int GWRotLevelMin=0;
						int GWRotLevelMax=0;
						
						int GWRotTrg=0;
						GetParam("LPPresetTarget", out GWRotTrg);
						GetParam("LPPresetParamMin", out GWRotParamMin);
						GetParam("LPPresetParamMax", out GWRotParamMax);
						
						int GWRotTop;
						GetParam("LPPresetEffectType", out GWRotTop);

						preset = new Preset (min, max, lpPresetType.LP_PR_GOBO_WHEEL_ROT,GWRotParamMin, GWRotParamMax,GWRotLevelMin,GWRotLevelMax,GWRotTop);
						preset.target = GWRotTrg;
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_SPEED:
						int SpParamMin=0;
						int SpParamMax=0;
						
						int SpTrg=0;
						GetParam("LPPresetTarget", out SpTrg);
						GetParam("LPPresetParamMin", out SpParamMin);
						GetParam("LPPresetParamMax", out SpParamMax);

						preset = new Preset (min, max, lpPresetType.LP_PR_SPEED, SpParamMin, SpParamMax);
						preset.target = SpTrg;
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_SPEED_TRACKING:
						break;
					case lpPresetType.LP_PR_SPEED_FIX:
						break;
					case lpPresetType.LP_PR_PRISM_ROT:
						int PRotParamMin=0;
						int PRotParamMax=0;
						int PRotLevelMin=0;
						int PRotLevelMax=0;
						
						int PRotTrg=0;
						GetParam("LPPresetTarget", out PRotTrg);
						GetParam("LPPresetParamMin", out PRotParamMin);
						GetParam("LPPresetParamMax", out PRotParamMax);
						
						int PRotTop;
						GetParam("LPPresetEffectType", out PRotTop);

						preset = new Preset (min, max, lpPresetType.LP_PR_PRISM_ROT,PRotParamMin, PRotParamMax,PRotLevelMin,PRotLevelMax,PRotTop);
						preset.target = PRotTrg;
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_PRISM_INDEX:
						int PIndParamMin=0;
						int PIndParamMax=0;
						int PIndLevelMin=0;
						int PIndLevelMax=0;
						
						int PIndTrg=0;
						GetParam("LPPresetTarget", out PIndTrg);
						GetParam("LPPresetParamMin", out PIndParamMin);
						GetParam("LPPresetParamMax", out PIndParamMax);
						
						int PIndTop;
						GetParam("LPPresetEffectType", out PIndTop);

						preset = new Preset (min, max, lpPresetType.LP_PR_PRISM_INDEX,PIndParamMin, PIndParamMax,PIndLevelMin,PIndLevelMax,PIndTop);
						preset.target = PIndTrg;
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_DIMMER_PULSE:
						int DimPMin=0;
						int DimPMax=0;
						int DimPLevelMin=0;
						int DimPLevelMax=0;
						GetParam("LPPresetParamMin", out DimPMin);
						GetParam("LPPresetParamMax", out DimPMax);
						
						int DimPType;
						GetParam("LPPresetEffectType", out DimPType);

						preset = new Preset (min, max, lpPresetType.LP_PR_DIMMER_PULSE,DimPMin, DimPMax,DimPLevelMin,DimPLevelMax,DimPType);
						
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_IRIS_PULSE:
						int IrisPMin=0;
						int IrisPMax=0;
						int IrisPLevelMin=0;
						int IrisPLevelMax=0;
						GetParam("LPPresetParamMin", out IrisPMin);
						GetParam("LPPresetParamMax", out IrisPMax);
						
						int IrisPType;
						GetParam("LPPresetEffectType", out IrisPType);

						preset = new Preset (min, max, lpPresetType.LP_PR_IRIS_PULSE,IrisPMin, IrisPMax,IrisPLevelMin,IrisPLevelMax,IrisPType);
						
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_ZOOM_PULSE:
						int ZoomPMin=0;
						int ZoomPMax=0;
						int ZoomPLevelMin=0;
						int ZoomPLevelMax=0;
						GetParam("LPPresetParamMin", out ZoomPMin);
						GetParam("LPPresetParamMax", out ZoomPMax);
						
						int ZoomPType;
						GetParam("LPPresetEffectType", out ZoomPType);

						preset = new Preset (min, max, lpPresetType.LP_PR_ZOOM_PULSE,ZoomPMin, ZoomPMax,ZoomPLevelMin,ZoomPLevelMax,ZoomPType);
						
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_FROST_PULSE:
						int FrstPMin=0;
						int FrstPMax=0;
						int FrstPLevelMin=0;
						int FrstPLevelMax=0;
						GetParam("LPPresetParamMin", out FrstPMin);
						GetParam("LPPresetParamMax", out FrstPMax);
						
						int FrstPType;
						GetParam("LPPresetEffectType", out FrstPType);

						preset = new Preset (min, max, lpPresetType.LP_PR_FROST_PULSE,FrstPMin, FrstPMax,FrstPLevelMin,FrstPLevelMax,FrstPType);
						
						canal.AjouterPreset (preset);
						break;
					// On a gobo wheel channel, shutter open becomes a gobo preset with the
					// Open.png icon, which AjouterGobosRoutine handles by that name.
					case lpPresetType.LP_PR_SHUTTER_OPEN:
						if (canal.type != lpChannelType.LP_CH_GOBO_WHEEL) {
							preset = new Preset (min, max, lpPresetType.LP_PR_SHUTTER_OPEN);
							canal.AjouterPreset (preset);
						} else {
							preset = new Preset (min, max, lpPresetType.LP_PR_GOBO, "System/Gobos/Open.png");
							canal.AjouterPreset (preset);
						}
						break;
					case lpPresetType.LP_PR_SHUTTER_CLOSED:
						preset = new Preset (min, max, lpPresetType.LP_PR_SHUTTER_CLOSED);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_SHUTTER_STROB:
						int ShStrMin=0;
						int ShStrMax=0;

						GetParam("LPPresetParamMin", out ShStrMin);
						GetParam("LPPresetParamMax", out ShStrMax);
						
						int ShStrType;
						GetParam("LPPresetEffectType", out ShStrType);

						preset = new Preset (min, max, lpPresetType.LP_PR_SHUTTER_STROB,ShStrMin, ShStrMax);
						
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_SHUTTER_FLASH:
						int ShFlsMin=0;
						int ShFlsMax=0;
						
						GetParam("LPPresetParamMin", out ShFlsMin);
						GetParam("LPPresetParamMax", out ShFlsMax);
						
						int ShFlsType;
						GetParam("LPPresetEffectType", out ShFlsType);

						preset = new Preset (min, max, lpPresetType.LP_PR_SHUTTER_FLASH,ShFlsMin, ShFlsMax);
						
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_ROLLER_ROT:
						int RoRo_ParamMin=0;
						int RoRo_ParamMax=0;
						int RoRo_LevelMin=0;
						int RoRo_LevelMax=0;
						int RoRo_Type=0;
						int RoRo_Priority=0;
						GetParam("LPPresetParamMin", out RoRo_ParamMin);
						GetParam("LPPresetParamMax", out RoRo_ParamMax);
						GetParam("LPPresetLevelMin", out RoRo_LevelMin);
						GetParam("LPPresetLevelMax", out RoRo_LevelMax);
						GetParam("LPPresetEffectType", out RoRo_Type);
						GetParam("LPPresetPriority", out RoRo_Priority);
						

						break;
					case lpPresetType.LP_PR_PAN:
						preset = new Preset (min, max, lpPresetType.LP_PR_PAN);
						Debug.Log (" creation preset  pan :" + max);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_TILT:
						preset = new Preset (min, max, lpPresetType.LP_PR_TILT);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_PATTERN:
						preset = new Preset (min, max, lpPresetType.LP_PR_PATTERN, icone);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_LASER:
						int laserType = 0;
						GetParam("LPPresetEffectType", out laserType);
						preset = new Preset (min, max, lpPresetType.LP_PR_LASER, 0,0,laserType);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_X_ROLLING:
						int sensX = 0;
						int minX = 0;
						int maxX = 0;
						GetParam("LPPresetParamMin", out minX);
						GetParam("LPPresetParamMax", out maxX);
						GetParam("LPPresetEffectType", out sensX);
						preset = new Preset (min, max, lpPresetType.LP_PR_X_ROLLING,minX, maxX,sensX);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_Y_ROLLING:
						int sensY = 0;
						int minY = 0;
						int maxY = 0;
						GetParam("LPPresetParamMin", out minY);
						GetParam("LPPresetParamMax", out maxY);
						GetParam("LPPresetEffectType", out sensY);
						preset = new Preset (min, max, lpPresetType.LP_PR_Y_ROLLING,minY, maxY,sensY);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_Z_ROLLING:
						int sensZ = 0;
						int minZ = 0;
						int maxZ = 0;
						GetParam("LPPresetParamMin", out minZ);
						GetParam("LPPresetParamMax", out maxZ);
						GetParam("LPPresetEffectType", out sensZ);
						preset = new Preset (min, max, lpPresetType.LP_PR_Z_ROLLING,minZ, maxZ,sensZ);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_X_INDEX:
						int sensIX = 0;
						int minIX = 0;
						int maxIX = 0;
						GetParam("LPPresetParamMin", out minIX);
						GetParam("LPPresetParamMax", out maxIX);
						GetParam("LPPresetEffectType", out sensIX);
						preset = new Preset (min, max, lpPresetType.LP_PR_X_INDEX,minIX, maxIX,sensIX);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_Y_INDEX:
						int sensIY = 0;
						int minIY = 0;
						int maxIY = 0;
						GetParam("LPPresetParamMin", out minIY);
						GetParam("LPPresetParamMax", out maxIY);
						GetParam("LPPresetEffectType", out sensIY);
						preset = new Preset (min, max, lpPresetType.LP_PR_Y_INDEX,minIY, maxIY,sensIY);
						canal.AjouterPreset (preset);
						break;
					case lpPresetType.LP_PR_Z_INDEX:
						int sensIZ = 0;
						int minIZ = 0;
						int maxIZ = 0;
						GetParam("LPPresetParamMin", out minIZ);
						GetParam("LPPresetParamMax", out maxIZ);
						GetParam("LPPresetEffectType", out sensIZ);
						preset = new Preset (min, max, lpPresetType.LP_PR_Z_INDEX,minIZ, maxIZ,sensIZ);
						canal.AjouterPreset (preset);
						break;
					default:
						break;
					}
					break;
				case "LPPreset2":
					break;
				default:
					break;
				}
				break;
			// Only the end of LPPresets ends the loop; end tags of single presets are passed over.
			case XmlNodeType.EndElement:{
                        if (reader.Name.Equals("LPPresets"))
                        {
                            trouver = true;
                        }
                        break;
				}
			default:
				break;
			}
			
		}
	}

    // permet de supprimer les preset qui se doublonnent sur plusieurs channels différents
    public void NettoyerPresetDoublon(ref Profile p)
    {
        // les presets concernant pan , tilt , speed ont des min et des max différents en fonction des channels
        // donc on ne les supprime pas
        foreach (Channel ch in p.listeChannel)
        {
            // Only NONE, MACRO and CONTROL channels are pruned. A preset is removed when its type
            // already exists on any channel of another type, for example a strobe preset on a
            // control channel when a shutter channel has one. i steps back after RemoveAt so the
            // next preset is not skipped. The profile is shared, so later runs find nothing more
            // to remove.
            if (ch.type == lpChannelType.LP_CH_NONE || ch.type == lpChannelType.LP_CH_MACRO || ch.type == lpChannelType.LP_CH_CONTROL)
            {
                for (int i = 0; i < ch.listePreset.Count; i++)
                {
                    if (PresetExisteDeja(ch.listePreset[i], p))
                    {
                        ch.listePreset.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true when any typed channel of the profile, one not NONE, MACRO or CONTROL, holds a
    /// preset of the same type. Ranges are not compared.
    /// </summary>
    bool PresetExisteDeja(Preset pres,Profile prof)
    {
        foreach (Channel ch in prof.listeChannel)
        {
            if (ch.type != lpChannelType.LP_CH_NONE && ch.type != lpChannelType.LP_CH_MACRO && ch.type != lpChannelType.LP_CH_CONTROL)
            {
                foreach(Preset p in ch.listePreset)
                {
                    if(p.type == pres.type)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Parses the patch XML element by element in document order. LPLibrary opens a profile, and
    /// the LPProperties, LPMode, LPChannel, LPBeam, LPMatrix and LPFixture elements after it fill
    /// or refer to that profile, so each belongs to the nearest library before it. The profile is
    /// registered with managerProfile as soon as it is created and filled in place afterwards.
    /// </summary>
    public void MiseAJour(){

		reader = XmlReader.Create(new StringReader(fichierName));

		while (reader.Read ()) {
			switch (reader.NodeType) {
			case XmlNodeType.EndElement:{
					break;
				}
			case XmlNodeType.Element:
                {
                        switch (reader.Name)
                        {
                            case "Patch3D":
                            break;
                            case "LPPatch":
                        {
                            // LPNumber is required: GetAttribute gives null when it is missing,
                            // and int.Parse throws.
                            nbAppareils = int.Parse(reader.GetAttribute("LPNumber"));
                            break;
                        }
                            case "LPFixtures":
                            break;
                            case "LPLibrary":
                            {
								// A library without LPMatrixId sets the id back to -1, so a matrix
								// id never carries over to the next library.
								if (!GetParam("LPMatrixId", out LPMatrixId)) {
									LPMatrixId = -1;
								}

								string nameP;
								GetParam("LPName", out nameP);
								profile = new Profile(nameP);
								managerProfile.AjouterProfile(profile);

								break;
                            }
                            case "LPProfile":
                                {
                                break;
                            }		
                            case "LPProperties"://params of body
                                {
                                // Missing attributes leave the default of each GetParam overload
                                // in the profile field: null for strings, 0 for numbers.
                                GetParam("LPFixtPath", out profile.FilePath);
                                int fixtType;
                                if (GetParam("LPFixtType", out fixtType))
                                {
                                    profile.fixtType = (Profile.lpFixtType)fixtType;
                                }
                                int shapeType;
                                if (GetParam("LPShapeType", out shapeType))
                                {
                                    profile.shapeType = (Profile.lpShapeType)shapeType;
                                }
                                GetParam("LPPictureIndex", out profile.Picture);
                                GetParam("LPBeamOpening", out profile.BeamOpening);
								// The opening angle is kept at 1 degree or more. With 0,
								// deplacementSource would divide by tan(0).
								if(profile.BeamOpening<1){
									profile.BeamOpening=1;
								}
                                GetParam("LPAmpliPan", out profile.AmpliPan);
                                GetParam("LPAmpliTilt", out profile.AmpliTilt);
                                GetParam("LPTimePan", out profile.TimePan);
                                GetParam("LPTimeTilt", out profile.TimeTilt);

                                GetParam("LP3DObject", out profile.typeObjet3D);
                                GetParam("LPIntensity", out profile.puissanceLampe);

                                   int iCol=0;
                                   GetParam ("LPBeamClr", out iCol);
                                   profile.laserColor = colorFromValue (iCol);

                                   // nBeam starts at 1, but GetParam sets it to 0 when
                                   // LPBeamNumber is missing.
                                   int x; int y; int z; int d; int nBeam=1;

                                   
                                GetParam("LPDim", out d);
                                GetParam("LPSizeX", out x);
                                GetParam("LPSizeY", out y);
                                GetParam("LPSizeZ", out z);
                                GetParam ("LPBeamNumber", out nBeam);

                                // Size is kept in the XML units. AjouterProjecteur and LPMatrix
                                // scale it by 0.01.
                                profile.size = new Vector3(x, y, z);
                                profile.dim = d;
                                profile.nbBeam3D = nBeam;
                                break;
                            }
                            case "LPBeams":
                            {
                                int nb = 0;
                                GetParam("LPNbBeam", out nb);
                                profile.nbBeam = nb;
                                break;
                            }
                            case "LPBeam":
                            {
                                int fixtBeamX;
                                int fixtBeamY;
                                if (GetParam("LPBeamPosX", out fixtBeamX) && GetParam("LPBeamPosY", out fixtBeamY))
                                {
                                    Vector2 temp;
                                    // Beam positions are given in hundredths, so 50 becomes 0.5.
                                    temp.x = fixtBeamX / 100f;
                                    temp.y = fixtBeamY / 100f;
										if(profile.beamPosArray == null){
											Debug.Log(" profile.beamPosArray est NULLLLL");
										}
                                    profile.beamPosArray.Add(temp);
                                }
                               
                                    int iBeamIndex;
                                    // A beam index here goes to the last channel read, not to the
                                    // profile.
                                    if (GetParam("LPBeamIndex", out iBeamIndex))
                                    {
                                    Debug.Log("++=======>  j'ajoute une index de beam sur channel " + channel.name+" index : "+iBeamIndex);
                                        channel.listeIndexBeam.Add(iBeamIndex);
                                    }
                                   
                            
                                break;
                            }
                            case "LPModes":
                            {
                                break;
                            }
                            case "LPMode":
                            {
                                int nbChannel = 0;
                                GetParam("LPNbChannel", out nbChannel);
                                // nbCanaux is the DMX footprint of the profile, used by
                                // AffecterDmx and added to nbCanauxUsed.
                                profile.nbCanaux = nbChannel;
                                break;
                            }
                            case "LPChannel":
                            {
                                // The channel is added to the profile first and filled in place.
                                channel = new Channel();
                                profile.AjouterChannel(channel);

                                int fixtChannelType;
                                if (GetParam("LPChannelType", out fixtChannelType))
                                {
                                    channel.type = (lpChannelType)fixtChannelType;
                                }
                                GetParam("LPChannelName", out channel.name);
									if (channel.name != null) {
										channel.name = channel.name.Replace("Â","");
									}
                                GetParam("LPChannelTypeIndex", out channel.indType);
                                GetParam("LPChannelTarget", out channel.targetChannel);

                                if (channel.type == lpChannelType.LP_CH_WHITE ||
                                    channel.type == lpChannelType.LP_CH_COLOR_DIMMER)
                                {
                                    GetParam("LPChannelColorMin", out channel.colorMin);
                                    GetParam("LPChannelColorMax", out channel.colorMax);
                                }

                                if (channel.type == lpChannelType.LP_CH_SPEED)
                                {
                                    GetParam("LPChannelParamMin", out channel.ParamMin);
                                    GetParam("LPChannelParamMax", out channel.ParamMax);
                                }

                                // MSB is read first, and LSB is read only when MSB is false, so a
                                // channel is never both. Either flag makes LPChannel16BitsIndex be
                                // read.
                                GetParam("LPChannelMSB", out channel.bMSB);
                                if (channel.bMSB)//16bits
                                {
                                    GetParam("LPChannel16BitsIndex", out channel.i16Bits);
                                }
                                else
                                {
                                    GetParam("LPChannelLSB", out channel.bLSB);
                                    if (channel.bLSB)//16bits
                                    {
                                        GetParam("LPChannel16BitsIndex", out channel.i16Bits);
                                    }
                                }
                                // LED profiles that already have beam positions read their beam
                                // list right after the channel, before its presets.
                                if (profile.beamPosArray.Count > 0 && profile.typeObjet3D.Contains("LED")){
                                    readChannelBeam(ref channel);
                                }

                                // The LSB half of a 16-bit pair reads no presets. Any LPPresets
                                // block it has is left to this main loop, which has no case for
                                // it.
                                if (!channel.bLSB)
                                {
                                    lireXmlPreset(ref channel);
                                    // A second preset set is read from the next LPPresets block
                                    // into channel2.
                                    if (channel.b2Presets)
                                    {
                                        channel.channel2 = new Channel();
                                        lireXmlPreset(ref channel.channel2);
                                    }
                                }
                                break;
                            }
                            case "LPCHANNELDMXRANGE":
                            {
                                int levMin,levMax;

                                    GetParam("LPChannelRangeMin", out levMin);
                                // Range bounds are cast to byte, which wraps values over 255: 300
                                // becomes 44.
                                channel.levelMinArray.Add((byte)levMin);
                                GetParam("LPChannelRangeMax", out levMax);
                                channel.levelMaxArray.Add((byte)levMax);
                                break;

                            }
								case "LPMatrix":{
									int X;
									int Y;

									GetParam ("LPMatrixSizeX", out X);
									GetParam ("LPMatrixSizeY", out Y);

									// The default spacing is the profile size scaled by 0.01, plus
									// 20 percent. A size.x of 30 gives 0.36.
									float pasX = 1.2f * profile.size.x*0.01f;
									float pasY = 1.2f * profile.size.y*0.01f;

									// An existing matrix with the same id keeps its spacing if its
									// size is unchanged, and is dropped otherwise. During
									// PatcherCo, nettoyageMatrix has already emptied the list, so
									// the saved spacing comes back through listeEcart in
									// GenererMatrix instead.
									int index = objManager.getMatrixInfoIndex (LPMatrixId);
									if(index != -1){
										if(objManager.MatriceManager[index].nbX == X && objManager.MatriceManager[index].nbY == Y){
											pasX =objManager.MatriceManager[index].interDistX;
											pasY = objManager.MatriceManager[index].interDistY;
										} else {
											objManager.MatriceManager.RemoveAt(index);
										}
									}
									// Each LPMatrix element adds one MatrixInfo with the library's
									// matrix id.
									objManager.MatriceManager.Add (new MatrixInfo (LPMatrixId, X, Y, pasX,pasY));
									break;
								}
                            case "LPFixture":
                                {
                                fixture = new Fixture();

                                GetParam("LPAddress", out fixture.adresse);
                                GetParam("LPId", out fixture.id);
                                GetParam("LPName", out fixture.name);
                                GetParam("LPUniverse", out fixture.univers);
                                GetParam("LPInvTilt", out fixture.invTilt);
                                GetParam("LPInvPan", out fixture.invPan);
									// LPPosX and LPPosY give the fixture's cell in its matrix
									// grid.
									GetParam("LPPosX", out fixture.indiceXmat);
									GetParam("LPPosY", out fixture.indiceYmat);

                                fixture.nomProfile = profile.nomProfile;

								// Fixtures inherit the matrix of the library they are declared in (-1:
								// none, also for a matrix with id 0 elsewhere in the patch).
								fixture.idMatrice = LPMatrixId;
                                listeFixture.Add(fixture);

                                break;
                            }
                        }
                        break;
                }
			default:
				break;
			}
		}
	}

    /// <summary>
    /// Reads the LED beam indexes of one channel from the shared reader. An LPBeams element gives
    /// the count, and reading goes on until that many LPBeam elements with an LPBeamIndex are
    /// found; a count of 0 stops at once. Stray LPBeam elements are added one at a time. Any other
    /// element, or the end of LPBeams, stops the reading with the reader left on that element.
    /// </summary>
    public void readChannelBeam(ref Channel c)
    {
        bool trouver = false;
        while (!trouver)
        {
            reader.Read();
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    {
                        switch (reader.Name)
                        {
                            case "LPBeams":
                                {
                                    int nbBeam = 0;
                                    GetParam("LPNbBeam", out nbBeam);
                                    if (nbBeam == 0)
                                    {
                                        trouver = true;
                                    }
                                    // on lit les sous channel correspondant au beam
                                    int nb = 0;
                                    // This inner loop does not look at node types or end tags. It
                                    // stops only once nbBeam indexes have been added.
                                    while (nb != nbBeam)
                                    {
                                        reader.Read();
                                        int iBeamIndex;
                                        if (reader.Name.Equals("LPBeam")) {
                                            if (GetParam("LPBeamIndex", out iBeamIndex)) {
                                                c.listeIndexBeam.Add (iBeamIndex);
                                                nb++;
                                            }
                                        }
                                    }
                                    trouver = true;
                                    break;
                                }
                            case "LPBeam":
                                {
                                    int iBeamIndex;
                                    if (GetParam("LPBeamIndex", out iBeamIndex))
                                    {
                                        c.listeIndexBeam.Add(iBeamIndex);
                                        Debug.Log("\tchannel.listeIndexBeam : " + c.listeIndexBeam.Count + "channel : " + c.name);
                                    }
                                    break;
                                }
                            default: { trouver = true; break; }
                        }
                        break;
                    }
                case XmlNodeType.EndElement:
                    {
                        if (reader.Name.Equals("LPBeams"))
                        {
                            Debug.Log("==> trouver = true");
                            trouver = true;
                        }
                        break;
                    }
                default:
                    break;
            }
        }
    }

	/// <summary>
	/// Destroys every projector with its DMX label, or only non-clones when memeClone is false.
	/// First a Transfo is recorded for each one through ExisteDeja, empty when no fixture of
	/// listeFixture matches. DestroyImmediate makes the entries compare equal to null at once, so
	/// RemoveAll drops them after the loop. Groups left empty are then removed.
	/// </summary>
	public void DetruireAllProjecteur(bool memeClone=true){
		// Deselects first, before any selected projector is destroyed.
		objManager.DeSelectionner();
		for (int i = 0; i < listeProjecteur.Count; i++) {			
			if (memeClone || !(listeProjecteur[i].isClone)) {
				Transfo transfo = ExisteDeja (listeProjecteur [i],listeProjecteur[i].identif);
				listeTransfo.Add (transfo);

				objManager.listeObjets.Remove(listeProjecteur[i].gameObject);
				DestroyImmediate (listeProjecteur [i].adresseDmxPrefab);
				DestroyImmediate (listeProjecteur [i].gameObject);
			}
		}
		listeProjecteur.RemoveAll (item => item == null);
		nettoyerLesGroupes ();
	}

	/// <summary>
	/// Removes clones with a start address above 0 that no longer match the patch: either no
	/// patched projector has their address and universe, or that projector's name differs up to its
	/// first dot. A clone named Spot.2 stays beside Spot.1 but goes beside Wash.1. Clones at
	/// address 0 are never removed here.
	/// </summary>
	public void SupprimerCloneObsolete(){
		objManager.DeSelectionner();
		for (int i = 0; i < listeProjecteur.Count; i++) {	
			if(listeProjecteur[i].isClone){
				int adr = listeProjecteur[i].adresseDmxDepart;
				if(adr >0){
				Projecteur projPatched = getProjecteur(adr,listeProjecteur[i].univers);
					if(projPatched !=null){
						string nameRef = projPatched.nomProj;
						if(nameRef.Contains(".")){
							nameRef = nameRef.Substring(0,nameRef.IndexOf("."));
						}
						string nameToSup = listeProjecteur[i].nomProj;
						if(nameToSup.Contains(".")){
							nameToSup = nameToSup.Substring(0,nameToSup.IndexOf("."));
						}
						if(nameRef != nameToSup){
							objManager.listeObjets.Remove(listeProjecteur[i].gameObject);
							DestroyImmediate (listeProjecteur [i].adresseDmxPrefab);
							DestroyImmediate (listeProjecteur [i].gameObject);
						} 
					} else {
						objManager.listeObjets.Remove(listeProjecteur[i].gameObject);
						DestroyImmediate (listeProjecteur [i].adresseDmxPrefab);
						DestroyImmediate (listeProjecteur [i].gameObject);
					}
				}
			}
		}
		listeProjecteur.RemoveAll (item => item == null);
	}

	public void nettoyerLesGroupes(){
		foreach (GameObject gao in objManager.listeObjets) {
			if (gao.tag == "GROUPE") {
				GroupeManager gm = gao.GetComponent<GroupeManager> ();
				if (gm != null) {
					// Destroyed children compare equal to null, and a group left empty is
					// destroyed and frees its id; kept groups keep theirs.
					gm.listeFils.RemoveAll (g => g == null);
					if (gm.listeFils.Count == 0) {
						Identifiant.supprimerIdentifiant(gm.id);
						DestroyImmediate (gao);
					}
				}
			}
		}
		// Destroyed groups compare equal to null and are dropped after the loop, so the list is
		// not changed while it is walked.
		objManager.listeObjets.RemoveAll(g=>g==null);
	}

	public void DetruireProjecteurNonPatcher(){
		for (int i = 0; i < listeProjecteur.Count; i++) {
			if(listeProjecteur[i].profile == null){
            }
		}
	}

	/// <summary>
	/// Records a Transfo for each projector from its world position and rotation, 3D profile,
	/// default colours and size, with no group. The list index i is stored as the projector index,
	/// so getTransfo finds these entries by position in listeProjecteur, not by fixture id.
	/// Sub-object angles are taken in world space here.
	/// </summary>
	public void initialise(){
		for(int i=0;i<listeProjecteur.Count;i++){
			GizmoSelect gs = listeProjecteur[i].GetComponent<GizmoSelect>();
			if(listeProjecteur[i].listeSousObjet.Count > 0){
				List<Vector3> l = new List<Vector3>();
				foreach(RotationXobjet sousO in listeProjecteur[i].listeSousObjet){
					l.Add(sousO.gameObject.transform.eulerAngles);
				}
				listeTransfo.Add(new Transfo(listeProjecteur[i].transform.position,listeProjecteur[i].transform.rotation,
				                             listeProjecteur[i].prof3D,l,gs.couleurParDefaut,i,-1,Vector3.zero,gs.dimActuel));
			} else {
				listeTransfo.Add(new Transfo(listeProjecteur[i].transform.position,listeProjecteur[i].transform.rotation,
				                             listeProjecteur[i].prof3D,gs.couleurParDefaut,i,-1,Vector3.zero,gs.dimActuel));
			}
		}
	}

	/// <summary>
	/// Builds the Transfo of a projector when a fixture of the new patch has a positive id equal to
	/// its identif, with the same name and start address. Otherwise it returns an empty Transfo.
	/// Clones carry a negative identif, so they never match. ind becomes the index that getTransfo
	/// compares with fixture ids.
	/// </summary>
	Transfo ExisteDeja(Projecteur pro,int ind){
		foreach(Fixture f in listeFixture){
			if(f.id > 0 && (pro.identif == f.id) && pro.nomProj == f.name && pro.adresseDmxDepart == f.adresse){
				GizmoSelect gizmo = pro.GetComponent<GizmoSelect>();
				int id = -1;
				string name = string.Empty;
				Vector3 posGrp = Vector3.zero;
				GameObject gaoParent = pro.gameObject.transform.parent.gameObject;
				// The group id, name and position are kept only when the direct parent is tagged
				// GROUPE and has a GroupeManager.
				if(gaoParent.tag.Equals("GROUPE")){
					GroupeManager gr = gaoParent.GetComponent<GroupeManager>();
					if(gr != null){
						id = gr.id;
						name = gr.name;
						posGrp = gr.transform.position;
					}
				}
				List<Color> listeCol = new List<Color>();
				if(gizmo != null){
					foreach(Color c in gizmo.couleurParDefaut){
						listeCol.Add(c);
					}
				}
				if(pro.listeSousObjet.Count > 0){
					List<Vector3> l = new List<Vector3>();
					foreach(RotationXobjet sousO in pro.listeSousObjet){
						l.Add(sousO.gameObject.transform.localEulerAngles);
					}
					return new Transfo(pro.transform.position,pro.transform.rotation,pro.prof3D,l,listeCol,ind,id,posGrp,gizmo.dimActuel);
				}
				return new Transfo(pro.transform.position,pro.transform.rotation,pro.prof3D,listeCol,ind,id,posGrp,gizmo.dimActuel);
			}
		}
		return new Transfo ();
	}

	/// <summary>
	/// Finds a prefab by exact GameObject name. It logs a warning and returns null when none
	/// matches.
	/// </summary>
	public GameObject getPrefabViaXml(string nameObj){
		foreach (GameObject prefab in tabPrefab) {
			if(nameObj.Equals(prefab.name)){
				return prefab;
			}
		}
		Debug.LogWarning (" je retourne nullllll : "+nameObj);
		return null;
	}

	/// <summary>
	/// Maps the profile's 3D image path, with or without the System/3D/ prefix, to a given slot of
	/// tabPrefab. MH1 to MH4 and SCAN1 also pick a slot by profile.dim, and several OTHER images
	/// share slots with LED images. An unknown path logs a warning and returns null, and
	/// AjouterProjecteur then builds nothing.
	/// </summary>
	public GameObject getPrefabViaPatch(Profile prof){
		if(prof.typeObjet3D == "System/3D/LED/LED1.png" || prof.typeObjet3D == "LED/LED1.png"){
			return tabPrefab[10];
		} else if(prof.typeObjet3D == "System/3D/LED/LED2.png" || prof.typeObjet3D == "LED/LED2.png"){
			return tabPrefab[7];
		} else if(prof.typeObjet3D == "System/3D/LED/LED3.png" || prof.typeObjet3D == "LED/LED3.png"){
			return tabPrefab[8];
		} else if(prof.typeObjet3D == "System/3D/LED/LED4.png" || prof.typeObjet3D == "LED/LED4.png"){
			return tabPrefab[9];
		} else if(prof.typeObjet3D == "System/3D/LED/LED5.png" || prof.typeObjet3D == "LED/LED5.png"){
			return tabPrefab[11];
		} else if(prof.typeObjet3D == "System/3D/LED/LED6.png" || prof.typeObjet3D == "LED/LED6.png"){
			return tabPrefab[12];
		} else if(prof.typeObjet3D == "System/3D/LED/LED7.png" || prof.typeObjet3D == "LED/LED7.png"){
			return tabPrefab[13];
		}  else if(prof.typeObjet3D == "System/3D/LED/LED8.png" || prof.typeObjet3D == "LED/LED8.png"){
			return tabPrefab[28];
		} else if(prof.typeObjet3D == "System/3D/LED/LED9.png" || prof.typeObjet3D == "LED/LED9.png"){
			return tabPrefab[29];
		}  else if(prof.typeObjet3D == "System/3D/LED/LED10.png" || prof.typeObjet3D == "LED/LED10.png"){
			return tabPrefab[30];
		} else if(prof.typeObjet3D == "System/3D/MH/MH1.png" || prof.typeObjet3D == "MH/MH1.png"){
            if (prof.dim == 0)
            {
                return tabPrefab[23];
            }
            return tabPrefab[3];
		} else if(prof.typeObjet3D == "System/3D/MH/MH2.png" || prof.typeObjet3D == "MH/MH2.png"){
            if (prof.dim == 0)
            {
                return tabPrefab[14];
            }
            return tabPrefab[24];
		} else if(prof.typeObjet3D == "System/3D/MH/MH3.png" || prof.typeObjet3D == "MH/MH3.png"){
            if (prof.dim == 0)
            {
                return tabPrefab[25];
            }
            return tabPrefab[16];
		} else if(prof.typeObjet3D == "System/3D/MH/MH4.png" || prof.typeObjet3D == "MH/MH4.png"){
            if (prof.dim == 0)
            {
                return tabPrefab[26];
            }else if(prof.dim == 1){
                return tabPrefab[15];
            }else
            {
                return tabPrefab[27];
            }
		} else if(prof.typeObjet3D == "System/3D/MH/MH5.png" || prof.typeObjet3D == "MH/MH5.png"){
			return tabPrefab[18];
		} else if(prof.typeObjet3D == "System/3D/OTHER/OTHER1.png" || prof.typeObjet3D == "OTHER/OTHER1.png"){
            return tabPrefab[17];
		} else if(prof.typeObjet3D == "System/3D/OTHER/OTHER2.png" || prof.typeObjet3D == "OTHER/OTHER2.png"){
			return tabPrefab[19];
		} else if(prof.typeObjet3D == "System/3D/OTHER/OTHER3.png" || prof.typeObjet3D == "OTHER/OTHER3.png"){
			return tabPrefab[20];
		} else if(prof.typeObjet3D == "System/3D/OTHER/OTHER4.png" || prof.typeObjet3D == "OTHER/OTHER4.png"){
			return tabPrefab[21];
		} else if(prof.typeObjet3D == "System/3D/OTHER/OTHER5.png" || prof.typeObjet3D == "OTHER/OTHER5.png"){
			return tabPrefab[10];
		} else if(prof.typeObjet3D == "System/3D/OTHER/OTHER6.png" || prof.typeObjet3D == "OTHER/OTHER6.png"){
			return tabPrefab[7];
		} else if(prof.typeObjet3D == "System/3D/OTHER/OTHER7.png" || prof.typeObjet3D == "OTHER/OTHER7.png"){
			return tabPrefab[8];
		} else if(prof.typeObjet3D == "System/3D/OTHER/OTHER8.png" || prof.typeObjet3D == "OTHER/OTHER8.png"){
			return tabPrefab[9];
		} else if(prof.typeObjet3D == "System/3D/OTHER/OTHER9.png" || prof.typeObjet3D == "OTHER/OTHER9.png"){
			return tabPrefab[28];
		} else if(prof.typeObjet3D == "System/3D/OTHER/OTHER10.png" || prof.typeObjet3D == "OTHER/OTHER10.png"){
			return tabPrefab[29];
		}else if(prof.typeObjet3D == "System/3D/SCAN/SCAN1.png" || prof.typeObjet3D == "SCAN/SCAN1.png"){
            if (prof.dim == 0)
            {
                return tabPrefab[22];
            }
            return tabPrefab[2];
		} else if(prof.typeObjet3D == "System/3D/TRAD/TRAD1.png" || prof.typeObjet3D == "TRAD/TRAD1.png"){
			return tabPrefab[0];
		} else if(prof.typeObjet3D == "System/3D/TRAD/TRAD2.png" || prof.typeObjet3D == "TRAD/TRAD2.png"){
			return tabPrefab[1];
		} else if(prof.typeObjet3D == "System/3D/LASER/LASER1.png" || prof.typeObjet3D == "LASER/LASER1.png"){
			return tabPrefab[4];
        }
		Debug.LogWarning (" je retourne nullllll");
		return null;
	}

	/// <summary>
	/// Only the LED1 to LED4, LED8 and LED9 images can be resized. Other projectors get their gizmo
	/// size locked.
	/// </summary>
	bool sizeModifiable(Profile p){
		switch (p.typeObjet3D) {
		case "System/3D/LED/LED1.png":
			return true;
		case "LED/LED1.png":
			return true;
		case "System/3D/LED/LED2.png":
			return true;
		case "LED/LED2.png":
			return true;
		case "System/3D/LED/LED3.png":
			return true;
		case "LED/LED3.png":
			return true;
		case "System/3D/LED/LED4.png":
			return true;
		case "LED/LED4.png":
			return true;
		case "System/3D/LED/LED8.png":
			return true;
		case "LED/LED8.png":
			return true;
		case "System/3D/LED/LED9.png":
			return true;
		case "LED/LED9.png":
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Builds a clone projector from a profile, for DupliquerProjecteur. It instantiates the
	/// prefab, applies angles, colours and size, and builds beams, channels and effects as the
	/// fixture overload does. The clone takes the given address and universe, a negative identif
	/// and isClone, and is appended to listeProjecteur. Nothing is built when p is null, no prefab
	/// matches, or fixtType is outside tabPrefab.
	/// </summary>
	public void AjouterProjecteur(Profile p,Vector3 pos,Quaternion q,List<Vector3> liste,int[] tabParam,List<Color> listeCol,int adresse,int id,int univers,string nom,bool iPan,bool iTilt,
	                                 Profile3D p3d=null){
		// Gobo wheel numbering restarts for every fixture, as in AjouterProjecteur(Fixture...).
		lastIndexChannel = -1;
		numRoue = 0;
		if (p != null) {
			GameObject prefab = getPrefabViaPatch(p);
			
			if(prefab == null){
				return;
			}
			// fixtType must be a valid index of tabPrefab; it is also stored as indicePrefab.
			if((int)p.fixtType >= 0 && (int)p.fixtType < tabPrefab.Length){
				GameObject gao = Instantiate(prefab) as GameObject;
				string[] tabName = p.nomProfile.Split('/');
				// The object is named after the last segment of the profile path.
				gao.name = tabName[tabName.Length-1];
				
				objManager.AjouterProjecteur(gao,false,false);
				gao.transform.position = pos;
				gao.transform.rotation = q;
				Projecteur proj = gao.GetComponent<Projecteur>();
				if(proj == null){
					Debug.Log("projecteur est nullll");
				}
				if(proj.worldUi == null){
					Debug.Log("projecteur worldUi est nullll");
				}
				proj.worldUi.Deplacer(gao);	
				proj.profile = p;
				proj.bCanalZoom = false;
				
				// Adds this projector's footprint to the channel total that is checked against the
				// demo limit.
				nbCanauxUsed += p.nbCanaux;
				for(int k=0;k<liste.Count;k++){
					Quaternion quat = Quaternion.Euler(liste[k]);
					// Each angle goes to the sub-object with the same index, so liste may not be
					// longer than listeSousObjet.
					proj.listeSousObjet[k].gameObject.transform.localRotation = quat;
					proj.listeSousObjet[k].angle = 0;
				}
				GizmoSelect gizmo = proj.GetComponent<GizmoSelect>();
				if(gizmo != null){
					for(int j=0;j<listeCol.Count;j++){
						if(j < gizmo.couleurParDefaut.Count){
							gizmo.couleurParDefaut[j]=listeCol[j];
						}
					}
					gizmo.DeSelectionCouleur();
					if(sizeModifiable(proj.profile)){
						if(proj.profile.size != gizmo.dimDepart){
							// Scale is 0.01 times the profile size divided by the prefab's base
							// size. A size of (50, 20, 10) with dimDepart (0.5, 0.2, 0.1) gives
							// scale 1 on each axis.
							Vector3 new_scale = new Vector3(0.01f*proj.profile.size.x/gizmo.dimDepart.x,0.01f*proj.profile.size.y/gizmo.dimDepart.y,0.01f*proj.profile.size.z/gizmo.dimDepart.z);
							gao.transform.localScale = new_scale;
							gizmo.dimActuel = new Vector3(gizmo.dimDepart.x*new_scale.x,gizmo.dimDepart.y*new_scale.y,gizmo.dimDepart.z*new_scale.z);
							if(proj.laserRenderer != null){
								// The laser renderer gets the inverse scale, so it keeps its own
								// size under the scaled parent.
								proj.laserRenderer.scaleProportion = new Vector3(1f/new_scale.x,1f/new_scale.y,1f/new_scale.z);
								proj.laserRenderer.transform.localScale = proj.laserRenderer.scaleProportion;
							}
							
						}
					} else {
						gizmo.lockSize=true;
					}
				}
				proj.init(p3d);
				if(proj.typeproj == Projecteur.TypeProjecteur._Glow){
					SurfaceLed sl = gao.GetComponent<SurfaceLed>();
					if(sl != null){
						sl.projecteur = proj;
						if(sl!= null){
							sl.initialisation();
						}
					}
				}
				int indice=0;
				foreach(Projector projector in proj.ListeProj){
					CreateCone cc =  projector.gameObject.GetComponentInChildren<CreateCone>();
					if(cc != null){
	                    // OTHER models keep the prefab's field of view and write it into the
	                    // shared profile. All others get the profile's opening.
	                    if (proj.profile.typeObjet3D.Contains("OTHER"))
	                    {
	                        p.BeamOpening = (int) projector.fieldOfView;
	                    }
	                    else
	                    {
	                        projector.fieldOfView = p.BeamOpening;
	                    }
	                    cc.CreationCone (p.BeamOpening,indice);

						proj.lastValeur = p.BeamOpening;
						// Puts the projector at the apex of a cone whose radius is radiusTop at
						// the cone object. The projector moves back by that distance and the cone
						// moves forward by the same amount, so the cone stays in place, and the
						// clip planes grow with the move.
						float distancePourSource = deplacementSource(proj,p.BeamOpening,cc.radiusTop);
						projector.nearClipPlane += distancePourSource;
						projector.farClipPlane += (distancePourSource+100);
						projector.gameObject.transform.Translate(0, 0, -distancePourSource, Space.Self);
						cc.gameObject.transform.Translate(0, 0, distancePourSource, Space.Self);
						indice++;
					}
				}

                

                // Preset components are kept on a child named LesPresets, one PresetData per
                // preset.
                GameObject GOLesPresets = new GameObject("LesPresets");
                GOLesPresets.transform.parent = gao.transform;
				foreach (Channel channel in p.listeChannel) {
					ChannelData fixtChannel = gao.AddComponent<ChannelData>();
					copyChannel(channel,ref fixtChannel,gao,GOLesPresets);
					
					proj.listeChannel.Add (fixtChannel);
				}
				// indiceChannel is the channel's position in listeChannel, and effects are keyed
				// by it.
				int indiceChannel = 0;
				foreach(ChannelData ch in proj.listeChannel){
					foreach(PresetData p1 in ch.listePreset){
						if(p.fixtType != Profile.lpFixtType.LP_FX_LASER){
							AjouterComponent(p1,proj,indiceChannel);
						} else {
							AjouterComponentLaser(p1,proj,indiceChannel);
						}
					}
					indiceChannel++;
				}
				
				proj.adresseDmxDepart = adresse;
				// Clones carry a negative identif, so ExisteDeja never matches them to a fixture
				// id.
				if (id > 0) {
					proj.identif = -id;
				} else {
					proj.identif = id;
				}
				proj.isClone =  true;
				proj.univers = univers;
                proj.worldUi.ModifierUnivers(proj.univers);
				
				// gao.name must contain a dot; nomProj is the part before it.
				proj.nomProj = gao.name.Substring(0,gao.name.IndexOf(".")); 
				proj.indicePrefab = (int)p.fixtType;
				// The inversion flags become factors: -1 inverts and 1 does not.
				int invPan=1;int invTilt=1;
				if(iPan){
					invPan=-1;
				}
				if(iTilt){
					invTilt=-1;
				}
				proj.invPan = invPan;
				proj.invTilt = invTilt;
				// Labels show addresses counted from 1.
				proj.worldUi.adresser (proj.adresseDmxDepart + 1);

				listeProjecteur.Add(proj);
				
			}
			
		} else {
			Debug.Log("pas de profile avec le nom  "+nom);
		}
	}

	/// <summary>
	/// Copies a projector that has no profile by instantiating its whole GameObject, so its
	/// components come along. The copy gets a -Clone name suffix, a negative identif, the copied
	/// projector's address as AdresseOriginal, and isClone.
	/// </summary>
	public void AjouterProjecteur(Projecteur pr,Vector3 pos,Quaternion q){

		GameObject gaoOriginal = pr.gameObject;
		GameObject gao = Instantiate(gaoOriginal) as GameObject;
		gao.name = gaoOriginal.name + "-Clone";

		objManager.AjouterProjecteur(gao,false,false);
		gao.transform.position = pos;
		gao.transform.rotation = q;
		Projecteur proj = gao.GetComponent<Projecteur>();
		if(proj == null){
			Debug.Log("projecteur est nullll");
		}
		if(proj.worldUi == null){
			Debug.Log("projecteur worldUi est nullll");
		}
		proj.worldUi.Deplacer(gao);		

		proj.nomProj = pr.nomProj;
		if (pr.identif < 0) {
			proj.identif = pr.identif;
		} else {
			proj.identif = -pr.identif;
		}

		// While beams are shown, the label of the copy is hidden.
		if (ModeManager.bShowBeam) {
			proj.worldUi.gameObject.SetActive (false);
		}
		proj.worldUi.adresser (proj.adresseDmxDepart + 1);
		listeProjecteur.Add(proj);

		proj.AdresseOriginal = pr.adresseDmxDepart;
		proj.isClone = true;
	}

	/// <summary>
	/// Registers an existing projector as a clone. Its label is placed and addressed, its identif
	/// is made negative, it is added to listeProjecteur, and AdresseOriginal is set from its own
	/// address.
	/// </summary>
	public void initInfosDMX(Projecteur p)
	{
		p.worldUi.Deplacer(p.gameObject);
		if (p.identif < 0) {
			p.identif = p.identif;
		} else {
			p.identif = -p.identif;
		}
		
		p.worldUi.adresser (p.adresseDmxDepart + 1);
        p.worldUi.ModifierUnivers(p.univers);

		if (ModeManager.bShowBeam) {
			p.worldUi.gameObject.SetActive (false);
		}
		listeProjecteur.Add(p);
		
		p.AdresseOriginal =p.adresseDmxDepart;
		p.isClone = true;
	}

	Projecteur getProjecteur(int adresse,int univers){
		foreach (Projecteur p in listeProjecteur) {
			// Clones are excluded, so a clone is only ever resolved to the patched fixture at that
			// address in its universe.
			if(p.adresseDmxDepart == adresse && p.univers == univers && !p.isClone){
				return p;
			}
		}
		return null;
	}

	/// <summary>
	/// Builds beams, channels and effects of an existing projector from proj.profile and the given
	/// 3D profile, as the fixture overload does, then refreshes its label. PatcherCo uses it for
	/// clones read without channels, so proj.profile must be set first. nomProj takes the full
	/// object name.
	/// </summary>
	public void InitProjecteur(Projecteur proj,Profile3D p3d){
		// Gobo wheel numbering restarts for every fixture, as in AjouterProjecteur(Fixture...).
		lastIndexChannel = -1;
		numRoue = 0;

		proj.init(p3d);
		if(proj.typeproj == Projecteur.TypeProjecteur._Glow){
			SurfaceLed sl = proj.gameObject.GetComponent<SurfaceLed>();
			if(sl != null){
				sl.projecteur = proj;
				if(sl!= null){
					sl.initialisation();
				}
			}
		}

		int indice=0;
		foreach(Projector projector in proj.ListeProj){
			CreateCone cc =  projector.gameObject.GetComponentInChildren<CreateCone>();
			if(cc != null){
                if (proj.profile.typeObjet3D.Contains("OTHER"))
                {
                    proj.profile.BeamOpening = (int)projector.fieldOfView;
                }
                else
                {
                    projector.fieldOfView = proj.profile.BeamOpening;
                }
                cc.CreationCone (proj.profile.BeamOpening,indice);

				proj.lastValeur = proj.profile.BeamOpening;
				float distancePourSource = deplacementSource(proj,proj.profile.BeamOpening,cc.radiusTop);
				projector.nearClipPlane += distancePourSource;
				projector.farClipPlane += (distancePourSource+100);
				projector.gameObject.transform.Translate(0, 0, -distancePourSource, Space.Self);
				cc.gameObject.transform.Translate(0, 0, distancePourSource, Space.Self);
				indice++;
			}
		}

		
		GameObject GOLesPresets = new GameObject("LesPresets");
		GOLesPresets.transform.parent = proj.gameObject.transform;
		foreach (Channel channel in proj.profile.listeChannel) {

			ChannelData fixtChannel = proj.gameObject.AddComponent<ChannelData>();
			copyChannel(channel,ref fixtChannel,proj.gameObject,GOLesPresets);
			
			proj.listeChannel.Add (fixtChannel);
		}
		int indiceChannel = 0;
		foreach(ChannelData ch in proj.listeChannel){
			foreach(PresetData p1 in ch.listePreset){
				if(proj.profile.fixtType != Profile.lpFixtType.LP_FX_LASER){
				AjouterComponent(p1,proj,indiceChannel);
				} else {
					AjouterComponentLaser(p1,proj,indiceChannel);
				}
			}
			indiceChannel++;
		}

        proj.worldUi.ModifierUnivers(proj.univers);
        proj.worldUi.adresser (proj.adresseDmxDepart + 1);
		proj.worldUi.Deplacer(proj.gameObject);
		proj.nomProj = proj.gameObject.name;
		proj.indicePrefab = (int)proj.profile.fixtType;
	}

	/// <summary>
	/// Builds a patched projector for one fixture. The profile key is nomProfile up to its last
	/// dot; the profile comes from managerProfile and has its duplicate presets pruned. The prefab
	/// is placed at pos and q, and the restored angles and colours are applied. Size comes from
	/// Actuel when its x is not negative, and from the profile otherwise. Beams, ChannelData,
	/// PresetData and effects follow, and the projector takes the fixture's address, id, universe,
	/// name and inversion.
	/// </summary>
	public void AjouterProjecteur(Fixture f,Vector3 pos,Quaternion q,List<Vector3> liste,int[] tabParam,List<Color> listeCol,
	                              Vector3 Actuel,Profile3D p3d=null){
       
        string nameProfile = f.nomProfile.Substring(0, f.nomProfile.LastIndexOf("."));
		// Gobo wheels are numbered per projector, so the counters start over here.
		lastIndexChannel = -1;
		numRoue = 0;
		Profile p = managerProfile.GetProfile(nameProfile);

        if (p != null) {
            // Pruning runs on the shared profile each time one of its fixtures is built. After the
            // first run nothing is left to remove.
            NettoyerPresetDoublon(ref p);
        }


		if(p != null){
            GameObject prefab = getPrefabViaPatch(p);

            if(prefab == null){
				return;
			}
			if((int)p.fixtType >= 0 && (int)p.fixtType < tabPrefab.Length){
				GameObject gao = Instantiate(prefab) as GameObject;
				string[] tabName = p.nomProfile.Split('/');
				gao.name = tabName[tabName.Length-1];

				objManager.AjouterProjecteur(gao,false,false);
				gao.transform.position = pos;
				gao.transform.rotation = q;
				Projecteur proj = gao.GetComponent<Projecteur>();
				if(proj == null){
					Debug.Log("projecteur est nullll");
				}
				if(proj.worldUi == null){
					Debug.Log("projecteur worldUi est nullll");
				}
				proj.worldUi.Deplacer(gao);		
				proj.profile = p;
				proj.bCanalZoom = false;

				nbCanauxUsed += p.nbCanaux;
                for (int i = 0; i < liste.Count; i++)
                {
					Quaternion quat = Quaternion.Euler(liste[i]);
					// Saved angles beyond the prefab's number of sub-objects are ignored.
					if(proj.listeSousObjet.Count > i){
						proj.listeSousObjet[i].gameObject.transform.localRotation = quat;
						proj.listeSousObjet[i].angle = 0;
					}
				}
				GizmoSelect gizmo = proj.GetComponent<GizmoSelect>();
				if(gizmo != null){
					for(int i=0;i<listeCol.Count;i++){
						if(i < gizmo.couleurParDefaut.Count){
							gizmo.couleurParDefaut[i]=listeCol[i];
						}
					}
					gizmo.DeSelectionCouleur();
					if(sizeModifiable(proj.profile)){
						if(proj.profile.size != gizmo.dimDepart){
							Vector3 new_scale = new Vector3(0.01f*proj.profile.size.x/gizmo.dimDepart.x,0.01f*proj.profile.size.y/gizmo.dimDepart.y,0.01f*proj.profile.size.z/gizmo.dimDepart.z);
							// A negative Actuel.x means no saved size, so the profile size is
							// used. Otherwise the saved size is restored: Actuel (1, 0.4, 0.2)
							// over dimDepart (0.5, 0.2, 0.1) gives scale 2.
							if(Actuel.x < 0){
								gao.transform.localScale = new_scale;
								gizmo.dimActuel = new Vector3(gizmo.dimDepart.x*new_scale.x,gizmo.dimDepart.y*new_scale.y,gizmo.dimDepart.z*new_scale.z);
							}else {
								Vector3 new_scale1 = new Vector3(Actuel.x/gizmo.dimDepart.x,Actuel.y/gizmo.dimDepart.y,Actuel.z/gizmo.dimDepart.z);
								gao.transform.localScale = new_scale1;
								gizmo.dimActuel = Actuel;
							}
							if(proj.laserRenderer != null){
								proj.laserRenderer.scaleProportion = new Vector3(1f/new_scale.x,1f/new_scale.y,1f/new_scale.z);
								proj.laserRenderer.transform.localScale = proj.laserRenderer.scaleProportion;
							}

						}
					} else {
						gizmo.lockSize=true;
					}
				}
				proj.init(p3d);
				if(proj.typeproj == Projecteur.TypeProjecteur._Glow){
					SurfaceLed sl = gao.GetComponent<SurfaceLed>();
					if(sl != null){
						sl.projecteur = proj;
						if(sl!= null){
							sl.initialisation();
						}
					}
				}
				int indice=0;
                foreach (Projector projector in proj.ListeProj)
                {
                    CreateCone cc = projector.gameObject.GetComponentInChildren<CreateCone>();
                    if (cc != null)
                    {

                        if (proj.profile.typeObjet3D.Contains("OTHER"))
                        {
							p.BeamOpening = (int)projector.fieldOfView;
                        }
                        else
                        {
							projector.fieldOfView = p.BeamOpening;
							proj.angle = p.BeamOpening;
                        }
						cc.CreationCone(p.BeamOpening, indice);

                        proj.lastValeur = p.BeamOpening;
                        float distancePourSource = deplacementSource(proj, p.BeamOpening, cc.radiusTop);
                        projector.nearClipPlane += distancePourSource;
                        projector.farClipPlane += (distancePourSource + 100);
                        projector.gameObject.transform.Translate(0, 0, -distancePourSource, Space.Self);
                        cc.gameObject.transform.Translate(0, 0, distancePourSource, Space.Self);
                        indice++;
                    }
                }

                GameObject GOLesPresets = new GameObject("LesPresets");
				GOLesPresets.transform.parent = gao.transform;
				foreach (Channel channel in p.listeChannel) {
						
						ChannelData fixtChannel = gao.AddComponent<ChannelData>();
						copyChannel(channel,ref fixtChannel,gao,GOLesPresets);

						proj.listeChannel.Add (fixtChannel);
				}
				int indiceChannel = 0;
				foreach(ChannelData ch in proj.listeChannel){
					foreach(PresetData p1 in ch.listePreset){
						if(p.fixtType != Profile.lpFixtType.LP_FX_LASER){
							AjouterComponent(p1,proj,indiceChannel);
						} else {
							AjouterComponentLaser(p1,proj,indiceChannel);
						}
					}
					indiceChannel++;
				}

				proj.adresseDmxDepart = f.adresse;
				// Patched projectors keep the positive fixture id, unlike clones.
				proj.identif =f.id;

					proj.univers = f.univers;
				proj.worldUi.ModifierUnivers(proj.univers);
				
				proj.nomProj = f.name;
				proj.indicePrefab = (int)p.fixtType;
                int invPan = 1; int invTilt = 1;
                if (f.invPan)
                {
                    invPan = -1;
                }
                if (f.invTilt)
                {
                    invTilt = -1;
                }
                proj.invPan = invPan;
                proj.invTilt = invTilt;

				// The label shows the address counted from 1, or the index, depending on
				// ConfigManager.showAdresse.
				if(ConfigManager.showAdresse){
					proj.worldUi.adresser (proj.adresseDmxDepart + 1);
				} else {
					proj.worldUi.indexer (proj.identif);
				}

				listeProjecteur.Add(proj);
				
			}
			
		} else {
			Debug.Log("pas de profile avec le nom  "+nameProfile);
		}
	}

	/// <summary>
	/// Places a copy one collider width times 1.2 to the right of the given projector, with the
	/// same rotation, address, identif and universe. With a profile, the copy is rebuilt from it
	/// with its pan and tilt inversion. Without one, the GameObject is copied, unless isGroupe says
	/// the group copy already holds it.
	/// </summary>
	public void DupliquerProjecteur(Projecteur original,bool isGroupe=false){
		Profile3D p3d = null; 
		List<Vector3> l = new List<Vector3>();
		int[] tab = null;
		List<Color> listeCol = new List<Color>();
		int univ =  original.univers;
		bool bInvPan=false;
		bool bInvTilt=false;
		if(original.invPan == -1){
			bInvPan = true;
		}
		if(original.invTilt == -1){
			bInvTilt = true;
		}
		Vector3 pos = original.transform.position;
		pos.x += original.GetComponent<BoxCollider> ().size.x * 1.2f * original.transform.localScale.x;
		Quaternion q = original.transform.rotation;
		if (original.profile != null) {
			AjouterProjecteur(original.profile,pos,q,l,tab,listeCol,original.adresseDmxDepart,original.identif,univ,original.nomProj,bInvPan,bInvTilt,p3d);
		} else {
			Debug.Log (" le profil n'existe pas ");
			if(isGroupe){// si c'est un groupe alors on a déjà le clone donc on ne le fait pas une deuxième fois
				return;
			}
			AjouterProjecteur (original,pos,q);
		}
	}
	
	/// <summary>
	/// Wires a GameObject that already carries ChannelData and effect components to pp's profile
	/// and 3D profile. It labels the object with pp's address or index, registers it, and sets the
	/// label's visibility from showAdresse.
	/// </summary>
	public void DupliquerProjecteur(GameObject gao, bool showAdresse, Projecteur pp){
        Debug.Log(" obsolete");
		Projecteur proj = gao.GetComponent<Projecteur>();
		proj.profile = pp.profile;

		proj.init(pp.prof3D);
		proj.worldUi.Deplacer(gao);
		if (ConfigManager.showAdresse) {
			proj.worldUi.adresser (pp.adresseDmxDepart + 1);
		} else {
			proj.worldUi.indexer (pp.identif);
		}
        proj.worldUi.ModifierUnivers(proj.univers);

		listeProjecteur.Add (proj);
		proj.worldUi.gameObject.SetActive (showAdresse);

		ChannelData[] ch = gao.GetComponents<ChannelData>();
		proj.listeChannel.AddRange(ch);

		Effets[] e = gao.GetComponents<Effets>();
		proj.listeEffets.AddRange (e);
	}
	
	/// <summary>
	/// Distance from the apex of a cone with full angle angle, in degrees, to where its radius
	/// equals rayonHaut: rayonHaut divided by tan(angle / 2). A radius of 0.1 gives 0.1 at 90
	/// degrees and about 0.373 at 30 degrees.
	/// </summary>
	float deplacementSource(Projecteur projecteur, float angle,float rayonHaut){
		float dist = rayonHaut / Mathf.Tan(angle * 0.5f * Mathf.PI / 180);
		return dist;
		
	}

	/// <summary>
	/// Copies a profile channel into a ChannelData component. A second preset set goes into another
	/// ChannelData on the same object, copied the same way. Each preset becomes a PresetData on
	/// gaoPreset. Beam indexes are appended to chData's own list.
	/// </summary>
	void copyChannel(Channel ch, ref ChannelData chData, GameObject gao, GameObject gaoPreset){
		chData.type = ch.type;
		chData.bMSB = ch.bMSB;
		chData.bLSB = ch.bLSB;
		chData.b2Presets = ch.b2Presets;
		chData.i16Bits = ch.i16Bits;
		chData.i2Presets = ch.i2Presets;
		chData.nameChannel = ch.name;
		chData.ParamMax = ch.ParamMax;
		chData.ParamMin = ch.ParamMin;
		chData.targetChannel = ch.targetChannel;
		foreach(int index in ch.listeIndexBeam){
			chData.listeIndexBeam.Add(index);
		}

        if (ch.channel2 != null)
        {
            chData.channel2 = gao.AddComponent<ChannelData>();
            copyChannel(ch.channel2, ref chData.channel2, gao, gaoPreset);
        }

        foreach (Preset p in ch.listePreset) {
			PresetData p2 = gaoPreset.AddComponent<PresetData>();
			copyParam(p,ref p2);
			chData.AjouterPreset(p2);
		}
	}

	/// <summary>
	/// Copies the preset fields one by one; target goes to Target.
	/// </summary>
	void copyParam(Preset pr, ref PresetData prData){
		prData.valeurMin = pr.valeurMin;
		prData.valeurMax = pr.valeurMax;
		prData.ParamMin = pr.ParamMin;
		prData.ParamMax = pr.ParamMax;
		prData.LevelMax = pr.LevelMax;
		prData.LevelMin = pr.LevelMin;
		prData.type = pr.type;
		prData.icone = pr.icone;
		prData.nFunction = pr.nFunction;
		prData.Target = pr.target;
		prData.effectRot = pr.effectRot;
		prData.couleur1 = pr.couleur1;
		prData.couleur2 = pr.couleur2;
		prData.couleur3 = pr.couleur3;
		prData.nType = pr.nType;
		prData.nTypePrisme = pr.nTypePrisme;
	}

	/// <summary>
	/// Returns the index of the first effect named s. With indice other than -1, that effect must
	/// also be on that channel. Returns -1 when none matches.
	/// </summary>
	int getIndexEffets(Projecteur proj,string s,int indice=-1){
		for(int i=0;i<proj.listeEffets.Count;i++){
			if(proj.listeEffets[i].nameEffets.Equals(s)){
				if(indice == -1){
					return i;
				} else {
					if(proj.listeEffets[i].indexChannel == indice){
						return i;
					}
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Adds an effect component by class name s. With unique, an effect with the same name and
	/// channel index is reused, so the presets of one channel share it; index -1 matches the first
	/// effect of that name, which makes Shutter a single component per projector. Without unique,
	/// each call adds a component. With siIndexDifferent, one is added unless the first component
	/// of that name already sits on this channel.
	/// </summary>
	public Effets AjouterComponentEffet(string s,Projecteur proj,int indexChannel,bool unique=true,bool siIndexDifferent=false){
		if (unique) {
			int index = getIndexEffets (proj, s, indexChannel);
			if (index == -1) {
				Effets eff = proj.gameObject.AddComponent (s) as Effets;
				eff.indexChannel = indexChannel; 
				proj.listeEffets.Add (eff);
                                
				return eff;
			}else {
				return proj.listeEffets[index];
			}
		} else {
			if(!siIndexDifferent){
				Effets eff = proj.gameObject.AddComponent (s) as Effets;
				eff.indexChannel = indexChannel;
				proj.listeEffets.Add (eff);

								
				return eff;
			} else {
				Effets eff = proj.gameObject.GetComponent (s) as Effets;
				if(eff != null){
					if(eff.indexChannel != indexChannel){
						Effets eff2 = proj.gameObject.AddComponent (s) as Effets;
						eff2.indexChannel =indexChannel;
						proj.listeEffets.Add(eff2);
					    return eff;
					} else {
						return proj.listeEffets[indexChannel];
					}
				}else{
					Effets eff2 = proj.gameObject.AddComponent (s) as Effets;
					eff2.indexChannel = indexChannel;
					proj.listeEffets.Add(eff2);
					return eff;
				}						
			}
		}
	}
	
	/// <summary>
	/// Loads a gobo image into the wheel's lists, sharp and blurred, and skips a name the wheel
	/// already holds. Open.png on a wheel whose numRoue is 0 becomes the wash texture. The path
	/// loses .png and its backslashes become slashes, and the last segment is the texture name, so
	/// System/Gobos/Star.png is looked up as Star. A texture TextureManager cannot supply is loaded
	/// from the file beside the application.
	/// </summary>
	IEnumerator AjouterGobosRoutine(RoueGobos roue,string nameTexture){
		if (nameTexture.Equals("System/Gobos/Open.png") && roue.numRoue==0) {
			nameTexture = "System/Gobos/Open1.png";
			roue.listeGobos.Add (TextureManager.washTex);
            roue.listeGobosFlou.Add(TextureManager.washTex);
        }else {
			string imageGobos = nameTexture.Replace (".png", string.Empty);
			imageGobos = imageGobos.Replace ("\\", "/");
			int indexof = imageGobos.LastIndexOf ("/") + 1;
			string nametex = imageGobos.Substring (indexof);
			if (!ContainsGobos (roue, nametex)) {
				Texture2D texture = TextureManager.ajouterTexture2 (imageGobos);
				if (texture == null) {
					string ajoutChemin = string.Empty;
					// On a macOS player, dataPath points inside the app bundle's Contents folder,
					// so one more level up is added.
					if (Application.platform == RuntimePlatform.OSXPlayer) {
						ajoutChemin = "/..";
					}
					string nomFichierGobos = Application.dataPath + ajoutChemin + "/../" + nameTexture;
					WWW wwwGobos = new WWW ("file://" + nomFichierGobos);
					// The coroutine waits for the file to load before reading its texture, which
					// is then named, clamped and kept in TextureManager.listeTexture.
					yield return wwwGobos;
					texture = wwwGobos.texture;
					texture.name = nametex;
					texture.wrapMode = TextureWrapMode.Clamp;
					TextureManager.listeTexture.Add (texture);
				}
				roue.listeGobos.Add (texture);
				roue.listeGobosFlou.Add (TextureManager.ajouterTextureFlou (imageGobos));
			}
		}
		yield return null;
	}

	/// <summary>
	/// Loads from Resources by path with no file fallback. Presence is checked by the full path
	/// rather than by the last segment as the coroutine does.
	/// </summary>
	public void AjouterGobos(RoueGobos roue,string nameTexture){
        Debug.Log("==>Obsoleteeeeeee........");
		string imageGobos = nameTexture.Replace (".png", string.Empty);
		imageGobos = imageGobos.Replace("\\","/");
		
		if (!ContainsGobos (roue, imageGobos)) {
			Texture2D texture = Resources.Load (imageGobos) as Texture2D;
			roue.listeGobos.Add (texture);
		}
	}
	
	/// <summary>
	/// Works like the RoueGobos coroutine without the open gobo case or the file fallback, loading
	/// both textures through TextureManager.
	/// </summary>
	IEnumerator AjouterGobosRoutine(RoueGobos2 roue,string nameTexture){
		string imageGobos = nameTexture.Replace (".png", string.Empty);
		imageGobos = imageGobos.Replace("\\","/");
		int indexof = imageGobos.LastIndexOf ("/") + 1;
		string nametex = imageGobos.Substring (indexof);

		if (!ContainsGobos (roue, nametex)) {
			roue.listeGobos.Add(TextureManager.ajouterTexture(imageGobos));
			roue.listeGobosFlou.Add(TextureManager.ajouterTextureFlou(imageGobos));
		}
		
		yield return null;
	}

	public void AjouterGobos(RoueGobos2 roue,string nameTexture){
        Debug.Log("==>Obsoleteeeeeee...............");
		string imageGobos = nameTexture.Replace (".png", string.Empty);
		imageGobos = imageGobos.Replace("\\","/");
		
		if (!ContainsGobos (roue, imageGobos)) {
			Texture2D texture = Resources.Load (imageGobos) as Texture2D;
			roue.listeGobos.Add (texture);
		}
	}

	/// <summary>
	/// True when a texture in the wheel has exactly this name.
	/// </summary>
	bool ContainsGobos(RoueGobos roue,string name){

		foreach (Texture2D t in roue.listeGobos) {
			if(t.name.Equals(name)){
				return true;
			}
		}
		return false;
	}

	bool ContainsGobos(RoueGobos2 roue,string name){
		
		foreach (Texture2D t in roue.listeGobos) {
			if(t.name.Equals(name)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Attaches the effect component for a laser preset by type: pan and tilt, speed, colour,
	/// pattern, shutter, render type, and rolling and index on each axis, where rolling and index
	/// of one axis share a component per channel. Other types get no effect.
	/// </summary>
	public void AjouterComponentLaser(PresetData p,Projecteur proj,int index){//Effets > classe qui permet de savoir ce que eux seul peuvent gérer
		switch(p.type)
		{
		case lpPresetType.LP_PR_PAN:	
			p.effets = AjouterComponentEffet ("MouvementPan", proj,index);
			break;
		case lpPresetType.LP_PR_TILT:	
			p.effets = AjouterComponentEffet ("MouvementTilt",proj,index);
			break;
		case lpPresetType.LP_PR_SPEED:
			p.effets = AjouterComponentEffet("Vitesse",proj,index);
			break;
			
		case lpPresetType.LP_PR_COLOR:	
			p.effets = AjouterComponentEffet ("LaserCouleur", proj, index);
			(p.effets as LaserCouleur).listeCouleur.Add (p.couleur1);
			break;
		case lpPresetType.LP_PR_HALFCOLOR:
			p.effets = AjouterComponentEffet ("LaserCouleur", proj, index);
			break;
		case lpPresetType.LP_PR_PATTERN:	
			p.effets = AjouterComponentEffet ("PatternLogo", proj,index);
			break;
			
		case lpPresetType.LP_PR_SHUTTER_OPEN:	
			// Shutter uses channel -1, so one Shutter component serves all shutter presets.
			p.effets = AjouterComponentEffet ("Shutter", proj,-1);
			break;
		case lpPresetType.LP_PR_SHUTTER_CLOSED:	
			p.effets = AjouterComponentEffet ("Shutter", proj,-1);
			break;
		case lpPresetType.LP_PR_LASER:	
			p.effets = AjouterComponentEffet ("TypeRendu", proj,index);
			break;
			
		case lpPresetType.LP_PR_X_ROLLING:
			p.effets = AjouterComponentEffet ("RotationX",proj,index);
			break;
		case lpPresetType.LP_PR_Y_ROLLING:
			p.effets = AjouterComponentEffet ("RotationY", proj,index);
			break;
		case lpPresetType.LP_PR_Z_ROLLING:								
			p.effets = AjouterComponentEffet ("RotationZ", proj,index);
			break;
		
		case lpPresetType.LP_PR_X_INDEX:
			p.effets = AjouterComponentEffet ("RotationX", proj,index);
			break;
		case lpPresetType.LP_PR_Y_INDEX:
			p.effets = AjouterComponentEffet ("RotationY", proj,index);
			break;
		case lpPresetType.LP_PR_Z_INDEX:								
			p.effets = AjouterComponentEffet ("RotationZ", proj,index);
			break;
			
		case lpPresetType.LP_PR_ZOOM:
			p.effets = AjouterComponentEffet ("LaserZoom", proj, index);
			(p.effets as LaserZoom).angleMin = Mathf.Min(p.ParamMin,p.ParamMax);
			(p.effets as LaserZoom).angleMax = Mathf.Max(p.ParamMin,p.ParamMax);
			break;
		case lpPresetType.LP_PR_ZOOM_PULSE:
			p.effets = AjouterComponentEffet ("LaserZoom", proj, index);
			break;
		default:
			break;		
		}
	}

	/// <summary>
	/// Attaches the effect component that drives a preset on a non-laser projector and stores it in
	/// p.effets. Through AjouterComponentEffet, the presets of one channel normally share one
	/// component. Lamp, filter, smoke, roller, blackout and the fixed focus and frost types get
	/// none.
	/// </summary>
	public void AjouterComponent(PresetData p,Projecteur proj,int index){
		switch(p.type)
		{
		case lpPresetType.LP_PR_COLOR:	
			// Each colour preset adds its colour to the channel's RoueCouleur, in preset order.
			p.effets = AjouterComponentEffet ("RoueCouleur", proj,index);
			(p.effets as RoueCouleur).listeCouleur.Add (p.couleur1);
			break;
		case lpPresetType.LP_PR_HALFCOLOR:
			p.effets = AjouterComponentEffet ("RoueCouleur", proj,index);
			break;
		case lpPresetType.LP_PR_COLOR_ROT:	
			p.effets = AjouterComponentEffet ("RotationCouleur", proj,index);
			break;
			
		case lpPresetType.LP_PR_DIMMER:	
			p.effets = AjouterComponentEffet ("Dimmer", proj,index);
			(p.effets as Dimmer).ModifierColor (p.couleur1);
			break;
        
		case lpPresetType.LP_PR_COLORDIMMER:
			p.effets = AjouterComponentEffet("ColorDimmer", proj, index);
			(p.effets as ColorDimmer).ModifierColor(p);
			break;
		case lpPresetType.LP_PR_DIMMER_FIX:
			p.effets = AjouterComponentEffet ("Dimmer",proj,index);
			break;
		case lpPresetType.LP_PR_DIMMER_PULSE:
			p.effets = AjouterComponentEffet ("Dimmer", proj,index);
			break;
			
		case lpPresetType.LP_PR_GOBO:	
			// The first gobo preset of a channel adds a new RoueGobos numbered ++numRoue, and
			// later presets of the same channel reuse it. Gobos on channels 3 and 5 become wheels
			// 1 and 2.
			if(lastIndexChannel != index){
				p.effets = AjouterComponentEffet ("RoueGobos", proj, index,false);
				(p.effets as RoueGobos).indiceRoue(++numRoue);
				lastIndexChannel = index;
			} else {
				p.effets = AjouterComponentEffet ("RoueGobos", proj, index);
			}
			// An icon path longer than one character starts loading its texture in a coroutine, so
			// the wheel fills in over later frames.
			if(p.icone.Length>1){
				StartCoroutine (AjouterGobosRoutine (p.effets as RoueGobos, p.icone));
			}
			break;
		case lpPresetType.LP_PR_GOBO_ROT:
			p.effets = AjouterComponentEffet ("RotationGobos",proj,index);
			break;
		case lpPresetType.LP_PR_GOBO_INDEX:								
			p.effets = AjouterComponentEffet ("RotationGobos", proj,index);
			break;
		case lpPresetType.LP_PR_GOBO_SHAKE:								
			p.effets = AjouterComponentEffet ("GoboShake", proj,index);
			break;
		case lpPresetType.LP_PR_GOBO_WHEEL_ROT:
			p.effets = AjouterComponentEffet ("RotationRoueGobos", proj,index);
			break;
			
		case lpPresetType.LP_PR_IRIS:	
			p.effets = AjouterComponentEffet ("Iris",proj,index);
			break;
		case lpPresetType.LP_PR_IRIS_FIX:	
			p.effets = AjouterComponentEffet ("Iris",proj,index);
			break;	
		case lpPresetType.LP_PR_IRIS_PULSE:	
			p.effets = AjouterComponentEffet ("Iris",proj,index);
			break;
			
		case lpPresetType.LP_PR_ZOOM:
			p.effets = AjouterComponentEffet ("Zoom",proj,index);
			// Marks the projector as having a zoom channel and takes the zoom range from the
			// preset parameters.
			proj.bCanalZoom=true;
			(p.effets as Zoom).angleMin = p.ParamMin;
			(p.effets as Zoom).angleMax = p.ParamMax;
			break;
		case lpPresetType.LP_PR_ZOOM_FIX:
			p.effets = AjouterComponentEffet ("Zoom",proj,index);
			break;
		case lpPresetType.LP_PR_LAMP_ON:
			break;
		case lpPresetType.LP_PR_LAMP_OFF:
			break;
			
		case lpPresetType.LP_PR_SHUTTER_OPEN:	
			p.effets = AjouterComponentEffet ("Shutter",proj,-1);
			break;
		case lpPresetType.LP_PR_SHUTTER_CLOSED:	
			p.effets = AjouterComponentEffet ("Shutter",proj,-1);
			break;
		case lpPresetType.LP_PR_SHUTTER_STROB:
			p.effets = AjouterComponentEffet ("Shutter",proj,-1);
			break;	
		case lpPresetType.LP_PR_SHUTTER_FLASH:	
			p.effets = AjouterComponentEffet ("Shutter",proj,-1);
			break;
		
		case lpPresetType.LP_PR_BLACKOUT_MOVING:
			break;
			
		case lpPresetType.LP_PR_FOCUS:	
			p.effets = AjouterComponentEffet ("Focus",proj,index);
			break;
		case lpPresetType.LP_PR_FOCUS_FIX:	
			break;	
			
		case lpPresetType.LP_PR_FROST:	
			p.effets = AjouterComponentEffet ("Frost",proj,index);
			break;
		case lpPresetType.LP_PR_FROST_FIX:	
			break;
			
		case lpPresetType.LP_PR_SPEED:
			p.effets = AjouterComponentEffet("Vitesse",proj,index);
			break;
		case lpPresetType.LP_PR_SPEED_TRACKING:
			break;
		case lpPresetType.LP_PR_SPEED_FIX:
			break;
			
		case lpPresetType.LP_PR_PRISM:	
			p.effets = AjouterComponentEffet ("Prisme",proj,index);
			break;
		case lpPresetType.LP_PR_PRISM_ROT:	
			p.effets = AjouterComponentEffet ("RotationPrisme",proj,index);
			break;
		case lpPresetType.LP_PR_PRISM_INDEX:
			p.effets = AjouterComponentEffet ("RotationPrisme",proj,index);
			break;
			
		case lpPresetType.LP_PR_FILTER:
			break;
		case lpPresetType.LP_PR_FILTER_FIX:	
			break;
			
		case lpPresetType.LP_PR_ROLLER_ROT:	
			break;
			
		case lpPresetType.LP_PR_SMOKE:
			break;
		case lpPresetType.LP_PR_SMOKE_FIX:
			break;
			
		case lpPresetType.LP_PR_FROST_PULSE:	
			p.effets = AjouterComponentEffet ("Frost",proj,index);
			break;
		case lpPresetType.LP_PR_ZOOM_PULSE:
			p.effets = AjouterComponentEffet ("Zoom",proj,index);
			break;
			
		case lpPresetType.LP_PR_PAN:
			p.effets = AjouterComponentEffet ("MouvementPan", proj,index);
			break;
		case lpPresetType.LP_PR_TILT:	
			p.effets = AjouterComponentEffet ("MouvementTilt",proj,index);
			break;
			
		case lpPresetType.LP_PR_RED:
			p.effets = AjouterComponentEffet ("Trichromie",proj,index);
			break;
		case lpPresetType.LP_PR_GREEN:
			p.effets = AjouterComponentEffet ("Trichromie",proj,index);
			break;
		case lpPresetType.LP_PR_BLUE:
			p.effets = AjouterComponentEffet ("Trichromie",proj,index);
			break;
		case lpPresetType.LP_PR_CYAN:
			p.effets = AjouterComponentEffet ("Trichromie",proj,index);
			break;
		case lpPresetType.LP_PR_MAGENTA:
			p.effets = AjouterComponentEffet ("Trichromie",proj,index);
			break;
		case lpPresetType.LP_PR_YELLOW:
			p.effets = AjouterComponentEffet ("Trichromie",proj,index);
			break;
		case lpPresetType.LP_PR_AMBER:
			// Amber adds a new Trichromie for every preset instead of sharing one per channel.
			p.effets = AjouterComponentEffet ("Trichromie",proj,index,false);
			break;
		case lpPresetType.LP_PR_WHITE:
			p.effets = AjouterComponentEffet ("Trichromie",proj,index);
			break;
		case lpPresetType.LP_PR_HUE:
			p.effets = AjouterComponentEffet ("Trichromie",proj,index);
			break;
		case lpPresetType.LP_PR_SATURATION:
			p.effets = AjouterComponentEffet ("Trichromie",proj,index);
			break;
		case lpPresetType.LP_PR_VALUE:
			p.effets = AjouterComponentEffet ("Trichromie",proj,index);
			break;	
			
		default:
			break;		
		}
	}

	/// <summary>
	/// Attaches effect components by channel type and logs obsolete. Colour wheel channels list the
	/// first colour of each PresetCouleur with demiCouleur 1 and no defilement.
	/// </summary>
	public void AjouterComponent(Channel c,GameObject g){
        Debug.Log("obsolete......");
		switch(c.type)
		{
		case lpChannelType.LP_CH_PAN:	
			g.AddComponent<MouvementPan>();
			break;
		case lpChannelType.LP_CH_TILT:	
			g.AddComponent<MouvementTilt>();
			break;
		
		case lpChannelType.LP_CH_COLOR_WHEEL:	
			RoueCouleur r =g.AddComponent<RoueCouleur>();
			foreach(PresetCouleur p in c.listePreset){
				if(!p.defilement && p.demiCouleur ==1){
					r.listeCouleur.Add(p.couleur1);
				}
			}
			break;
		case lpChannelType.LP_CH_COLOR_WHEEL_ROT:	
			RoueCouleur r2 =g.GetComponent<RoueCouleur>();
			if(r2 == null)
			{
				r2 = g.AddComponent<RoueCouleur>();
				foreach(PresetCouleur p in c.listePreset){
					if(!p.defilement && p.demiCouleur ==1){
						r2.listeCouleur.Add(p.couleur1);
					}
				}
			}
			break;

		case lpChannelType.LP_CH_DIMMER:	
			g.AddComponent<Dimmer>();
			break;
		
		case lpChannelType.LP_CH_GOBO_WHEEL:	
			break;
		case lpChannelType.LP_CH_GOBO_ROT:	
			g.AddComponent<RotationGobos>();
			break;
		case lpChannelType.LP_CH_GOBO_INDEX:								
			g.GetComponent<RotationGobos>();
			break;
		case lpChannelType.LP_CH_GOBO_SHAKE:								
			g.AddComponent<GoboShake>();
			break;
		case lpChannelType.LP_CH_GOBO_WHEEL_ROT:
			RoueGobos r4 =g.GetComponent<RoueGobos>();
			if(r4 == null)
			{
				r4 = g.GetComponent<RoueGobos>();
			}
			break;
			
		case lpChannelType.LP_CH_IRIS:	
			g.AddComponent<Iris>();
			break;
		
		case lpChannelType.LP_CH_ZOOM:	
			g.AddComponent<Zoom>();
			break;
		
		case lpChannelType.LP_CH_SHUTTER:	
			g.AddComponent<Shutter>();
			break;
			
		case lpChannelType.LP_CH_FOCUS:	
			break;	
			
		case lpChannelType.LP_CH_FROST:	
			break;
			
		case lpChannelType.LP_CH_SPEED:
			g.AddComponent<Vitesse>();
			break;
			
		case lpChannelType.LP_CH_PRISM:	
			g.AddComponent<Prisme>();
			break;
		case lpChannelType.LP_CH_PRISM_ROT:	
			g.AddComponent<RotationPrisme>();
			break;
		case lpChannelType.LP_CH_PRISM_INDEX:
			break;
			
		case lpChannelType.LP_CH_LAMP:
			break;
			
		case lpChannelType.LP_CH_FILTER:
			break;
			
		case lpChannelType.LP_CH_SMOKE:			
			break;
			
		case lpChannelType.LP_CH_RED:
			g.AddComponent<Trichromie>();
			break;
		case lpChannelType.LP_CH_GREEN:
			g.AddComponent<Trichromie>();
			break;
		case lpChannelType.LP_CH_BLUE:
			g.AddComponent<Trichromie>();
			break;
		case lpChannelType.LP_CH_CYAN:
			g.AddComponent<Trichromie>();
			break;
		case lpChannelType.LP_CH_MAGENTA:
			g.AddComponent<Trichromie>();
			break;
		case lpChannelType.LP_CH_YELLOW:
			g.AddComponent<Trichromie>();
			break;
		case lpChannelType.LP_CH_WHITE:
			g.AddComponent<Trichromie>();
			break;
			
		case lpChannelType.LP_CH_COLOR_DIMMER:
			g.AddComponent<Dimmer>();
			break;
			
		case lpChannelType.LP_CH_MACRO:
			break;
		case lpChannelType.LP_CH_CONTROL:			
			break;
		case lpChannelType.LP_CH_ROLLER_X:			
			break;
		case lpChannelType.LP_CH_ROLLER_Y:			
			break;
			
		default:
			break;
		}
	}

	/// <summary>
	/// Shows the first share of listeProjecteur set by the slider and hides the rest, switching
	/// only the projectors between the old and new cut. With 10 projectors, going from 1 to 0.35
	/// hides indexes 3 to 9, and a later move to 0.6 shows 3 to 5 again. An empty list or an
	/// unchanged value does nothing.
	/// </summary>
	public void AfficherCacherProjecteurs(){
		int nb = listeProjecteur.Count;
		if (nb == 0) {
			return;
		}
		float coef = sliderPourcent.value;
		int showValue = (int)(nb * coef);
		int showOldValue = (int)(nb * lastCoef);
		if(coef < lastCoef){
			for(int i=showValue;i<showOldValue;i++){
				listeProjecteur[i].gameObject.SetActive(false);
			}
			lastCoef = coef;
		} else if(coef > lastCoef){
			for(int i=showOldValue;i<showValue;i++){
				listeProjecteur[i].gameObject.SetActive(true);
			}
			lastCoef = coef;
		}
	}
}
