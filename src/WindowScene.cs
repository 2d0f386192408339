/*
 * Runs a scene-list window. It fills a scrollable panel with one button row per group, object or
 * light from the object manager, filtered by whether the window is in object mode or light mode.
 * Clicking a row calls afficherInfosObj or afficherInfosLight. Each sets selected (the row) and
 * selectedListe (the scene object it targets), and adds that pair to the parallel selection lists.
 * The panel handlers then apply slider, field and checkbox edits to every object in
 * selectionsObjets. Rows are stacked by the posY/SizeY counters, which step 24 per row and are
 * reset only by ViderListe, so every rebuild starts there. Holding Control sets multi, so a click
 * adds to the selection instead of replacing it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;

public class WindowScene : MonoBehaviour
{

    /// <summary>
    /// Row templates: prefabGroupe is used for group rows and for the tiles made by NouveauGroupe,
    /// prefabLight for light rows, and prefabDecor for object rows.
    /// </summary>
    public GameObject prefabGroupe;
    public GameObject prefabLight;
    public GameObject prefabDecor;

    /// <summary>
    /// Supplies listeObjets for updateListe and carries out deletion, grouping and ungrouping.
    /// </summary>
    public ObjectManager objetsManager;

    public GameObject gaoSurfaceTools;

    /// <summary>
    /// Records which collider kind this window last enabled on the selected object. The switch
    /// methods read it to decide which kind to disable first.
    /// </summary>
    public enum TypeCollision
    {
        _None = 0, _Box, _mesh
    }

    /// <summary>
    /// Starts at _Box, so the first colliderMesh call disables box colliders before it enables mesh
    /// colliders.
    /// </summary>
    public TypeCollision typeCollision = TypeCollision._Box;

    /// <summary>
    /// Last row or tile instantiated. The collider methods only test it for null; they act on
    /// selectedListe.
    /// </summary>
    public GameObject gao;

    /// <summary>
    /// selected is the list row (it carries ElementInfos and an Image). selectedListe is the scene
    /// object that row targets.
    /// </summary>
    public GameObject selected;
    public GameObject selectedListe;

    /// <summary>
    /// Kept in step by selectionnerBouton and AllSelectionner: each row added to selections has its
    /// target added to selectionsObjets at the same time.
    /// </summary>
    public List<GameObject> selections;
    public List<GameObject> selectionsObjets;

    public GameObject panelForObjet;
    public GameObject panelForLight;

    public Toggle checkForLight;
    public Toggle checkForBeam;
    public Toggle checkForSelect;
    public Toggle checkForSelectLight;

    public InputField renommer;
    public InputField adresseDmx;

    public Slider sliderIntensite;
    public Slider sliderAngle;
    public InputField speedMvtPan;
    public InputField speedMvtTilt;
    public InputField amplitudePan;
    public InputField amplitudeTilt;

    public GameObject textMvtPan;
    public GameObject textMvtTilt;
    public GameObject textAmpliPan;
    public GameObject textAmpliTilt;

    /// <summary>
    /// gaoParentGroupe holds group tiles laid out horizontally by posX. gaoParent holds the list
    /// rows laid out vertically by posY.
    /// </summary>
    public GameObject gaoParentGroupe;
    public GameObject gaoParent;

    /// <summary>
    /// posX is the left offset of the next group tile and grows by 80. posY is the top offset of
    /// the next row and falls by 24, so rows go down from 0.
    /// </summary>
    public float posX = 45;
    public float posY = 0;

    /// <summary>
    /// True lists OBJET rows and groups of objects; false lists LIGHT rows and groups of lights.
    /// </summary>
    public bool affichageObjets = true;

    public ResizeScrollBar scroll;

    public RectTransform rectParent;

    //Pour la Liste du bas
    public ResizeScrollBar scrollGroupe;

    public RectTransform rectParentGroupe;

    /// <summary>
    /// Total height of the listed rows (24 per row), copied into rectParent's height as rows are
    /// added.
    /// </summary>
    float SizeY;

    /// <summary>
    /// Cleared by AllerGroupe once the list shows a group's children.
    /// </summary>
    public bool racine = true;

    /// <summary>
    /// Row images currently tinted with colorSelected; deselectionner returns them to transparent.
    /// </summary>
    public List<Image> lastSelectedImage;
    public Color colorSelected;

    /// <summary>
    /// Follows the Control keys in LateUpdate.
    /// </summary>
    public bool multi = false;

    public Toggle allSelectToggle;

    public Image imObjet;
    public Image imPatch;

    public GameObject gaoImageButtonObjet;
    public GameObject gaoImageButtonPatch;

    public GameObject gaoImageButtonObjet2;
    public GameObject gaoImageButtonPatch2;

    /// <summary>
    /// Template for the back row that AllerGroupe puts at the top of a group's listing.
    /// </summary>
    public GameObject gaoRetour;

    public Text intensiteValeur;
    public Text angleValeur;

    /// <summary>
    /// Indexed by mettreImageProjecteur with indices 0 to 20, so it needs at least 21 sprites.
    /// </summary>
    public List<Sprite> listeImageProjecteur;

    /// <summary>
    /// Receives the Button of every object and light row, and is emptied by ViderListe.
    /// </summary>
    public ButtonSystem clipBouton;

    public Scrollbar scroller;

    public OEMManager managerOem;
    public Sprite imObjetPelbetec;

    // Use this for initialization
    void Start()
    {

        // These lists exist before updateListe, because the row clicks and selection code add to
        // them.
        lastSelectedImage = new List<Image>();

        selections = new List<GameObject>();
        updateListe();

        // Places the window 400 from the left of the screen width and centres it vertically.
        // Screen.height is an int, so the division truncates: on 1920x1080 this gives (1520,
        // -370).
        GetComponent<RectTransform>().anchoredPosition = new Vector3(Screen.width - 400, -(Screen.height - 340) / 2, 0);

    }

    /// <summary>
    /// multi turns on when either Control key goes down and off when either goes up. Releasing one
    /// Control while the other is still held therefore clears it.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
        {
            multi = true;
        }

        if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl))
        {
            multi = false;

        }

    }

    /// <summary>
    /// Empties the row list and, when groupe is true, the group tiles too, then resets the layout
    /// counters. Destroy only removes objects at the end of the frame, so the old rows are still
    /// found by GetComponentsInChildren until then.
    /// </summary>
    public void ViderListe(bool groupe = true)
    {
        foreach (Transform child in gaoParent.transform)
        {
            child.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
            GameObject.Destroy(child.gameObject);
        }

        if (groupe)
        {
            foreach (Transform child in gaoParentGroupe.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
        clipBouton.vider();
        // posX restarts at 10, not at the field's initial 45, so tiles made after a rebuild start
        // further left.
        posX = 10;
        posY = 0;
        SizeY = 0;
        // Content height goes back to 0 and grows again by 24 for each row added.
        rectParent.sizeDelta = new Vector2(140, 0);
        allSelectToggle.isOn = false;
    }

    /// <summary>
    /// Filters first on the group's content. An undefined type is computed by setType, then groups
    /// of lights are hidden in object mode and groups of objects in light mode. A GameObject
    /// without GroupeManager passes the filter, but only a GROUPE tag produces a row.
    /// </summary>
    public void AjouterGroupe(GameObject g)
    {
        GroupeManager grp = g.GetComponent<GroupeManager>();
        if (grp != null)
        {
            if (grp.type == GroupeManager.TypeContenu._Undef)
            {
                grp.setType();
            }
            if (affichageObjets && grp.type == GroupeManager.TypeContenu._Light)
            {
                return;
            }
            else if (!affichageObjets && grp.type == GroupeManager.TypeContenu._Objet)
            {
                return;
            }
        }

        if (g.tag.Equals("GROUPE"))
        {
            gao = Instantiate(prefabGroupe) as GameObject;
            gao.transform.SetParent(gaoParent.transform, false);

            // Example: with two rows already listed, posY is -48, so this row sits at -48. After
            // it, posY is -72 and SizeY is 72.
            gao.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, posY);

            Button but = gao.GetComponent<Button>();

            // The lambda captures g, so each row opens its own group when clicked.
            UnityEngine.Events.UnityAction action = new UnityEngine.Events.UnityAction(() => { SelectionnerGroupe(g); });

            but.onClick.AddListener(action);

            Text txt = gao.GetComponentInChildren<Text>();
            if (txt != null)
            {
                txt.text = g.name;

            }

            ElementInfos elem = gao.GetComponent<ElementInfos>();
            gao.name = g.name;
            elem.target = g;
            posY -= 24;
            SizeY += 24;
            rectParent.sizeDelta = new Vector2(0, SizeY);

        }
    }

    /// <summary>
    /// Adds an OBJET row only in object mode and a LIGHT row only in light mode; any other tag or
    /// mode adds nothing. Unlike group rows, both kinds are registered with clipBouton.
    /// </summary>
    public void AjouterElement(GameObject g)
    {
        if (g.tag.Equals("OBJET") && affichageObjets)
        {
            gao = Instantiate(prefabDecor) as GameObject;

            // For one OEM id, the icon on child 1 of the row template is replaced by the
            // OEM-specific sprite.
            if (managerOem.idOem == IdOEM.OEM_PELBETEC_LIGHTING)
            {
                Image im = gao.transform.GetChild(1).GetComponent<Image>();
                if (im != null)
                {
                    im.sprite = imObjetPelbetec;
                }
            }

            gao.transform.SetParent(gaoParent.transform, false);
            gao.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, posY);
            Button but = gao.GetComponent<Button>();
            UnityEngine.Events.UnityAction action = new UnityEngine.Events.UnityAction(() => { afficherInfosObj(g); });
            but.onClick.AddListener(action);
            ElementInfos elem = gao.GetComponent<ElementInfos>();
            gao.name = g.name;
            elem.target = g;
            elem.nomObjet.text = g.name;
            posY -= 24;
            SizeY += 24;
            rectParent.sizeDelta = new Vector2(0, SizeY);
            clipBouton.AddButton(but);
        }
        else if (g.tag.Equals("LIGHT") && !affichageObjets)
        {
            gao = Instantiate(prefabLight) as GameObject;

            gao.transform.SetParent(gaoParent.transform, false);
            gao.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, posY);
            Button but = gao.GetComponent<Button>();

            // Sets the row icon from the light's 3D type before the click handler is attached.
            mettreImageProjecteur(gao, g);

            UnityEngine.Events.UnityAction action = new UnityEngine.Events.UnityAction(() => { afficherInfosLight(g); });
            but.onClick.AddListener(action);
            ElementInfos elem = gao.GetComponent<ElementInfos>();
            gao.name = g.name;
            elem.target = g;
            elem.nomObjet.text = g.name;
            posY -= 24;
            SizeY += 24;
            rectParent.sizeDelta = new Vector2(0, SizeY);
            clipBouton.AddButton(but);
        }

    }

    /// <summary>
    /// Chooses the row icon from the light's profile typeObjet3D path. Each model matches with or
    /// without the "System/3D/" prefix: for example, "System/3D/MH/MH2.png" picks sprite 11 and
    /// "LASER/LASER1.png" picks sprite 0. Any other path falls to the default, which gives sprite
    /// 1, the same as LED1. Nothing changes if the template's child 1 has no Image, or if the light
    /// has no Projecteur or no profile.
    /// </summary>
    private void mettreImageProjecteur(GameObject gaoPrefab, GameObject gaoProj)
    {
        Image im = gaoPrefab.transform.GetChild(1).GetComponent<Image>();

        if (im != null)
        {
            
            Projecteur p = gaoProj.GetComponent<Projecteur>();
            if (p == null || p.profile == null)
                return;            

            string nomFichier = p.profile.typeObjet3D;

            switch (nomFichier) {
            case "LED/LED1.png":
            case "System/3D/LED/LED1.png":
                im.sprite = listeImageProjecteur[1];
            break;



        case "LED/LED2.png":
        case "System/3D/LED/LED2.png":
                im.sprite = listeImageProjecteur[2];
            break;

        case "LED/LED3.png":
        case "System/3D/LED/LED3.png":
            im.sprite = listeImageProjecteur[3];
            break;

        case "LED/LED4.png":
        case "System/3D/LED/LED4.png":
            im.sprite = listeImageProjecteur[4];
            break;
        case "LED/LED5.png":
        case "System/3D/LED/LED5.png":
            im.sprite = listeImageProjecteur[5];
            break;
        case "LED/LED6.png":
        case "System/3D/LED/LED6.png":
            im.sprite = listeImageProjecteur[6];
            break;
        case "LED/LED7.png":
        case "System/3D/LED/LED7.png":
            im.sprite = listeImageProjecteur[7];
            break;
        case "LED/LED8.png":
        case "System/3D/LED/LED8.png":
            im.sprite = listeImageProjecteur[8];
            break;
        case "LED/LED9.png":
        case "System/3D/LED/LED9.png":
            im.sprite = listeImageProjecteur[9];
            break;
        case "MH/MH1.png":
        case "System/3D/MH/MH1.png":
            im.sprite = listeImageProjecteur[10];
            break;
        case "MH/MH2.png":
        case "System/3D/MH/MH2.png":
            im.sprite = listeImageProjecteur[11];
            break;
        case "MH/MH3.png":
        case "System/3D/MH/MH3.png":
            im.sprite = listeImageProjecteur[12];
            break;

        case "MH/MH4.png":
        case "System/3D/MH/MH4.png":
            im.sprite = listeImageProjecteur[13];
            break;

        case "MH/MH5.png":
        case "System/3D/MH/MH5.png":
            im.sprite = listeImageProjecteur[14];
            break;

        case "OTHER/OTHER1.png":
        case "System/3D/OTHER/OTHER1.png":
            im.sprite = listeImageProjecteur[15];
            break;

        case "OTHER/OTHER2.png":
        case "System/3D/OTHER/OTHER2.png":
            im.sprite = listeImageProjecteur[16];
            break;

        case "OTHER/OTHER3.png":
        case "System/3D/OTHER/OTHER3.png":
            im.sprite = listeImageProjecteur[17];
            break;

        case "SCAN/SCAN1.png":
        case "System/3D/SCAN/SCAN1.png":
            im.sprite = listeImageProjecteur[18];
            break;

        case "TRAD/TRAD1.png":
        case "System/3D/TRAD/TRAD1.png":
            im.sprite = listeImageProjecteur[19];
            break;

        case "TRAD/TRAD2.png":
        case "System/3D/TRAD/TRAD2.png":
            im.sprite = listeImageProjecteur[20];
            break;
        case "LASER/LASER1.png":
        case "System/3D/LASER/LASER1.png":
            im.sprite = listeImageProjecteur[0];
            break;


        default:
            im.sprite = listeImageProjecteur[1];
        break;

    }       


        }
    }

    /// <summary>
    /// DestroyImmediate takes the row out at once, so RefreshListe no longer finds it and the
    /// remaining rows close the gap. For example, deleting the middle of three rows leaves rows at
    /// 0 and -24. Only positions change; SizeY keeps its value.
    /// </summary>
    public void SupprimerElement(GameObject g)
    {
        GameObject elem = chercherElement(g);
        if (elem != null)
        {
            GameObject.DestroyImmediate(elem);
        }

        RefreshListe();
    }


    /// <summary>
    /// Restacks every row under gaoParent from 0 downward in hierarchy order and leaves posY just
    /// below the last one.
    /// </summary>
    void RefreshListe()
    {
        ElementInfos[] listeS = gaoParent.GetComponentsInChildren<ElementInfos>();
        posY = 0;
        foreach (ElementInfos s in listeS)
        {
            s.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, posY);
            posY -= 24;
        }
        scroll.refresh();
    }

    public void resizeWindow()
    {
        clipBouton.resize();
        scroller.value = 1;
        scroll.refresh();
    }

    /// <summary>
    /// Replaces the rows with a group's children while keeping the group tiles (ViderListe(false)).
    /// A back row goes at 0 and returns to the full list through updateListe. Then all child groups
    /// are listed before all child elements, each still filtered by the current mode. The back row
    /// is not registered with clipBouton.
    /// </summary>
    public void AllerGroupe(GroupeManager grp)
    {
        ViderListe(false);

        GameObject retour = Instantiate(gaoRetour) as GameObject;
        retour.transform.SetParent(gaoParent.transform, false);
        retour.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        Button but = retour.GetComponent<Button>();
        UnityEngine.Events.UnityAction action = new UnityEngine.Events.UnityAction(() => { updateListe(); });
        but.onClick.AddListener(action);
        posY -= 24;
        SizeY += 24;

        foreach (GizmoSelect g in grp.listeFils)
        {
            AjouterGroupe(g.gameObject);
        }

        foreach (GizmoSelect g in grp.listeFils)
        {
            AjouterElement(g.gameObject);
        }


        racine = false;

        scroll.refresh();
    }

    public void AllerParent()
    {

    }

    public void FermerWindow()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the top-level list in the manager's order. Groups and elements stay interleaved as
    /// stored, unlike AllerGroupe, which lists groups first.
    /// </summary>
    public void updateListe()
    {
        ViderListe();
        foreach (GameObject g in objetsManager.listeObjets)
        {
            if (g.tag == "GROUPE")
                AjouterGroupe(g);
            else
                AjouterElement(g);
        }

        scroll.refresh();
    }

    /// <summary>
    /// Enables box colliders on selectedListe and its children. If the mode was mesh, mesh
    /// colliders are disabled first; coming from _None, nothing is disabled.
    /// </summary>
    public void colliderBox()
    {
        if (gao != null)
        {
            // The target is the object of the row the user selected.
            GameObject cible = selectedListe;
            BoxCollider[] col = cible.GetComponentsInChildren<BoxCollider>();

            if (typeCollision == TypeCollision._mesh)
            {
                desactiverMeshCollider();
            }

            typeCollision = TypeCollision._Box;

            foreach (BoxCollider c in col)
            {
                c.enabled = true;
            }
        }
    }

    /// <summary>
    /// Mirror of colliderBox: from box mode, box colliders are disabled first, and then every mesh
    /// collider under selectedListe is enabled.
    /// </summary>
    public void colliderMesh()
    {
        if (gao != null)
        {
            GameObject cible = selectedListe;
            MeshCollider[] col = cible.GetComponentsInChildren<MeshCollider>();
            if (typeCollision == TypeCollision._Box)
            {
                desactiverBoxCollider();
            }
            typeCollision = TypeCollision._mesh;

            foreach (MeshCollider c in col)
            {
                c.enabled = true;
            }
        }
    }

    /// <summary>
    /// Disables box colliders whatever typeCollision says, and leaves typeCollision unchanged; the
    /// caller updates it.
    /// </summary>
    public void desactiverBoxCollider()
    {
        if (gao != null)
        {
            GameObject cible = selectedListe;
            BoxCollider[] col = cible.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider c in col)
            {
                c.enabled = false;
            }
        }
    }

    public void desactiverMeshCollider()
    {
        if (gao != null)
        {
            GameObject cible = selectedListe;
            MeshCollider[] col = cible.GetComponentsInChildren<MeshCollider>();
            foreach (MeshCollider c in col)
            {
                c.enabled = false;
            }
        }
    }

    /// <summary>
    /// Disables only the kind that typeCollision records. Colliders of the other kind that were
    /// enabled some other way stay on.
    /// </summary>
    public void colliderNone()
    {
        if (gao != null)
        {
            if (typeCollision == TypeCollision._Box)
            {
                desactiverBoxCollider();

            }
            if (typeCollision == TypeCollision._mesh)
            {
                desactiverMeshCollider();
            }
            typeCollision = TypeCollision._None;
        }
    }

    public void AfficherSurfaceTools()
    {
        gaoSurfaceTools.SetActive(true);
    }

    /// <summary>
    /// Applies the light-layer checkbox to every GizmoSelect under selectedListe, children
    /// included. changeAffecterByLight instead touches only each selected object itself.
    /// </summary>
    public void ModifierLayer()
    {
        if (selectedListe != null)
        {
            GameObject cible = selectedListe;
            GizmoSelect[] listeGizmos = cible.GetComponentsInChildren<GizmoSelect>();
            foreach (GizmoSelect gs in listeGizmos)
            {
                gs.changeLayer(checkForLight.isOn);
            }
        }
    }

    /// <summary>
    /// g must be a list row whose ElementInfos target carries a GizmoSelect; that scene object is
    /// selected.
    /// </summary>
    public void Selectionner(GameObject g)
    {

        selected = g;
        selected.GetComponent<ElementInfos>().target.GetComponent<GizmoSelect>().Select();
    }

    /// <summary>
    /// The manager's deletion runs first, and then the row held in selected is destroyed.
    /// </summary>
    public void Supprimer()
    {
        objetsManager.supprimer();
        Destroy(selected);
    }

    /// <summary>
    /// infos is the row of the destination group, and its target must carry a GroupeManager. The
    /// manager receives the name of that group object, targ, and the group's id and position; the
    /// list is then rebuilt to show the result.
    /// </summary>
    public void Grouper(ElementInfos infos, GameObject targ)
    {

        GroupeManager grp = infos.target.GetComponent<GroupeManager>();
        if (grp == null)
        {
            Debug.LogWarning("GroupeManager est nulll");
            return;
        }

        objetsManager.MettreDansGroupe(infos.target.name, targ, grp.id, grp.transform.position);
        updateListe();
    }

    /// <summary>
    /// Adds a group tile in gaoParentGroupe at posX and steps posX by 80. Starting from 10 after
    /// ViderListe, tiles land at 10, 90, 170 and so on.
    /// </summary>
    public void NouveauGroupe()
    {
        gao = Instantiate(prefabGroupe) as GameObject;
        gao.transform.parent = gaoParentGroupe.transform;
        gao.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, 0);
        ElementInfos elem = gao.GetComponent<ElementInfos>();
        elem.nomObjet.text = "New";

        posX += 80;

    }

    /// <summary>
    /// DeGrouper receives no argument; before it runs, the group's first child is selected. An
    /// empty listeFils makes the index access throw.
    /// </summary>
    public void Degrouper(GameObject g)
    {
        GroupeManager grm = g.GetComponent<GroupeManager>();
        grm.listeFils[0].GetComponent<GizmoSelect>().Select();
        objetsManager.DeGrouper();


    }

    /// <summary>
    /// Opens the group's listing, hides both detail panels and loads the group's name and selection
    /// fields, so RenommerObj acts on the group.
    /// </summary>
    public void SelectionnerGroupe(GameObject g)
    {
        AllerGroupe(g.GetComponent<GroupeManager>());
        panelForObjet.SetActive(false);
        panelForLight.SetActive(false);
        renommer.text = g.name;
        selectedListe = g;
        selected = chercherElement(g);
    }

    /// <summary>
    /// Returns the first active row under gaoParent whose target equals g, or null if no row
    /// matches.
    /// </summary>
    public GameObject chercherElement(GameObject g)
    {
        ElementInfos[] liste = gaoParent.GetComponentsInChildren<ElementInfos>();
        foreach (ElementInfos e in liste)
        {
            if (e.target.Equals(g))
                return e.gameObject;
        }
        return null;

    }

    /// <summary>
    /// Selects g in the scene and fills the object panel. When selection is false, as
    /// AllSelectionner passes, the selection lists and row tints are left alone. When selection is
    /// true, selectionnerBouton needs a row to exist for g.
    /// </summary>
    public void afficherInfosObj(GameObject g, bool selection = true)
    {
        GizmoSelect gs = g.GetComponent<GizmoSelect>();
        gs.Select();

        renommer.text = g.name;
        selectedListe = g;
        selected = chercherElement(g);
        if (selection)
        {
            selectionnerBouton();
            allSelectToggle.isOn = false;
        }
        panelForObjet.SetActive(true);
        panelForLight.SetActive(false);
        checkForLight.isOn = gs.AffecterParLight;
        checkForSelect.isOn = gs.Selectionnable;

    }

    /// <summary>
    /// Same flow as afficherInfosObj, but for the light panel, which also shows DMX, intensity,
    /// angle and movement values read from the Projecteur.
    /// </summary>
    public void afficherInfosLight(GameObject g, bool selection = true)
    {
        GizmoSelect gs = g.GetComponent<GizmoSelect>();
        gs.Select();

        renommer.text = g.name;
        selectedListe = g;
        selected = chercherElement(g);

        if (selection)
        {
            selectionnerBouton();
            allSelectToggle.isOn = false;
        }

        panelForObjet.SetActive(false);
        panelForLight.SetActive(true);
        checkForBeam.isOn = gs.BeamVisible;
        checkForSelectLight.isOn = gs.Selectionnable;
        Projecteur p = g.GetComponent<Projecteur>();
        if (p != null)
        {
            // Stored values are shown plus one: address 0 in universe 2 displays as "1 (3)".
            adresseDmx.text = (p.adresseDmxDepart + 1).ToString() + " (" + (p.univers+1).ToString()+")";
                       
            
            sliderIntensite.value = p.prof3D.puissanceLampe;

            // With no projection, the angle slider keeps its previous value. Otherwise it shows
            // the first projection's fieldOfView, or BeamOpening when the light has a zoom
            // channel.
            if (p.ListeProj.Count > 0)
            {
                if (!p.bCanalZoom)
                {
                    sliderAngle.value = p.ListeProj[0].fieldOfView;
                }
                else
                {
                    sliderAngle.value = p.prof3D.BeamOpening;
                }

            }

            if (p.profile != null && TestSiPanTilt(p.profile.typeObjet3D))
            {
                // amplitudePan's active state stands for all eight movement widgets, which are
                // always shown or hidden together.
                if (!amplitudePan.IsActive())
                {
                    textMvtPan.SetActive(true);
                    textMvtTilt.SetActive(true);
                    textAmpliPan.SetActive(true);
                    textAmpliTilt.SetActive(true);

                    amplitudePan.gameObject.SetActive(true);
                    amplitudeTilt.gameObject.SetActive(true);

                    speedMvtPan.gameObject.SetActive(true);
                    speedMvtTilt.gameObject.SetActive(true);

                }

                amplitudePan.text = p.prof3D.AmpliPan.ToString();
                amplitudeTilt.text = p.prof3D.AmpliTilt.ToString();
                speedMvtPan.text = p.prof3D.TimePan.ToString();
                speedMvtTilt.text = p.prof3D.TimeTilt.ToString();

            }
            else
            {
                if (amplitudePan.IsActive())
                {
                    textMvtPan.SetActive(false);
                    textMvtTilt.SetActive(false);
                    textAmpliPan.SetActive(false);
                    textAmpliTilt.SetActive(false);

                    amplitudePan.gameObject.SetActive(false);
                    amplitudeTilt.gameObject.SetActive(false);

                    speedMvtPan.gameObject.SetActive(false);
                    speedMvtTilt.gameObject.SetActive(false);

                }
            }

        }

    }

    /// <summary>
    /// Retourne si le projecteur est un Pan tilt en fonction de son type d'objet 3D
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool TestSiPanTilt(string type)
    {
        // The laser, MH1 to MH5 and SCAN1 paths, each with or without the "System/3D/" prefix,
        // return true. LED, OTHER and TRAD paths, any unknown path and null fall through to false.
        switch (type) {
            
            case "LASER/LASER1.png":
            case "System/3D/LASER/LASER1.png":
            case "MH/MH1.png":
            case "System/3D/MH/MH1.png":
            case "MH/MH2.png":
            case "System/3D/MH/MH2.png":
            case "MH/MH3.png":
            case "System/3D/MH/MH3.png":
            case "MH/MH4.png":
            case "System/3D/MH/MH4.png":
            case "MH/MH5.png":
            case "System/3D/MH/MH5.png":
            case "SCAN/SCAN1.png":
            case "System/3D/SCAN/SCAN1.png":
                return true; 
               

        }
       

        return false;
    }

    /// <summary>
    /// When a row is selected, the row, the scene object and the row's label all take the new name.
    /// With no row but a selected scene object, only the object is renamed.
    /// </summary>
    public void RenommerObj()
    {
        if (selected != null)
        {
            selected.name = renommer.text;
            selectedListe.name = renommer.text;
            ElementInfos elem = selected.GetComponent<ElementInfos>();
            if (elem == null)
            {
                Debug.LogWarning("selected.GetComponent<ElementInfos>() est nuuulll");
            }
            elem.nomObjet.text = renommer.text;
        }
        else if (selectedListe != null)
        {
            selectedListe.name = renommer.text;
        }

    }

    /// <summary>
    /// The checkbox handlers below apply their state to these: every selected scene object, not
    /// only the one shown in the panel; a group root, without GizmoSelect, is left out.
    /// </summary>
    List<GizmoSelect> gizmosSelectionnes()
    {
        List<GizmoSelect> liste = new List<GizmoSelect>();
        foreach (GameObject g in selectionsObjets)
        {
            GizmoSelect gs = g.GetComponent<GizmoSelect>();
            if (gs != null)
                liste.Add(gs);
        }
        return liste;
    }

    public void changeAffecterByLight()
    {
        foreach (GizmoSelect gs in gizmosSelectionnes())
            gs.changeLayer(checkForLight.isOn);
    }

    public void changeSelectionnable()
    {
        foreach (GizmoSelect gs in gizmosSelectionnes())
            gs.changeSelection(checkForSelect.isOn);
    }

    /// <summary>
    /// Same as changeSelectionnable, but reads the checkbox on the light panel.
    /// </summary>
    public void changeSelectionnableLight()
    {
        foreach (GizmoSelect gs in gizmosSelectionnes())
            gs.changeSelection(checkForSelectLight.isOn);
    }

    public void changeBeamVisible()
    {
        foreach (GizmoSelect gs in gizmosSelectionnes())
            gs.changeBeamVisible(checkForBeam.isOn);
    }

    /// <summary>
    /// For each selected light with a profile, stores the slider value, truncated to int, as
    /// puissanceLampe and derives the shader _Intensite from it. Glow lights use (P-1)/25+0.2 and
    /// other lights use (P-1)/15+0.3. For example, P=16 gives 0.8 for a glow light and 1.3
    /// otherwise. Objects without Projecteur or profile are skipped.
    /// </summary>
    public void modifierIntensite()
    {
        foreach (GameObject g in selectionsObjets)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            if ((p != null) && (p.profile != null))
            {
                if (p.typeproj == Projecteur.TypeProjecteur._Glow)
                {
                    p.prof3D.puissanceLampe = (int)sliderIntensite.value;
                    float t = ((float)p.prof3D.puissanceLampe - 1) / 25 + 0.2f;
                    p.matForGlow.SetFloat("_Intensite", t);
                }
                else
                {
                    p.prof3D.puissanceLampe = (int)sliderIntensite.value;

                    float t = ((float)p.prof3D.puissanceLampe - 1) / 15 + 0.3f;
                    for (int i = 0; i < p.ListeProj.Count; i++)
                    {
                        
                        p.ListeProj[i].material.SetFloat("_Intensite", t);
                    }

                    // With a laser renderer, only the first volumetric material is updated;
                    // otherwise every volumetric material is.
                    if (p.laserRenderer != null)
                    {
                        if (p.listeMatVolumetric.Count > 0)
                        {                            
                            p.listeMatVolumetric[0].SetFloat("_Intensite", t);                            
                        }
                    }
                    else
                    {
                        if (p.listeMatVolumetric.Count > 0)
                        {
                            for (int i = 0; i < p.listeMatVolumetric.Count; i++)
                            {
                                p.listeMatVolumetric[i].SetFloat("_Intensite", t);
                            }
                        }
                    }
                }
                
            }
        }
        // The label shows the raw slider value, not the truncated int that was stored.
        intensiteValeur.text = sliderIntensite.value.ToString();
    }

    /// <summary>
    /// Passes the slider value unchanged to ModifierOpenBeam for each selected light with a
    /// profile. The label shows it truncated to int.
    /// </summary>
    public void modifierAngle()
    {
        foreach (GameObject g in selectionsObjets)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            if ((p != null) && (p.profile != null))
            {
                p.ModifierOpenBeam(sliderAngle.value);
            }
        }
        angleValeur.text = ((int)sliderAngle.value).ToString();
    }

    public void modifierAmplitudePan()
    {
        // Empty or non-numeric text changes nothing.
        int val;
        if (!int.TryParse(amplitudePan.text, out val)) return;
        foreach (GameObject g in selectionsObjets)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            p.prof3D.AmpliPan = val;
        }
    }

    /// <summary>
    /// Same parse rule as modifierAmplitudePan; the value goes to AmpliTilt of each selected
    /// object.
    /// </summary>
    public void modifierAmplitudeTilt()
    {
        int val;
        if (!int.TryParse(amplitudeTilt.text, out val)) return;
        foreach (GameObject g in selectionsObjets)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            p.prof3D.AmpliTilt = val;
        }
    }

    /// <summary>
    /// The tilt speed field feeds TimeTilt of each selected object; unparsable text changes
    /// nothing.
    /// </summary>
    public void modifierTimeTilt()
    {
        int val;
        if (!int.TryParse(speedMvtTilt.text, out val)) return;
        foreach (GameObject g in selectionsObjets)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            p.prof3D.TimeTilt = val;
        }
    }

    /// <summary>
    /// The pan speed field feeds TimePan of each selected object; unparsable text changes nothing.
    /// </summary>
    public void modifierTimePan()
    {
        int val;
        if (!int.TryParse(speedMvtPan.text, out val)) return;
        foreach (GameObject g in selectionsObjets)
        {
            Projecteur p = g.GetComponent<Projecteur>();
            p.prof3D.TimePan = val;
        }
    }

    /// <summary>
    /// Without multi, this replaces the selection with the current row; with multi, it adds the
    /// row. selected must be non-null. Clicking the same row twice under multi adds it twice,
    /// because List.Add does not check for duplicates.
    /// </summary>
    public void selectionnerBouton()
    {
        deselectionner();

        Image img = selected.GetComponent<Image>();
        selections.Add(selected);
        selectionsObjets.Add(selectedListe);

        img.color = colorSelected;

        lastSelectedImage.Add(img);

    }

    /// <summary>
    /// Does nothing while multi is on. Otherwise it resets every tinted image still alive to
    /// transparent white and empties all three lists. The img test skips images already destroyed.
    /// </summary>
    public void deselectionner()
    {

        foreach (Image img in lastSelectedImage)
        {
            if (img && !multi)
            {
                img.color = new Color(1, 1, 1, 0);
            }
        }

        if (!multi)
        {
            selections.Clear();
            selectionsObjets.Clear();
            lastSelectedImage.Clear();
        }

    }

    /// <summary>
    /// Clears the two selection lists but leaves tints and lastSelectedImage as they are.
    /// </summary>
    public void deselectionnerAll()
    {
        selections.Clear();
        selectionsObjets.Clear();
    }

    /// <summary>
    /// Acts only when the toggle is switched on; switching it off leaves the selection as it is.
    /// Rows are gathered including inactive ones, and each is tinted and added as a row/target
    /// pair. The matching panel is filled from the first row only when all rows share the LIGHT or
    /// OBJET tag.
    /// </summary>
    public void AllSelectionner()
    {

        if (allSelectToggle.isOn)
        {
            deselectionnerAll();
            ElementInfos[] liste = gaoParent.GetComponentsInChildren<ElementInfos>(true);
            for (int i = 0; i < liste.Length; i++)
            {
                selected = liste[i].gameObject;
                selectedListe = liste[i].target;
                Image img = selected.GetComponent<Image>();
                selections.Add(selected);
                selectionsObjets.Add(selectedListe);

                img.color = colorSelected;

                lastSelectedImage.Add(img);
            }
            int typeSelection = tousIdentique(liste);
            if (typeSelection == 1)
                afficherInfosLight(liste[0].target, false);
            if (typeSelection == 2)
                afficherInfosObj(liste[0].target, false);
            // After the loop, selectedListe is the target of the last row, so these checkboxes
            // take their state from the last item (a group, without GizmoSelect, leaves them as
            // they are). This differs from the panel above, which reads the first.
            if (selectedListe != null && selectedListe.GetComponent<GizmoSelect>() != null)
            {
                if (affichageObjets)
                {
                    checkForSelect.isOn = selectedListe.GetComponent<GizmoSelect>().Selectionnable;
                }
                else
                {
                    checkForSelectLight.isOn = selectedListe.GetComponent<GizmoSelect>().Selectionnable;
                }
            }



        }

    }

    /// <summary>
    /// Returns 1 when every target is tagged LIGHT and 2 when every target is tagged OBJET. It
    /// returns -1 for an empty array, mixed tags, or a shared tag of any other kind. For example,
    /// LIGHT, LIGHT, GROUPE gives -1.
    /// </summary>
    public int tousIdentique(ElementInfos[] infos)
    {
        if (infos.Length == 0)
        {
            return -1;
        }
        string tag = infos[0].target.tag;
        for (int i = 1; i < infos.Length; i++)
        {
            if (tag != infos[i].target.tag)
            {
                return -1;
            }
        }

        if (tag == "LIGHT")
        {
            return 1;
        }
        else if (tag == "OBJET")
        {
            return 2;
        }

        return -1;
    }

    /// <summary>
    /// Switches to light mode: the patch tab is tinted as selected, the object tab dimmed, the list
    /// rebuilt and the light panel shown.
    /// </summary>
    public void afficherProjecteurs()
    {
        affichageObjets = false;
        imPatch.color = colorSelected;
        imObjet.color = new Color(0.8f, 0.8f, 0.8f, 0.4f);
        updateListe();
        panelForObjet.SetActive(false);
        panelForLight.SetActive(true);
    }

    /// <summary>
    /// Switches back to object mode and rebuilds the list; the tab tints and panels are swapped the
    /// other way from afficherProjecteurs.
    /// </summary>
    public void afficherObjets()
    {
        affichageObjets = true;
        imObjet.color = colorSelected;
        imPatch.color = new Color(0.8f, 0.8f, 0.8f,0.4f);
        updateListe();
        panelForObjet.SetActive(true);
        panelForLight.SetActive(false);
    }

    /// <summary>
    /// Shows the object icons in object mode and the patch icons in light mode, never both.
    /// </summary>
    public void modifierIcone()
    {
        gaoImageButtonObjet.SetActive(affichageObjets);
        gaoImageButtonObjet2.SetActive(affichageObjets);

        gaoImageButtonPatch.SetActive(!affichageObjets);
        gaoImageButtonPatch2.SetActive(!affichageObjets);
    }
}
