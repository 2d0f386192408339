/*
 * Simulates the second gobo wheel. Modifier stores the preset and value, selects a gobo, sets a
 * fixed angle, or turns on scrolling for a wheel-rotation preset. In simulator mode, Update
 * scrolls the wheel and, reading the stored preset's nFunction directly, spins or shakes the gobo
 * each frame. Scrolling here is timed by a period in seconds from LevelMin..LevelMax, not by turns
 * per second.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simpler second-wheel effect. It writes only to the first volumetric material and uses the wheel
/// 2 shader properties (_Shake2 for the shake).
/// </summary>
public class RoueGobos2 : Effets
{

    public List<Texture2D> listeGobos;
    public List<Texture2D> listeGobosFlou;
    private PresetData mPreset;
    private int valeurDmx;
    public float tps;
    /// <summary>
    /// Current gobo slot, set by getIndex and by the scroll steps.
    /// </summary>
    private int index;
    public int numRoue;
    public bool modeDefilement;
    public int modeFunction;
    public float RotationGobo2Speed;
    private float decal = 0;
    private string nomParam = "_RotationGobo2Speed";
    private string nomParamShake = "_Shake2";
    private float sens = 1;
    private string ProjRoue = "_ShadowTex2";
    public override void Awake()
    {
        base.Awake();
        listeGobos = new List<Texture2D>();
        listeGobosFlou = new List<Texture2D>();
    }

    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// Functions 0, 1 and 3 all swap the texture, and 2 only sets the angle. Rotation and shake are
    /// not armed here because Update reads mPreset.nFunction each frame.
    /// </summary>
    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;
        if (mPreset.type == lpPresetType.LP_PR_GOBO)
        {
            modeDefilement = false;
            if (mPreset.nFunction == 0)
            {
                changeGobos();
            }
            else if (mPreset.nFunction == 1)
            {
                changeGobos();
            }
            else if (mPreset.nFunction == 2)
            {
                indexation();
            }
            else if (mPreset.nFunction == 3)
            {
                changeGobos();
            }
        }
        if (mPreset.type == lpPresetType.LP_PR_GOBO_WHEEL_ROT)
        {
            // The level range is forced to 0..5, so the scroll period runs from 0 s at valeurMin
            // to 5 s at valeurMax.
            mPreset.LevelMin = 0;
            mPreset.LevelMax = 5;
            modeDefilement = true;
        }
    }
    public void Update()
    {
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR)
        {
            if (modeDefilement)
                Defilement();
            // Rotation and shake depend on the nFunction of the preset stored last, not on a saved
            // mode.
            if (mPreset != null)
            {
                if (mPreset.nFunction == 1)
                    tourner();
                if (mPreset.nFunction == 3)
                    Shake();
            }
        }
    }
    /// <summary>
    /// The first gobo whose name appears anywhere in the icon path wins; with no match it returns 0
    /// without changing index.
    /// </summary>
    private int getIndex()
    {
        for (int i = 0; i < listeGobos.Count; i++)
        {
            if (mPreset.icone.Contains(listeGobos[i].name))
            {
                index = i;
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// Writes only to the first volumetric material and the first projector material, with the
    /// blurred texture going to _NoiseTex2.
    /// </summary>
    public void changeGobos()
    {
        int indiceGobo = getIndex();
        if (projecteur.listeMatVolumetric.Count > 0)
        {
            projecteur.listeMatVolumetric[0].SetTexture(ProjRoue, listeGobos[indiceGobo]);
            projecteur.listeMatVolumetric[0].SetTexture("_NoiseTex2", listeGobosFlou[indiceGobo]);
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetTexture(ProjRoue, listeGobos[indiceGobo]);
            projecteur.ListeProj[0].material.SetTexture("_NoiseTex2", listeGobosFlou[indiceGobo]);
        }
    }
    public void Defilement()
    {
        if (mPreset != null)
        {
            // nType 0 scrolls forward and every other value scrolls backward; this wheel has no
            // bounce mode.
            if (mPreset.nType == 0)
                DefilementPositif();
            else
                DefilementNegatif();
        }
    }
    /// <summary>
    /// periode is seconds per gobo, mapped from the DMX value into LevelMin..LevelMax, and tps
    /// counts real seconds. With the 0..5 range from Modifier and valeurMin 0, valeurMax 255, a
    /// value of 51 gives one gobo per second, and higher values scroll slower.
    /// </summary>
    private void DefilementPositif()
    {
        float periode = (float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (mPreset.LevelMax - mPreset.LevelMin) + mPreset.LevelMin;
        tps += Time.deltaTime;
        if (tps > periode)
        {
            tps = 0;
            index = (index + 1) % listeGobos.Count;
            if (projecteur.listeMatVolumetric.Count > 0)
            {

                projecteur.listeMatVolumetric[0].SetTexture(ProjRoue, listeGobos[index]);
                projecteur.listeMatVolumetric[0].SetTexture("_NoiseTex2", listeGobosFlou[index]);
            }
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetTexture(ProjRoue, listeGobos[index]);
                projecteur.ListeProj[0].material.SetTexture("_NoiseTex2", listeGobosFlou[index]);
            }
        }
    }
    /// <summary>
    /// Mirror of the forward step; index 0 wraps to the last gobo.
    /// </summary>
    private void DefilementNegatif()
    {
        float periode = (float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (mPreset.LevelMax - mPreset.LevelMin) + mPreset.LevelMin;
        tps += Time.deltaTime;
        if (tps > periode)
        {
            tps = 0;
            index--;
            if (index < 0)
            {
                index = listeGobos.Count - 1;
            }
            if (projecteur.listeMatVolumetric.Count > 0)
            {
                projecteur.listeMatVolumetric[0].SetTexture(ProjRoue, listeGobos[index]);
                projecteur.listeMatVolumetric[0].SetTexture("_NoiseTex2", listeGobosFlou[index]);
            }
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetTexture(ProjRoue, listeGobos[index]);
                projecteur.ListeProj[0].material.SetTexture("_NoiseTex2", listeGobosFlou[index]);
            }
        }
    }
    /// <summary>
    /// hzCurrent is turns per second between ParamMin/10 and ParamMax/10, and nType 1 reverses the
    /// turn. The angle builds up in RotationGobo2Speed and is sent in radians.
    /// </summary>
    public void tourner()
    {
        float ValMin = mPreset.ParamMin * 0.1f;
        float ValMax = mPreset.ParamMax * 0.1f;
        float hzCurrent = (float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ValMax - ValMin) + ValMin;
        float ajuste = 1;
        if (mPreset.nType == 1)
        {
            ajuste = -1;
        }
        RotationGobo2Speed += 2 * Mathf.PI * hzCurrent * Time.deltaTime * ajuste;
        if (projecteur.listeMatVolumetric.Count > 0)
        {
            projecteur.listeMatVolumetric[0].SetFloat(nomParam, RotationGobo2Speed);
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat(nomParam, RotationGobo2Speed);
        }
    }
    /// <summary>
    /// Sets the angle outright from the DMX value; ParamMin and ParamMax play no part.
    /// </summary>
    public void indexation()
    {
        // 0 at valeurMin to 360 at valeurMax; on a 0 to 255 range, 255 gives a full 360°.
        float angleDegre = 360f / ((float)mPreset.valeurMax - (float)mPreset.valeurMin) * ((float)valeurDmx - (float)mPreset.valeurMin);
        RotationGobo2Speed = angleDegre * Mathf.PI / 180;
        if (projecteur.listeMatVolumetric.Count > 0)
        {
            projecteur.listeMatVolumetric[0].SetFloat(nomParam, RotationGobo2Speed);
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat(nomParam, RotationGobo2Speed);
        }
    }
    /// <summary>
    /// Maps the value between ParamMin/10 and ParamMax/10 as tourner does and logs it on every
    /// call; it returns 0 without a preset.
    /// </summary>
    private float getValeur(int valDmx)
    {
        if (mPreset != null)
        {
            float ValMin = mPreset.ParamMin * 0.1f;
            float ValMax = mPreset.ParamMax * 0.1f;
            float hzCurrent = (float)(valDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ValMax - ValMin) + ValMin;
            Debug.Log(" ==> hzCurrent : " + hzCurrent);
            return hzCurrent;
        }
        return 0;
    }
    /// <summary>
    /// decal moves by the mapped speed each frame and changes direction once it passes ±0.25. It is
    /// not clamped, so the turning point can land one frame's step past the bound.
    /// </summary>
    public void Shake()
    {
        decal += Time.deltaTime * getValeur(valeurDmx) * sens;
        if (decal > 0.25f)
        {
            sens = -1;
        }
        if (decal < -0.25f)
        {
            sens = 1;
        }
        if (projecteur.listeMatVolumetric.Count > 0)
        {
            projecteur.listeMatVolumetric[0].SetFloat(nomParamShake, decal);
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat(nomParamShake, decal);
        }
    }
}
