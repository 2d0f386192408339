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
	
	public override void Modifier(PresetData preset, int valeur)
    {

        // The value is mapped linearly from the preset's range onto ParamMin..ParamMax (0..1 for
        // the default preset, 8 or 16 bits); leaving the preset (-1) gives 0.
        valeurDmx = valeur;
        float focus = 0;
        if (valeur != -1)
            focus = ((float)(valeurDmx - preset.valeurMin) / (float)(preset.valeurMax - preset.valeurMin)) * (preset.ParamMax - preset.ParamMin) + preset.ParamMin;

        // Every beam and volumetric material gets focus.
        foreach (Material m in projecteur.listeMatVolumetric)
            m.SetFloat("_Focus", focus);
        foreach (Projector p in projecteur.ListeProj)
            p.material.SetFloat("_Focus", focus);
    }
}
