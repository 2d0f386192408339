/*
 * Sets the speed of another effect from a channel value: Modifier finds the effect behind the
 * channel the preset targets and, when that is a pan or tilt movement, the effect on the matching
 * Tilt or Pan channel. modifierVitesse then writes the rescaled value to their vitesseEffets. The
 * targets are fields, so they persist between calls.
 */
using UnityEngine;

public class Vitesse : Effets
{
    private int valeurDmx;
    private PresetData mPreset;

    public Effets target;
    public Effets target2;


    public override void Awake()
    {
        base.Awake();
        nameEffets = "Vitesse";
    }

    // Use this for initialization
    void Start()
    {

    }

    // valeur entre 0 and 255
    public override void Modifier(PresetData preset, int valeur)
    {
        valeurDmx = valeur;
        mPreset = preset;
        // Target must be a valid channel index with at least one preset; the channel's last preset
        // effect is used, or its first preset if none is recorded. When the check fails, target
        // and target2 keep what an earlier call set, and the value still goes to them.
        if ((mPreset.Target != -1) && (mPreset.Target < projecteur.listeChannel.Count) && (projecteur.listeChannel[mPreset.Target].listePreset.Count > 0))
        {
            if (projecteur.listeChannel[mPreset.Target].lastPreset != null)
            {
                target = projecteur.listeChannel[mPreset.Target].lastPreset.effets;
            }
            else
            {
                target = projecteur.listeChannel[mPreset.Target].listePreset[0].effets;
            }

            // Pan and tilt move together, so the same speed goes to the channel named "Tilt", or
            // "Pan" in the reverse case (when that channel has a preset).
            target2 = null;
            if (target.nameEffets == "MouvementPan")
            {
                int indexAutre = getAutreChannel("Tilt");
                if (indexAutre != -1 && projecteur.listeChannel[indexAutre].listePreset.Count > 0)
                {
                    target2 = projecteur.listeChannel[indexAutre].listePreset[0].effets;
                }
            }


            if (target.nameEffets == "MouvementTilt")
            {
                int indexAutre = getAutreChannel("Pan");
                if (indexAutre != -1 && projecteur.listeChannel[indexAutre].listePreset.Count > 0)
                {
                    target2 = projecteur.listeChannel[indexAutre].listePreset[0].effets;
                }
            }
        }


        if ( (target != null))
        {
            modifierVitesse();
        }
    }

    void modifierVitesse()
    {
        // Linear map from [valeurMin, valeurMax] onto [ParamMin, ParamMax], without the 0.1 factor
        // Shutter uses. Example: 0-255 onto 0-10, value 51 gives 2.
        float valprev = (float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax -mPreset.valeurMin) * (mPreset.ParamMax - mPreset.ParamMin) + mPreset.ParamMin;
        if (target != null)
        {
            target.vitesseEffets = valprev;
        }
        if (target2 != null)
        {
            target2.vitesseEffets = valprev;
        }
    }
    int getAutreChannel(string nameChannel)
    {
        // Returns the index of the first channel whose name matches exactly, case included, or -1
        // when none does.
        int index = 0;
        foreach (ChannelData ch in projecteur.listeChannel)
        {
            if (ch.nameChannel.Equals(nameChannel))
            {
                return index;
            }
            index++;
        }
        return -1;
    }
}
