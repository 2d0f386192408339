using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The room of the scene object "Environement": indoor box (cube) or outdoor ground (plan), its
/// size, and the colour and texture of its six surfaces, each marked by a numbered cube while the
/// environment panel is open.
/// </summary>
public class ReglageScene : MonoBehaviour
{
    public bool interieurEnv = true;
    public GameObject cube;
    public GameObject plan;
    public Material sol;
    public Material plafond;
    public Material murGauche;
    public Material murDroit;
    public Material fond;
    public Material face;
    // numbered cubes, in the order sol, plafond, murGauche, murDroit, fond, face
    public List<GameObject> listeChiffre;
    // environment panel: room width, height and depth in the display unit
    public InputField largeur;
    public InputField hauteur;
    public InputField profondeur;

    Material[] getMateriaux()
    {
        return new Material[] { sol, plafond, murGauche, murDroit, fond, face };
    }

    // a surface that got a texture keeps its number hidden (see cacherChiffre)
    public void afficheCubeChiffre()
    {
        Material[] tab = getMateriaux();
        for (int i = 0; i < listeChiffre.Count; i++)
        {
            listeChiffre[i].SetActive(tab[i].mainTexture == null);
        }
    }

    public void cacherCubeChiffre()
    {
        foreach (GameObject g in listeChiffre)
        {
            g.SetActive(false);
        }
    }

    // hides the number of the surface whose material has this name (it just got a texture)
    public void cacherChiffre(string materialName)
    {
        Material[] tab = getMateriaux();
        for (int i = 0; i < tab.Length; i++)
        {
            if (tab[i].name == materialName)
            {
                listeChiffre[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Indoor shows the room box, outdoor the ground; every surface goes back to plain white with
    /// no texture and a 1x1 tiling.
    /// </summary>
    public void reinitEnv(bool interieur)
    {
        interieurEnv = interieur;
        cube.SetActive(interieur);
        plan.SetActive(!interieur);
        foreach (Material m in getMateriaux())
        {
            m.mainTexture = null;
            m.mainTextureScale = new Vector2(1, 1);
            ModifierCouleur(m, Color.white);
        }
        if (!interieur)
        {
            cacherCubeChiffre();
        }
        UpdateInfos();
    }

    public void UpdateInfos()
    {
        Vector3 s = cube.transform.localScale;
        largeur.text = ConvertisseurManager.Get(s.x, 2);
        hauteur.text = ConvertisseurManager.Get(s.y, 2);
        profondeur.text = ConvertisseurManager.Get(s.z, 2);
    }

    public void changeDim(Vector3 scale)
    {
        cube.transform.localScale = scale;
    }

    // Size fields of the panel (UI, end of edit): ',' or '.' accepted, metres or feet.
    public void OnSubmitDim()
    {
        float x, y, z;
        if (float.TryParse(largeur.text.Replace(",", "."), out x) && float.TryParse(hauteur.text.Replace(",", "."), out y)
            && float.TryParse(profondeur.text.Replace(",", "."), out z))
        {
            changeDim(ConvertisseurManager.Convert(new Vector3(x, y, z)));
            ConfigManager.modifierScene();
        }
    }

    // below alpha 1 the surface switches to the transparent shader
    public void ModifierCouleur(Material m, Color c)
    {
        m.color = c;
        m.shader = Shader.Find(c.a < 1 ? "Transparent/Diffuse" : "Diffuse");
    }

    // Colour button of a surface (UI, 0 sol .. 5 face, as in SceneManager.chargerDyn): the shared
    // colour picker now colours that surface.
    public void selectionnerCouleur(int surface)
    {
        Material m = getMateriaux()[surface];
        HSVPicker picker = ObjectManager.gColorPicker.GetComponent<HSVPicker>();
        picker.onValueChanged.RemoveAllListeners();
        picker.onValueChanged.AddListener(delegate (Color c)
        {
            ModifierCouleur(m, c);
            ConfigManager.modifierScene();
        });
        ObjectManager.gColorPicker.SetActive(true);
    }
}
