/*
 * Scrolls a colour wheel across the beam by blending between neighbouring colours, frame after
 * frame. Modifier links the effect to a wheel found through ModifierTarget and switches scrolling
 * on. Update then calls Defilement, which picks forward, backward or back-and-forth scrolling from
 * the preset's nType. Each mode advances the wheel's progression and index, writes the current and
 * next colours as _Color and _Color2 on each volumetric material and on the first projector, and
 * writes progression as _ColorSpeed every frame. Index and progression live on the RoueCouleur
 * object, so the wheel and this effect share that state.
 */
using UnityEngine;

public class RotationCouleur : Effets {
    private PresetData mPreset;
    private int valeurDmx;


    /// <summary>
    /// Wheel whose colours, index and progression this effect drives; set by ModifierTarget.
    /// </summary>
    public RoueCouleur roueColor;
    public bool ModeDefilement;
    /// <summary>
    /// +1 while scrolling forward and -1 backward, used by the back-and-forth mode.
    /// </summary>
    public float sens = 1;

    public override void Awake()
    {
        nameEffets = "RotationCouleur";
        base.Awake();
    }

 

    /// <summary>
    /// Finds the wheel to scroll: the first colour preset's effect on the target channel when
    /// Target is set and in range, otherwise on this effect's own channel. Only the target path
    /// records LastTarget, and if no colour preset is found, roueColor keeps its previous value.
    /// </summary>
    private void ModifierTarget()
    {
        if(mPreset.Target != -1 && mPreset.Target < projecteur.listeChannel.Count)
        {
            ChannelData channel = projecteur.listeChannel[mPreset.Target];
            foreach(PresetData pd in channel.listePreset)
            {
                if(pd.type == lpPresetType.LP_PR_COLOR)
                {
                    roueColor = pd.effets as RoueCouleur;
                    LastTarget = mPreset.Target;
                    return;
                }
            }
        }
        else
        {
            foreach(PresetData pd in projecteur.listeChannel[indexChannel].listePreset)
            {
                if(pd.type == lpPresetType.LP_PR_COLOR)
                {
                    roueColor = pd.effets as RoueCouleur;
                    return;
                }
            }
        }
    }



    public override void Modifier(PresetData preset,int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;
        // mPreset is stored before this check, so the -1 path still replaces it.
        if(valeur==-1)
        {
            // Clearing LastTarget makes the next rotation preset with a set target look its wheel
            // up again.
            LastTarget = -1;
            ModeDefilement = false;
            return;
        }

        if(mPreset != null)
        {
            // Presets of other types leave ModeDefilement as it was.
            if(mPreset.type == lpPresetType.LP_PR_COLOR_ROT )
            {
                // The lookup runs only when the target changes, so repeated values on the same
                // target reuse the wheel.
                if(LastTarget != mPreset.Target)
                {
                    ModifierTarget();
                }
                ModeDefilement = true;
               
            }
            
        }
        else
        {
             ModeDefilement = false;
        }
        
    }
    public void Update()
    {
        if(ModeDefilement)
            Defilement();
    }

    public void Defilement()
    {
        if(mPreset!=null)
        {
            // nType 0 scrolls forward, 1 backward and 2 back and forth; other values leave the
            // wheel still.
            if(mPreset.nType==0) 
                DefilementPositif();
            if(mPreset.nType==1) 
                DefilementNegatif();
            if(mPreset.nType==2) 
                DefilementAllerRetour();
        }
    }

