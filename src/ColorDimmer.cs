/*
 * Drives a fixture's colour from a colour-dimmer channel. The channel value scales the preset's
 * couleur1 into coul, and the DimmerColorMelange on the same object supplies the mixed colorRes
 * that is applied. For ordinary fixtures the result goes to the beam projector and volumetric
 * materials and to the lens; for _Glow fixtures it goes into one pixel of the SurfaceLed texture.
 * Start prepares the links that Modifier needs: it finds the SurfaceLed, points every Trichromie
 * on the object at this dimmer and, when no mixer is assigned, finds or adds one and registers
 * with it. Modifier sets indexCurrent, valeurCourante and mPreset, which getColor and
 * dimmerForGlow then read.
 */
using UnityEngine;
using System.Collections.Generic;
public class ColorDimmer : Effets
{
    public Color couleur = Color.white;
    PresetData mPreset;
    float valeurCurrent;
	// Use this for initialization
    public Color coul;
    int valeurCourante;
    int indexCurrent;
    public SurfaceLed surfaceled;
    public DimmerColorMelange melangeur;
    // LED pixel -> its colour before the mix (the pixel holds the mixed one), shared by the colour channels that mix with this dimmer.
    public Dictionary<int, Color> avantMelange = new Dictionary<int, Color>();
    public override void Awake()
    {
        base.Awake();
        nameEffets = "ColorDimmer";
    }
	void Start () 
    {
        // A channel flagged LSB or MSB is 16-bit, so limiteMax becomes 65535; getValeur uses it
        // when there is no preset.
        if (indexChannel >= 0 && indexChannel < projecteur.listeChannel.Count)
        {
            bool lsb = projecteur.listeChannel[indexChannel].bLSB;
            bool msb = projecteur.listeChannel[indexChannel].bMSB;
            if (lsb || msb)
            {
                limiteMax = 65535;
            }
        }

        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
            if (projecteur.ListeProj.Count > 0)
            {
                // Non-glow fixtures start coul from the first projector's _Color.
                coul = projecteur.ListeProj[0].material.GetColor("_Color");
            }
        }
        else
        {
            if (surfaceled == null)
            {
                surfaceled = GetComponent<SurfaceLed>();
                if(surfaceled == null)
                    Debug.Log(" pas trouvé de surface led pour le dimmer");
            }
        }
        Trichromie[] trich = GetComponents<Trichromie>();
        foreach (Trichromie t in trich)
        {
            t.dimmerColor = this;
        }


