/*
 * Applies a frost channel to a fixture. It writes a 0..1 frost amount to the first projector's
 * _Focus and widens the beam by setting the fixture's scaleFrost to 1 plus the amount. A frost
 * preset sets the amount once from the value. A pulse preset turns on ModePulse, after which
 * Update ramps the amount each frame in simulator mode.
 */
using UnityEngine;

public class Frost : Effets
{

    PresetData mPreset;
    int valeurDmx;
    bool ModePulse;
    float temps;
    float sens = 1;
    public override void Awake()
    {
        base.Awake();
        nameEffets = "Frost";
    }
	// Use this for initialization
	void Start ()
    {
	
	}
    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;
        if (valeur == -1)
        {
            // No data clears frost and stops a pulse, so the beam angle scale goes back to 1.
            float valeurFocus = 0; //0 a 1
            if (projecteur.ListeProj.Count > 0)
                projecteur.ListeProj[0].material.SetFloat("_Focus", valeurFocus);
            modifierAngle(valeurFocus);
            ModePulse = false;

            return;
        }
        if (mPreset.type == lpPresetType.LP_PR_FROST)
        {
            // The mapped value is a percentage, e.g. Param 0..100 with 128 on 0..255 gives 50.2 ×
            // 0.01 = 0.502.
            float valeurFocus = (((float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin) * 0.01f; //0 a 1
            if (projecteur.ListeProj.Count > 0)
                projecteur.ListeProj[0].material.SetFloat("_Focus", valeurFocus);
            modifierAngle(valeurFocus);
            ModePulse = false;
        }
        if (mPreset.type == lpPresetType.LP_PR_FROST_PULSE)
        {
            //vitesse est un angle
            mPreset.ParamMin = 1;
            mPreset.ParamMax = 0;
            mPreset.LevelMax = 1;
            mPreset.LevelMin = 0;
            ModePulse = true;
        }
    }
    public void Update()
    {

        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR && ModePulse)
            Pulse();

    }
    void Pulse()
    {
        // With the overrides above the period runs from 1 s at valeurMin down to 0 at valeurMax;
        // it is kept at 0.05 s or more so c stays a number.
        float duree = Mathf.Max(0.05f, (((float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin));
        float amplitude = mPreset.LevelMax - mPreset.LevelMin;
		// c is the share of the period elapsed times the level range, taken before temps advances;
		// e.g. temps 0.25 with duree 0.5 and levels 0..1 gives 0.5.
		float c = temps/duree * amplitude + mPreset.LevelMin;
        temps += Time.deltaTime * sens;
        // At the end of the period nType 0 and 2 turn back, while nType 1 restarts at 0 and shows
        // full frost for that frame.
        if (temps > duree)
        {
			
            if (mPreset.nType == 0)
                sens = -1;
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = 0;
				c = 1;
            }
    
            if (mPreset.nType == 2)
                sens = -1;
        }
        if (temps < 0)
        {
            if (mPreset.nType == 0)
            {
                temps = duree;
				c = 0;
			}
            if (mPreset.nType == 1)
            {
                sens = 1;
                temps = duree;
				c = 1;
            }
         
            if (mPreset.nType == 2)
                sens = 1;
        }

        if (projecteur.ListeProj.Count > 0)
            projecteur.ListeProj[0].material.SetFloat("_Focus", c);

        modifierAngle(c);

    }
    void modifierAngle(float val)
    {
        // Beam scale runs from 1 with no frost to 2 at full frost.
        projecteur.scaleFrost = val +1;
        projecteur.modifierAngle();
    }
}
