/*
 * Drives a beam's red, green and blue levels through a one-row texture that holds one pixel per
 * beam. Start calls init, which gives the first projector a new impact material, adds a volumetric
 * material to the shared list and builds the texture. Each Modifier call then writes one colour
 * channel into every pixel, or into the listed beams, and uploads the change with Apply.
 */
using UnityEngine;
using System.Collections.Generic;

public class RGBTexture : Effets {
    public Texture2D texture;
    public int nbFaisceaux;
    public Color RGB;

    private PresetData mPreset;
    public int valeurCourante ;

    public Texture2D texColor;


    // Use this for initialization
    public override void Awake () {
        base.Awake();
        nameEffets = "RGBTexture";
    }
    void Start () {
        init(6);
    }
	
    public void init(int nbFaisc) 
    {
        // Replaces the first projector's material, so earlier settings on its old material do not
        // carry over.
        Material tmpMat = new Material(projecteur.shaderImpact);
        
        tmpMat.SetTexture("_ShadowTex",texture);
        tmpMat.SetTexture("_FalloffTex",TextureManager.fogTex);
        projecteur.ListeProj[0].material = tmpMat;  

        Material mat = new Material(projecteur.shaderForVolumetric);
        mat.name = "volumetricMatTmp";
        projecteur.listeMatVolumetric.Add(mat);

        this.nbFaisceaux =  nbFaisc;
        
        // One pixel per beam, 6 wide from Start; point filtering stops neighbouring beam colours
        // from blending when sampled.
        texColor = new Texture2D(nbFaisc,1,TextureFormat.ARGB32,false,false);
        texColor.filterMode = FilterMode.Point;
        texColor.name="dynamique";
        
    }


    /// <summary>
    /// Needs init to have run, since texColor is created there. The value is read as 0..255 and
    /// scaled to 0..1, e.g. 128 becomes about 0.502.
    /// </summary>
    public override void Modifier(PresetData preset,int valeur)
    {
        mPreset = preset;
        valeurCourante = valeur;

        // Each beam's pixel keeps its other two channels; only the one of the preset changes.
        if(mPreset.type == lpPresetType.LP_PR_RED)
        {
           for(int i=0;i<nbFaisceaux;i++)
           {
                RGB = texColor.GetPixel(i,0);
                RGB.r = valeurCourante / 255f;
                texColor.SetPixel(i,0,RGB);
           }
        }
        if(mPreset.type == lpPresetType.LP_PR_GREEN)
        {
           for(int i=0;i<nbFaisceaux;i++)
           {
                RGB = texColor.GetPixel(i,0);
                RGB.g = valeurCourante / 255f;
                texColor.SetPixel(i,0,RGB);
           }
        }
        if(mPreset.type == lpPresetType.LP_PR_BLUE)
        {
           for(int i=0;i<nbFaisceaux;i++)
           {
                RGB = texColor.GetPixel(i,0);
                RGB.b = valeurCourante / 255f;
                texColor.SetPixel(i,0,RGB);
           }
        }
        // Apply uploads all SetPixel changes at once; without it the GPU copy keeps the old
        // colours.
        texColor.Apply();
    }
    /// <summary>
    /// Same channel update, limited to the beams named in listeBeam.
    /// </summary>
    public override void Modifier(PresetData preset,int valeur,List<int> listeBeam)
    {
        mPreset = preset;
        valeurCourante = valeur;

        // Each listed beam starts from its own pixel. An index outside the texture width is not
        // written.
        foreach(int ind in listeBeam)
        {        
            RGB = texColor.GetPixel(ind,0);
            if(mPreset.type == lpPresetType.LP_PR_RED)
            {
               RGB.r = valeurCourante / 255f;
               texColor.SetPixel(ind,0,RGB);
            }
            if(mPreset.type == lpPresetType.LP_PR_GREEN)
            {
               RGB.g = valeurCourante / 255f;
               texColor.SetPixel(ind,0,RGB);
            }
            if(mPreset.type == lpPresetType.LP_PR_BLUE)
            {
               RGB.b = valeurCourante / 255f;
               texColor.SetPixel(ind,0,RGB);
            }
        }
        texColor.Apply();
    }

    
}
