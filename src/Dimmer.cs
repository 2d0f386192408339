/*
 * Applies a dimmer channel to a fixture. The value is mapped to an intensity and written as the
 * _Dimmer float of the beam projector and volumetric materials, or of matForGlow for _Glow
 * fixtures. The lens is recoloured with the current colour times that intensity. A dimmer preset
 * sets the level directly, while a pulse preset only switches on ModePulse; Update then animates
 * the level each frame through Pulse while the simulator mode is active. Pulse keeps using the
 * last indexCurrent that Modifier set, and a value of -1 resets the level to 1 and stops pulsing.
 */
using UnityEngine;
using System.Collections.Generic;
/** 
 * @ingroup ColorEffet
 * Components pour gérer les dimmers d'un projecteur 
 */
public class Dimmer : Effets
{
    public Color couleur = Color.white;
    PresetData mPreset;
    float valeurCurrent;
    /// <summary>
    /// Current intensity; ModifierLentille multiplies the colour by it, so it is set before each
    /// lens update.
    /// </summary>
    public float dimmer;
    /// <summary>
    /// Pulse phase, which Pulse also writes as the level.
    /// </summary>
    float temps;
    public bool ModePulse ;
    int valeurCourante;
    int indexCurrent;
    public SurfaceLed surfaceled;
    /// <summary>
    /// Direction and speed factor of the pulse phase: 1 or -1, or ±2 once nType 2 reverses it.
    /// </summary>
    float sens = 1;
    public override void Awake()
    {
        base.Awake();
        nameEffets = "Dimmer";
    }
	void Start () 
    {
		//recupération du dimmer courant 
        if (indexChannel >= 0 && indexChannel < projecteur.listeChannel.Count)
        {
            bool lsb = projecteur.listeChannel[indexChannel].bLSB;
            bool msb = projecteur.listeChannel[indexChannel].bMSB;
            if (lsb || msb)
            {
                limiteMax = 65535;
            }
        }
		//en fonction du mode on recupére les listes de projecteur contenu par la lampe !!
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
            if (projecteur.ListeProj.Count > 0)
            {
                // The starting intensity is read from the first projector's material.
                dimmer = projecteur.ListeProj[0].material.GetFloat("_Dimmer");
            }
        }
        else
        {
            if (surfaceled == null)
            {
                surfaceled = GetComponent<SurfaceLed>();
                if (surfaceled == null)
                    Debug.Log(" pas trouvé de surface led pour le dimmer");
            }
        }
	}
	//permet de changer la couleur du dimmer
    public void ModifierColor(Color col)
    {
        // For glow fixtures only matForGlow's _Color changes; otherwise the first volumetric and
        // projector materials and the lens take the colour.
        couleur = col;
        if (projecteur.matForGlow)
        {
            projecteur.matForGlow.SetColor("_Color", couleur);
        }
        else
        {
            if (projecteur.listeMatVolumetric.Count > indexCurrent)
            {
                projecteur.listeMatVolumetric[0].SetColor("_Color", couleur);
            }
            if (projecteur.ListeProj.Count > indexCurrent)
            {
                projecteur.ListeProj[0].material.SetColor("_Color", couleur);

            }
            ModifierLentille(couleur);
        }

    }
    #region override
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
            // On a glow fixture, -1 sets matForGlow's _Dimmer to full (1) and stops the pulse.
            if (valeur == -1)
            {
                dimmer = 1;
                temps = 0;
                projecteur.matForGlow.SetFloat("_Dimmer", dimmer);
                ModePulse = false;
                return;
            }
            if (mPreset.type == lpPresetType.LP_PR_DIMMER)
            {
                temps = 0;
                ModePulse = false;
                dimmerForGlow();
            }
            // A pulse preset only sets the flag; the level then comes from Pulse on later frames.
            if (mPreset.type == lpPresetType.LP_PR_DIMMER_PULSE)
            {
                ModePulse = true;
            }
        }
    }
    /**
     * Traitement du channel lorsque l'on a recu une valeur du dmx
     */
    public void ModifierPreset(PresetData preset, int valeur)
    {
        valeurCourante = valeur;
        mPreset = preset;
      
        if (valeur == -1)
        {
            dimmer = 1;
            temps = 0;
            if (projecteur.listeMatVolumetric.Count > indexCurrent)
            {
                projecteur.listeMatVolumetric[indexCurrent].SetFloat("_Dimmer", dimmer);
            }
            if (projecteur.ListeProj.Count > indexCurrent)
            {
                projecteur.ListeProj[indexCurrent].material.SetFloat("_Dimmer", dimmer);
                Color currCol = projecteur.ListeProj[indexCurrent].material.GetColor("_Color");
                ModifierLentille(currCol);
            }
            ModePulse = false;
        }
        else
        {
            if (mPreset.type == lpPresetType.LP_PR_DIMMER)
            {
                // Same mapping as getValeur in ColorDimmer: linear to [ParamMin, ParamMax],
                // divided by 100 when ParamMax is above 1 (a percent range).
                dimmer = getValeur(valeurCourante);
                if (projecteur.listeMatVolumetric.Count > indexCurrent)
                {
                    projecteur.listeMatVolumetric[indexCurrent].SetFloat("_Dimmer", dimmer);
                }
                if (projecteur.ListeProj.Count > indexCurrent)
                {
                    projecteur.ListeProj[indexCurrent].material.SetFloat("_Dimmer", dimmer);
                    Color currCol = projecteur.ListeProj[indexCurrent].material.GetColor("_Color");
                    ModifierLentille(currCol);
                }
                temps = 0;
                ModePulse = false;
            }
            if (mPreset.type == lpPresetType.LP_PR_DIMMER_PULSE)
            {
                ModePulse = true;
            }
        }
    }
	/**
     * Calcul de la valeur du dimmer en 0 et 1 après avoir recu une donnée DMX !!
     */
    float getValeur(int valeurDmx)
    {
        if (mPreset != null)
        {
            // E.g. ParamMin 0 and ParamMax 100 with 64 on 0..255 gives 25.1, returned as 0.251.
            float val =  ((float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
            if (mPreset.ParamMax <= 1)
                return val;
            else
                return (val /100.0f);
        }
        else
            return (valeurDmx / limiteMax);
    }
    #endregion
    void Update()
    {
        //En mode simulatuer on lance le pulse
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR && ModePulse)
            Pulse();
    }
    /**
     * method qui permet le pulse !!
     */
    void Pulse()
    {
        // The speed is the value mapped onto a tenth of the preset's parameter range. E.g. Param
        // 0..10 gives 0..1, so value 255 on 0..255 moves temps by deltaTime each frame, one full
        // 0-to-1 ramp per second.
        float paramMin = mPreset.ParamMin * 0.1f;
        float paramMax = mPreset.ParamMax * 0.1f;
        float vitesse = (((float)(valeurCourante - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (paramMax - paramMin) + paramMin);
        temps += Time.deltaTime * sens * vitesse;
        // Above 1, nType 0 turns back, nType 1 restarts at 0, and nType 2 turns back at double
        // speed.
        if (temps > 1)
        {
            if (mPreset.nType == 0)
                sens = -1;
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 0;
            }
            if (mPreset.nType == 2)
                sens = -2;
        }
        // Below 0, nType 0 restarts at 1 with the direction unchanged, nType 1 goes to 1 moving
        // up, and nType 2 climbs again at double speed.
        if (temps < 0)
        {
            if (mPreset.nType == 0)
                temps = 1;
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 1;
            }
            if (mPreset.nType == 2)
                sens = 2;
        }
        // Glow fixtures take the phase directly; otherwise dimmer is set to the phase too, so the
        // lens follows it.
        if (projecteur.matForGlow)
        {
            projecteur.matForGlow.SetFloat("_Dimmer", temps);
        }
        else
        {
            if (projecteur.listeMatVolumetric.Count > indexCurrent)
            {
                projecteur.listeMatVolumetric[indexCurrent].SetFloat("_Dimmer", temps);
            }
            dimmer = temps;
            if (projecteur.ListeProj.Count > indexCurrent)
            {
                projecteur.ListeProj[indexCurrent].material.SetFloat("_Dimmer", temps);
                Color currCol = projecteur.ListeProj[indexCurrent].material.GetColor("_Color");
                ModifierLentille(currCol);
            }

        }
    }
    /**
     * method pour modifier le material dans le projection de la lentille en fonction de la couleur et de la valeur du dimmer
     */
    public void ModifierLentille(Color c)
    {
        if (projecteur.lentilleMesh != null)
        {
            // Colour times dimmer with alpha 0, e.g. (1, 0.5, 0) at 0.5 gives (0.5, 0.25, 0).
            projecteur.lentilleMesh.materials[projecteur.indiceMat].color = new Color(c.r * dimmer, c.g * dimmer, c.b * dimmer, 0);
            if (projecteur.autreIndiceMat.Count > 0)
            {

                foreach (Material m in projecteur.lentilleMesh.materials)
                {
                    m.color = new Color(c.r * dimmer, c.g * dimmer, c.b * dimmer, 0);

                }
            }

        }
    }
    /**
     * Permet de changer le dimmer du Glow pour avoir un effet de mouvement !!!:)
     */
    public void dimmerForGlow()
    {
        if (projecteur.matForGlow != null)
        {
            // The glow level is the mapped value itself; dimmer is not updated here and the lens
            // is not touched.
            projecteur.matForGlow.SetFloat("_Dimmer", getValeur(valeurCourante));
        }
            
       
    }
}