    /// <summary>
    /// Moves forward through the wheel, wrapping from the last colour to the first.
    /// </summary>
    private void DefilementPositif()
    {
        float vitesseMin = mPreset.ParamMin * 0.1f;
        float vitesseMax = mPreset.ParamMax * 0.1f;
        float vitesse = 0.0f;
        if (vitesseEffets >= 0.0f /* vitesse constante*/)
        {
            // e.g. a vitesseEffets of 5000 gives a speed of 0.5.
            vitesse = vitesseEffets / 10000.0f;
        }
        else
        {
            // Maps the value in valeurMin..valeurMax to ParamMin/10..ParamMax/10; e.g. range
            // 0..255, ParamMin 0, ParamMax 20 and a value of 128 give about 1.0.
            vitesse = ((float)valeurDmx - (float)mPreset.valeurMin) / ((float)mPreset.valeurMax - (float)mPreset.valeurMin)
                 * (vitesseMax - vitesseMin) + vitesseMin;
        }



        if(roueColor)
        {
            // Multiplying by the colour count makes vitesse a full-turn rate, e.g. 0.5 with 8 colours
            // gives 4 colour steps per second.
            roueColor.progression += Time.deltaTime * vitesse * roueColor.listeCouleur.Count ;
             // Any overshoot past 1 is dropped, and progression lands exactly on 0, so the block
             // below fires once per colour change.
             if(roueColor.progression>=1)
             {
                roueColor.progression = 0;
                roueColor.index = (roueColor.index+1)%roueColor.listeCouleur.Count;
              
             }
             // Assign the new pair: _Color is the current colour and _Color2 the next one,
             // wrapping after the last.
             if(roueColor.progression == 0 )
             {

                if(projecteur.listeMatVolumetric.Count>0)
                {
                    foreach(Material tmp in projecteur.listeMatVolumetric)
                    {
                        tmp.SetColor("_Color",roueColor.listeCouleur[roueColor.index]);
                        tmp.SetColor("_Color2",roueColor.listeCouleur[(roueColor.index+1)%roueColor.listeCouleur.Count]);
                    }
                }
                if(projecteur.ListeProj.Count>0)
                {
                    projecteur.ListeProj[0].material.SetColor("_Color",roueColor.listeCouleur[roueColor.index]);
                    projecteur.ListeProj[0].material.SetColor("_Color2",roueColor.listeCouleur[(roueColor.index+1)%roueColor.listeCouleur.Count]); 
                }
                
             }

             // _ColorSpeed carries the 0..1 progress between the two colours and is written every
             // frame.
             roueColor.ColorSpeed = roueColor.progression;
             if(projecteur.listeMatVolumetric.Count>0)
             {
                    foreach(Material tmp in projecteur.listeMatVolumetric)
                    {
                        tmp.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                    }
             }
             if(projecteur.ListeProj.Count>0)
             {
                    projecteur.ListeProj[0].material.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
             }

        }
        
    }

