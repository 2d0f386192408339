/*
 * Spins a gobo, or sets its angle, by writing an angle in radians into a shader property on each
 * volumetric material and on the first projector. Start picks the property from numRoue and reads
 * its starting value. ModifierTarget may swap in the property named by a gobo wheel on the target
 * channel. Modifier either starts continuous rotation, which Update runs in simulator mode, or
 * sets a fixed angle through indexation.
 */
using UnityEngine;

public class RotationGobos : Effets {
    private PresetData mPreset;
    private int valeurDmx;

    /// <summary>
    /// Current gobo angle in radians, written to nomParam.
    /// </summary>
    public float RotationGobo1Speed;

    public float valeurCurrent;
    private float sens =1; // si négatif sens horaire 

    public int numRoue ;

    /// <summary>
    /// Shader property that receives the angle; numRoue 1 selects the second wheel's property.
    /// </summary>
    private string nomParam = "_RotationGobo1Speed";

    public bool actif;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "RotationGobos";
    }

    // Use this for initialization
    void Start () {
        
        if(numRoue == 1)
        {
            nomParam = "_RotationGobo2Speed";   
        }
        if(projecteur.ListeProj.Count>0)
                RotationGobo1Speed = projecteur.ListeProj[0].material.GetFloat(nomParam);

    }




    private void ModifierTarget()
    {
        // A valid target index takes the property name of the first gobo preset on that channel;
        // an invalid one only logs and keeps the current name.
        if(mPreset.Target >= 0 && mPreset.Target < projecteur.listeChannel.Count)
        {
            ChannelData channel = projecteur.listeChannel[mPreset.Target];
            foreach(PresetData pd in channel.listePreset)
            {
                if(pd.type == lpPresetType.LP_PR_GOBO )
                {
                    nomParam = (pd.effets as RoueGobos).nomParam;
                    return ;
                }
            }
        }
        else
        {
            Debug.Log("Error  mPreset target : "+mPreset.Target);
        }
    }



    public override void Modifier(PresetData preset,int valeur)
    {
        if(valeur==-1)
        {
            actif = false;
            return;
        }
        if(preset!=null)
        {
            mPreset = preset;
            valeurDmx = valeur;
            // Rotation starts only when the preset names a target channel; with Target -1, actif
            // keeps its value.
            if(mPreset.type == lpPresetType.LP_PR_GOBO_ROT && mPreset.Target!=-1)
            {
                ModifierTarget();
                actif = true;

            }
            if(mPreset.type == lpPresetType.LP_PR_GOBO_INDEX)
            {
                if(mPreset.Target!=-1)
                    ModifierTarget();
                // An index preset sets the angle once and stops any running rotation.
                indexation();
                actif = false;
            }
        }
        else
        {
            actif = false;
        }
        
    }

    public void Update()
    {
        if(ModeManager.mode == ModeManager.TypeMode._SIMULATOR )
        {
            if(actif)
                tourner();
        }
    }
    
    //le gobo ne peut jamais tourner dans le sens inverse grâce au dmx
    public void tourner()
    {

            float vitesseMin = mPreset.ParamMin * 0.1f;
            float vitesseMax = mPreset.ParamMax * 0.1f;
            // Speed comes from the control value only, mapped from valeurMin..valeurMax to
            // ParamMin/10..ParamMax/10.
            float vitesse = ((float)valeurDmx - (float)mPreset.valeurMin) / ((float)mPreset.valeurMax - (float)mPreset.valeurMin)
                    * (vitesseMax - vitesseMin) + vitesseMin;
            
            // A speed under 0.001 stops rotation from the next frame; this frame's small step
            // still applies.
            if(vitesse<0.001f)
            {
                actif = false;
            }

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
                if(RotationGobo1Speed <= 0)
                {
                    sens = 1;
                }
                // nType 2 swings the angle between 0 and 2π, one full turn.
                if(RotationGobo1Speed >= 2*Mathf.PI)
                {
                    sens = -1;
                }

            }


            // vitesse is in turns per second, e.g. 0.5 adds half a turn, π radians, each second.
            RotationGobo1Speed += 2*Mathf.PI * vitesse * Time.deltaTime * sens;

            if(projecteur.listeMatVolumetric.Count>0)
            {
                foreach(Material tmp in projecteur.listeMatVolumetric)
                {
                    tmp.SetFloat(nomParam,RotationGobo1Speed);
                }
            }
            if(projecteur.ListeProj.Count>0)
            {
                 projecteur.ListeProj[0].material.SetFloat(nomParam,RotationGobo1Speed);
            }

    }

     // get the current dmx values and apply it on the gobo's rotation
    public void indexation ()
    {

            // 0 at valeurMin to 360 at valeurMax; e.g. a range 0..255 and a value of 128 gives
            // about 180.7 degrees.
            float angle = 360f / (mPreset.valeurMax - mPreset.valeurMin) * (valeurDmx - mPreset.valeurMin);  
            // Degrees to radians, e.g. 180.7° becomes about 3.15.
            RotationGobo1Speed = angle * Mathf.PI/180;

            if(projecteur.listeMatVolumetric.Count>0)
            {
                foreach(Material tmp in projecteur.listeMatVolumetric)
                {
                    tmp.SetFloat(nomParam,RotationGobo1Speed);
                }
            }
            if(projecteur.ListeProj.Count>0)
            {   
                projecteur.ListeProj[0].material.SetFloat(nomParam,RotationGobo1Speed); 
            }
     }
}
