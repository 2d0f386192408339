/*
 * Drives the shader _Iris opening, where 1 is fully open, on the first projection material and on
 * all volumetric materials. Modifier either sets a fixed opening from an LP_PR_IRIS preset or, for
 * LP_PR_IRIS_PULSE, arms ModePulse. Update then calls Pulse each simulator frame, and Pulse reads
 * the stored preset and channel value to animate the opening.
 */
using UnityEngine;

public class Iris : Effets
{
    public float iris = 1f;
    float sens = 1f;
    PresetData mPreset;
    int valeurCourante = -1;
    public float temps;
    public bool ModePulse;

    public Iris()
    {
    }
    public override void Awake()
    {
        base.Awake();
        nameEffets = "Iris";
    }

    void Start()
    {
        if (projecteur.ListeProj.Count > 0)
        {
            // Starts from whatever opening the material already has.
            iris = projecteur.ListeProj[0].material.GetFloat("_Iris");
        }
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurCourante = valeur;

        // An address of -1 turns pulsing off and opens the iris fully, on the projection and the
        // volumetric materials alike.
        if (valeur == -1)
        {
            ModePulse = false;
            iris = 1f;
            if (projecteur.listeMatVolumetric.Count > 0)
            {
                foreach (Material m in projecteur.listeMatVolumetric)
                {
                    m.SetFloat("_Iris", iris);
                }
            }
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetFloat("_Iris", iris);
            }
            return;
        }

        if (mPreset != null)
        {
            if (mPreset.type == lpPresetType.LP_PR_IRIS)
            {
                ModePulse = false;
                // The parameter is a percentage: with parameters 0..100 and values 0..255, a value
                // of 255 gives 100, so an opening of 1.0.
                iris = getValeur(valeur) * 0.01f;
                if (projecteur.listeMatVolumetric.Count > 0)
                {
                    foreach (Material m in projecteur.listeMatVolumetric)
                    {
                        m.SetFloat("_Iris", iris);
                    }
                }
                if (projecteur.ListeProj.Count > 0)
                {
                    projecteur.ListeProj[0].material.SetFloat("_Iris", iris);
                }

            }
            if (mPreset.type == lpPresetType.LP_PR_IRIS_PULSE)
            {
                // The channel value itself becomes the pulse speed; Pulse reads it from
                // valeurCourante on every frame.
                ModePulse = true;
            }
        }
    }

    private float getValeur(int valeurDmx)
    {
        if (mPreset != null)
        {
            return ((float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
        }
        else
        {
            Debug.Log("!!! pas de preset pour iris bizarre !!!");
            return (valeurDmx / 255.0f);
        }
    }

    public void Update()
    {
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR && ModePulse)
        {
            Pulse();
        }
    }

    private void Pulse()
    {
        float vitesseMin = mPreset.ParamMin * 0.1f;
        float vitesseMax = mPreset.ParamMax * 0.1f;
        // The speed is a tenth of the mapped parameter range; with parameters 0..50 and values
        // 0..255, a value of 255 advances temps by 5 per second.
        float vitesse = ((float)(valeurCourante - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin)) * (vitesseMax - vitesseMin) + vitesseMin;
        temps += (Time.deltaTime * sens * vitesse);
        float alpha = temps;

        // nType picks what happens when temps leaves 0..1: type 2 bounces between the two ends,
        // type 0 climbs once and then keeps running down and jumping back to 1, and type 1 runs up
        // and restarts from 0.
        if (temps > 1.0f)
        {
            if (mPreset.nType == 0)
            {
                sens = -1f;
            }
            if (mPreset.nType == 1)
            {
                sens = 1f;
                temps = 0f;
                alpha = 1f;
            }
            if (mPreset.nType == 2)
            {
                sens = -1f;
            }

        }
        if (temps < 0.0f)
        {
            if (mPreset.nType == 0)
            {
                temps = 1.0f;
                alpha = 1f;
            }
            if (mPreset.nType == 1)
            {
                sens = 1f;
                temps = 1f;
                alpha = 1f;
            }
            if (mPreset.nType == 2)
            {
                sens = 1f;
            }

        }

        // The opening is about 1 - alpha, so a rising temps closes the iris: type 1 closes it
        // gradually and snaps it open again, while type 0 opens it gradually and snaps it shut.
        iris = Mathf.Abs(alpha - 1f);

        if (projecteur.listeMatVolumetric.Count > 0)
        {
            foreach (Material m in projecteur.listeMatVolumetric)
            {
                m.SetFloat("_Iris", iris);
            }
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat("_Iris", iris);
        }
    }

}
