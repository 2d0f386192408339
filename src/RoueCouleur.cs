/*
 * Sets a fixture's colour from a colour or half-colour preset. Modifier stores the preset and
 * value, then writes the preset's two colours and a _ColorSpeed of 1 (full colour) or 0.5 (half
 * colour) to the volumetric materials and the first projector material. Start reads the initial
 * _ColorSpeed back from that projector material. Only the full-colour path also tints the lens
 * mesh with the first colour.
 */
using UnityEngine;
using System.Collections.Generic;

// variation entre la couleur 1 et la couleur 2 
public class RoueCouleur : Effets
{

    public List<Color> listeCouleur;
    /// <summary>
    /// Holds the last ColorSpeed written by ChangeCouleur or ChangeDemiCouleur.
    /// </summary>
    public float progression;
    public int index;
    private PresetData mPreset;
    private int valeurDmx;
    public float ColorSpeed;
    public override void Awake()
    {
        nameEffets = "RoueCouleur";
        base.Awake();
        listeCouleur = new List<Color>();
    }

    // Use this for initialization
    void Start()
    {
	 if(projecteur.ListeProj.Count>0)
	 {
          ColorSpeed= projecteur.ListeProj[0].material.GetFloat("_ColorSpeed");
	 }
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;

        // Preset types other than these two change nothing, but mPreset and valeurDmx are still
        // stored.
        if (mPreset.type == lpPresetType.LP_PR_HALFCOLOR)
        {
            ChangeDemiCouleur();
        }
        if (mPreset.type == lpPresetType.LP_PR_COLOR)
        {
            ChangeCouleur();
        }
    }
    /// <summary>
    /// Maps the DMX value linearly from valeurMin..valeurMax onto LevelMin..LevelMax. Without a
    /// preset it returns the value over 255, so 51 gives 0.2.
    /// </summary>
    private float getValeur()
    {
        if (mPreset != null)
        {
            return ((float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (mPreset.LevelMax - mPreset.LevelMin) + mPreset.LevelMin);
        }
        else
            return valeurDmx/255f;
    }
    public void ChangeCouleur()
    {
        if (mPreset != null)
        {
            ColorSpeed = 1f;

            progression = ColorSpeed;
            if (projecteur.listeMatVolumetric.Count > 0)
            {
                foreach (Material _mat in projecteur.listeMatVolumetric)
                {

                    _mat.SetFloat("_ColorSpeed", ColorSpeed);
                    _mat.SetColor("_Color", mPreset.couleur1);
                    _mat.SetColor("_Color2", mPreset.couleur2);
                }
            }

            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetFloat("_ColorSpeed", ColorSpeed);
                projecteur.ListeProj[0].material.SetColor("_Color", mPreset.couleur1);
                projecteur.ListeProj[0].material.SetColor("_Color2", mPreset.couleur2);
            }

            // The lens colour keeps the RGB of couleur1 with alpha 0. It goes to the material at
            // indiceMat, and also to every material of the lens mesh when autreIndiceMat is not
            // empty.
            if(projecteur.lentilleMesh!=null)
            {
               Color couleurLentille = new Color(mPreset.couleur1.r,mPreset.couleur1.g,mPreset.couleur1.b,0f);
               projecteur.lentilleMesh.materials[projecteur.indiceMat].color= couleurLentille;
               if(projecteur.autreIndiceMat.Count>0)
               {
                foreach(Material mat in projecteur.lentilleMesh.materials)
                {
                   mat.color = couleurLentille;
                 }
               }
            }
        }
    }
    public void ChangeDemiCouleur()
    {
        if (mPreset != null)
        {
            // A half colour writes 0.5 as _ColorSpeed, and this path leaves the lens mesh
            // unchanged.
            ColorSpeed = 0.5f;
            progression = ColorSpeed;
            if (projecteur.ListeProj.Count > 0)
            {
	            // This volumetric loop runs only when at least one projector is present.
	            foreach (Material _mat in projecteur.listeMatVolumetric)
	            {

	                _mat.SetFloat("_ColorSpeed", ColorSpeed);
	                _mat.SetColor("_Color", mPreset.couleur1);
	                _mat.SetColor("_Color2", mPreset.couleur2);
	            }
            }

            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetFloat("_ColorSpeed", ColorSpeed);
                projecteur.ListeProj[0].material.SetColor("_Color", mPreset.couleur1);
                projecteur.ListeProj[0].material.SetColor("_Color2", mPreset.couleur2);
            }
        }
    }
}
