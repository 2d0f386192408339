using UnityEngine;

/// <summary>
/// Zoom effect: maps the channel value onto a beam angle and widens or narrows every beam through
/// projecteur.scaleZoom (angle / angleMin) and modifierAngle; ZOOM_PULSE swings the angle between
/// angleMin and angleMax in simulator mode.
/// </summary>
public class Zoom : Effets
{
    public int angleMin;
    public int angleMax;
    public float angle;
    public bool ModePulse;
    public float temps;
    float sens = 1f;
    PresetData mPreset;
    int valeurCourante;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "Zoom";
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurCourante = valeur;
        // Leaving the preset stops the pulse and puts the zoom back to scale 1.
        if (valeur == -1)
        {
            ModePulse = false;
            if (angleMin > 0)
                appliquer(angleMin);
            return;
        }
        if (mPreset.type == lpPresetType.LP_PR_ZOOM_PULSE)
        {
            ModePulse = true;
            return;
        }
        ModePulse = false;
        // Only LP_PR_ZOOM presets set the bounds; a channel with only fixed zooms takes the preset's.
        if (angleMin == 0)
        {
            angleMin = Mathf.Min(mPreset.ParamMin, mPreset.ParamMax);
            angleMax = Mathf.Max(mPreset.ParamMin, mPreset.ParamMax);
        }
        // Linear over the preset's range, e.g. 0..255 onto 10..25 gives 17.5 at 127.5.
        appliquer(((float)(valeur - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin);
    }

    protected virtual void appliquer(float a)
    {
        angle = a;
        projecteur.scaleZoom = angle / angleMin;
        projecteur.modifierAngle(angleMin, angleMax);
    }

    public void Update()
    {
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR && ModePulse && angleMin > 0)
        {
            Pulse();
        }
    }

    // Same waveforms as Iris: speed ParamMin..ParamMax x 0.1 cycles per second; nType 0 and 2
    // bounce at the top, 1 is a sawtooth; at the bottom 0 jumps back to the top, 2 bounces.
    void Pulse()
    {
        float vitesseMin = mPreset.ParamMin * 0.1f;
        float vitesseMax = mPreset.ParamMax * 0.1f;
        float vitesse = ((float)(valeurCourante - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (vitesseMax - vitesseMin) + vitesseMin;
        temps += Time.deltaTime * sens * vitesse;
        if (temps > 1f)
        {
            if (mPreset.nType == 1)
                temps = 0f;
            else
                sens = -1f;
        }
        if (temps < 0f)
        {
            if (mPreset.nType == 2)
                sens = 1f;
            else
                temps = 1f;
        }
        appliquer(angleMin + temps * (angleMax - angleMin));
    }
}
