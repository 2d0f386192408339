/*
 * Spins the prism pivot of a Prisme on the same object, or sets its roll angle once. Start finds
 * the pivot as the first projector's parent, along with the Prisme component. Update turns the
 * pivot each frame only in simulator mode, while rotation is on and the prism is showing its fan.
 */
using UnityEngine;

public class RotationPrisme : Effets {
    public float valeurDmx;
    public GameObject gaoPrisme;
    public bool actif;

    private Prisme effetPrisme;

    private PresetData mPreset;
    private float alpha;

    private float alphaT;
    private float sens = 1;


    public override void Awake()
    {
        base.Awake();
        nameEffets = "RotationPrisme";
    }

    // Use this for initialization
    void Start () {
        if(projecteur.ListeProj.Count>0)
        {
            gaoPrisme = projecteur.ListeProj[0].gameObject.transform.parent.gameObject;
        }

        // PrismeActif on this component gates rotation, so spinning waits until the prism shows
        // its fan.
        effetPrisme = GetComponent<Prisme>();
        if(effetPrisme == null)
        {
            Debug.Log(" effet prisme est null");
        }
    }

    public override void Modifier(PresetData preset, int valeur)
    {

        if(valeur == -1)
        {
            actif = false;
            return;
        } 
        mPreset = preset;    
        if(mPreset.type==lpPresetType.LP_PR_PRISM_ROT)
        {
                        
            valeurDmx = valeur;
            actif = true;
        }
        if(mPreset.type==lpPresetType.LP_PR_PRISM_INDEX)
        {
            actif = false;
            valeurDmx = valeur;
            indexation();
        }
    }


    public void Update()
    {
        if(ModeManager.mode == ModeManager.TypeMode._SIMULATOR )
        {
            if(actif && effetPrisme && effetPrisme.PrismeActif)
                tourner();
        }
    }

    public void tourner()
    {
         float vitesseMin = mPreset.ParamMin * 0.1f;
            float vitesseMax = mPreset.ParamMax * 0.1f;
            float vitesse = 0.0f;
            if (vitesseEffets >= 0.0f /* vitesse constante*/)
            {
                vitesse = vitesseEffets / 10000.0f;
            }
            else
            {
                // valeurDmx is a float, so this division is not integer; the control range maps to
                // ParamMin/10..ParamMax/10.
                vitesse =(valeurDmx - mPreset.valeurMin) / (mPreset.valeurMax - mPreset.valeurMin)
                     * (vitesseMax - vitesseMin) + vitesseMin;
            }
            // Below 0.001, rotation stops from the next frame; this frame still turns.
            if(vitesse<0.001f)
            {
                actif = false;
            }
            // Degrees for this frame, using sens from the previous frame; with nType 2, alphaT
            // totals the angle and sens flips at 0 and 360.
            alpha = 1000 * vitesse * Time.deltaTime * sens ;


            if(mPreset.nType == 0)
            {
                sens = 1;
            }
            else if(mPreset.nType == 1)
            {
                sens = -1;
            }
            else if(mPreset.nType == 2)
            {
                alphaT += alpha;
                if(alphaT <= 0)
                {
                    sens = 1;
                }
                if(alphaT >= 360)
                {
                    sens = -1;
                }
            }

            if(gaoPrisme)
            {
                gaoPrisme.transform.Rotate(0,0,alpha,Space.Self);    
            }


    }

    /// <summary>
    /// Replaces only the pivot's z angle; e.g. a range of 0..255 and a value of 64 give about 90.4
    /// degrees.
    /// </summary>
    public void indexation()
    {
        // 0 at valeurMin to 360 at valeurMax.
        float angle = 360f / (mPreset.valeurMax - mPreset.valeurMin) * (valeurDmx - mPreset.valeurMin);  
        
        if(gaoPrisme)
        {
            Quaternion quat = gaoPrisme.transform.localRotation;
            gaoPrisme.transform.localRotation = Quaternion.Euler(quat.eulerAngles.x,quat.eulerAngles.y,angle);
        }

    }
}
