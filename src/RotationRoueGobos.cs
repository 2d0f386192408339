/*
 * Drives gobo-wheel scrolling from a separate channel preset. Modifier stores the preset and DMX
 * value, finds the RoueGobos effect of the targeted channel (or of its own channel), and turns
 * scrolling on for a LP_PR_GOBO_WHEEL_ROT preset. Each frame in simulator mode, Update calls
 * Defilement, which picks forward, backward or back-and-forth stepping from the preset's nType.
 * The step state (tps and index) is read and written on the found RoueGobos, so this class and
 * that wheel share one position. Each step pushes the new gobo and its blurred twin to the
 * volumetric materials and the first projector material.
 */
using UnityEngine;

public class RotationRoueGobos : Effets
{

    /// <summary>
    /// Last preset passed to Modifier; Defilement runs the stepping methods only when it is set,
    /// and they read its ranges and nType.
    /// </summary>
    private PresetData mPreset;
    private int valeurDmx;
    public bool modeDefilement;
    public RoueGobos roueGobo;
    /// <summary>
    /// Step sign for back-and-forth scrolling, 1 or -1, kept across frames so the bounce resumes
    /// where it stopped; it is separate from the direction field on RoueGobos.
    /// </summary>
    private float direction = 1;
    public override void Awake()
    {
        base.Awake();
        nameEffets = "RotationRoueGobos";
    }

    // Use this for initialization
    void Start()
    {
        // Scrolling stays off until Modifier receives a wheel-rotation preset.
        modeDefilement = false;
    }

