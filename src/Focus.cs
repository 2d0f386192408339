using UnityEngine;

public class Focus : Effets
{
    int valeurDmx;
    public override void Awake()
    {
        base.Awake();
        nameEffets = "Focus";
    }
	// Use this for initialization
	void Start () 
     { 
		
	
	}
	
	public override void Modifier(PresetData preset, int adresse)
    {

        // The raw value is used with no preset mapping, always divided by 255, so a 16-bit value
        // gives a level far above 1.
        valeurDmx = adresse;

        
        // Only the first beam and volumetric material get focus.
        if (projecteur.listeMatVolumetric.Count > 0)
            projecteur.listeMatVolumetric[0].SetFloat("_Focus", (float)valeurDmx / 255.0f);
        if (projecteur.ListeProj.Count > 0)
            projecteur.ListeProj[0].material.SetFloat("_Focus", (float)valeurDmx / 255.0f);
    }
}
