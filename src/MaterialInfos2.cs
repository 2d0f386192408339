using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One material swatch of the object panel: edits the colour, texture and tiling of material slot
/// <c>slot</c> on the selected items (all of them when they share a model, else the first one),
/// with undo.
/// </summary>
public class MaterialInfos2 : MonoBehaviour
{
    public ObjectManager managerObjet;
    public int slot;
    public Image imageCouleur;
    public RawImage imageTexture;
    public InputField tilingX;
    public InputField tilingY;

    // the slot's material on each edited item, and the item that owns it
    private List<Material> listeMat = new List<Material>();
    private List<GizmoSelect> listeProprio = new List<GizmoSelect>();
    // the colour undo is recorded once per picker session, not on every picker change
    private bool couleurEnregistree = false;

    public void init(int s)
    {
        slot = s;
        List<GizmoSelect> liste = managerObjet.getGaoIdem();
        if (liste == null)
        {
            GameObject premier = managerObjet.listeObjetSelected[0];
            GroupeManager gm = premier.GetComponent<GroupeManager>();
            liste = new List<GizmoSelect>();
            liste.Add(gm != null ? gm.listeFils[0] : premier.GetComponent<GizmoSelect>());
        }
        listeMat.Clear();
        listeProprio.Clear();
        foreach (GizmoSelect g in liste)
        {
            // same walk and layer filter as GizmoSelect.DeSelectionCouleur, so the index matches
            // couleurParDefaut
            int num = 0;
            foreach (MeshRenderer r in g.arrayRenderer)
            {
                if (r.gameObject.layer != LayerMask.NameToLayer("projector") && r.gameObject.layer != LayerMask.NameToLayer("glow"))
                {
                    foreach (Material m in r.materials)
                    {
                        if (num == slot)
                        {
                            listeMat.Add(m);
                            listeProprio.Add(g);
                        }
                        num++;
                    }
                }
            }
        }
        if (listeMat.Count == 0)
        {
            return;
        }
        Color c = listeProprio[0].couleurParDefaut[slot];
        imageCouleur.color = new Color(c.r, c.g, c.b, 1);
        imageTexture.texture = listeMat[0].mainTexture;
        tilingX.text = listeMat[0].mainTextureScale.x.ToString();
        tilingY.text = listeMat[0].mainTextureScale.y.ToString();
    }

    void enregistrer(Actions.TypeAction typ, int i)
    {
        Actions a = new Actions();
        a.typeAction = typ;
        a.listeObjet.Add(listeProprio[i].gameObject);
        a.matTmp = listeMat[i];
        a.indiceMat = slot;
        a.couleur = listeProprio[i].couleurParDefaut[slot];
        a.texture = listeMat[i].mainTexture as Texture2D;
        a.uvTmp = listeMat[i].mainTextureScale;
        ActionManager.Actionner(a);
    }

    // Colour button of the swatch (UI): the shared colour picker now edits this slot.
    public void selectionnerCouleur()
    {
        HSVPicker picker = ObjectManager.gColorPicker.GetComponent<HSVPicker>();
        picker.onValueChanged.RemoveAllListeners();
        picker.onValueChanged.AddListener(modifierCouleur);
        ObjectManager.gColorPicker.SetActive(true);
        couleurEnregistree = false;
    }

    /// <summary>
    /// Keeps each material's alpha rule (see GizmoSelect.initmaterial) and its stored default
    /// colour in step, so deselecting shows the new colour.
    /// </summary>
    public void modifierCouleur(Color c)
    {
        for (int i = 0; i < listeMat.Count; i++)
        {
            if (!couleurEnregistree)
            {
                enregistrer(Actions.TypeAction._Colorer, i);
            }
            Color nc = new Color(c.r, c.g, c.b, listeProprio[i].couleurParDefaut[slot].a);
            listeProprio[i].couleurParDefaut[slot] = nc;
            listeMat[i].color = nc;
        }
        couleurEnregistree = true;
        imageCouleur.color = new Color(c.r, c.g, c.b, 1);
        ConfigManager.modifierScene();
    }

    public void modifierTex(Texture t)
    {
        for (int i = 0; i < listeMat.Count; i++)
        {
            enregistrer(Actions.TypeAction._Texturer, i);
            listeMat[i].mainTexture = t;
        }
        imageTexture.texture = t;
        ConfigManager.modifierScene();
    }

    // Reset button (UI): puts back the model's own texture.
    public void reinitTexture()
    {
        for (int i = 0; i < listeMat.Count; i++)
        {
            enregistrer(Actions.TypeAction._Texturer, i);
            listeProprio[i].ReInitTexture(slot);
            imageTexture.texture = listeMat[i].mainTexture;
        }
        ConfigManager.modifierScene();
    }

    // Tiling fields (UI, end of edit): ',' or '.' accepted; unchanged values record nothing.
    public void modifierTiling()
    {
        float x, y;
        if (!float.TryParse(tilingX.text.Replace(",", "."), out x) || !float.TryParse(tilingY.text.Replace(",", "."), out y))
        {
            return;
        }
        if (listeMat.Count == 0 || (listeMat[0].mainTextureScale.x == x && listeMat[0].mainTextureScale.y == y))
        {
            return;
        }
        for (int i = 0; i < listeMat.Count; i++)
        {
            enregistrer(Actions.TypeAction._Mapper, i);
            listeMat[i].mainTextureScale = new Vector2(x, y);
        }
        ConfigManager.modifierScene();
    }
}