    /// <summary>
    /// Chooses the wheel to drive. With a Target that is set and inside the channel list, the first
    /// LP_PR_GOBO preset on that channel supplies roueGobo; otherwise the first one on this
    /// effect's own channel does. If the chosen channel has no gobo preset, roueGobo keeps its
    /// previous value. The as cast gives null when that preset's effect is not a RoueGobos.
    /// </summary>
    void ModifierTarget()
    {
	   if(mPreset.Target!=-1 && mPreset.Target < projecteur.listeChannel.Count)
	   {
          ChannelData channel =  projecteur.listeChannel[mPreset.Target];
            foreach (PresetData pd in channel.listePreset)
            {
                if (pd.type == lpPresetType.LP_PR_GOBO)
                {
                    roueGobo = pd.effets as RoueGobos;
                    LastTarget = mPreset.Target;
                    break;
                }
            }
        }
        else
        {
            // A Target of -1 or past the end of the list falls back to indexChannel; LastTarget is
            // not set on this path.
            foreach (PresetData pd in projecteur.listeChannel[indexChannel].listePreset)
            {
                if (pd.type == lpPresetType.LP_PR_GOBO)
                {
                    roueGobo = pd.effets as RoueGobos;
                    break;
                }
            }
        }
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        // Preset and value are stored before any check, because the per-frame stepping reads them
        // later.
        mPreset = preset;
        valeurDmx = valeur;
        // -1 means the slot has moved off this preset: LastTarget resets and scrolling stops,
        // though mPreset already holds the preset passed in.
        if (valeurDmx == -1)
        {
            LastTarget = -1;
            modeDefilement = false;
            return;
        }
        if (mPreset)
        {
            // The lookup runs on every call, so a changed Target switches to another wheel right
            // away.
            ModifierTarget();
            // Set again here so LastTarget follows mPreset.Target even when ModifierTarget took
            // the fallback branch.
            LastTarget = mPreset.Target;
            if (mPreset.type == lpPresetType.LP_PR_GOBO_WHEEL_ROT)
            {
                modeDefilement = true;
            }
            else
            {
                // Any other preset type turns scrolling off.
                modeDefilement = false;
            }
        }
    }
    void Update()
    {
        // Scrolling animates only in simulator mode; in other modes the wheel keeps its last gobo.
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR)
        {
            if (modeDefilement)
                Defilement();
        }

    }
    public void Defilement()
    {
        if (mPreset != null)
        {
            // nType 0 steps forward, 1 backward and 2 back and forth; any other value leaves the
            // wheel still.
            if(mPreset.nType==0)
            DefilementPositif();
            if (mPreset.nType == 1)
                DefilementNegatif();
            if (mPreset.nType == 2)
                DefilementAllerRetour();
        }
    }
    /// <summary>
    /// Speed is in whole wheel turns per second: ParamMin and ParamMax are scaled by 0.1, and the
    /// DMX value is mapped linearly between them. For example, ParamMin 0, ParamMax 20, valeurMin
    /// 0, valeurMax 255 and a value of 128 give about 1.0. With 8 gobos, tps passes 1/8 after about
    /// 0.125 s, so the wheel moves one gobo every 0.125 s and makes one full turn per second.
    /// </summary>
    private void DefilementPositif()
    {
        float ValMin = mPreset.ParamMin * 0.1f;
        float ValMax = mPreset.ParamMax * 0.1f;
        float hzCurrent = 0;
        // A non-negative vitesseEffets replaces the DMX mapping and is divided by 10000, so 10000
        // means one full turn per second.
        if (vitesseEffets >= 0) // le client a choisi en manuel une valeur
            {
            hzCurrent = vitesseEffets / 10000f;
            }
	    else
            {
            hzCurrent=(float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ValMax - ValMin) + ValMin;
            }
        if (roueGobo != null)
        {
            roueGobo.tps += Time.deltaTime * hzCurrent;
            // The threshold is 1 over the gobo count, so a full turn takes 1/hzCurrent seconds
            // whatever the wheel size. tps restarts at 0 and drops any overshoot.
            if (roueGobo.tps > 1f / roueGobo.listeGobos.Count)
            {
                roueGobo.tps = 0;
                // Wraps from the last gobo back to 0.
                roueGobo.index = (roueGobo.index + 1) % roueGobo.listeGobos.Count;
                if (projecteur.listeMatVolumetric.Count > 0)
                {
	                // Sharp and blurred textures go to the property names held by the wheel, so
	                // wheel 1 and wheel 2 each write to their own slots.
	                foreach(Material _mat in projecteur.listeMatVolumetric)
	                {
	                    _mat.SetTexture(roueGobo.ProjRoue, roueGobo.listeGobos[roueGobo.index]);
	                    _mat.SetTexture(roueGobo.ProjRoueFlou, roueGobo.listeGobosFlou[roueGobo.index]);
	                }
                }
                // Only the first projector's material is updated.
                if (projecteur.ListeProj.Count > 0)
                {
                    projecteur.ListeProj[0].material.SetTexture(roueGobo.ProjRoue, roueGobo.listeGobos[roueGobo.index]);
                    projecteur.ListeProj[0].material.SetTexture(roueGobo.ProjRoueFlou, roueGobo.listeGobosFlou[roueGobo.index]);
                }
            }
        }
    }
    /// <summary>
    /// Same timing as the forward step; only the index moves down, wrapping from 0 to the last
    /// gobo.
    /// </summary>
    private void DefilementNegatif()
    {
        float ValMin = mPreset.ParamMin * 0.1f;
        float ValMax = mPreset.ParamMax * 0.1f;
        float hzCurrent = 0;
        if (vitesseEffets >= 0) // le client a choisi en manuel une valeur
            {
            hzCurrent = vitesseEffets / 10000f;
            }
	    else
	      {
            hzCurrent=(float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ValMax - ValMin) + ValMin;
		 }
        if (roueGobo != null)
        {
            roueGobo.tps += Time.deltaTime * hzCurrent;
            if (roueGobo.tps > 1f / roueGobo.listeGobos.Count)
            {
                roueGobo.tps = 0;
                roueGobo.index--;
                if (roueGobo.index < 0)
                {
                    roueGobo.index = roueGobo.listeGobos.Count - 1;
                }
                if (projecteur.listeMatVolumetric.Count > 0)
                {
	                foreach(Material _mat in projecteur.listeMatVolumetric)
	                {
	                    _mat.SetTexture(roueGobo.ProjRoue, roueGobo.listeGobos[roueGobo.index]);
	                    _mat.SetTexture(roueGobo.ProjRoueFlou, roueGobo.listeGobosFlou[roueGobo.index]);
	                }
                }
                if (projecteur.ListeProj.Count > 0)
                {
                    projecteur.ListeProj[0].material.SetTexture(roueGobo.ProjRoue, roueGobo.listeGobos[roueGobo.index]);
                    projecteur.ListeProj[0].material.SetTexture(roueGobo.ProjRoueFlou, roueGobo.listeGobosFlou[roueGobo.index]);
                }
            }
        }
    }
    /// <summary>
    /// Same timing as the other steps, but the index bounces. With 4 gobos the sequence is 0, 1, 2,
    /// 3, 2, 1, 0, 1 and so on.
    /// </summary>
    public void DefilementAllerRetour()
    {
        float ValMin = mPreset.ParamMin * 0.1f;
        float ValMax = mPreset.ParamMax * 0.1f;
        float hzCurrent = 0;
        if (vitesseEffets >= 0) // le client a choisi en manuel une valeur
            {
            hzCurrent = vitesseEffets / 10000f;
            }
	    else
	    {
            hzCurrent=(float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ValMax - ValMin) + ValMin;
		}
        if (roueGobo != null)
        {
            roueGobo.tps += Time.deltaTime * hzCurrent;
            if (roueGobo.tps > 1f / roueGobo.listeGobos.Count)
            {
                roueGobo.tps = 0;
                // The new position is stepped before the direction flips at the ends, so each end
                // gobo is shown once per pass. Direction starts at 1; an index past either end is
                // brought back into the wheel.
                roueGobo.index = Mathf.Clamp((int)(roueGobo.index + direction), 0, roueGobo.listeGobos.Count - 1);
                if (roueGobo.index <= 0)
                {
                    direction = 1;
                }
                if (roueGobo.index >= roueGobo.listeGobos.Count - 1)
                {
                    direction = -1;
                }
                if (projecteur.listeMatVolumetric.Count > 0)
                {
	                foreach(Material _mat in projecteur.listeMatVolumetric)
	                {
	                    _mat.SetTexture(roueGobo.ProjRoue, roueGobo.listeGobos[roueGobo.index]);
	                    _mat.SetTexture(roueGobo.ProjRoueFlou, roueGobo.listeGobosFlou[roueGobo.index]);
	                }
                }
                if (projecteur.ListeProj.Count > 0)
                {
                    projecteur.ListeProj[0].material.SetTexture(roueGobo.ProjRoue, roueGobo.listeGobos[roueGobo.index]);
                    projecteur.ListeProj[0].material.SetTexture(roueGobo.ProjRoueFlou, roueGobo.listeGobosFlou[roueGobo.index]);
                }
            }
        }
    }
}
