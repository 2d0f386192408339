/*
 * Shakes a gobo in the simulator by swinging a shader float back and forth on the first projection
 * material and on all volumetric materials. Modifier maps a channel value to a speed and arms the
 * motion when that speed is positive. Update then calls Shake each frame, which keeps the offset
 * in decal and its direction in sens. A value of -1, or a speed of zero or less, writes 0 to the
 * property instead.
 */
using UnityEngine;

public class GoboShake : Effets
{
    public float vitesse = 0f;
    float  sens = 1f;
    PresetData mPreset;
    float valeurCurrent = 0f;
    public float shaker = 0f;
    float decal = 0f;
    public int numRoue = 0;
    /// <summary>
    /// Every write uses this shader property name; Start switches it for wheel 1, and
    /// ModifierTarget may replace it for a targeted channel.
    /// </summary>
    string nomParam="_Shake";
    bool bShake = false;

    public GoboShake()
    {
    }

    public override void Awake()
    {
        base.Awake();
        nameEffets = "GoboShake";
    }

    void  Start () 
    {
        if (numRoue == 1)
            nomParam = "_Shake2";

        if (projecteur.ListeProj.Count > 0)
        {
            // Keeps the material's starting shake value, then zeroes the property so the gobo
            // starts still.
            shaker = projecteur.ListeProj[0].material.GetFloat(nomParam);
            projecteur.ListeProj[0].material.SetFloat(nomParam, 0f);
        }
    }
	
    public void  Update () 
    {
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR && bShake)
        {
            Shake();
        }
    }

    /// <summary>
    /// When the preset targets another channel, uses the shake property name of the wheel of that
    /// channel's first gobo preset (its effect is a RoueGobos).
    /// </summary>
    void ModifierTarget()
    {
        if (mPreset.Target < 0 || mPreset.Target >= projecteur.listeChannel.Count)
            return;
        ChannelData channel = projecteur.listeChannel[mPreset.Target];
        foreach (PresetData preset in channel.listePreset)
        {
            if (preset.type == lpPresetType.LP_PR_GOBO)
            {
                nomParam = (preset.effets as RoueGobos).nomParamShake;
                break;
            }
        }
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;

        // Runs before the resets below, so they write to the targeted wheel's property.
        if(mPreset.Target!= -1) {
            ModifierTarget();
        }

        if (valeur == -1)
        {
            bShake = false;
            // Only this path resets decal, so the next shake starts from the centre; a zero speed
            // below leaves the offset where it was.
            decal = 0f;
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetFloat(nomParam, 0f);
            }
            if (projecteur.listeMatVolumetric.Count > 0)
            {
                foreach (Material m in projecteur.listeMatVolumetric)
                {
                    m.SetFloat(nomParam, 0f);
                }
            }
            return;
        }

        valeurCurrent = getValeur(valeur);

        if (valeurCurrent > 0)
            bShake = true;
        else
        {
            bShake = false;
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetFloat(nomParam, 0f);
            }
            if (projecteur.listeMatVolumetric.Count > 0)
            {
                foreach (Material m in projecteur.listeMatVolumetric)
                {
                    m.SetFloat(nomParam, 0f);
                }
            }

        }

    }

    private float getValeur(int valeurDmx)
    {
        if (mPreset != null)
        {
            // Maps the preset's value range linearly onto its parameter range; with values 0..255
            // and parameters 0..100, a value of 51 gives 20.
            return ((float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
        }
        else
            return ((float)(valeurDmx) / 255.0f);
    }

    //effet goboShake
    public void Shake()
    {

        // valeurCurrent is the rate per second, and the offset bounces between about -0.25 and
        // +0.25: at speed 2 and 0.02 s frames it moves 0.04 a frame and turns back once it passes
        // 0.25.
        decal += (Time.deltaTime * valeurCurrent * sens);
        if (decal > 0.25f)
        {
            sens = -1f;
        }
        if (decal < -0.25f)
        {
            sens = 1f;
        }
        if (projecteur.listeMatVolumetric.Count > 0)
        {
            foreach (Material m in projecteur.listeMatVolumetric)
            {
                m.SetFloat(nomParam, decal);
            }
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat(nomParam, decal);
        }
    }
}
