/*
 * Records one undoable editing step so that Annuler can restore it. Each step keeps its kind, the
 * objects it touched and the prior state that kind needs. Transforms are written back directly
 * from the per-object lists. Deletion, addition, duplication and grouping are handed, as the
 * opposite call, to the ObjectManager on the "Managers" object. Material steps put the stored
 * texture, UV scale or colour back on matTmp. The lists are parallel: entry i of listeTransformPos
 * or listeTransformRot belongs to listeObjet[i], so each list needs at least as many entries as
 * listeObjet.
 */
using UnityEngine;
using System.Collections.Generic;
public class Actions
{
    public enum TypeAction
    {
        _NonDefini = 0,
        _Translation ,
        _Rotation,
        _Scale,
        _Supprimer,
        _Ajouter,
        _Dupliquer,
        _Texturer,
        _Colorer,
        _Mapper,
        _Grouper,
        _Degrouper

    }
    /// <summary>
    /// Objects touched by the step; for _Colorer only the first entry is used, and its GizmoSelect
    /// gets the colour back.
    /// </summary>
    public List<GameObject> listeObjet = new List<GameObject>();
    /// <summary>
    /// Saved positions for _Translation, and also the saved local scales for _Scale, indexed like
    /// listeObjet.
    /// </summary>
    public List<Vector3> listeTransformPos = new List<Vector3>();
    /// <summary>
    /// Saved Euler angles for _Rotation, turned back into a rotation with Quaternion.Euler.
    /// </summary>
    public List<Vector3> listeTransformRot = new List<Vector3>();
    public TypeAction typeAction;
    public Vector3 position;
    public Vector3 rotation;

    /// <summary>
    /// texture, couleur, uvTmp and matTmp hold the prior material state that the _Texturer,
    /// _Colorer and _Mapper cases put back.
    /// </summary>
    public Texture2D texture;
    public Color couleur;
    public Vector2 uvTmp;
    public Material matTmp;
    // material slot of matTmp on its owner (GizmoSelect.couleurParDefaut index)
    public int indiceMat;
    public string mName;

    public void Annuler()
    {
        switch (typeAction)
        {
            case TypeAction._Translation:
                for (int i = 0; i < listeObjet.Count; i++)
                {
                    listeObjet[i].transform.position = listeTransformPos[i];
                    
                }
                break;
            case TypeAction._Rotation:
                for (int i = 0; i < listeObjet.Count; i++)
                {
                    listeObjet[i].transform.rotation = Quaternion.Euler(listeTransformRot[i]);
                }
                break;
            case TypeAction._Scale:
                for (int i = 0; i < listeObjet.Count; i++)
                {
                    // Undoing a scale also recomputes the gizmo size from its starting size, e.g.
                    // dimDepart (2, 1, 1) with saved scale (0.5, 1, 3) gives dimActuel (1, 1, 3).
                    listeObjet[i].transform.localScale = listeTransformPos[i];

                    GizmoSelect gz = listeObjet[i].GetComponent<GizmoSelect>();
                    if (gz != null)
                    {
                        gz.dimActuel.x = gz.dimDepart.x * listeTransformPos[i].x;
                        gz.dimActuel.y = gz.dimDepart.y * listeTransformPos[i].y;
                        gz.dimActuel.z = gz.dimDepart.z * listeTransformPos[i].z;
                    }
                }
                break;

            case TypeAction._Supprimer:

                // Each object-list case calls the opposite manager operation per object: a
                // deletion is undone through ajouterUndo, an addition through supprimerUndo, a
                // duplication through DupliquerUndo.
                ObjectManager ob = GameObject.Find("Managers").GetComponent<ObjectManager>();
                foreach (GameObject g in listeObjet)
                {
                    ob.ajouterUndo(g);
                }
                break;
            case TypeAction._Ajouter:

                ObjectManager obA = GameObject.Find("Managers").GetComponent<ObjectManager>();
                foreach (GameObject g in listeObjet)
                {
                    obA.supprimerUndo(g);
                }
                break;
            case TypeAction._Dupliquer:
                ObjectManager obD = GameObject.Find("Managers").GetComponent<ObjectManager>();
                //suppression des objects dupliqué !!
                foreach (GameObject g in listeObjet)
                {
                    obD.DupliquerUndo(g);
                }
                break;
            case TypeAction._Grouper:
                // Grouping is undone with one DegrouperUndo call on the whole list, and only when
                // the list has entries; ungrouping passes the list to GrouperUndo without that
                // check.
                if(listeObjet.Count > 0)
                {
                    ObjectManager og = GameObject.Find("Managers").GetComponent<ObjectManager>();
                    og.DegrouperUndo(listeObjet);
                }
                break;
            case TypeAction._Degrouper:
                ObjectManager ogd = GameObject.Find("Managers").GetComponent<ObjectManager>();
                ogd.GrouperUndo(listeObjet);
             break;
            case TypeAction._Texturer:
                matTmp.mainTexture = texture;
                break;
            case TypeAction._Mapper:
               matTmp.mainTextureScale = uvTmp;
                break;
            case TypeAction._Colorer:
                matTmp.color = couleur;
                // The owner's stored colour of that slot goes back too, or its next deselection
                // shows the undone colour.
                listeObjet[0].GetComponent<GizmoSelect>().couleurParDefaut[indiceMat] = couleur;
                break;
            default:
                break;
        }
    }

    public void Retablir()
    {

    }
}
