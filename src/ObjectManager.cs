/*
 * Manages the scene's placed items (objects, lights and groups) and the current selection. It adds
 * items under one root while enforcing count limits taken from SocketClient, handles rectangle and
 * click selection, and groups, duplicates, deletes and arranges items in lines, circles and grids.
 * Selected roots live in listeObjetSelected, where a group is one entry and its members are
 * reached through GroupeManager.listeFils; scene roots live in listeObjets. The panel's input
 * fields write position, rotation and scale to every selected root, and UpdatePanel reads them
 * back. Undoable changes go through the AjouterAction overloads into ActionManager, and the *Undo
 * methods apply the reverse steps.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ObjectManager : MonoBehaviour
{
    /// <summary>
    /// Selected scene roots, in the order they were added. AjouterElement adds a group root in
    /// place of a child that is not directly under racineObjets. Most panel, scale and layout code
    /// takes index 0 as the reference item.
    /// </summary>
    public List<GameObject> listeObjetSelected;

    public bool panelvisible = false;
    /// <summary>
    /// Static copy of colorPicker, set in Awake. updateMaterial and updateMaterial2 clear its
    /// HSVPicker listeners before they rebuild the material slots.
    /// </summary>
    public static GameObject gColorPicker;
    public GameObject colorPicker;

    /// <summary>
    /// Top-level scene entries: objects, lights and group roots. Items leave it when they join a
    /// group and return when the group is dissolved. The limit counts getNbObjets and getNbProj are
    /// computed from this list.
    /// </summary>
    public List<GameObject> listeObjets;
    /// <summary>
    /// Incremented on each accepted import and decremented by MettreDansGroupe when a member joins
    /// an existing group. The limit checks do not read it; they recount listeObjets.
    /// </summary>
    public int nbObjets = 0;
    //==============================================SELECTIONNER Object==========
    public Rect selection = new Rect(0, 0, 0, 0);
    public bool RectangleOk = true;
	public MouseOrbit camMouseOrbit;
	public Gizmo gizmoControl;
    public SceneManager sceneManager;
    public TrussManager managerTruss;
    public InputField positionX;
    public InputField positionY;
    public InputField positionZ;
    public InputField rotationX;
    public InputField rotationY;
    public InputField rotationZ;
    public InputField scaleX;
    public InputField scaleY;
    public InputField scaleZ;
    //====================================Materiaux==============================
    public GameObject prefabMateriaux;
    public GameObject panelMateriaux;
    /// <summary>
    /// Slots built by updateMaterial2; each call destroys and rebuilds them.
    /// </summary>
    public List<materialInfos> listeForMat;
    /// <summary>
    /// Slots built by updateMaterial; each call destroys and rebuilds them.
    /// </summary>
    public List<MaterialInfos2> listeForMat2;
    //====================================Materiaux==============================
    public ResizeScrollBar scrollMat;
    /// <summary>
    /// Parent of every imported item and group root. Awake finds it by the name "LesObjets", and
    /// AjouterElement uses it to tell a top-level item from a group member.
    /// </summary>
    public GameObject racineObjets;
    //==========================Group
    public int nbGroupe = 0;
    public WindowScene window;
    private float lastAngle = 0;
    /// <summary>
    /// Ring centre for PositionnerCercle2. It is recomputed only when modifCentre is true, so later
    /// calls with false keep placing around the same point even after the items have moved.
    /// </summary>
    private Vector3 CentrePlacement;
    /// <summary>
    /// Only one of this pair is meant to be active at a time; GrouperDeGrouper picks grouping or
    /// ungrouping by checking which one shows.
    /// </summary>
    public GameObject boutonGrouper;
    public GameObject boutonDeGrouper;
    /*==============================Checkbox==========================*/
    public Toggle checkBoxBeam;
    public Toggle checkBoxSelect;
    public Toggle checkBoxEclairage;
    public Toggle checkBoxLightableScene;
    public Toggle checkBoxSelectScene;
    /*==============================Checkbox==========================*/
    public bool bScaleProportion = true;
    public Image ImageButtonScale;
    public Sprite scaleProportion;
    public Sprite scaleNonProportion;
    public Sprite scaleProportionPelbetec;
    public Sprite scaleNonProportionPelbetec;
    /// <summary>
    /// Light grids. getMatrixInfo and getMatrixInfoIndex look entries up by MatrixInfo.id, while
    /// positionnerMatrixSpecific indexes the list by position.
    /// </summary>
    public List<MatrixInfo> MatriceManager;


    public GameObject PrefabMat;
    /// <summary>
    /// Colour of the Y field of the active gizmo mode; X uses red and Z blue.
    /// </summary>
    public Color myVert;
    /// <summary>
    /// Shown when an import or a duplication is refused by the SocketClient count limit.
    /// </summary>
    public GameObject fenetreDemo;
    public OEMManager managerOem;

    // Use this for initialization
    void Awake()
    {
        // Both lookups go by scene object name. If either object is missing, Find returns null and
        // the GetComponent call below, or any later use of racineObjets, throws.
        racineObjets = GameObject.Find("LesObjets");
        gizmoControl = GameObject.Find("Gizmo").GetComponent<Gizmo>();
        listeForMat = new List<materialInfos>();
        // Copies the inspector reference into the static field, where it is shared by all
        // instances.
        gColorPicker = colorPicker;
        // Any list assigned in the inspector is replaced with an empty one.
        MatriceManager = new List<MatrixInfo>();
    }
    /// <summary>
    /// Flips a y value between screen coordinates (origin bottom-left) and GUI coordinates (origin
    /// top-left). On a 1080-pixel screen, 100 becomes 980, and 980 becomes 100.
    /// </summary>
    public static float InvertMouseY(float y)
    {
        return Screen.height - y;
    }
    void CheckCamera()
    {
    }

    /// <summary>
    /// Linear search by id; the first match wins, and null means no grid has that id.
    /// </summary>
    public MatrixInfo getMatrixInfo(int identif)
    {
        for(int a = 0; a < MatriceManager.Count; a++)
        {
            if (MatriceManager[a].id == identif)
            {
                return MatriceManager[a];
            }
        }
        return null;
    }
    /// <summary>
    /// Same search, but it returns the list position, or -1 when absent. positionnerMatrix uses -1
    /// to fall back to free layout.
    /// </summary>
    public int getMatrixInfoIndex(int identif)
    {
        for (int a = 0; a < MatriceManager.Count; a++)
        {
            if (MatriceManager[a].id == identif)
            {
                return a;
            }
        }
        return -1;
    }

    // Update is called once per frame
    void LateUpdate()
	{
        
        if (sceneManager.clavierActif)
        {
            // Either Control key works. Z, G and D act only on the frame their key goes down, so
            // holding a key does not repeat the action.
            if (Input.GetKey(KeyCode.LeftControl)|| Input.GetKey(KeyCode.RightControl))
            {
                if (Input.GetKeyDown(KeyCode.Z))
                {
                   
                    // The selection is cleared before ActionManager reverts the last action.
                    AnnulerAction();
                }
                if (Input.GetKeyDown(KeyCode.G))
                {
                    // Groups or ungroups, depending on which of the two buttons is showing.
                    GrouperDeGrouper();
                }
                if (Input.GetKeyDown(KeyCode.D))
                {
                    
                    Debug.Log(" dupliquer");
                    dupliquer();
                }
            }
        }
        // Delete is ignored while MouseOrbit.lockWheel is set, and, like the shortcuts, while the
        // scene has no keyboard focus.
        if (!MouseOrbit.lockWheel && sceneManager.clavierActif) { 
        // Deletes the whole selection; see supprimer.
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            supprimer();
        }
        }
    }
    /// <summary>
    /// Accepts the item when SocketClient.limited is 1 or more, when forcing is set, or when there
    /// are fewer OBJET items than Limit.nbObjet. Example: with limited 0 and a limit of 10, the
    /// tenth object passes (9 &lt; 10), while the eleventh is refused and opens fenetreDemo. Lights
    /// do not count here; AjouterProjecteur checks them against Limit.nbProj.
    /// </summary>
    public void ImporterNewObjet(GameObject gao, bool Selecter = true, bool forcing = false)
    {
        if (SocketClient.limited >= 1 || forcing ||(SocketClient.limited <= 0 && getNbObjets() < SocketClient.Limit.nbObjet)) { 
        // The parent setter keeps the world pose, so rotation and position are reset after
        // reparenting to put the item at the world origin with no rotation.
        gao.transform.parent = racineObjets.transform;
        gao.transform.rotation = Quaternion.identity;
        gao.transform.position = new Vector3(0, 0, 0);
            // A GizmoSelect is attached when missing, because the selection, panel, scale and
            // material code all reach the item through it.
            GizmoSelect g = gao.GetComponent<GizmoSelect>();
            if (g == null)
            {
                g = gao.AddComponent<GizmoSelect>();
            }
            // The tag decides which counts and panel options apply: OBJET items count toward
            // Limit.nbObjet, and UpdatePanel calls ConfigManager.modifierScene for them.
            gao.tag = "OBJET";
            nbObjets++;
            listeObjets.Add(gao);
        window.AjouterElement(gao);
        if (Selecter)
            {

            // Selecting is optional, so bulk loads can add items without changing the selection.
            g.Select2();
        }
        // the action holds the new item, selected or not
        AjouterAction(Actions.TypeAction._Ajouter, gao);
            
        }
        else
        {
            // Refused import: only a limited session opens the demo window.
            if (SocketClient.limited <= 0)
            {
                if(fenetreDemo)
                fenetreDemo.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Shows or hides the truss attachment spheres to match managerTruss.Actif.
    /// </summary>
    public void initTruss()
    {
        if (managerTruss.Actif)
        {
            managerTruss.AfficherSphere();
        }
        else
        {
            managerTruss.CacherSphere();
        }
    }
    /// <summary>
    /// Restores a loaded truss from its saved strings. indices is a '|'-separated list read in
    /// pairs (attach index, orientation index); each pair turns on one orientation marker. other is
    /// a '|'-separated list of "attach,orientation,path" entries. The BoxCollider is enabled
    /// whether or not a TrussAuto is present.
    /// </summary>
    public void ajoutTruss(GameObject g, string indices,string target, string other)
    {
        TrussAuto t = g.GetComponent<TrussAuto>();
        if(t != null)
        {
            // A truss loaded as a copy of one already in the scene (ImportGeneric.existeDeja) carries
            // that truss's marker states and paths: only the saved ones count.
            foreach (TrussAttach ta in t.ListeAttach)
            {
                foreach (trussSelected ts in ta.ListeOrientation)
                {
                    ts.gameObject.SetActive(false);
                    ts.path = string.Empty;
                }
            }
            string[] tab = indices.Split('|');
            int nbValeurs = tab.Length;
            // An odd trailing value has no partner and is dropped. For example, "0|2|1" activates
            // only ListeAttach[0].ListeOrientation[2].
            if (nbValeurs % 2 != 0)
            {
                nbValeurs -= 1;
            }
            for (int i =0; i< nbValeurs; i+=2)
            {
                // int.Parse throws on non-numeric text, and the indexers throw for indices beyond
                // the truss's lists, so the strings must match this truss's layout.
                int a = int.Parse(tab[i]);
                int j = int.Parse(tab[i+1]);
                t.ListeAttach[a].ListeOrientation[j].gameObject.SetActive(true);
            }
            // target becomes the truss's own path; the per-marker paths come from other below.
            t.path = target;
            string[] tabAllTarg = other.Split('|');
            // The last '|' element is skipped, so the string is expected to end with '|'. For
            // example, "0,1,A|2,0,B|" gives two entries: the path of [0][1] becomes A and that of
            // [2][0] becomes B.
            for(int i =0; i < tabAllTarg.Length-1; i++)
            {
                string[] tabElem = tabAllTarg[i].Split(',');
                int a = int.Parse(tabElem[0]);
                int j = int.Parse(tabElem[1]);
                t.ListeAttach[a].ListeOrientation[j].path = tabElem[2];
            }
            // Registers the truss with the manager; identifiant advances by one per loaded truss.
            managerTruss.identifiant++;
            managerTruss.Structure.Add(g);
        }
        BoxCollider bc = g.GetComponent<BoxCollider>();
        if(bc != null)
        {
            bc.enabled = true;
        }
    }
    /// <summary>
    /// Unlike ImporterNewObjet, this keeps the truss's parent and transform, attaches no
    /// GizmoSelect and selects nothing. It only applies the object limit, tags and counts the
    /// truss, lists it and records an add action.
    /// </summary>
    public void ImporterTruss(GameObject gao)
    {
        if (SocketClient.limited >= 1 || (SocketClient.limited <= 0 && getNbObjets() < SocketClient.Limit.nbObjet))
        {
            gao.tag = "OBJET";
            nbObjets++;
            listeObjets.Add(gao);
            window.AjouterElement(gao);
            AjouterAction(Actions.TypeAction._Ajouter, gao);
        }
        else
        {
            if (SocketClient.limited <= 0)
            {
                if(fenetreDemo != null)
                fenetreDemo.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Returns true when another object would break the limit, opening fenetreDemo if the session
    /// is limited. Returns false when adding is allowed, which is the reverse sense of the import
    /// tests' condition.
    /// </summary>
    public bool verifierLimited()
    {
        if (SocketClient.limited >= 1 || (SocketClient.limited <= 0 && getNbObjets() < SocketClient.Limit.nbObjet))
        {
            return false;
        }
        else
        {
            if (SocketClient.limited <= 0)
            {
                if (fenetreDemo)
                    fenetreDemo.SetActive(true);
                return true;
            }
        }
        return true;
    }
    /// <summary>
    /// Places the item at posi and always selects it. Its add action goes through the Vector3
    /// overload, which takes its objects from the current selection rather than from gao.
    /// </summary>
    public void ImporterNewObjet(GameObject gao, Vector3 posi)
    {
        if (SocketClient.limited >= 1 || (SocketClient.limited <= 0 && getNbObjets() < SocketClient.Limit.nbObjet))
        {
            gao.transform.SetParent( racineObjets.transform);
            gao.transform.rotation = Quaternion.identity;
            gao.transform.position = posi;
            GizmoSelect g = gao.GetComponent<GizmoSelect>();
            if(g == null)
            {
                g = gao.AddComponent<GizmoSelect>();
            }
            gao.tag = "OBJET";
            nbObjets++;
            listeObjets.Add(gao);
            window.AjouterElement(gao);
            g.Select2();
            AjouterAction(Actions.TypeAction._Ajouter, Vector3.zero);
        }
        else
        {
            if (SocketClient.limited <= 0)
            {
                if(fenetreDemo)
                fenetreDemo.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same flow as ImporterNewObjet, but for lights. The count compared is getNbProj against
    /// Limit.nbProj, the tag is LIGHT, and the light's rotation is left as it is.
    /// </summary>
    public void AjouterProjecteur(GameObject gao, bool Selecter = true, bool forcing = false)
    {
        if (SocketClient.limited >= 1 || forcing || (SocketClient.limited <= 0 && getNbProj() < SocketClient.Limit.nbProj))
        {
            gao.transform.parent = racineObjets.transform;
            gao.transform.position = new Vector3(0, 0, 0);
            GizmoSelect gize = gao.GetComponent<GizmoSelect>();
            if (gize == null)
            {
                gize = gao.AddComponent<GizmoSelect>();
            }
            gao.tag = "LIGHT";
            nbObjets++;
            listeObjets.Add(gao);
            window.AjouterElement(gao);
           
            if (Selecter)
            {

                // gize already holds this component; it is fetched again here.
                gao.GetComponent<GizmoSelect>().Select2();
            }
            AjouterAction(Actions.TypeAction._Ajouter, gao);

        }
        else
        {
            if (SocketClient.limited <= 0)
            {
                if(fenetreDemo)
                fenetreDemo.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Unlike supprimer, destroys the light at once, and records no action.
    /// </summary>
    public void SupprimerProjecteur(GameObject g)
    {
        window.SupprimerElement(g);
        Destroy(g);
    }
    
    /// <summary>
    /// Hides the object panel, then clears and hides the transform gizmo.
    /// </summary>
    public void DeSelectionner()
    {
        sceneManager.CacherPanelObjet();
        gizmoControl.ClearSelection();
        gizmoControl.Hide();
    }
    /// <summary>
    /// Selects every item whose pivot projects strictly inside the rubber-band rectangle. A group
    /// is taken whole when at least one member's pivot is inside, by calling Select2 on each
    /// member. The gizmo's multiSelect flag is raised during the loop and lowered after it, and the
    /// material strip is rebuilt at the end.
    /// </summary>
    public void Selectionner()
    {
        gizmoControl.multiSelect = true;
        // A drag to the left or upward leaves min above max; swapping restores a proper range. For
        // example, xMin 300 and xMax 100 become 100 and 300.
        if (selection.xMin > selection.xMax)
        {
            float temp = selection.xMin;
            selection.xMin = selection.xMax;
            selection.xMax = temp;
        }
        if (selection.yMin > selection.yMax)
        {
         
            float temp = selection.yMin;
            selection.yMin = selection.yMax;
            selection.yMax = temp;
        }
        foreach (GameObject g in listeObjets)
        {
            // Entries may be destroyed objects; Unity's null comparison skips them.
            if (g != null)
            {
                GizmoSelect giz = g.GetComponent<GizmoSelect>();
                if (giz != null)
                {
                    if (estDedans(g))
                    {
                        
                            giz.Select();
                        
                    }
                }
                else
                {
                    // An entry without a GizmoSelect is treated as a group root.
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm != null && estDedans(gm.listeFils))
                    {
                            foreach (GizmoSelect gizSelect in gm.listeFils)
                            {
                            gizSelect.Select2();

                        }
                    }
                }
            }
        }
        gizmoControl.multiSelect = false;
        updateMaterial();

    }
    /// <summary>
    /// Compares in GUI coordinates with y flipped, since WorldToScreenPoint has its origin at
    /// bottom-left. The bounds are strict, so points on the edge are outside. Objects behind the
    /// camera (z &lt;= 0) are outside.
    /// </summary>
    bool estDedans(GameObject g)
    {
        if (g != null)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(g.transform.position);
            pos.y = Screen.height - pos.y;
            if (pos.z > 0 && pos.x > selection.xMin && pos.x < selection.xMax && pos.y > selection.yMin && pos.y < selection.yMax)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True as soon as one non-null member's pivot is inside the rectangle; null members are logged
    /// and skipped.
    /// </summary>
    bool estDedans(List<GizmoSelect> listeObj)
    {
        foreach(GizmoSelect g in listeObj)
        {
            if (g != null)
            {
                if (estDedans(g.gameObject) == true)
                {
                    return true;
                }
            }
            else
            {
                Debug.Log(" g est null pour est dedans ");
            }
        }
        return false;

    }
    /// <summary>
    /// Adds a root once and ignores duplicates. The panel fields and material slots are refreshed
    /// only for the first entry, so with several entries they keep showing the first item's values.
    /// </summary>
    void AjouterListe(GameObject g)
    {
        if (!listeObjetSelected.Contains(g))
        {
            listeObjetSelected.Add(g);
            if (listeObjetSelected.Count == 1)
            {
                UpdatePanel();
                updateMaterial();
            }
            // The object panel is shown for every newly added entry.
            sceneManager.AfficherPanelObjet();
        }
    }
	/// <summary>
	/// A child that is not directly under racineObjets is a group member, so its parent (the group
	/// root) is added instead; clicking a member of a group selects the whole group. g must have a
	/// parent.
	/// </summary>
	public void AjouterElement(GameObject g)
	{
		if (g.transform.parent.gameObject != racineObjets) {
			AjouterListe(g.transform.parent.gameObject);
		} else {
			AjouterListe(g);
		}

        // With more than one entry, ungrouping is offered when verifierParent finds every entry
        // under the same group, and grouping otherwise. With one entry, the buttons keep their
        // state.
        if (listeObjetSelected.Count > 1) {
			if (verifierParent ()) {
				boutonDeGrouper.SetActive (true);
				boutonGrouper.SetActive (false);
			} else {
				boutonDeGrouper.SetActive (false);
				boutonGrouper.SetActive (true);
			}
		}
	}
	/// <summary>
	/// Removing an object that is not selected does nothing. When entries remain, the panel and
	/// materials are rebuilt from the new first entry; when the list becomes empty, the panel keeps
	/// its last values.
	/// </summary>
	public void RetirerElement(GameObject g)
	{
		if (listeObjetSelected.Contains (g)) {
			listeObjetSelected.Remove (g);
		}
        if (listeObjetSelected.Count > 0)
        {
            UpdatePanel();
            updateMaterial();
        }
	}
	/// <summary>
	/// Unselects each entry, then clears the list. For a group, only its first member's Unselect is
	/// called. The loop ends at the first null entry, but the list is cleared either way.
	/// </summary>
	public void Vider()
	{
		if (listeObjetSelected.Count > 0) {
            foreach(GameObject gao in listeObjetSelected)
            {
                if (gao == null)
                {
                    break;
                }
                if(gao.tag == "GROUPE")
                {
                    GroupeManager g = gao.GetComponent<GroupeManager>();
                    if (g != null)
                    {
                        if (g.listeFils.Count > 0)
                        {
                            g.listeFils[0].Unselect();
                        }
                    }
                }
                else
                {
                    GizmoSelect gizm = gao.GetComponent<GizmoSelect>();
                    if (gizm != null)
                    {
                        gizm.Unselect();
                    }
                }
            }
            
            listeObjetSelected.Clear();
        }
		
	}
	/// <summary>
	/// Fills the transform fields only when exactly one root is selected; with several, only the
	/// checkboxes and config calls are updated. The scale fields show dimActuel, the item's size,
	/// rather than localScale. For a group, the first member's size is shown.
	/// </summary>
	public void UpdatePanel()
	{
		if (listeObjetSelected.Count > 0) {
			GizmoSelect gizm = listeObjetSelected [0].GetComponent<GizmoSelect> ();
            if (listeObjetSelected.Count == 1)
            {
                positionX.text = ConvertisseurManager.Get(listeObjetSelected[0].transform.position.x, 2);
                positionY.text = ConvertisseurManager.Get(listeObjetSelected[0].transform.position.y, 2);
                positionZ.text = ConvertisseurManager.Get(listeObjetSelected[0].transform.position.z, 2);
                // Precision 0 is not 1, so toConverter formats with two decimals: 45 becomes
                // "45.00".
                rotationX.text = toConverter(listeObjetSelected[0].transform.rotation.eulerAngles.x, 0);
                rotationY.text = toConverter(listeObjetSelected[0].transform.rotation.eulerAngles.y, 0);
                rotationZ.text = toConverter(listeObjetSelected[0].transform.rotation.eulerAngles.z, 0);
                if (gizm != null)
                {
                    Vector3 v = gizm.dimActuel;
                    scaleX.text = ConvertisseurManager.Get(v.x, 2);
                    scaleY.text = ConvertisseurManager.Get(v.y, 2);
                    scaleZ.text = ConvertisseurManager.Get(v.z, 2);
                }
                else
                {
                    GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
                    if (gm != null)
                    {
                        Vector3 v = gm.listeFils[0].dimActuel;
                        scaleX.text = ConvertisseurManager.Get(v.x, 2);
                        scaleY.text = ConvertisseurManager.Get(v.y, 2);
                        scaleZ.text = ConvertisseurManager.Get(v.z, 2);
                    }
                }
            }

			// Only top-level tags are checked, so a group holding lights counts here neither as a
			// light nor as an object.
			bool proj = false;
            bool objet = false;
			for (int tmp = 0; tmp < listeObjetSelected.Count && !proj; tmp++) {
				if (listeObjetSelected [tmp].tag == "LIGHT") {
					proj = true;
				}

			}
            for (int tmp = 0; tmp < listeObjetSelected.Count && !objet; tmp++)
            {
                if (listeObjetSelected[tmp].tag == "OBJET")
                {
                    objet = true;
                }

            }
            // The checkboxes follow the first entry. When that entry is a group (no GizmoSelect),
            // they keep their previous state.
            if (gizm != null)
            {
                checkBoxSelect.isOn = gizm.Selectionnable;
                // With any light selected, the beam and lighting boxes are shown and the patch
                // configuration is refreshed. Otherwise the beam box is hidden and only the
                // lighting box is kept.
                if (proj)
                {
                    checkBoxBeam.gameObject.SetActive(true);
                    checkBoxBeam.isOn = gizm.BeamVisible;
                    checkBoxEclairage.gameObject.SetActive(true);
                    checkBoxEclairage.isOn = gizm.AffecterParLight;
                    ConfigManager.modifierPatch();
                }
                else
                {
                    checkBoxEclairage.gameObject.SetActive(true);
                    checkBoxBeam.gameObject.SetActive(false);
                    if (gizm != null)
                    {
                        checkBoxEclairage.isOn = gizm.AffecterParLight;
                    }
                }
            }
            // Beam shader positions are pushed again after every panel update.
            updatePositionProj();
            if (objet)
            {
                ConfigManager.modifierScene();
            }
        }
    }
    /// <summary>
    /// Sends each selected light beam's world position to its shaders as a Vector4 whose w holds
    /// the cone length. A beam at (1, 2, 3) with longueurCone 5 gets (1, 2, 3, 5). Lights inside
    /// selected groups are handled the same way. The layout methods call this after moving items so
    /// the beams follow.
    /// </summary>
    public void updatePositionProj()
    {
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag == "LIGHT")
            {
                Projecteur p = g.GetComponent<Projecteur>();
                if (p != null)
                {
                    for (int i = 0; i < p.ListeProj.Count; i++)
                    {
                        Vector4 v = p.ListeProj[i].gameObject.transform.position;
                        v.w = p.longueurCone;
                        if (p.ListeProj[i].material != null)
                        {
                            p.ListeProj[i].material.SetVector("_Position", v);
                            // The volumetric list may be shorter than ListeProj; the index check
                            // skips beams without a volumetric material. For top-level lights,
                            // that material is updated only when the beam material exists.
                            if (i < p.listeMatVolumetric.Count)
                            {
                                p.listeMatVolumetric[i].SetVector("_Position", v);
                            }
                        }
                    }
                }
            }
            if (g.tag == "GROUPE")
            {
                GroupeManager gro = g.GetComponent<GroupeManager>();
                if (gro != null)
                {
                    foreach (GizmoSelect giz in gro.listeFils)
                    {
                        if (giz.gameObject.tag == "LIGHT")
                        {
                            Projecteur p = giz.gameObject.GetComponent<Projecteur>();
                            if (p != null)
                            {
                                for (int i = 0; i < p.ListeProj.Count; i++)
                                {
                                    Vector4 v = p.ListeProj[i].gameObject.transform.position;
                                    v.w = p.longueurCone;
                                    if (p.ListeProj[i].material != null)
                                    {
                                        p.ListeProj[i].material.SetVector("_Position", v);
                                    }
                                    // For group members, the volumetric material is updated even
                                    // when the beam material is null.
                                    if (i < p.listeMatVolumetric.Count)
                                    {
                                        p.listeMatVolumetric[i].SetVector("_Position", v);
                                    }
                                }
                            }
                        }

                    }
                }
            }

        }
    }
    /// <summary>
    /// Rebuilds the material strip for the whole selection. Old slots are removed with
    /// DestroyImmediate so they are gone before the new ones are laid out, and the picker's
    /// listeners are dropped. Then one slot is created per material index, up to the largest count
    /// found in the selection.
    /// </summary>
    public void updateMaterial()
    {
        foreach (MaterialInfos2 mat in listeForMat2)
        {
            DestroyImmediate(mat.gameObject);
        }
        gColorPicker.GetComponent<HSVPicker>().onValueChanged.RemoveAllListeners();
        listeForMat2.Clear();
        int nbMatmax = getNbMateriauxMax();
        float decalage = 0;
        for (int i = 0; i < nbMatmax; i++)
        {
            GameObject gao = Instantiate(PrefabMat) as GameObject;
            gao.SetActive(true);
            gao.transform.SetParent(panelMateriaux.transform, false);
            // Slots sit 105 px apart, and the panel's width grows with each one. Three slots give
            // positions 0, 105 and 210, and a width of 315 at height 140.
            gao.GetComponent<RectTransform>().anchoredPosition = new Vector2(decalage, 0);
            decalage += 105;
            panelMateriaux.GetComponent<RectTransform>().sizeDelta = new Vector2(decalage, 140);
            MaterialInfos2 mat = gao.GetComponent<MaterialInfos2>();
            listeForMat2.Add(mat);
            mat.managerObjet = this;
            // Each slot gets this manager and its material index i; what it edits is decided by
            // MaterialInfos2.
            mat.init(i);
        
        }

        // The scroll bar is refreshed after the panel width has changed.
        scrollMat.refresh();
    }
    /// <summary>
    /// Largest couleurParDefaut count over the selected items and group members; items with 2 and 4
    /// colours give 4. The result is zero when nothing is selected or no entry has a GizmoSelect.
    /// </summary>
    public int getNbMateriauxMax()
    {
        int nbmax = 0;
        foreach (GameObject gao in listeObjetSelected)
        {
            if (gao.tag == "GROUPE")
            {
                GroupeManager gm = gao.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach(GizmoSelect gize in gm.listeFils)
                    {
                        if (nbmax < gize.couleurParDefaut.Count)
                        {
                            nbmax = gize.couleurParDefaut.Count;
                        }
                    }
                }
            }
            else
            {
                GizmoSelect gize = gao.GetComponent<GizmoSelect>();
                if (gize != null)
                {
                    if (nbmax < gize.couleurParDefaut.Count)
                    {
                        nbmax = gize.couleurParDefaut.Count;
                    }
                }
            }
        }
        return nbmax;
    }
    /// <summary>
    /// Returns every selected item, with groups expanded into their members, when all share the
    /// first one's nomObjet. Returns null as soon as one differs. The reference name comes from the
    /// first entry, or from a group's first member. The selection must not be empty.
    /// </summary>
    public List<GizmoSelect> getGaoIdem()
    {
        GizmoSelect gize = listeObjetSelected[0].GetComponent<GizmoSelect>();
        string nomDroit = string.Empty;
        if (gize != null)
        {
            nomDroit = gize.nomObjet;
        }
        else
        {
            GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
            if (gm != null)
            {
                gize = gm.listeFils[0];
                nomDroit = gize.nomObjet;
            }
        }
        List<GizmoSelect> listeForGizm = new List<GizmoSelect>();
        foreach (GameObject gao in listeObjetSelected)
        {
            if (gao.tag == "GROUPE")
            {
                GroupeManager gm = gao.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gizselect in gm.listeFils)
                    {
                        if (gizselect.nomObjet != nomDroit)
                        {
                            return null;
                        }
                        else
                        {
                            listeForGizm.Add(gizselect);
                        }
                    }
                }
            }
            else
            {
                // Every non-group entry is expected to carry a GizmoSelect.
                GizmoSelect gizselect = gao.GetComponent<GizmoSelect>();
                if (gizselect.nomObjet != nomDroit)
                {
                    return null;
                }
                else
                {
                    listeForGizm.Add(gizselect);
                }
            }

        }
        return listeForGizm;
    }
    /// <summary>
    /// Material strip for the first selected root only. Slots are made just for materials whose
    /// shader is Specular, Diffuse or Transparent/Diffuse. Nothing is built when the root has more
    /// than 10 renderers, though the old slots are still cleared first.
    /// </summary>
    public void updateMaterial2()
    {
        Debug.Log(" =====>updateMaterial");
        foreach (materialInfos mat in listeForMat)
        {
            DestroyImmediate(mat.gameObject);
        }
        gColorPicker.GetComponent<HSVPicker>().onValueChanged.RemoveAllListeners();
        listeForMat.Clear();
        float decalage = 0;
        Renderer[] ren = listeObjetSelected[0].GetComponentsInChildren<Renderer>();
        if (ren.Length > 10)
        {
            return;
        }
        foreach (Renderer r in ren)
        {
            int nb = 0;
            foreach (Material mat in r.sharedMaterials)
            {
                if (mat.shader.name.Equals("Specular") || mat.shader.name.Equals("Diffuse") || mat.shader.name.Equals("Transparent/Diffuse"))
                {
                    GameObject gao = Instantiate(prefabMateriaux) as GameObject;
                    gao.transform.SetParent(panelMateriaux.transform, false);
                    gao.GetComponent<RectTransform>().anchoredPosition = new Vector2(decalage, 0);
                    decalage += 105;
                    panelMateriaux.GetComponent<RectTransform>().sizeDelta = new Vector2(decalage, 140);
                    materialInfos mInfo = gao.GetComponent<materialInfos>();
                    listeForMat.Add(mInfo);
                    // When the first root is a group, the slot edits its first member.
                    GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
                    if (gm == null)
                    {
                        mInfo.gaoSelect = listeObjetSelected[0];
                        mInfo.gizmoSelect = listeObjetSelected[0].GetComponent<GizmoSelect>();
                    }
                    else
                    {
                        mInfo.gaoSelect = gm.listeFils[0].gameObject;
                        mInfo.gizmoSelect = gm.listeFils[0];
                    }
                    mInfo.init(mat);
                    // nb counts only accepted materials within one renderer, so indiceMaterial is
                    // a position among those, and it restarts at 0 for each renderer.
                    mInfo.indiceMaterial = nb;
                    mInfo.targetMat = r.name;
                    mInfo.texDrop.mat = mat;
                    nb++;
                }
            }
        }
        scrollMat.refresh();
    }

    /// <summary>
    /// Colours the three fields of the active gizmo mode red, green and blue for X, Y and Z, and
    /// the other six black. Any other mode value leaves the colours as they are.
    /// </summary>
    public void changeModeGizmos(GizmoTypes type)
    {
        if (type == GizmoTypes.Position)
        {
            positionX.textComponent.color = Color.red;
            positionY.textComponent.color = myVert;
            positionZ.textComponent.color = Color.blue;
            rotationX.textComponent.color = Color.black;
            rotationY.textComponent.color = Color.black;
            rotationZ.textComponent.color = Color.black;

            scaleX.textComponent.color = Color.black;
            scaleY.textComponent.color = Color.black;
            scaleZ.textComponent.color = Color.black;
        }
        if (type == GizmoTypes.Rotation)
        {
            positionX.textComponent.color = Color.black;
            positionY.textComponent.color = Color.black;
            positionZ.textComponent.color = Color.black;

            rotationX.textComponent.color = Color.red;
            rotationY.textComponent.color = myVert;
            rotationZ.textComponent.color = Color.blue;

            scaleX.textComponent.color = Color.black;
            scaleY.textComponent.color = Color.black;
            scaleZ.textComponent.color = Color.black;
        }
        if (type == GizmoTypes.Scale)
        {
            positionX.textComponent.color = Color.black;
            positionY.textComponent.color = Color.black;
            positionZ.textComponent.color = Color.black;

            rotationX.textComponent.color = Color.black;
            rotationY.textComponent.color = Color.black;
            rotationZ.textComponent.color = Color.black;

            scaleX.textComponent.color = Color.red;
            scaleY.textComponent.color = myVert;
            scaleZ.textComponent.color = Color.blue;
        }
    }
    /// <summary>
    /// Precision 1 gives one decimal (2.5 becomes "2.5"); any other value gives two ("2.50").
    /// </summary>
    public string toConverter(float val, int precision)
    {
        if (precision == 1)
        {
            return val.ToString("0.0");
        }
        else
        {
            return val.ToString("0.00");
        }
    }
    
    /// <summary>
    /// The visible button stands for the next action: grouping while grouping is offered,
    /// ungrouping otherwise.
    /// </summary>
    public void GrouperDeGrouper()
    {
        if (boutonGrouper.activeSelf)
        {
            Grouper();
        }
        else
        {
            DeGrouper();
        }
    }
    /// <summary>
    /// Puts gao into the group whose id is identif, creating that group at positionGrp when no
    /// listeObjets entry has that id. A member is added to listeFils only once. A new group is
    /// named from the id: identif 0 gives "Groupe1". Either way gao leaves listeObjets, since
    /// members are reached through their group.
    /// </summary>
    public void MettreDansGroupe(string nomGroupe,GameObject gao,int identif, Vector3 positionGrp)
    {
        GameObject g = GroupeExiste(identif);
        if(g != null)
        {
            // The parent setter keeps gao's world position.
            gao.transform.parent = g.transform;
            GizmoSelect giz = gao.GetComponent<GizmoSelect>();
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if (!gm.listeFils.Contains(giz))
                gm.listeFils.Add(giz);
            giz.parent = gm;
            listeObjets.Remove(gao);
            nbObjets--;
        }
        else
        {
            nbGroupe++;
            GameObject Grp = new GameObject("Groupe");
            Grp.tag = "GROUPE";
            GroupeManager newGroup = Grp.AddComponent<GroupeManager>();
            // The given id is kept rather than a fresh one drawn, so later calls with the same
            // identif find this group through GroupeExiste.
            newGroup.id = identif;
            Grp.name += (identif + 1);
            Grp.transform.parent = racineObjets.transform;
            Grp.transform.position = positionGrp;
            gao.transform.parent = Grp.transform;
            GizmoSelect g2 = gao.GetComponent<GizmoSelect>();
            newGroup.listeFils.Add(g2);
            g2.parent = newGroup;
            listeObjets.Remove(gao);
            window.SupprimerElement(gao);
            window.AjouterGroupe(Grp);
            listeObjets.Add(Grp);
        }
    }
    /// <summary>
    /// Returns the first GROUPE-tagged entry of listeObjets with that id, or null. Every GROUPE
    /// entry must carry a GroupeManager.
    /// </summary>
    GameObject GroupeExiste(int Grp)
    {
        foreach(GameObject g in listeObjets)
        {
            if(g.tag.Equals("GROUPE") && g.GetComponent<GroupeManager>().id == Grp)
            {
                return g;
            }
        }
        return null;
    }
    /// <summary>
    /// Needs at least two selected roots. The new group's pivot is the mean of their positions.
    /// Selected groups are flattened: their members move into the new group and the old root is
    /// destroyed, so the groups built here do not nest. Afterwards the selection is emptied,
    /// ungrouping is offered, and the action stores the final member list.
    /// </summary>
    public void Grouper()
    {
        if (listeObjetSelected.Count > 1)
        {
            nbGroupe++;
            GameObject Grp = new GameObject("Groupe");
            Grp.tag = "GROUPE";
            GroupeManager GroupeActuel = Grp.AddComponent<GroupeManager>();
            // The name uses the id the new GroupeManager starts with, plus one.
            Grp.name += (GroupeActuel.id + 1);
            Grp.transform.parent = racineObjets.transform;
            Grp.transform.position = getCentre(listeObjetSelected);
            foreach (GameObject g in listeObjetSelected)
            {
                if (g.tag.Equals("GROUPE"))
                {
                    GroupeManager gr = g.GetComponent<GroupeManager>();
                    foreach (GizmoSelect gizm in gr.listeFils)
                    {
                        // Reparenting keeps world positions, so the members do not move on screen.
                        gizm.gameObject.transform.parent = Grp.transform;
                        GroupeActuel.listeFils.Add(gizm);
                        gizm.parent = GroupeActuel;
                    }
                    gr.DeSelectionner();
                    listeObjets.Remove(g);
                    window.SupprimerElement(g);
                    // Destroyed at once, unlike in DeGrouper, where the root is only deactivated.
                    DestroyImmediate(g);
                }
                else
                {
                    g.transform.parent = Grp.transform;
                    GizmoSelect gizm = g.GetComponent<GizmoSelect>();
                    gizm.Unselect2();
                    GroupeActuel.listeFils.Add(gizm);
                    gizm.parent = GroupeActuel;
                    listeObjets.Remove(g);
                    window.SupprimerElement(g);
                }
            }
            window.AjouterGroupe(Grp);
            listeObjets.Add(Grp);
            gizmoControl.SelectedObjects.Clear();
            gizmoControl.Hide();
            listeObjetSelected.Clear();
            boutonDeGrouper.SetActive(true);
            boutonGrouper.SetActive(false);
            AjouterAction(Actions.TypeAction._Grouper, GroupeActuel.listeFils);
        }
    }
    /// <summary>
    /// Mean of the positions: (0,0,0), (2,0,0) and (10,0,0) give (4,0,0).
    /// </summary>
    Vector3 getCentre(List<GameObject> liste)
    {
        Vector3 v = Vector3.zero;
        foreach (GameObject g in liste)
        {
            v += g.transform.position;
        }
        return (v / liste.Count);
    }
    /// <summary>
    /// Centre of the axis-aligned box around the positions, computed per axis as (min + max) / 2.
    /// For x values 0, 2 and 10 this is 5, where getCentre gives 4. The list needs at least one
    /// entry.
    /// </summary>
    Vector3 getCentreBoite(List<GameObject> liste)
    {
        Vector3 min = liste[0].transform.position;
        Vector3 max = liste[0].transform.position;
        for (int i = 1; i < liste.Count; i++)
        {
            if (liste[i].transform.position.x < min.x)
            {
                min.x = liste[i].transform.position.x;
            }
            if (liste[i].transform.position.y < min.y)
            {
                min.y = liste[i].transform.position.y;
            }
            if (liste[i].transform.position.z < min.z)
            {
                min.z = liste[i].transform.position.z;
            }
            if (liste[i].transform.position.x > max.x)
            {
                max.x = liste[i].transform.position.x;
            }
            if (liste[i].transform.position.y > max.y)
            {
                max.y = liste[i].transform.position.y;
            }
            if (liste[i].transform.position.z > max.z)
            {
                max.z = liste[i].transform.position.z;
            }
        }
        Vector3 moyenne =( max + min) / 2;
        return moyenne;
    }
    /// <summary>
    /// Dissolves every selected group. Each group's id goes back to Identifiant, its members return
    /// under racineObjets and into listeObjets, and its root leaves listeObjets and is deactivated.
    /// Non-group entries are left alone. The buttons are reset and the selection is cleared even
    /// when nothing was selected.
    /// </summary>
    public void DeGrouper()
    {
        if (listeObjetSelected.Count > 0)
        {
            foreach (GameObject g in listeObjetSelected)
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    Identifiant.supprimerIdentifiant(gm.id);
                    foreach (GizmoSelect gizm in gm.listeFils)
                    {
                        // Each member loses its group link and its selection highlight before
                        // moving back under the root; the parent setter keeps world positions.
                        gizm.parent = null;
                        gizm.Unselect2();
                        gizm.gameObject.transform.parent = racineObjets.transform;
                        listeObjets.Add(gizm.gameObject);
                    }
                    listeObjets.Remove(gm.gameObject);
                    // The root stays in the scene, inactive, rather than being destroyed.
                    gm.gameObject.SetActive(false);
                    // the action keeps its own copy of the members, so clearing the group leaves it intact
                    AjouterAction(Actions.TypeAction._Degrouper, new List<GizmoSelect>(gm.listeFils));
                    gm.listeFils.Clear();
                }
            }
            window.updateListe();
            
        }
        boutonDeGrouper.SetActive(false);
        boutonGrouper.SetActive(true);
        DeSelectionner();

    }
    /// <summary>
    /// Dissolves the group that is the parent of the first given object. That root leaves
    /// listeObjets and is destroyed, and each given object returns under racineObjets and into
    /// listeObjets. All the objects are expected to share that parent.
    /// </summary>
    public void DegrouperUndo(List<GameObject> listeGao)
    {
        GameObject gaoGroupe = listeGao[0].transform.parent.gameObject;
        listeObjets.Remove(gaoGroupe);
        foreach (GameObject gao in listeGao)
        {
            gao.transform.parent = racineObjets.transform;
            gao.GetComponent<GizmoSelect>().parent = null;
            listeObjets.Add(gao);
        }
        // Destroy runs at the end of the frame. The members were moved out first, so they are not
        // destroyed with the root.
        Destroy(gaoGroupe);
        window.updateListe();
    }
    /// <summary>
    /// Builds a new group around the given objects, named after the incremented nbGroupe: with
    /// nbGroupe at 2 it becomes "Groupe3". The root is created at the world origin, so its pivot is
    /// not centred on the members, and its id is not set here. The members keep their world
    /// positions.
    /// </summary>
    public void GrouperUndo(List<GameObject> listeObj)
    {
        nbGroupe++;
        GameObject Grp = new GameObject("Groupe" + nbGroupe);
        GroupeManager g = Grp.AddComponent<GroupeManager>();
        Grp.transform.parent = racineObjets.transform;
        Grp.tag = "GROUPE";
        foreach (GameObject gao in listeObj)
        {
            
            gao.transform.parent = Grp.transform;
            GizmoSelect gizm = gao.GetComponent<GizmoSelect>();
            g.listeFils.Add(gizm);
            gizm.parent = g;
            listeObjets.Remove(gao);
            
        }
        listeObjets.Add(Grp);
        boutonDeGrouper.SetActive(true);
        boutonGrouper.SetActive(false);
        window.updateListe();
    }
    /// <summary>
    /// Compares neighbours only, which is enough to prove every entry equal. Returns true when
    /// every entry has a GizmoSelect whose parent is the same non-null group. Zero or one entry
    /// gives true.
    /// </summary>
    public bool verifierParent()
    {
        for (int i = 0; i < listeObjetSelected.Count-1; i++)
        {
            GizmoSelect g = listeObjetSelected[i].GetComponent<GizmoSelect>();
            GizmoSelect g2 = listeObjetSelected[i + 1].GetComponent<GizmoSelect>();
            if (g == null || g2 == null)
            {
                return false;
            }
            if (g.parent == null || g2.parent == null)
            {
                return false;
            }
            if (g.parent != g2.parent)
            {
                return false;
            }
        }
        return true;
    }
    public bool VerifierSiNombre()
    {
        return true;
    }
    /// <summary>
    /// Lines the selection up along x, val apart, around the centre of its bounding box; y and z
    /// are set to the box centre. Group members are placed one by one as separate items. Each
    /// offset is half + (nb - moitier) × val, where half is val/2 for even counts and 0 for odd
    /// ones. Four items at val 2 get -3, -1, 1, 3; three items get -2, 0, 2.
    /// </summary>
    public void PositionnerLigneH(float val)
    {
        if (listeObjetSelected.Count > 0)
        {
            if (VerifierSiNombre())
            {
                // The box is taken over the selected roots, so a group enters by its own pivot,
                // not by its members.
                Vector3 centre = getCentreBoite(listeObjetSelected);
                // Group members are counted individually, which sets the length of the line.
                int nbElement = getElementSelect();
                int moitier = nbElement / 2;
                float moitieValMoins = 0;
                if (nbElement % 2 == 0)
                {
                    moitieValMoins = val / 2;
                }
                List<Vector3> listeV3 = new List<Vector3>();
                int nb = 0;
                foreach (GameObject g in listeObjetSelected)
                {
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm == null)
                    {
                        listeV3.Add(g.transform.position);
                        Vector3 pos = centre;
                        pos.x = centre.x + moitieValMoins + (nb - moitier) * val;
                        g.transform.position = pos;
                        nb++;

                    }
                    else
                    {
                        // undo pairs the saved positions with the selected roots: one per group
                        listeV3.Add(g.transform.position);
                        foreach (GizmoSelect gizm in gm.listeFils)
                        {
                            GameObject gao = gizm.gameObject;
                            Vector3 pos = centre;
                            pos.x = centre.x + moitieValMoins + (nb - moitier) * val;
                            gao.transform.position = pos;
                            nb++;
                        }
                    }
                }
                AjouterAction(Actions.TypeAction._Translation, listeV3);
            }
            // Beam shader positions follow the moved lights.
            updatePositionProj();
        }
    }
    /// <summary>
    /// Same layout as PositionnerLigneH, along y; see that method for the offset arithmetic.
    /// </summary>
    public void PositionnerLigneV(float val)
    {
        if (listeObjetSelected.Count > 0)
        {
            if (VerifierSiNombre())
            {
                Vector3 centre = getCentreBoite(listeObjetSelected);
                int nbElement = getElementSelect();
                int moitier = nbElement / 2;
                float moitieValMoins = 0;
                if (nbElement % 2 == 0)
                {
                    moitieValMoins = val / 2;
                }
                List<Vector3> listeV3 = new List<Vector3>();
                int nb = 0;
                foreach (GameObject g in listeObjetSelected)
                {
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm == null)
                    {
                        listeV3.Add(g.transform.position);
                        Vector3 pos = centre;
                        pos.y = centre.y + moitieValMoins + (nb - moitier) * val;
                        g.transform.position = pos;
                        nb++;

                    }
                    else
                    {
                        // undo pairs the saved positions with the selected roots: one per group
                        listeV3.Add(g.transform.position);
                        foreach (GizmoSelect gizm in gm.listeFils)
                        {
                            GameObject gao = gizm.gameObject;
                            Vector3 pos = centre;
                            pos.y = centre.y + moitieValMoins + (nb - moitier) * val;
                            gao.transform.position = pos;
                            nb++;
                        }
                    }
                }
                AjouterAction(Actions.TypeAction._Translation, listeV3);
            }

            updatePositionProj();
        }
    }
    /// <summary>
    /// Same layout as PositionnerLigneH, along z.
    /// </summary>
    public void PositionnerLigneP(float val)
    {
        if (listeObjetSelected.Count > 0)
        {
            if (VerifierSiNombre())
            {
                Vector3 centre = getCentreBoite(listeObjetSelected);
                int nbElement = getElementSelect();
                int moitier = nbElement / 2;
                float moitieValMoins = 0;
                if (nbElement % 2 == 0)
                {
                    moitieValMoins = val / 2;
                }
                int nb = 0;
                List<Vector3> listeV3 = new List<Vector3>();
                foreach (GameObject g in listeObjetSelected)
                {
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm == null)
                    {
                        listeV3.Add(g.transform.position);
                        Vector3 pos = centre;
                        pos.z = centre.z + moitieValMoins + (nb - moitier) * val;
                        g.transform.position = pos;
                        nb++;

                    }
                    else
                    {
                        // undo pairs the saved positions with the selected roots: one per group
                        listeV3.Add(g.transform.position);
                        foreach (GizmoSelect gizm in gm.listeFils)
                        {
                            GameObject gao = gizm.gameObject;
                            Vector3 pos = centre;
                            pos.z = centre.z + moitieValMoins + (nb - moitier) * val;
                            gao.transform.position = pos;
                            nb++;
                        }
                    }
                }
                AjouterAction(Actions.TypeAction._Translation, listeV3);
            }
            updatePositionProj();
        }
    }
    /// <summary>
    /// Counts items with group members expanded: two single roots and a group of three give 5.
    /// </summary>
    int getElementSelect()
    {
        int cpt = 0;
        foreach (GameObject g in listeObjetSelected)
        {
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if (gm != null)
            {
                cpt += gm.listeFils.Count;
            }
            else
            {
                cpt++;
            }
        }
        return cpt;
    }
    /// <summary>
    /// Returns the first selected root's position moved by -diametre along x; the selection must
    /// not be empty.
    /// </summary>
    public Vector3 getCentreWithDiametre(float diametre)
    {
        Vector3 v = listeObjetSelected[0].transform.position;
        v.x -= diametre;
        return v;
    }

    /// <summary>
    /// Mean position of the selected roots; a group counts by its pivot.
    /// </summary>
    public Vector3 getCentreSelection()
    {
        Vector3 v = Vector3.zero;
        foreach (GameObject g in listeObjetSelected)
        {
            v += g.transform.position;
        }
        return (v / listeObjetSelected.Count);
    }

    /// <summary>
    /// Places the items on a horizontal circle of radius val around CentrePlacement, spread over
    /// ang degrees. Each item's y rotation is set to its own angle. Group members are placed one by
    /// one after their root is moved to the centre.
    /// </summary>
    public void PositionnerCercle2(float val, float ang, bool modifCentre = true)
    {
        if (listeObjetSelected.Count > 0)
        {
            if (VerifierSiNombre())
            {
                int nbElement = getElementSelect();
                // For an open arc, both ends receive an item, so the step is ang / (n - 1): three
                // items over 180 give 0, 90 and 180. A full 360 divides by n so the last item does
                // not land on the first: four items give 0, 90, 180 and 270.
                if (ang < 360)
                {
                    nbElement--;
                }
                float pasang = ang / (nbElement);
                if (modifCentre)
                {
                    CentrePlacement = getCentreSelection();
                }
                float angleAct = 0;
                List<Vector3> listeV3 = new List<Vector3>();
                foreach (GameObject g in listeObjetSelected)
                {
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm == null)
                    {
                        // The offset works out to (val·cos a, 0, -val·sin a): angle 0 lands at +x,
                        // and 90 lands at -z from the centre.
                        Vector3 pos = CentrePlacement - new Vector3(-(val) * Mathf.Cos(angleAct * Mathf.PI / 180), 0, (val) * Mathf.Sin(angleAct * Mathf.PI / 180));
                        listeV3.Add(g.transform.position);
                        g.transform.position = pos;
                        // Only the y angle changes; the local x and z angles are kept.
                        g.transform.localRotation = Quaternion.Euler(g.transform.localEulerAngles.x, angleAct, g.transform.localEulerAngles.z);
                        angleAct += pasang;
                    }
                    else
                    {
                        // The group root is moved to the centre first so that its pivot stays
                        // within the ring its children form; undo gets the root's old position.
                        listeV3.Add(g.transform.position);
                        gm.gameObject.transform.position = CentrePlacement;
                        foreach (GizmoSelect gizm in gm.listeFils)
                        {
                            GameObject gao = gizm.gameObject;
                            Vector3 pos = CentrePlacement - new Vector3(-(val) * Mathf.Cos(angleAct * Mathf.PI / 180), 0, (val) * Mathf.Sin(angleAct * Mathf.PI / 180));
                            gao.transform.position = pos;
                            gao.transform.localRotation = Quaternion.Euler(gao.transform.localEulerAngles.x, angleAct, gao.transform.localEulerAngles.z);
                            angleAct += pasang;
                        }
                    }

                }
                AjouterAction(Actions.TypeAction._Translation, listeV3);
            }
            gizmoControl.necessiteUpdate = true;
            updatePositionProj();
        }
    }
    /// <summary>
    /// Circle layout through RotateAround. Each root is first put val along +x from the box centre,
    /// then turned about the vertical axis through the centre by a cumulative angle; this turns its
    /// orientation too. The step is ang divided by the number of roots. Two actions are recorded,
    /// positions first, then rotations.
    /// </summary>
    public void PositionnerCercle(float val, float ang)
    {
        Debug.Log("obsolete");
        if (listeObjetSelected.Count > 0)
        {
            if (VerifierSiNombre())
            {
                float pasAngle = ang / listeObjetSelected.Count;
                Vector3 centre = getCentreBoite(listeObjetSelected);
                Vector3 debut = centre - new Vector3(-(val), 0, 0);
                float angle = 0;
                List<Vector3> listeV3 = new List<Vector3>();
                List<Vector3> listeRot = new List<Vector3>();
                foreach (GameObject g in listeObjetSelected)
                {
                    listeV3.Add(g.transform.position);
                    listeRot.Add(g.transform.rotation.eulerAngles);
                    g.transform.position = debut;
                    g.transform.RotateAround(centre, Vector3.up, angle);
                    angle += pasAngle;
                }
                AjouterAction(Actions.TypeAction._Translation, listeV3);
                AjouterAction(Actions.TypeAction._Rotation, listeRot);
            }
            updatePositionProj();
        }
    }

    /// <summary>
    /// Lays out the projectors of grid entry identifMatrix, which is a list position, not an id.
    /// Column x steps val1 to the right and row y steps val2 downward from the origin mini. Empty
    /// cells keep their slot, so gaps stay in place. The spacing is stored on the MatrixInfo.
    /// </summary>
    public void positionnerMatrixSpecific(float val1, float val2, int identifMatrix, float versY = 0)
    {
        Projecteur[,] liste = MatriceManager[identifMatrix].positionProj;
        MatriceManager[identifMatrix].interDistX = val1;
        MatriceManager[identifMatrix].interDistY = val2;
        int nbx = liste.GetLength(0);
        int nby = liste.GetLength(1);
        float xInt = 0;
        float yInt = 0;
        // Fallback origin, used when cell [0,0] is empty: 4 columns, 3 rows, val1 2 and val2 1
        // give (-4, 3, 0).
        Vector3 mini = new Vector3(-1 * val1 * nbx / 2, val2 * nby, 0);
        if (liste[0, 0] != null)
        {
            // When cell [0,0] is tagged GROUPE, the origin moves up-left by half the grid so the
            // grid is centred on that cell. For example, nbx 3, nby 2, val1 1 and val2 2 give an
            // offset of (-1, 1).
            if (liste[0, 0].gameObject.tag == "GROUPE")
            {
                xInt = -0.5f * (nbx - 1) * val1;
                yInt = 0.5f * (nby - 1) * val2;
            }
            // The origin is cell [0,0]'s current position plus the offsets, and that cell is then
            // moved onto it; versY shifts the whole grid vertically.
            mini = liste[0, 0].transform.position + new Vector3(xInt, yInt + versY, 0);
        }
        float xAct = 0;
        float yAct = 0;
        int line = 1;
        List<Vector3> listeV3 = new List<Vector3>();
        // undo pairs the saved positions with the selected roots, in their order
        foreach (GameObject g in listeObjetSelected)
        {
            listeV3.Add(g.transform.position);
        }
        int cpt = 0;
        for (int y = 0; y < nby; y++)//de haut en bas
        {
            for (int x = 0; x < nbx; x++)//de gauche à droite
            {
                // cpt equals nbx × line at the start of each row after the first, which resets x
                // and moves one step down. With nbx 3, cells 3, 6 and so on start new rows.
                if (cpt - (nbx * line) == 0)
                {
                    line += 1;
                    xAct = 0;
                    yAct -= val2;
                }
                if (liste[x, y] != null)
                {
                    liste[x, y].transform.position = mini + new Vector3(xAct, yAct, 0);
                }
                xAct += val1;
                cpt++;
            }
        }
        AjouterAction(Actions.TypeAction._Translation, listeV3);
    }
    /// <summary>
    /// Returns the idMatrix shared by all selected lights, counting lights inside selected groups.
    /// Returns -1 if any two differ, if any is -1, or if no light is selected. Non-light entries
    /// are ignored.
    /// </summary>
    public int verifierMatrixLight()
    {
        int idMat = -1;
        if (listeObjetSelected.Count > 0)
        {
            foreach (GameObject g in listeObjetSelected)
            {
                if (g.tag == "GROUPE")
                {
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm != null)
                    {
                        foreach (GizmoSelect giz in gm.listeFils)
                        {
                            if (giz.tag == "LIGHT")
                            {
                                Projecteur p = giz.GetComponent<Projecteur>();
                                if (p != null)
                                {
                                    if(idMat == -1)
                                    {
                                        idMat = p.idMatrix;
                                    }
                                    else if(idMat != p.idMatrix)
                                    {
                                        return -1;
                                    }
                                    if(p.idMatrix == -1)
                                    {
                                        return -1;
                                    }
                                }
                            }
                        }
                    }
                }else if(g.tag == "LIGHT")
                {
                    Projecteur p = g.GetComponent<Projecteur>();
                    if (p != null)
                    {
                        if (idMat == -1)
                        {
                            idMat = p.idMatrix;
                        }
                        else if (idMat != p.idMatrix)
                        {
                            return -1;
                        }
                        if (p.idMatrix == -1)
                        {
                            return -1;
                        }
                    }
                }
            }
        }
        return idMat;
    }
    /// <summary>
    /// If the selected lights all belong to one known grid, that grid's own layout is applied, and
    /// nbx and nby are ignored. Otherwise the items, with group members expanded, are laid out in
    /// rows of nbx from the first root's position. Each item is val1 further right and each new row
    /// val2 lower: with nbx 3, val1 1 and val2 2, items 0 to 2 land at x 0, 1, 2 and item 3 at x 0,
    /// y -2.
    /// </summary>
    public void positionnerMatrix(float val1, float val2, int nbx, int nby)//multi selection
    {
        int idMatrix = verifierMatrixLight();
        int index = getMatrixInfoIndex(idMatrix);
        if (index >= 0)
        {
            positionnerMatrixSpecific(val1, val2, index);
            updatePositionProj();
            gizmoControl.refreshPositionGizmo();
            return;
        }
        
        if (listeObjetSelected.Count > 0)
        {
            if (VerifierSiNombre())
            {
                float xInt = 0;
                float yInt = 0;
                // A leading group centres the grid on its pivot by shifting the start up-left by
                // half the grid's size; nby is used only here.
                if(listeObjetSelected[0].tag == "GROUPE")
                {
                    xInt = -0.5f * (nbx-1) * val1;
                    yInt = 0.5f * (nby-1) * val2;
                }
                Vector3 mini = listeObjetSelected[0].transform.position + new Vector3(xInt,yInt, 0);
                float xAct = 0;
                float yAct = 0;
                int line = 1;
                 List<Vector3> listeV3 = new List<Vector3>();
                int cpt = 0;
                foreach (GameObject g in listeObjetSelected)
                {
                    // old position of each selected root, for undo
                    listeV3.Add(g.transform.position);
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm == null)
                    {
                        if (cpt - (nbx * line) == 0)
                        {
                            line += 1;
                            xAct = 0;
                            yAct -= val2;
                        }
                        g.transform.position = mini + new Vector3(xAct, yAct, 0);
                        xAct += val1;
                        cpt++;

                    }
                    else
                    {
                        foreach (GizmoSelect gizSelect in gm.listeFils)
                        {
                            if (cpt - (nbx * line) == 0)
                            {
                                line += 1;
                                xAct = 0;
                                yAct -= val2;
                            }
                            gizSelect.gameObject.transform.position = mini + new Vector3(xAct, yAct, 0);
                            xAct += val1;
                            cpt++;
                        }
                    }
                }
                AjouterAction(Actions.TypeAction._Translation, listeV3);
            }
            updatePositionProj();
            gizmoControl.refreshPositionGizmo();
        }
    }
  
    
    /// <summary>
    /// Only removes the truss from listeObjets and refreshes the window. The object stays active,
    /// and no action is recorded.
    /// </summary>
    public void SupprimerTruss(GameObject gao)
    {
        listeObjets.Remove(gao);
        window.updateListe();
    }
	/// <summary>
	/// Deletes the selection in an undoable way. The action is recorded first, while the list is
	/// still intact. Each root then loses its world label (for lights), its selection, its truss
	/// registration and its listeObjets entry, and is deactivated rather than destroyed;
	/// ajouterUndo reverses these steps.
	/// </summary>
	public void supprimer()
	{
        AjouterAction(Actions.TypeAction._Supprimer, listeObjetSelected);
        foreach (GameObject g in listeObjetSelected) {
            Projecteur p = g.GetComponent<Projecteur>();
            if (p)
            {
                if (p.worldUi)
                {
                    p.worldUi.gameObject.SetActive(false);
                }
            }
            GizmoSelect gizm = g.GetComponent<GizmoSelect>();
			if (gizm != null) {
				gizm.Unselect ();
			} else {
				GroupeManager gm = g.GetComponent<GroupeManager>();
                Identifiant.supprimerIdentifiant(gm.id);
                if (gm != null) {
					gm.listeFils [0].Unselect ();
				}
			}
            TrussAuto t = g.GetComponent<TrussAuto>();
            if (t != null)
            {
                // The truss manager identifies the truss by its index in its own list.
                managerTruss.AnnulerTruss(managerTruss.getIndex(t));
            }
            listeObjets.Remove(g);
            g.SetActive(false);
		}
        window.updateListe();
        // The panel and gizmo are hidden once every root has been removed.
        DeSelectionner();
		
	}
    public void SupprimerObjet()
    {
        supprimer();
    }
    /// <summary>
    /// Brings one object back: it returns to listeObjets, is reactivated, and a light's label is
    /// shown again. Null is ignored.
    /// </summary>
    public void ajouterUndo(GameObject g)
    {
        if (g != null)
        {
            listeObjets.Add(g);
            g.SetActive(true);
            // the label that supprimer hid comes back with its light
            Projecteur p = g.GetComponent<Projecteur>();
            if (p && p.worldUi)
            {
                p.worldUi.gameObject.SetActive(true);
            }
            window.updateListe();
        }
    }
    /// <summary>
    /// Takes one object out: a truss is deactivated in the truss manager, then the object leaves
    /// listeObjets and is deactivated. Null is ignored.
    /// </summary>
    public void supprimerUndo(GameObject g)
    {
        if (g != null)
        {
            TrussAuto t = g.GetComponent<TrussAuto>();
            if (t != null)
            {
                managerTruss.DesactiverTruss(t);
            }
            listeObjets.Remove(g);
            g.SetActive(false);
            window.updateListe();
        }
    }
    /// <summary>
    /// Copies each selected root. Lights go through the patch manager; other items and groups are
    /// instantiated, offset along x and registered here. The copies then become the new selection,
    /// and one duplicate action is recorded.
    /// </summary>
    public void dupliquer()
    {
        // The check counts roots, so a group counts once. With a limit of 10, 8 objects and 3
        // roots selected, 11 > 10 refuses the whole copy.
        if (SocketClient.limited <= 0 && getNbObjets() + listeObjetSelected.Count > SocketClient.Limit.nbObjet)
        {
            if (fenetreDemo)
                fenetreDemo.SetActive(true);
            return;
        }
        List<GameObject> gaoForActions = new List<GameObject>();
        foreach (GameObject g in listeObjetSelected)
        {
            // Everything under the root is unselected before copying, so the copies are made from
            // the unselected state.
            GizmoSelect[] giz = g.GetComponentsInChildren<GizmoSelect>();
            foreach (GizmoSelect gize in giz)
            {
                gize.Unselect();
            }
            if (g.tag == "LIGHT")
            {
                Projecteur p = g.GetComponent<Projecteur>();
            // Lights are duplicated through the patch manager so that they get DMX patch data;
            // the copy is its last fixture.
            sceneManager.patchManager.DupliquerProjecteur(p, false);
            List<Projecteur> lp = sceneManager.patchManager.listeProjecteur;
            gaoForActions.Add(lp[lp.Count - 1].gameObject);
			}
            else
            {
				// Instantiate appends "(Clone)" to the name; the source name is put back, and the
				// layer is reset to 0.
				GameObject gao = Instantiate (g) as GameObject;
				gao.layer = 0;
				gao.name = g.name;
				gao.transform.parent = racineObjets.transform;
				GizmoSelect gize = gao.GetComponent<GizmoSelect> ();
				if (gize) {
					gize.initmaterial ();
					gize.Unselect ();
					// nomObjet comes from the first GizmoSelect found under the source.
					gize.nomObjet = giz [0].nomObjet;
					// The offset is collider width × 1.2 × localScale.x along world x: a width of
					// 2 at scale 1.5 gives 3.6.
					Vector3 decalage = new Vector3 (g.GetComponent<BoxCollider> ().size.x *1.2f * (g.transform.localScale.x ), 0, 0);
					gao.transform.position = g.transform.position + decalage;
					gao.transform.rotation = g.transform.rotation;
				} else {
					GroupeManager gm = gao.GetComponent<GroupeManager> ();
					gm.id = Identifiant.getIdentifiant ();
					if (gm != null) {
                        // Instantiate reproduces the hierarchy, so gizCopie[i] is paired with
                        // giz[i] from the source by index, and each copy takes its nomObjet
                        // through that pairing.
                        GizmoSelect[] gizCopie = gao.GetComponentsInChildren<GizmoSelect>();
                        Vector3 largeurs = new Vector3(0, 0, 0);
                        for (int i = 0; i < gizCopie.Length; i++)
                        {
                            if (gizCopie[i].gameObject.tag != "LIGHT")
                            {
                                gizCopie[i].initmaterial();
                                gizCopie[i].nomObjet = giz[i].nomObjet;

                                Vector3 largeur = new Vector3(gizCopie[i].gameObject.GetComponent<BoxCollider>().size.x * gizCopie[i].gameObject.transform.localScale.x, 0, 0);
                                largeurs += largeur;
                                gm.listeFils.Add(gizCopie[i]);
                                    gizCopie[i].parent = gm;
                                
                            }
                            if (gizCopie[i].gameObject.tag == "LIGHT")
                            {
                                Projecteur projActu = gizCopie[i].gameObject.GetComponent<Projecteur>();
                                // Lights inside a copied group get fresh DMX patch data.
                                sceneManager.patchManager.initInfosDMX(projActu);
                                gizCopie[i].nomObjet = giz[i].nomObjet;
                                Vector3 largeur = new Vector3(gizCopie[i].gameObject.GetComponent<BoxCollider>().size.x * gizCopie[i].gameObject.transform.localScale.x, 0, 0);
                                largeurs += largeur;
                                gm.listeFils.Add(gizCopie[i]);
                                gizCopie[i].parent = gm;
                            }
                        }
                        if (gao != null)
                        { 
                            // The group copy moves by 1.2 times the summed member widths: members
                            // 2 and 3 wide give 6.
                            gao.transform.position = g.transform.position + largeurs *1.2f;
							gao.transform.rotation = g.transform.rotation;
						}
					}
				}
                if (gao != null)
                {
                    window.AjouterElement(gao);
                    listeObjets.Add(gao);
                    gaoForActions.Add(gao);
                }
			}
			
		}
		DeSelectionner ();
        // The copies are selected with the gizmo's multiSelect flag raised, and it is lowered
        // afterwards.
        gizmoControl.multiSelect = true;
        foreach (GameObject gao in gaoForActions)
        {
            GizmoSelect gie = gao.GetComponent<GizmoSelect>();
            if(gie != null)
            {
                gie.Select2();
            }
            else
            {
                GroupeManager gm = gao.GetComponent<GroupeManager>();
                if(gm != null)
                {
                    gm.Selectionner();
                }
            }
        }
        gizmoControl.multiSelect = false;
        // Recorded after the copies are selected, because this overload takes its objects from
        // listeObjetSelected.
        AjouterAction(Actions.TypeAction._Dupliquer, Vector3.zero);
	}
    /// <summary>
    /// Hides a copy: an item is removed from listeObjets and deactivated, and a group also
    /// deactivates each member. Nothing is destroyed.
    /// </summary>
    public void DupliquerUndo(GameObject g)
    {
        GizmoSelect gize = g.GetComponent<GizmoSelect>();
        if (gize != null)
        {
            listeObjets.Remove(g);
            g.SetActive(false);
            window.updateListe();
        }
        else
        {
            GroupeManager gm = g.GetComponent<GroupeManager>();
            if (gm != null)
            {
                foreach(GizmoSelect gie in gm.listeFils)
                {
                    gie.gameObject.SetActive(false);
                }
                listeObjets.Remove(g);
                g.SetActive(false);
                window.updateListe();
            }
        }
    }
    /* Position */
    public void OnSubmitPosX()
    {
        // A field flagged necessiteFocus submits only while it has focus; other fields always
        // submit.
        InputFieldEvent ifiel = positionX.gameObject.GetComponent<InputFieldEvent>();
        if (!ifiel.necessiteFocus || (ifiel.necessiteFocus && ifiel.focus))
        {
            SubmitPosX();
        }
    }
    /// <summary>
    /// Sets the angle alpha on the rotating part of each selected light, including lights inside
    /// groups, and applies it. indiceForRotation must fall within listeSousObjet; lights with an
    /// index out of range are skipped. Other items are ignored, and no action is recorded.
    /// </summary>
    public void AllRotationnerAxeX(float alpha)
    {
        foreach (GameObject g in listeObjetSelected)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            if (p != null)
            {
                if (p.indiceForRotation >= 0 && p.indiceForRotation < p.listeSousObjet.Count)
                {
                    p.listeSousObjet[p.indiceForRotation].angle = alpha;
                    p.listeSousObjet[p.indiceForRotation].rotationner();
                }
            }
            else
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gsl in gm.listeFils)
                    {
                        Projecteur p2 = gsl.gameObject.GetComponent<Projecteur>();
                        if (p2 != null)
                        {
                            if (p2.indiceForRotation >= 0 && p2.indiceForRotation < p2.listeSousObjet.Count)
                            {
                                p2.listeSousObjet[p2.indiceForRotation].angle = alpha;
                                p2.listeSousObjet[p2.indiceForRotation].rotationner();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rejects text that is still being typed: empty, a lone "-", "-0", or anything ending with
    /// '.', such as "3.". The ref parameter is not changed.
    /// </summary>
    public bool verifierValeur(ref string val)
    {
        if (val.EndsWith("."))//si c est un point
        {
            return false;
        }
        if (val.Length == 0)//si la chaine est vide
        {
            return false;
        }
        if (val.Equals("-"))
        {
            return false;
        }
        if (val.Equals("-0"))
        {
            return false;
        }
        if (val.Equals("-0."))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sets x of every selected root to the typed value, keeping y and z. A comma is accepted as
    /// decimal separator. The value goes through ConvertisseurManager.Convert before use, and the
    /// old positions are captured first for the undo action.
    /// </summary>
    public void SubmitPosX()
    {
        string valeur = positionX.text;
        valeur = valeur.Replace(",", ".");
        if (!verifierValeur(ref valeur)) return;
        float res = 0;
        bool b = float.TryParse(valeur, out res);
        if (!b)
        {
            return;
        }
        if (listeObjetSelected.Count > 0 && b == true)
        {
            List<Vector3> oldPos = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldPos.Add(g.transform.position);
            }
            bool ok = false;
            int nb = 0;
            res = ConvertisseurManager.Convert(res);
            foreach (GameObject g in listeObjetSelected)
            {
                // The action is recorded only when some item actually changes.
                if (res != oldPos[nb].x) ok = true;
                Vector3 pos = new Vector3(res, g.transform.position.y, g.transform.position.z);
                g.transform.position = pos;
                nb++;
            }
            if (ok)
            {
                AjouterAction(Actions.TypeAction._Translation, oldPos);
                // The gizmo is flagged through necessiteUpdate only when something moved.
                gizmoControl.necessiteUpdate = true;
            }
        }
    }
    public void OnSubmitPosY()
    {
        InputFieldEvent ifiel = positionY.gameObject.GetComponent<InputFieldEvent>();
        if (!ifiel.necessiteFocus || (ifiel.necessiteFocus && ifiel.focus))
        {
            SubmitPosY();
        }
    }
    /// <summary>
    /// Same steps as SubmitPosX, for y.
    /// </summary>
    public void SubmitPosY()
    {
        string valeur = positionY.text;
        valeur = valeur.Replace(",", ".");
        if (!verifierValeur(ref valeur)) return;
        float res = 0;
        bool b = float.TryParse(valeur, out res);
        if (!b)
        {
            return;
        }
        if (listeObjetSelected.Count > 0 && b == true)
        {
            List<Vector3> oldPos = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldPos.Add(g.transform.position);
            }
            bool ok = false;
            int nb = 0;
            res = ConvertisseurManager.Convert(res);
            foreach (GameObject g in listeObjetSelected)
            {
                if (res != oldPos[nb].y) ok = true;
                Vector3 pos = new Vector3(g.transform.position.x, res, g.transform.position.z);
                g.transform.position = pos;
                nb++;
            }
            if (ok)
            {
                AjouterAction(Actions.TypeAction._Translation, oldPos);
                gizmoControl.necessiteUpdate = true;
            }
        }
    }
    public void OnSubmitPosZ()
    {
        InputFieldEvent ifiel = positionZ.gameObject.GetComponent<InputFieldEvent>();
        if (!ifiel.necessiteFocus || (ifiel.necessiteFocus && ifiel.focus))
        {
            SubmitPosZ();
        }
    }
    /// <summary>
    /// Same steps as SubmitPosX, for z.
    /// </summary>
    public void SubmitPosZ()
    {
        string valeur = positionZ.text;
        valeur = valeur.Replace(",", ".");
        if (!verifierValeur(ref valeur)) return;
        float res = 0;
        bool b = float.TryParse(valeur, out res);
        if (!b)
        {
            return;
        }
        if (listeObjetSelected.Count > 0 && b == true)
        {
            List<Vector3> oldPos = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldPos.Add(g.transform.position);
            }
            bool ok = false;
            int nb = 0;
            res = ConvertisseurManager.Convert(res);
            foreach (GameObject g in listeObjetSelected)
            {
                if (res != oldPos[nb].z) ok = true;
                Vector3 pos = new Vector3(g.transform.position.x, g.transform.position.y, res);
                g.transform.position = pos;
                nb++;
            }
            if (ok)
            {
                AjouterAction(Actions.TypeAction._Translation, oldPos);
                gizmoControl.necessiteUpdate = true;
            }
        }
    }
    /// <summary>
    /// Writes the three typed values as one position to every root. The action is recorded before
    /// the move.
    /// </summary>
    public void OnSubmitPos()
    {
        Debug.Log("obsolete");
        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> oldPos = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldPos.Add(g.transform.position);
            }
            Vector3 posNew = new Vector3(float.Parse(positionX.text), float.Parse(positionY.text), float.Parse(positionZ.text));
            AjouterAction(Actions.TypeAction._Translation, oldPos);
            foreach (GameObject g in listeObjetSelected)
            {
                g.transform.position = posNew;
            }
        }
    }
    /* Rotation */
    public void OnSubmitRotX()
    {
        InputFieldEvent ifiel = rotationX.gameObject.GetComponent<InputFieldEvent>();
        if (!ifiel.necessiteFocus || (ifiel.necessiteFocus && ifiel.focus))
        {
            SubmitRotX();
        }
    }
    /// <summary>
    /// Sets the X Euler angle of every selected root and keeps its Y and Z. Unlike the position
    /// fields, the action is always recorded, before the rotation and even when nothing changes.
    /// The panel is refreshed from the angles Unity reports back: typing -30 shows "330.00".
    /// </summary>
    public void SubmitRotX()
    {
        if (rotationX.text == "-")
        {
            return;
        }
        string valeur = rotationX.text;
        valeur = valeur.Replace(",", ".");
        if (!verifierValeur(ref valeur)) return;
        float res = 0;
        bool b = float.TryParse(valeur, out res);
        if (!b)
        {
            return;
        }
        if (listeObjetSelected.Count > 0 && b == true)
        {
            List<Vector3> oldRot = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldRot.Add(g.transform.rotation.eulerAngles);
            }
            AjouterAction(Actions.TypeAction._Rotation, oldRot);
            foreach (GameObject g in listeObjetSelected)
            {
                // Y and Z are read back from the quaternion, so they may come back as an
                // equivalent triple rather than the values typed earlier.
                Quaternion quat = Quaternion.Euler(res, g.transform.rotation.eulerAngles.y, g.transform.rotation.eulerAngles.z);
                g.transform.rotation = quat;
            }
            UpdatePanel();
        }
    }
    /// <summary>
    /// Adds 10 degrees to the X angle of each root; no action is recorded.
    /// </summary>
    public void SubmitRotX2()
    {
        if (listeObjetSelected.Count > 0)
        {
            foreach (GameObject g in listeObjetSelected)
            {
                Quaternion quat = Quaternion.Euler(g.transform.rotation.eulerAngles.x + 10, g.transform.rotation.eulerAngles.y, g.transform.rotation.eulerAngles.z);
                g.transform.rotation = quat;
            }
            UpdatePanel();
        }
    }
    public void OnSubmitRotY()
    {
        InputFieldEvent ifiel = rotationY.gameObject.GetComponent<InputFieldEvent>();
        if (!ifiel.necessiteFocus || (ifiel.necessiteFocus && ifiel.focus))
        {
            SubmitRotY();
        }
    }
    /// <summary>
    /// Same steps as SubmitRotX, for the Y angle.
    /// </summary>
    public void SubmitRotY()
    {
        if (rotationY.text == "-")
        {
            return;
        }
        string valeur = rotationY.text;
        valeur = valeur.Replace(",", ".");
        if (!verifierValeur(ref valeur)) return;
        float res = 0;
        bool b = float.TryParse(valeur, out res);
        if (!b)
        {
            return;
        }
        if (listeObjetSelected.Count > 0 && b == true)
        {
            List<Vector3> oldRot = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldRot.Add(g.transform.rotation.eulerAngles);
            }
            AjouterAction(Actions.TypeAction._Rotation, oldRot);
            foreach (GameObject g in listeObjetSelected)
            {
                Quaternion quat = Quaternion.Euler(g.transform.rotation.eulerAngles.x, res, g.transform.rotation.eulerAngles.z);
                g.transform.rotation = quat;
            }
            UpdatePanel();
        }
    }
    public void OnSubmitRotZ()
    {
        InputFieldEvent ifiel = rotationZ.gameObject.GetComponent<InputFieldEvent>();
        if (!ifiel.necessiteFocus || (ifiel.necessiteFocus && ifiel.focus))
        {
            SubmitRotZ();
        }
    }
    /// <summary>
    /// Same steps as SubmitRotX, for the Z angle.
    /// </summary>
    public void SubmitRotZ()
    {
        if (rotationZ.text == "-")
        {
            return;
        }
        string valeur = rotationZ.text;
        valeur = valeur.Replace(",", ".");
        if (!verifierValeur(ref valeur))
            return;
        float res = 0;
        bool b = float.TryParse(valeur, out res);
        if (!b)
        {
            return;
        }
        if (listeObjetSelected.Count > 0 && b == true)
        {
            List<Vector3> oldRot = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldRot.Add(g.transform.rotation.eulerAngles);
            }
            AjouterAction(Actions.TypeAction._Rotation, oldRot);
            foreach (GameObject g in listeObjetSelected)
            {

                Quaternion quat = Quaternion.Euler(g.transform.rotation.eulerAngles.x, g.transform.rotation.eulerAngles.y, res);
                g.transform.rotation = quat;
            }
            UpdatePanel();
        }
    }
    public void OnSubmitRot()
    {
        Debug.Log(" obsolete");
        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> oldRot = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldRot.Add(g.transform.rotation.eulerAngles);
            }
            AjouterAction(Actions.TypeAction._Rotation, oldRot);
            Quaternion quaternionNew = Quaternion.Euler(float.Parse(rotationX.text), float.Parse(rotationY.text), float.Parse(rotationZ.text));
            foreach (GameObject g in listeObjetSelected)
            {
                g.transform.rotation = quaternionNew;
            }
        }
    }
    /* Scale */
    public void OnSubmitScaleX()
    {
        InputFieldEvent ifiel = scaleX.gameObject.GetComponent<InputFieldEvent>();
        if (!ifiel.necessiteFocus || (ifiel.necessiteFocus && ifiel.focus))
        {
            SubmitScaleX();
        }
    }
    /// <summary>
    /// Treats the typed value as a target size along x and turns it into a factor that scales every
    /// selected root. In proportional mode, the same factor applies to z and y. Old local scales
    /// are captured for the undo action.
    /// </summary>
    public void SubmitScaleX()
    {
        string valeur = scaleX.text;
        if (valeur.Length == 0)
        {
            return;
        }
        valeur = valeur.Replace(",", ".");
        if (valeur.EndsWith("."))
        {
            return;
        }
        float res = 0;

        bool b = float.TryParse(valeur, out res);
        if (!b)
        {
            return;
        }
        // Sizes below 0.005 are refused; the test runs on the typed value, before conversion.
        if (res < 0.005f)
        {
            return;
        }
        if (listeObjetSelected.Count > 0 && b == true)
        {
            List<Vector3> oldScale = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldScale.Add(g.transform.localScale);
            }
            res = ConvertisseurManager.Convert(res);
            // The factor comes from the first root's current x size. If that size is 2 and 3 is
            // typed, scal is 1.5, and every unlocked root's x scale is multiplied by 1.5 rather
            // than set to 3, so roots of different sizes keep their ratios.
            GizmoSelect gizPremier = listeObjetSelected[0].GetComponent<GizmoSelect>();
            float scal = 1;
            if (gizPremier != null)
            {
                scal = res / gizPremier.dimActuel.x;
            }
            else
            {
                GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    scal = res / gm.listeFils[0].dimActuel.x;
                }
            }
            // A factor of exactly 1 means no change: the method returns without an action or a
            // panel refresh.
            if (scal == 1)
            {
                return;
            }
            foreach (GameObject g in listeObjetSelected)
            {
                GizmoSelect gize = g.GetComponent<GizmoSelect>();
                // Roots with lockSize set are skipped, and so are group roots, which carry no
                // GizmoSelect.
                if (gize != null && gize.lockSize == false)
                {

                    float val = g.transform.localScale.x * scal;
                    g.transform.localScale = new Vector3(val, g.transform.localScale.y, g.transform.localScale.z);
                    // dimActuel tracks the size as dimDepart times scale: dimDepart.x 1.2 at scale
                    // 2.5 gives 3.
                    gize.dimActuel.x = gize.dimDepart.x * val;
                    // In proportional mode, the flag is held false while the other fields' text is
                    // rewritten, then restored.
                    bool saveP = bScaleProportion;
                    if (bScaleProportion)
                    {
                        bScaleProportion = false;
                        float val2 = g.transform.localScale.z * scal;
                        g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, val2);
                        gize.dimActuel.z = gize.dimDepart.z * val2;
                        scaleZ.text = ConvertisseurManager.Get(gize.dimActuel.z, 2);
                        float val3 = g.transform.localScale.y * scal;
                        g.transform.localScale = new Vector3(g.transform.localScale.x, val3, g.transform.localScale.z);
                        gize.dimActuel.y = gize.dimDepart.y * val3;
                        scaleY.text = ConvertisseurManager.Get(gize.dimActuel.y, 2);
                        bScaleProportion = saveP;
                    }
                }
            }
            AjouterAction(Actions.TypeAction._Scale, oldScale);
            
        }
        UpdatePanel();
    }
        
    public void OnSubmitScaleY()
    {
        InputFieldEvent ifiel = scaleY.gameObject.GetComponent<InputFieldEvent>();

        if (!ifiel.necessiteFocus || (ifiel.necessiteFocus && ifiel.focus))
        {
            SubmitScaleY();
        }
    }
    /// <summary>
    /// Same steps as SubmitScaleX, with y as the reference axis; in proportional mode z and x
    /// follow.
    /// </summary>
    public void SubmitScaleY()
    {
        string valeur = scaleY.text;
        if (valeur.Length == 0)
        {
            return;
        }
        valeur = valeur.Replace(",", ".");
        if (valeur.EndsWith("."))
        {
            return;
        }
        float res = 0;

        bool b = float.TryParse(valeur, out res);
        if (!b)
        {
            return;
        }
        if (res < 0.005f)
        {
            return;
        }
        if (listeObjetSelected.Count > 0 && b == true)
        {
            List<Vector3> oldScale = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldScale.Add(g.transform.localScale);
            }
            GizmoSelect gize = listeObjetSelected[0].GetComponent<GizmoSelect>();
            float scal = 1;
            res = ConvertisseurManager.Convert(res);
            if (gize != null)
            {
                scal = res / gize.dimActuel.y;
            }
            else
            {
                GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    scal = res / gm.listeFils[0].dimActuel.y;
                }
            }
            if (scal == 1)
            {
                return;
            }
            foreach (GameObject g in listeObjetSelected)
            {
                GizmoSelect gizSel = g.GetComponent<GizmoSelect>();
                if (gizSel != null && gizSel.lockSize == false)
                {
                    float val = g.transform.localScale.y * scal;
                    g.transform.localScale = new Vector3(g.transform.localScale.x, val, g.transform.localScale.z);
                    gizSel.dimActuel.y = gizSel.dimDepart.y * val;
                    bool save = bScaleProportion;
                    if(bScaleProportion)
                    {
                        bScaleProportion = false;
                        float val2 = g.transform.localScale.z * scal;
                        g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, val2);
                        gizSel.dimActuel.z = gizSel.dimDepart.z * val2;
                        scaleZ.text = ConvertisseurManager.Get(gizSel.dimActuel.z, 2);
                        
                        float val3 = g.transform.localScale.x * scal;
                        g.transform.localScale = new Vector3(val3, g.transform.localScale.y, g.transform.localScale.z);
                        gizSel.dimActuel.x = gizSel.dimDepart.x * val3;
                        scaleX.text = ConvertisseurManager.Get(gizSel.dimActuel.x, 2);
                        bScaleProportion = save;
                    }
                }
            }
            
            
            AjouterAction(Actions.TypeAction._Scale, oldScale);
        }
        UpdatePanel();
    }
    public void OnSubmitScaleZ()
    {
        InputFieldEvent ifiel = scaleZ.gameObject.GetComponent<InputFieldEvent>();

        if (!ifiel.necessiteFocus || (ifiel.necessiteFocus && ifiel.focus))
        {
            SubmitScaleZ();
        }
    }
    /// <summary>
    /// Same steps as SubmitScaleX, with z as the reference axis; in proportional mode x and y
    /// follow.
    /// </summary>
    public void SubmitScaleZ()
    {
        string valeur = scaleZ.text;
        if (valeur.Length == 0)
        {
            return;
        }
        valeur = valeur.Replace(",", ".");
        if (valeur.EndsWith("."))
        {
            return;
        }
        float res = 0;
        bool b = float.TryParse(valeur, out res);
        if (!b)
        {
            return;
        }
        if (res < 0.005f)
        {
            return;
        }
        if (listeObjetSelected.Count > 0 && b == true)
        {
            List<Vector3> oldScale = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldScale.Add(g.transform.localScale);
            }
            GizmoSelect targetSelect = listeObjetSelected[0].GetComponent<GizmoSelect>();
            float scal = 1;
            res = ConvertisseurManager.Convert(res);
            if (targetSelect != null)
            {
                scal = res / targetSelect.dimActuel.z;
            }
            else
            {
                GroupeManager gm = listeObjetSelected[0].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    scal = res / gm.listeFils[0].dimActuel.z;
                }
            }
            if (scal == 1)
            {
                return;
            }
            foreach (GameObject g in listeObjetSelected)
            {
                GizmoSelect gize = g.GetComponent<GizmoSelect>();
                if (gize != null && gize.lockSize == false)
                {
                    float val = g.transform.localScale.z * scal;
                    g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, val);
                    gize.dimActuel.z = gize.dimDepart.z * val;
                    bool save = bScaleProportion;
                    if (bScaleProportion)
                    {
                        bScaleProportion = false;
                        float val2 = g.transform.localScale.x * scal;
                        g.transform.localScale = new Vector3(val2, g.transform.localScale.y, g.transform.localScale.z);
                        gize.dimActuel.x = gize.dimDepart.x * val2;
                        scaleX.text = ConvertisseurManager.Get(gize.dimActuel.x, 2);
                        float val3 = g.transform.localScale.y * scal;
                        g.transform.localScale = new Vector3(g.transform.localScale.x, val3, g.transform.localScale.z);
                        gize.dimActuel.y = gize.dimDepart.y * val3;
                        scaleY.text = ConvertisseurManager.Get(gize.dimActuel.y, 2);
                        bScaleProportion = save;
                    }
                }

            }
            AjouterAction(Actions.TypeAction._Scale, oldScale);
        }
        UpdatePanel();
    }

    /// <summary>
    /// Writes the three field values straight into localScale on every root, whereas SubmitScaleX
    /// treats typed values as sizes.
    /// </summary>
    public void OnSubmitScale()
    {
        Debug.Log(" obsolete");
        if (listeObjetSelected.Count > 0)
        {
            List<Vector3> oldScale = new List<Vector3>();
            foreach (GameObject g in listeObjetSelected)
            {
                oldScale.Add(g.transform.localScale);
            }
            AjouterAction(Actions.TypeAction._Scale, oldScale);
            foreach (GameObject g in listeObjetSelected)
            {
                g.transform.localScale = new Vector3(float.Parse(scaleX.text), float.Parse(scaleY.text), float.Parse(scaleZ.text));
            }
        }
    }
    /*autre */

	public void Deplacer(Vector3 p)
	{
		// Every root gets the same local position, so several roots end up stacked at one spot.
		foreach (GameObject g in listeObjetSelected) {
            g.transform.localPosition = p;
		}
	}
	public void translate(Vector3 t)
	{
		// Moves along world axes, whatever each root's rotation.
		foreach (GameObject g in listeObjetSelected) {
			g.transform.Translate(t,Space.World);
		}
	}
	public void rotate(Vector3 r)
	{
		// Transform.Rotate uses local axes by default, so each root turns about its own axes.
		foreach (GameObject g in listeObjetSelected) {
			g.transform.Rotate(r);
		}
	}
	/// <summary>
	/// Adds s to the local scale and recomputes dimActuel per axis. For example, dimDepart (2,1,1)
	/// with scale (1,1,1) plus (0.5,0,0) gives (3,1,1).
	/// </summary>
	public void scale(Vector3 s)
	{
		foreach (GameObject g in listeObjetSelected) {
			g.transform.localScale += s;
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            if (gs != null)
            {
                gs.dimActuel = new Vector3(gs.dimDepart.x * g.transform.localScale.x, gs.dimDepart.y * g.transform.localScale.y, gs.dimDepart.z * g.transform.localScale.z);
            }

		}
	}
    /// <summary>
    /// Applies the lighting checkbox to every root. Inside groups only OBJET members change, so
    /// lights keep their layer.
    /// </summary>
    public void changeAffecterByLight()
    {
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag != "GROUPE")
            {
                g.GetComponent<GizmoSelect>().changeLayer(checkBoxEclairage.isOn);
               
                
            }
            else
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gizm in gm.listeFils)
                    {
                        if (gizm.gameObject.tag == "OBJET")
                        {
                            gizm.changeLayer(checkBoxEclairage.isOn);

                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Applies the checkbox to all group members whatever their tag, then mirrors the value on the
    /// scene checkbox.
    /// </summary>
    public void changeSelectionnable()
    {
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag != "GROUPE")
            {
                g.GetComponent<GizmoSelect>().changeSelection(checkBoxSelect.isOn);
            }
            else
            {
                GroupeManager gm = g.GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect gizm in gm.listeFils)
                    {
                        gizm.changeSelection(checkBoxSelect.isOn);
                    }
                }
            }

        }
        checkBoxSelectScene.isOn = checkBoxSelect.isOn;
    }
    /// <summary>
    /// Only lights, top-level or inside groups, change; other items are ignored.
    /// </summary>
    public void changeBeamVisible()
    {
        foreach (GameObject g in listeObjetSelected)
        {
            if (g.tag == "LIGHT")
            {

                g.GetComponent<GizmoSelect>().changeBeamVisible(checkBoxBeam.isOn);
            }
            else
            {
                if (g.tag == "GROUPE")
                {
                    GroupeManager gm = g.GetComponent<GroupeManager>();
                    if (gm != null)
                    {
                        foreach (GizmoSelect gizm in gm.listeFils)
                        {
                            if (gizm.gameObject.tag == "LIGHT")
                            {
                                gizm.changeBeamVisible(checkBoxBeam.isOn);
                            }
                        }
                    }
                }
            }

        }
    }
    /// <summary>
    /// Clears the selection before reverting, so the panel does not show a selection the undo may
    /// change.
    /// </summary>
    public void AnnulerAction()
    {
        DeSelectionner();
        ActionManager.Annuler();
    }
    /// <summary>
    /// The objects come from the current selection, not from the caller; valeur is stored as the
    /// action's position.
    /// </summary>
    public void AjouterAction(Actions.TypeAction typ, Vector3 valeur)
    {
        Actions a = new Actions();
        foreach (GameObject g in listeObjetSelected)
        {
            a.listeObjet.Add(g);
        }
        a.typeAction = typ;
        a.position = valeur;
        ActionManager.Actionner(a);
    }
	/// <summary>
	/// The same list is stored as both the positions and the rotations. Which one is used depends
	/// on typ. Entries line up by index with the selected items (one per group).
	/// </summary>
	public void AjouterAction(Actions.TypeAction typ, List<Vector3> liste)
	{
		Actions a = new Actions ();
        a.typeAction = typ;
        foreach (GameObject g in listeObjetSelected)
        {
            a.listeObjet.Add(g);
        }
        for (int i = 0; i < liste.Count; i++) {
			a.listeTransformPos.Add (liste [i]);
			a.listeTransformRot.Add (liste [i]);
		}
		ActionManager.Actionner (a);
	}
    /// <summary>
    /// Stores each member's GameObject; used for the group and ungroup actions.
    /// </summary>
    public void AjouterAction(Actions.TypeAction typ, List<GizmoSelect> liste)
    {
        Actions a = new Actions();
        a.typeAction = typ;
        foreach(GizmoSelect gs in liste)
        {
            a.listeObjet.Add(gs.gameObject);
        }
        ActionManager.Actionner(a);
    }
    /// <summary>
    /// Single object, with its name kept in mName.
    /// </summary>
    public void AjouterAction(Actions.TypeAction typ, GameObject g)
    {
        Actions a = new Actions();
        a.mName = g.name;
        a.typeAction = typ;
        a.listeObjet.Add(g);
        ActionManager.Actionner(a);
    }
    /// <summary>
    /// Copies the references into the action's list, so later changes to the caller's list do not
    /// reach the action.
    /// </summary>
    public void AjouterAction(Actions.TypeAction typ, List<GameObject> listeGao)
    {
        Actions a = new Actions();
        a.typeAction = typ;
        foreach(GameObject gao in listeGao)
        {
            a.listeObjet.Add(gao);
        }
        ActionManager.Actionner(a);
    }



	public void AllerParent()
	{
	}

	/// <summary>
	/// Copies the scene checkbox into the object checkbox, then applies it.
	/// </summary>
	public void changerAffecterLightScene()
	{
        checkBoxEclairage.isOn = checkBoxLightableScene.isOn;
        changerAffecterLight();
    }
    /// <summary>
    /// Only top-level selected lights change layer here, and the scene checkbox is synced for them;
    /// the window then applies its own handling.
    /// </summary>
    public void changerAffecterLight()
    {
        foreach (GameObject gao in listeObjetSelected)
        {
            if (gao.tag == "LIGHT")
            {
                gao.GetComponent<GizmoSelect>().changeLayer(checkBoxEclairage.isOn);
                checkBoxLightableScene.isOn = checkBoxEclairage.isOn;

            }
           
        }
        if (window)
        {
            window.changeAffecterByLight();
        }
    }
    /// <summary>
    /// Copies the scene checkbox into the object checkbox and lets the window apply it.
    /// </summary>
    public void changerSelection()
    {
        checkBoxSelect.isOn = checkBoxSelectScene.isOn;
       
        if (window)
        {
            window.changeSelectionnable();
        }
    }
    /// <summary>
    /// Toggles proportional scaling and shows the sprite for the new mode, taken from one of two
    /// sprite pairs chosen by managerOem.idOem.
    /// </summary>
    public void proportionScale()
    {
        if (bScaleProportion)
        {
            // Each of the two scale modes has its own pair of sprites, one for
            // OEM_PELBETEC_LIGHTING and one for the rest.
            if(managerOem.idOem == IdOEM.OEM_PELBETEC_LIGHTING)
            {
                ImageButtonScale.sprite = scaleNonProportionPelbetec;
            }
            else
            {
                ImageButtonScale.sprite = scaleNonProportion;
            }
            bScaleProportion = false;
        }
        else
        {
            if (managerOem.idOem == IdOEM.OEM_PELBETEC_LIGHTING)
            {
                ImageButtonScale.sprite = scaleProportionPelbetec;
            }
            else
            {
                ImageButtonScale.sprite = scaleProportion;
            }
            bScaleProportion = true;
        }
    }
    /// <summary>
    /// Counts lights at top level and inside groups: two lights plus a group holding one light and
    /// two objects give 3. This is the count compared with Limit.nbProj.
    /// </summary>
    public int getNbProj()
    {
        int cpt = 0;
        for(int tmp = 0; tmp < listeObjets.Count; tmp++)
        {
            if(listeObjets[tmp].tag == "LIGHT")
            {
                cpt++;
            }
            if (listeObjets[tmp].tag == "GROUPE")
            {
                GroupeManager gm = listeObjets[tmp].GetComponent<GroupeManager>();
                if(gm != null)
                {
                    foreach (GizmoSelect g in gm.listeFils)
                    {
                        if (g.gameObject.tag == "LIGHT")
                        {
                            cpt++;
                        }
                    }
                }
            }
        }
        return cpt;
    }
    /// <summary>
    /// Counts OBJET and LIGHT entries, with groups expanded; the group root itself does not count.
    /// </summary>
    public int getNbObjetsSelected()
    {
        int cpt = 0;
        for (int tmp = 0; tmp < listeObjetSelected.Count; tmp++)
        {
            if (listeObjetSelected[tmp].tag == "OBJET")
            {
                cpt++;
            }
            if (listeObjetSelected[tmp].tag == "LIGHT")
            {
                cpt++;
            }
            if (listeObjetSelected[tmp].tag == "GROUPE")
            {
                GroupeManager gm = listeObjetSelected[tmp].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect g in gm.listeFils)
                    {
                        if (g.gameObject.tag == "OBJET" || g.gameObject.tag == "LIGHT")
                        {
                            cpt++;
                        }
                    }
                }
            }
        }
        return cpt;
    }
    /// <summary>
    /// Counts OBJET items in listeObjets, including group members; lights are excluded, and deleted
    /// items are absent because supprimer removes them. This is the count compared with
    /// Limit.nbObjet.
    /// </summary>
    public int getNbObjets()
    {
        int cpt = 0;
        for (int tmp = 0; tmp < listeObjets.Count; tmp++)
        {
            if (listeObjets[tmp].tag == "OBJET")
            {
                cpt++;
            }
           
            if (listeObjets[tmp].tag == "GROUPE")
            {
                GroupeManager gm = listeObjets[tmp].GetComponent<GroupeManager>();
                if (gm != null)
                {
                    foreach (GizmoSelect g in gm.listeFils)
                    {
                        if (g.gameObject.tag == "OBJET")
                        {
                            cpt++;
                        }
                    }
                }
            }
        }
        return cpt;
    }
}
