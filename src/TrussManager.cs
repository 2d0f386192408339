using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Truss assembly on "Managers": previews the truss chosen in the truss panel at a hovered marker,
/// makes it real on click, frees the marker when a truss goes, and shows or hides the markers.
/// Markers (trussSelected) sit under an attach-point child of their truss: hiding deactivates that
/// child, so a marker's own active state keeps meaning "free".
/// </summary>
public class TrussManager : MonoBehaviour
{
    // truss panel open: markers shown
    public bool Actif = false;
    public int identifiant = 0;
    public List<GameObject> Structure = new List<GameObject>();
    // truss prefabs of the panel and the one chosen there
    public List<GameObject> listeTruss;
    public int indiceTruss = 0;
    public RectTransform panelTruss;

    private ObjectManager managerObjet;
    private GameObject trussEnCours;

    void Awake()
    {
        managerObjet = GetComponent<ObjectManager>();
    }

    public void afficherPanelTruss()
    {
        Actif = !panelTruss.gameObject.activeSelf;
        panelTruss.gameObject.SetActive(Actif);
        if (Actif)
            AfficherSphere();
        else
            CacherSphere();
    }

    // same use as PanelWindowTextureScript.adapter: the panel's top follows the open menu
    public void AdapterY(float y)
    {
        panelTruss.offsetMax = new Vector2(panelTruss.offsetMax.x, y);
    }

    public void AfficherSphere()
    {
        resoudre();
        foreach (TrussAuto t in managerObjet.racineObjets.GetComponentsInChildren<TrussAuto>())
            montrer(t, true);
    }

    public void CacherSphere()
    {
        resoudre();
        foreach (TrussAuto t in managerObjet.racineObjets.GetComponentsInChildren<TrussAuto>())
            montrer(t, false);
    }

    void montrer(TrussAuto t, bool b)
    {
        foreach (TrussAttach a in t.ListeAttach)
            foreach (trussSelected m in a.ListeOrientation)
                m.transform.parent.gameObject.SetActive(b);
    }

    // markers of t at pos: taken (false) or free again (true)
    void marquer(TrussAuto t, Vector3 pos, bool libre)
    {
        foreach (TrussAttach a in t.ListeAttach)
            foreach (trussSelected m in a.ListeOrientation)
                if (Vector3.Distance(m.transform.position, pos) < 0.01f)
                    m.gameObject.SetActive(libre);
    }

    /// <summary>
    /// After a load (ObjectManager.ajoutTruss stored paths), turns the saved paths into target and
    /// attacher and hides the markers those joints take. Each path is used once.
    /// </summary>
    void resoudre()
    {
        foreach (TrussAuto t in managerObjet.racineObjets.GetComponentsInChildren<TrussAuto>())
        {
            if (t.path != string.Empty)
            {
                t.target = trouver(t.path);
                t.path = string.Empty;
            }
            foreach (TrussAttach a in t.ListeAttach)
            {
                foreach (trussSelected m in a.ListeOrientation)
                {
                    if (m.path != string.Empty)
                    {
                        m.attacher = trouver(m.path);
                        m.path = string.Empty;
                        if (m.attacher != null)
                        {
                            Vector3 pos = m.transform.position;
                            marquer(t, pos, false);
                            marquer(m.attacher.GetComponent<TrussAuto>(), pos, false);
                        }
                    }
                }
            }
        }
    }

    // inverse of TrussAuto.getPath: the active object at that path under "LesObjets"
    GameObject trouver(string chemin)
    {
        Transform t = managerObjet.racineObjets.transform;
        foreach (string nom in chemin.Split('/'))
        {
            Transform suivant = null;
            foreach (Transform c in t)
            {
                if (c.gameObject.name == nom && c.gameObject.activeSelf)
                {
                    suivant = c;
                    break;
                }
            }
            if (suivant == null)
                return null;
            t = suivant;
        }
        return t.gameObject;
    }

    /// <summary>
    /// Preview of the chosen truss on a hovered marker: it takes the rotation of the marker's
    /// parent turned by the marker's pivot (listePivot[indice]) and sits at the marker moved by
    /// decalage in the parent's axes. posParent is not needed for that.
    /// </summary>
    public void placerTruss(Vector3 posParent, Quaternion rotParent, Vector3 decalage, Vector3 posMarker, GameObject marker)
    {
        DetruireTruss();
        trussSelected ts = marker.GetComponent<trussSelected>();
        trussEnCours = Instantiate(listeTruss[indiceTruss]) as GameObject;
        Transform tr = trussEnCours.transform;
        tr.rotation = rotParent;
        tr.position = posMarker;
        tr.Translate(decalage.x, decalage.y, decalage.z);
        tr.Rotate(ts.listePivot[ts.indice].eulerAngles);
        // the preview can be neither clicked nor extended
        trussEnCours.GetComponent<BoxCollider>().enabled = false;
        montrer(trussEnCours.GetComponent<TrussAuto>(), false);
    }

    public void DetruireTruss()
    {
        if (trussEnCours != null)
        {
            Destroy(trussEnCours);
            trussEnCours = null;
        }
    }

    /// <summary>
    /// Makes the preview a scene truss hung from the marker's truss. False (and no truss) when
    /// there is no preview or the demo cap is reached.
    /// </summary>
    public bool ValiderTruss(GameObject marker)
    {
        if (trussEnCours == null || managerObjet.verifierLimited())
        {
            DetruireTruss();
            return false;
        }
        GameObject gao = trussEnCours;
        trussEnCours = null;
        if (gao.GetComponent<GizmoSelect>() == null)
            gao.AddComponent<GizmoSelect>();
        // a unique name keeps the saved paths unambiguous
        gao.name = gao.name + identifiant;
        gao.transform.parent = managerObjet.racineObjets.transform;
        gao.GetComponent<BoxCollider>().enabled = true;
        trussSelected ts = marker.GetComponent<trussSelected>();
        TrussAuto t = gao.GetComponent<TrussAuto>();
        t.target = ts.parent.gameObject;
        ts.attacher = gao;
        montrer(t, Actif);
        marquer(t, marker.transform.position, false);
        Structure.Add(gao);
        identifiant++;
        managerObjet.ImporterTruss(gao);
        ConfigManager.modifierScene();
        return true;
    }

    public int getIndex(TrussAuto t)
    {
        return Structure.IndexOf(t.gameObject);
    }

    // delete: index -1 is a truss that was never hung (not in Structure)
    public void AnnulerTruss(int index)
    {
        if (index >= 0)
            DesactiverTruss(Structure[index].GetComponent<TrussAuto>());
    }

    /// <summary>
    /// The truss leaves the structure: the marker it hung from, and the markers at that joint,
    /// are free again.
    /// </summary>
    public void DesactiverTruss(TrussAuto t)
    {
        if (t.target != null)
        {
            TrussAuto p = t.target.GetComponent<TrussAuto>();
            foreach (TrussAttach a in p.ListeAttach)
            {
                foreach (trussSelected m in a.ListeOrientation)
                {
                    if (m.attacher == t.gameObject)
                    {
                        m.attacher = null;
                        marquer(p, m.transform.position, true);
                    }
                }
            }
        }
        Structure.Remove(t.gameObject);
    }
}
