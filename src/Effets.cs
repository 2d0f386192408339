/*
 * Base for fixture effect components: Awake takes the Projecteur on the same object when none is
 * assigned. Subclasses override the whole-fixture and per-beam Modifier variants, which do nothing
 * here.
 */
using UnityEngine;
using System.Collections.Generic;

public class Effets : MonoBehaviour {


    public float min ;
    public float max ;

    public Projecteur projecteur;
    public string nameEffets;
    public int indexChannel = -1;
    public float vitesseEffets = -1;
    protected int LastTarget =  -2;
    public float limiteMax = 255;
    
    public virtual void Awake()
    {
        if (projecteur == null)
        {
            projecteur = GetComponent<Projecteur>();
        }
    }
    public virtual void Modifier(PresetData preset, int valeur)
    {
    }
    public virtual void Modifier(PresetData preset, int valeur, List<int> listeBeam)
    {

    }
}