        // The add to listeDimmerColor happens only in this branch, when no mixer was assigned
        // beforehand.
        if (melangeur == null)
        {
            melangeur = this.gameObject.GetComponent<DimmerColorMelange>();
            if (melangeur == null)
                melangeur = gameObject.AddComponent<DimmerColorMelange>();

            melangeur.listeDimmerColor.Add(this);
        }
	}
    public void ModifierColor(PresetData p)
    {
        mPreset = p;

    }
    #region override
    /// <summary>
    /// Per-beam variant: only the listed indices are updated; for _Glow they are LED cell indices
    /// handed to dimmerForGlow.
    /// </summary>
    public override void Modifier(PresetData preset, int valeur, List<int> listeBeam)
    {
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
            foreach (int i in listeBeam)
            {
                indexCurrent = i;
                ModifierPreset(preset, valeur);
            }
        else
            foreach (int i in listeBeam)
            {
                indexCurrent = i;
                valeurCourante = valeur;
                mPreset = preset;
                dimmerForGlow();
            }
       
    }
    /// <summary>
    /// Whole-fixture variant: each active projector in turn, or for _Glow each LED cell (a single
    /// pass when there is no SurfaceLed).
    /// </summary>
    public override void Modifier(PresetData preset, int valeur)
    {
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
            for(int i = 0; i < projecteur.ListeProj.Count; i++)
                if(projecteur.ListeProj[i].gameObject.activeSelf)
                {
                    indexCurrent = i;
                    ModifierPreset(preset, valeur);
                }
        }
        else
        {
            valeurCourante = valeur;
            mPreset = preset;
            indexCurrent = 0;
            // A -1 value on a glow fixture leaves the LED texture as it is.
            if (valeur == -1)
            {

                return;
            }
            if (mPreset.type == lpPresetType.LP_PR_COLORDIMMER)
            {
                // Every LED pixel takes the value.
                for (indexCurrent = 0; indexCurrent < (surfaceled != null ? surfaceled.nbX * surfaceled.nbY : 1); indexCurrent++)
                    dimmerForGlow();
            }
        }
    }
    #endregion
    #region specifique
    public void ModifierPreset(PresetData preset, int valeur)
    {
        valeurCourante = valeur;
        mPreset = preset;
      
        // A -1 value reapplies the projector's current _Color to the lens and changes no material.
        if (valeur == -1)
        {
            Color currCol = projecteur.ListeProj[indexCurrent].material.GetColor("_Color");
            ModifierLentille(currCol);
        }
        else
        {
            if (mPreset.type == lpPresetType.LP_PR_COLORDIMMER)
            {
                Color presetMemoryColor = new Color(projecteur.coulRGBW[0].x, projecteur.coulRGBW[0].y, projecteur.coulRGBW[0].z);

                // coul is updated before melangerAll is called, and the mixer's colorRes is then
                // written to both colour slots of this beam's projector and volumetric materials
                // and to the lens.
                coul = getColor();
                melangeur.melangerAll();
                Color coulTemp = melangeur.colorRes;
                ModifierLentille(coulTemp);
                projecteur.ListeProj[indexCurrent].material.SetColor("_Color", coulTemp);
                projecteur.ListeProj[indexCurrent].material.SetColor("_Color2", coulTemp);
                projecteur.listeMatVolumetric[indexCurrent].SetColor("_Color", coulTemp);
                projecteur.listeMatVolumetric[indexCurrent].SetColor("_Color2", coulTemp);
               
            }
        }
    }

    float getValeur(int valeurDmx)
    {
        if (mPreset != null)
        {
            // Maps the raw value linearly from [valeurMin, valeurMax] to [ParamMin, ParamMax];
            // a ParamMax above 1 is a percent range, e.g. 128 on 0..255 to 0..100 gives 50.2,
            // returned as 0.502. valeurMin equal to valeurMax divides by zero.
            float val = ((float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
            if (mPreset.ParamMax <= 1)
                return val;
            else
                return (val / 100.0f);
        }
        else
            return ((float)valeurDmx / limiteMax);
    }
    public void ModifierLentille(Color c)
    {
        if (projecteur.lentilleMesh != null)
        {
            // The lens colour always has alpha 0; when other material indices are listed, every
            // material of the lens mesh is given the colour.
            projecteur.lentilleMesh.materials[projecteur.indiceMat].color = new Color(c.r, c.g ,c.b, 0);
            if (projecteur.autreIndiceMat.Count > 0)
            {
                foreach (Material m in projecteur.lentilleMesh.materials)
                {
                    m.color = new Color(c.r, c.g, c.b, 0);

                }
            }


        }
    }
    public void dimmerForGlow()
    {
        // Without a SurfaceLed there is no pixel to write.
        if (projecteur.matForGlow != null && surfaceled != null)
        {
            // LED cell indexCurrent is pixel (i % nbX, nbY-1-i/nbX), as in Trichromie.
            Texture2D tex = surfaceled.texDyn;
            int x = indexCurrent % surfaceled.nbX;
            int y = (surfaceled.nbY - 1) - indexCurrent / surfaceled.nbX;
            coul = getColor();
            melangeur.melangerAll();
            Color coulTemp = melangeur.colorRes;
            if (surfaceled != null)
            {
                tex.SetPixel(x, y, coulTemp);
            }
            tex.Apply();
        }


    }
    public Color getColor()
    {
        if (mPreset != null)
        {
            float val = getValeur(valeurCourante);
            // Scales each RGB component of couleur1 by the mapped value; alpha is 1, as this Color
            // constructor sets it.
            return new Color(mPreset.couleur1.r * val, mPreset.couleur1.g * val, mPreset.couleur1.b * val);
        }
        else
        {
            return Color.black;
        }
    }
    /// <summary>
    /// Mixes two colours in 0..255 units as 0.75 × (max + average) per component. If any result
    /// tops 255, all three are scaled down together so the largest is 255. Example: red 1 and 0.5
    /// gives 0.75 × (255 + 191.25) = 334, green 0 and 0 gives 0, so red becomes 334 × 255 / 334 =
    /// 255. Two equal inputs come out 1.5 times brighter before that cap.
    /// </summary>
    public Color melangeCouleur(Color src1, Color src2)
    {
        float capacite = 255.0f;
        int rout = (int)(0.75f * ( (Mathf.Max((src1.r * capacite),(src2.r * capacite)) + ((src1.r * capacite) + (src2.r * capacite)) / 2.0f)));
        int gout = (int)(0.75f * ((Mathf.Max((src1.g * capacite), (src2.g * capacite)) + ((src1.g * capacite) + (src2.g * capacite)) / 2.0f)));
        int bout = (int)(0.75f * ((Mathf.Max((src1.b * capacite), (src2.b * capacite)) + ((src1.b * capacite) + (src2.b * capacite)) / 2.0f)));
        int maxi = Mathf.Max(rout, gout);
        maxi = Mathf.Max(maxi, bout);
        if(maxi > 255)
        {
            rout = rout * 255 / maxi;
            gout = gout * 255 / maxi;
            bout = bout * 255 / maxi;
        }

        return new Color(rout/255.0f, gout/255.0f, bout/255.0f);
    }
    #endregion
}
