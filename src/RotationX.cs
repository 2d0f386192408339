using UnityEngine;

/// <summary>
/// Laser rolling about the laser's local X axis: a ROLLING preset turns it continuously in
/// simulator mode, an INDEX preset sets its angle; leaving the preset turns it back to rest.
/// RotationY and RotationZ do the same about Y and Z.
/// </summary>
public class RotationX : Effets
{
    /// <summary>Current angle about the axis, in degrees from the rest pose.</summary>
    public float angle;
    public bool actif;
    protected Vector3 axe = new Vector3(1, 0, 0);
    PresetData mPreset;
    int valeurDmx;
    float sens = 1;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "RotationX";
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        if (valeur == -1)
        {
            actif = false;
            tourner(-angle);
            return;
        }
        mPreset = preset;
        valeurDmx = valeur;
        if (preset.type == lpPresetType.LP_PR_X_INDEX || preset.type == lpPresetType.LP_PR_Y_INDEX || preset.type == lpPresetType.LP_PR_Z_INDEX)
        {
            // The value maps linearly onto ParamMin..ParamMax degrees; nType 1 turns the other way.
            actif = false;
            float cible = getValeur() * (preset.nType == 1 ? -1f : 1f);
            tourner(cible - angle);
        }
        else
        {
            actif = true;
        }
    }

    // The value mapped linearly from the preset's range onto ParamMin..ParamMax.
    float getValeur()
    {
        return ((float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
    }

    public void Update()
    {
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR && actif)
        {
            rouler();
        }
    }

    // Speed is the mapped value x 0.1 turns per second, or the speed channel's when it has one;
    // nType 0 turns forward, 1 backward, 2 back and forth over one turn.
    void rouler()
    {
        float vitesse = (vitesseEffets > 0 ? vitesseEffets : getValeur()) * 0.1f;
        if (mPreset.nType == 0)
            sens = 1;
        else if (mPreset.nType == 1)
            sens = -1;
        else if (mPreset.nType == 2)
        {
            if (angle <= 0)
                sens = 1;
            if (angle >= 360)
                sens = -1;
        }
        tourner(360f * vitesse * Time.deltaTime * sens);
    }

    void tourner(float delta)
    {
        angle += delta;
        projecteur.laserRenderer.transform.Rotate(axe * delta);
    }
}