    /// <summary>
    /// Moves backward through the wheel, with progression running from 1 down to 0.
    /// </summary>
    private void DefilementNegatif()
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
                vitesse = ((float)valeurDmx - (float)mPreset.valeurMin) / ((float)mPreset.valeurMax - (float)mPreset.valeurMin)
                     * (vitesseMax - vitesseMin) + vitesseMin;
            }




            if(roueColor)
            {
                roueColor.progression -= Time.deltaTime * vitesse * roueColor.listeCouleur.Count;
                 // On each step the outgoing colour becomes _Color2, then the index steps back,
                 // wrapping from 0 to the last colour, and becomes _Color. E.g. with 3 colours at
                 // index 0: _Color2 is colour 0, the index becomes 2 and _Color is colour 2.
                 if(roueColor.progression<=0)
                 {
                    roueColor.progression = 1;
                    
                    if(projecteur.ListeProj.Count>0)
                    projecteur.ListeProj[0].material.SetColor("_Color2",roueColor.listeCouleur[roueColor.index]);

                    if(projecteur.listeMatVolumetric.Count>0)
                    {
                        foreach(Material tmp in projecteur.listeMatVolumetric)
                        {
                            tmp.SetColor("_Color2",roueColor.listeCouleur[roueColor.index]);
                        }
                    }
                    --roueColor.index;
                    if(roueColor.index<0)
                    {
                        roueColor.index = roueColor.listeCouleur.Count -1;
                        
                    }
                    if(projecteur.ListeProj.Count>0)
                        projecteur.ListeProj[0].material.SetColor("_Color",roueColor.listeCouleur[roueColor.index]);
                    if(projecteur.listeMatVolumetric.Count>0)
                    {
                        foreach(Material tmp in projecteur.listeMatVolumetric)
                        {
                            tmp.SetColor("_Color",roueColor.listeCouleur[roueColor.index]);
                        }
                    }

                }

                 roueColor.ColorSpeed = roueColor.progression;

                 if(projecteur.ListeProj.Count>0)
                     projecteur.ListeProj[0].material.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                 if(projecteur.listeMatVolumetric.Count>0)
                 {
                        foreach(Material tmp in projecteur.listeMatVolumetric)
                        {
                           tmp.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                        }
                 }
            }
        
        
  
        
    }

    /// <summary>
    /// Scrolls forward to the last colour and back to the first, turning at each end instead of
    /// wrapping.
    /// </summary>
    private void DefilementAllerRetour()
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
                
                vitesse = ((float)valeurDmx - (float)mPreset.valeurMin) / ((float)mPreset.valeurMax - (float)mPreset.valeurMin)
                     * (vitesseMax - vitesseMin) + vitesseMin;
            }




            if(roueColor)
            {
                // sens sets the direction of progression: up in the forward phase, down in the
                // backward one.
                roueColor.progression += Time.deltaTime * vitesse * roueColor.listeCouleur.Count * sens ;
                 
                if(sens>0)
                {
                    if(roueColor.progression>=1)
                     {
                        roueColor.progression = 0;
                        // No wrap here: the forward phase stops at the last colour by flipping
                        // sens.
                        roueColor.index = roueColor.index+1;
                         if(roueColor.index == (roueColor.listeCouleur.Count-1))
                        {
                                // The sens<0 block below then runs in this same frame with
                                // progression at 0, so the backward step starts at once. E.g. with
                                // 4 colours, reaching index 3 ends the frame with _Color2 as
                                // colour 3, _Color as colour 2, the index at 2 and progression at
                                // 1.
                                sens = -1;
                        }
                     }
                    if(roueColor.progression == 0 )
                     {

                        if(projecteur.listeMatVolumetric.Count>0)
                        {
                            foreach(Material tmp in projecteur.listeMatVolumetric)
                            {
                                tmp.SetColor("_Color",roueColor.listeCouleur[roueColor.index]);
                                // At the last colour the next one wraps to colour 0, but the turn
                                // below replaces both colours before the frame ends.
                                tmp.SetColor("_Color2",roueColor.listeCouleur[(roueColor.index+1)%roueColor.listeCouleur.Count]);
                            }
                        }
                        if(projecteur.ListeProj.Count>0)
                        {
                            projecteur.ListeProj[0].material.SetColor("_Color",roueColor.listeCouleur[roueColor.index]);
                            projecteur.ListeProj[0].material.SetColor("_Color2",roueColor.listeCouleur[(roueColor.index+1)%roueColor.listeCouleur.Count]); 
                        }
                        
                     }
                    roueColor.ColorSpeed = roueColor.progression;
                if(projecteur.listeMatVolumetric.Count>0)
                     {
                            foreach(Material tmp in projecteur.listeMatVolumetric)
                            {
                                tmp.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                            }
                     }
                     if(projecteur.ListeProj.Count>0)
                     {
                            projecteur.ListeProj[0].material.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                     }
                }
                
                if(sens<0)
                {
                    if(roueColor.progression<=0)
                     {
                        roueColor.progression = 1;
                        
                        if(projecteur.ListeProj.Count>0)
                        projecteur.ListeProj[0].material.SetColor("_Color2",roueColor.listeCouleur[roueColor.index]);

                        if(projecteur.listeMatVolumetric.Count>0)
                        {
                            foreach(Material tmp in projecteur.listeMatVolumetric)
                            {
                                tmp.SetColor("_Color2",roueColor.listeCouleur[roueColor.index]);
                            }
                        }
                        roueColor.index = roueColor.index -1;
                        // Passing below the first colour turns forward again: index 0, progression
                        // 0 and _Color2 set to colour 1, so the wheel needs at least two colours
                        // here.
                        if(roueColor.index<0)
                        {
                            sens = 1;
                            roueColor.index = 0;
                            roueColor.progression = 0;
                            if(projecteur.ListeProj.Count>0)
                               projecteur.ListeProj[0].material.SetColor("_Color2",roueColor.listeCouleur[1]);
                            if(projecteur.listeMatVolumetric.Count>0)
                            {
                                foreach(Material tmp in projecteur.listeMatVolumetric)
                                {
                                    tmp.SetColor("_Color2",roueColor.listeCouleur[1]);
                                }
                            }
                            
                        }
                        // After a turn this writes colour 0 as _Color, matching the pair the
                        // forward phase expects.
                        if(projecteur.ListeProj.Count>0)
                            projecteur.ListeProj[0].material.SetColor("_Color",roueColor.listeCouleur[roueColor.index]);

                        if(projecteur.listeMatVolumetric.Count>0)
                        {
                            foreach(Material tmp in projecteur.listeMatVolumetric)
                            {
                                tmp.SetColor("_Color",roueColor.listeCouleur[roueColor.index]);
                            }
                        }
                    }
                     // Written after the turn check, so a turn frame sends the 0 from the reset
                     // above.
                     roueColor.ColorSpeed = roueColor.progression;
                    if(projecteur.ListeProj.Count>0)
                            projecteur.ListeProj[0].material.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                    if(projecteur.listeMatVolumetric.Count>0)
                     {
                            foreach(Material tmp in projecteur.listeMatVolumetric)
                            {
                                tmp.SetFloat("_ColorSpeed", roueColor.ColorSpeed);
                            }
                     }
                }
                

            }
    }
}
