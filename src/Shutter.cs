/*
 * Drives a fixture's shutter from preset changes: Modifier turns each incoming value into closed,
 * open, strobe or random-flash behaviour, and Update, in simulator mode only, advances the strobe
 * or flash timer each frame. Opening and closing share the Visible flag, so a repeated call in the
 * same state does nothing. They act either on a glow material's "_Shutter" value or on the shutter
 * object's scale, every projector's aspect ratio and the lens "_mul" value. Strobe and flash
 * toggle the shutter each time a rate-scaled timer passes 1.
 */
using UnityEngine;

public class Shutter : Effets
{
    private PresetData mPreset;
    private int valeurDmx;
    public float nbFlash = 0;
    public float temps = 0;
    /// <summary>
    /// Modifier keeps at most one of flash and strob true; Update reads them each frame.
    /// </summary>
    private bool flash;
    private bool strob;
    public Material matGlow;

    /// <summary>
    /// Starts true, so the first CloseShutter call acts, while OpenShutter does nothing until a
    /// close has happened.
    /// </summary>
    private bool Visible = true;

    public Color ColorOn = Color.white;
    public Color ColorOff = Color.gray;


    public override void Awake()
    {
        base.Awake();
        nameEffets = "Shutter";

        // Glow fixtures are switched through a shader value on the first material of the shutter
        // object, cached here once.
        if (projecteur.typeproj == Projecteur.TypeProjecteur._Glow)
        {
            if( projecteur.gaoForShutter)
                matGlow = projecteur.gaoForShutter.GetComponent<Renderer>().materials[0];
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // valeur entre 0 et 255
    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;

        // -1 stops any strobe or flash and leaves the shutter open, whatever the preset type.
        if (valeur == -1)
        {
            flash = false;
            strob = false;
            OpenShutter();
            return;
        }


        if (mPreset.type == lpPresetType.LP_PR_SHUTTER_CLOSED)
        {
            flash = false;
            strob = false;
            CloseShutter();
        }
        if (mPreset.type == lpPresetType.LP_PR_SHUTTER_OPEN)
        {
            flash = false;
            strob = false;
            OpenShutter();
        }
        // Strobe starts from closed with a reset timer, so the first opening comes about 1/nbFlash
        // seconds later.
        if (mPreset.type == lpPresetType.LP_PR_SHUTTER_STROB)
        {
            CloseShutter();
             temps = 0;
            nbFlash = getValeur();

            flash = false;
            strob = true;
        }

        // Flash keeps the current timer and shutter state; flasher picks a new random rate after
        // each toggle.
        if (mPreset.type == lpPresetType.LP_PR_SHUTTER_FLASH)
        {
            nbFlash = getValeur();
            strob = false;
            flash = true ;
        }
    }
    public void Update()
    {
        // Outside simulator mode the timers do not advance and the shutter stays where Modifier
        // left it.
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR)
        {
            if (strob == true)
            {
                strober();
            }
            if (flash == true)
            {
                flasher();
            }
        }
    }

    /// <summary>
    /// Maps valeurDmx linearly from [valeurMin, valeurMax] onto the preset parameters scaled by
    /// 0.1. Example: valeurMin 0, valeurMax 255, ParamMin 10, ParamMax 200 gives a range of 1 to
    /// 20; a value of 51 gives 0.2 × 19 + 1 = 4.8 toggles per second.
    /// </summary>
    private float getValeur()
    {
        float ParamMin = mPreset.ParamMin * 0.1f;
        float ParamMax = mPreset.ParamMax * 0.1f;
        return (float)(valeurDmx -mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ParamMax - ParamMin) + ParamMin;
    }

    void OpenShutter()
    {
        // Glow fixtures only flip the shader value; other fixtures get back scale 1, aspect ratio
        // 1 and lens multiplier 1, the values CloseShutter sets to 0.
        if (projecteur.typeproj == Projecteur.TypeProjecteur._Glow)
        {
            if (!Visible)
            {
                if (matGlow)
                {
                    matGlow.SetInt("_Shutter", 1);
                }
                Visible = true;
            }
        }
        else
        {
            if (!Visible)
            {
                if (projecteur.gaoForShutter)
                    projecteur.gaoForShutter.transform.localScale = new Vector3(1, 1, 1);

                foreach (Projector light in projecteur.ListeProj)
                {
                    light.aspectRatio = 1;
                }

                if (projecteur.lentilleMesh != null)
                {
                    Material mat = projecteur.lentilleMesh.materials[projecteur.indiceMat];
                    // Only a lens whose shader name contains "lentilleShader" gets the multiplier.
                    if (mat.shader.name.Contains("lentilleShader"))
                    {
                        projecteur.lentilleMesh.materials[projecteur.indiceMat].SetFloat("_mul", 1);
                    }
                }

                Visible = true;
            }
        }
    }


    //diminuer les parametres
    void CloseShutter()
    {
        if (projecteur.typeproj == Projecteur.TypeProjecteur._Glow)
        {
            if (Visible)
            {
                if (matGlow)
                {
                    matGlow.SetInt("_Shutter", 0);
                }
                Visible = false;
            }
        }
        else
        {
            if (Visible)
            {
                if (projecteur.gaoForShutter)
                    projecteur.gaoForShutter.transform.localScale = new Vector3(0, 0, 0);

                foreach (Projector light in projecteur.ListeProj)
                {
                    light.aspectRatio = 0;
                }

                if (projecteur.lentilleMesh != null)
                {
                    Material mat = projecteur.lentilleMesh.materials[projecteur.indiceMat];
                    if (mat.shader.name.Contains("lentilleShader"))
                    {
                        projecteur.lentilleMesh.materials[projecteur.indiceMat].SetFloat("_mul", 0);
                    }
                }
                Visible = false;
            }
        }

    }

    private void strober()
    {
        // temps counts in units of one toggle: with nbFlash 4 it passes 1 after about 0.25 s,
        // giving one open and one close every half second.
        temps += Time.deltaTime * nbFlash;
        if (temps > 1)
        {
            temps = 0;
            if (Visible)
            {
                CloseShutter();
            }
            else
            {
                OpenShutter();
            }
        }
    }

    private void flasher()
    {
        temps += Time.deltaTime * nbFlash;
        if (temps > 1)
        {
            temps = 0;
            float ParamMin = mPreset.ParamMin * 0.1f;
            float ParamMax = mPreset.ParamMax * 0.1f;
            float valprev = (float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ParamMax - ParamMin) + ParamMin;
            // Each toggle draws a new rate between ParamMin + 0.1 and the getValeur result + 0.1,
            // so flashes come at irregular intervals.
            nbFlash = Random.Range(ParamMin + 0.1f, valprev + 0.1f);
            if (Visible)
            {
                CloseShutter();
            }
            else
            {
                OpenShutter();
            }
        }
    }

}
