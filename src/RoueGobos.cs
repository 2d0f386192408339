/*
 * Simulates one gobo wheel of a fixture. Modifier takes a preset and DMX value and then selects a
 * gobo by name, sets a fixed gobo angle, arms continuous rotation or shake, or turns on wheel
 * scrolling. indiceRoue switches the shader property names between wheel 1 and wheel 2, so one
 * class serves both. In simulator mode, Update runs the per-frame scrolling, rotation and shake
 * chosen by modeDefilement and modeFunction. Every change goes as textures or floats to all
 * volumetric materials and to the first projector material, and RotationRoueGobos can also move
 * this wheel's tps and index.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoueGobos : Effets
{

    /// <summary>
    /// Shader property names for the sharp and blurred gobo; indiceRoue(2) must run before the
    /// first write for wheel 2 to use its own slots.
    /// </summary>
    public string ProjRoue = "_ShadowTex";
    public string ProjRoueFlou = "_NoiseTex";
    
    /// <summary>
    /// Both lists are read with the same index, so they need the same length and order.
    /// </summary>
    public List<Texture2D> listeGobos;
    public List<Texture2D> listeGobosFlou;
    public PresetData mPreset;
    public int valeurDmx;
    /// <summary>
    /// Fraction of a turn built up since the last scroll step; RotationRoueGobos also advances it.
    /// </summary>
    public float tps;
    public int index;
    public int numRoue;
    public bool modeDefilement;
    /// <summary>
    /// nFunction of the last gobo preset. Update spins the gobo for 1 and shakes it for 3; 0 and 2
    /// are static.
    /// </summary>
    public int modeFunction;
    /// <summary>
    /// Gobo angle in radians written to nomParam; indexation sets it outright and tourner adds to
    /// it.
    /// </summary>
    public float RotationGobo1Speed;
    /// <summary>
    /// Current shake offset, held within ±0.25 by Shake; a non-zero value tells Modifier a shake is
    /// still applied.
    /// </summary>
    public float decal; 
    public string nomParam = "_RotationGobo1Speed";
    public string nomParamShake = "_Shake";
    /// <summary>
    /// Signs kept across frames: sens for the shake, direction for bouncing scroll and sensRot for
    /// rotation.
    /// </summary>
    private float sens = 1;
    private int direction = 1;
    private float sensRot=1;
    public override void Awake()
    {
        base.Awake();
        nameEffets = "RoueGobos";
        listeGobos = new List<Texture2D>();
        listeGobosFlou = new List<Texture2D>();
    }

    // Use this for initialization
    void Start()
    {
    }
    public void  indiceRoue(int num)
    {
        // Wheel 1 and 2 map to numRoue 0 and 1 and to their own shader properties; any other
        // number leaves the current settings.
        if (num == 1)
        {
            numRoue = 0;
            ProjRoue = "_ShadowTex";
            nomParam = "_RotationGobo1Speed";
            nomParamShake = "_Shake";
            ProjRoueFlou = "_NoiseTex";
        }
        if (num == 2)
        {
            numRoue = 1;
            ProjRoue = "_ShadowTex2";
            nomParam = "_RotationGobo2Speed";
            nomParamShake = "_Shake2";
            ProjRoueFlou = "_NoiseTex2";
        }
    }
    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;
        // Leaving the slot for another preset type stops its spin or shake.
        if (valeur == -1)
        {
            modeFunction = 0;
            ReInitShake();
            return;
        }
        if (mPreset.type == lpPresetType.LP_PR_GOBO)
        {
            // Every gobo preset stops scrolling first, so selecting a gobo overrides a running
            // wheel rotation.
            modeDefilement = false;
            // nFunction 0 is a plain gobo: a leftover shake is cleared, and modeFunction 0 stops
            // per-frame rotation and shake.
            if (mPreset.nFunction == 0)
            {
                if (decal != 0)
                {
                    ReInitShake();
                }
                changeGobos();
                modeFunction = 0;
                modeDefilement = false;
            }
            else if (mPreset.nFunction == 1)
            {
                // nFunction 1 adds continuous rotation; tourner runs each frame once modeFunction
                // is set below.
                if (decal != 0)
                {
                    ReInitShake();
                }
                changeGobos();
                
            }
            else if (mPreset.nFunction == 2)
            {
                if (decal != 0)
                {
                    ReInitShake();
                }
                // nFunction 2 is a fixed angle. limiteMax receives the width of this preset's DMX
                // range on the channel, and indexation converts the value to an angle once, here.
                limiteMax = projecteur.listeChannel[indexChannel].getValeurMax(mPreset)-projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
                changeGobos();
                indexation();
            }
            else if (mPreset.nFunction == 3)
            {
                // nFunction 3 adds a shake driven each frame by Shake.
                changeGobos();
            }
            // Saved after the branch, so any nFunction other than 1 or 3 leaves Update with no
            // per-frame gobo motion.
            modeFunction = mPreset.nFunction;
        }
        if (mPreset.type == lpPresetType.LP_PR_GOBO_WHEEL_ROT)
        {
            // A wheel-rotation preset only turns scrolling on. modeFunction keeps its last value,
            // so rotation or shake can run alongside it.
            modeDefilement = true;
        }
    }
    public void Update()
    {
        if (ModeManager.mode == ModeManager.TypeMode._SIMULATOR)
        {
            // Scrolling, rotation and shake are separate checks, so more than one can run in the
            // same frame.
            if (modeDefilement)
                Defilement();
            if (modeFunction == 1)
                tourner();
            if (modeFunction == 3)
                Shake();
        }
    }
    /// <summary>
    /// Matches the texture name with the file name of the preset icon. If nothing matches, it
    /// returns 0 and shows the first gobo without updating index.
    /// </summary>
    private int getIndex()
    {
        for (int i = 0; i < listeGobos.Count; i++)
        {
            if (System.IO.Path.GetFileNameWithoutExtension(mPreset.icone.Replace("\\", "/")) == listeGobos[i].name)
            {
                index = i;
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// The range check fails only on an empty wheel, and then nothing is written. decal is zeroed
    /// here in the field; the shader's shake value is written by Shake or ReInitShake.
    /// </summary>
    public void changeGobos()
    {
        int indiceGobo = getIndex();
        if (indiceGobo >= 0 && indiceGobo < listeGobos.Count)
        {
 	        decal=0;
  	        if (projecteur.listeMatVolumetric.Count > 0)
	        {
	        foreach(Material _mat in projecteur.listeMatVolumetric)
	        {
	            _mat.SetTexture(ProjRoue, listeGobos[indiceGobo]);
	            _mat.SetTexture(ProjRoueFlou, listeGobosFlou[indiceGobo]);
	        }
	        }
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetTexture(ProjRoue, listeGobos[indiceGobo]);
                projecteur.ListeProj[0].material.SetTexture(ProjRoueFlou, listeGobosFlou[indiceGobo]);
            }
        }
    }
    public void Defilement()
    {
        // nType 0 scrolls forward, 1 backward and 2 bounces; other values do nothing.
        if (mPreset != null)
        {
            if (mPreset.nType == 0)
                DefilementPositif();
            if (mPreset.nType == 1)
                DefilementNegatif();
            if (mPreset.nType == 2)
                DefilementAllerRetour();
        }
    }
    /// <summary>
    /// Turns per second come from ParamMin and ParamMax scaled by 0.1, or from vitesseEffets/10000
    /// when that is set; a step fires every 1/Count of a turn. For example, ParamMax 10 with the
    /// value at valeurMax gives one turn per second.
    /// </summary>
    private void DefilementPositif()
    {
        float ValMin = mPreset.ParamMin * 0.1f;
        float ValMax = mPreset.ParamMax * 0.1f;
        float hzCurrent=0;
        if (vitesseEffets >= 0) // le client a choisi en manuel une valeur
            {
            hzCurrent = vitesseEffets / 10000f;
            }
	    else
	      {
            hzCurrent=(float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ValMax - ValMin) + ValMin;
		 }
        tps += Time.deltaTime * hzCurrent;
        if (tps > 1f / listeGobos.Count)
        {
            tps = 0;
            // Wraps from the last gobo back to 0.
            index = (index + 1) % listeGobos.Count;
            if (projecteur.listeMatVolumetric.Count > 0)
            {
	        foreach(Material _mat in projecteur.listeMatVolumetric)
	        {
                _mat.SetTexture(ProjRoue, listeGobos[index]);
                _mat.SetTexture(ProjRoueFlou, listeGobosFlou[index]);
            }
            }
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetTexture(ProjRoue, listeGobos[index]);
                projecteur.ListeProj[0].material.SetTexture(ProjRoueFlou, listeGobosFlou[index]);
            }
        }
    }
    /// <summary>
    /// Mirror of the forward step; index 0 wraps to the last gobo.
    /// </summary>
    private void DefilementNegatif()
    {
        float ValMin = mPreset.ParamMin * 0.1f;
        float ValMax = mPreset.ParamMax * 0.1f;
        float hzCurrent=0;
        if (vitesseEffets >= 0) // le client a choisi en manuel une valeur
            {
            hzCurrent = vitesseEffets / 10000f;
            }
	    else
	      {
            hzCurrent=(float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ValMax - ValMin) + ValMin;
		 }
        tps += Time.deltaTime * hzCurrent;
        if (tps > 1f / listeGobos.Count)
        {
            tps = 0;
            index--;
            if (index < 0)
            {
                index = listeGobos.Count - 1;
            }
            if (projecteur.listeMatVolumetric.Count > 0)
            {
	        foreach(Material _mat in projecteur.listeMatVolumetric)
	        {
                _mat.SetTexture(ProjRoue, listeGobos[index]);
                _mat.SetTexture(ProjRoueFlou, listeGobosFlou[index]);
           }
            }
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetTexture(ProjRoue, listeGobos[index]);
                projecteur.ListeProj[0].material.SetTexture(ProjRoueFlou, listeGobosFlou[index]);
            }
        }
    }
    /// <summary>
    /// Adds 2π·hz·deltaTime to the angle each frame, so hz is turns per second. In DMX mode the
    /// value is first placed on 0..255 within the channel's min and max for this preset, then
    /// mapped between ParamMin/10 and ParamMax/10. For example, ParamMin 0, ParamMax 20 and a
    /// mid-range value give about one turn per second.
    /// </summary>
    public void tourner()
    {
        float ValMin = mPreset.ParamMin * 0.1f;
        float ValMax = mPreset.ParamMax * 0.1f;
        float hzCurrent=0;
        
        
        if (vitesseEffets >= 0) // le client a choisi en manuel une valeur
            {
            hzCurrent = vitesseEffets / 10000f;
            }
	    else
	      {
	        float dmxMax = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
		    float dmxMin = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
		    float current = 255 * (valeurDmx - dmxMin) / (dmxMax-dmxMin);
			hzCurrent = current/255f * (ValMax - ValMin) + ValMin;
 		 }
        // effectRot 0 turns one way and 1 the other. With 2, the sign flips when the angle reaches
        // 0 or 2π, so the gobo rocks through one turn and back. Other values keep the last sign.
        if(mPreset.effectRot==0)
        {
             sensRot = 1;
        }
        if(mPreset.effectRot==1)
        {
            sensRot = -1;
        }
        if(mPreset.effectRot==2)
        {
            if(RotationGobo1Speed<=0)
                sensRot = 1;
            if(RotationGobo1Speed>=2*Mathf.PI)
                sensRot = -1;
        }

        RotationGobo1Speed += 2 * Mathf.PI * hzCurrent * Time.deltaTime * sensRot;
        if (projecteur.listeMatVolumetric.Count > 0)
        {
	        foreach(Material _mat in projecteur.listeMatVolumetric)
	        {
                _mat.SetFloat(nomParam, RotationGobo1Speed);
            }
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat(nomParam, RotationGobo1Speed);
        }
    }
    /// <summary>
    /// Sets the angle from the DMX value in one step, unlike tourner, which accumulates it.
    /// </summary>
    public void indexation()
    {
        float dmxMax,dmxMin,current;
        float angleDegre ;

         dmxMax=projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
         dmxMin =projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
         // For example, on a 0 to 255 channel with ParamMin 0 and ParamMax 360, a DMX value of 128
         // gives about 180.7°, which becomes about 3.15 rad; the angle starts at ParamMin.
         current =255 * (valeurDmx-dmxMin) / (dmxMax-dmxMin);
         angleDegre = current * (mPreset.ParamMax-mPreset.ParamMin) / 255f + mPreset.ParamMin;
         RotationGobo1Speed = angleDegre * Mathf.PI / 180;

        if (projecteur.listeMatVolumetric.Count > 0)
        {
	        foreach(Material _mat in projecteur.listeMatVolumetric)
                _mat.SetFloat(nomParam, RotationGobo1Speed);
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat(nomParam, RotationGobo1Speed);
        }
    }
    /// <summary>
    /// Same linear mapping as the scrolling code, but returns 0 when there is no preset or its DMX
    /// range is empty, so Shake then stays still.
    /// </summary>
    private float getValeur(int valDmx)
    {
        if (mPreset != null && mPreset.valeurMax != mPreset.valeurMin)
        {
            float ValMin = mPreset.ParamMin * 0.1f;
            float ValMax = mPreset.ParamMax * 0.1f;
            float hzCurrent = (float)(valDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ValMax - ValMin) + ValMin;
            return hzCurrent;
        }
        return 0;
    }
    /// <summary>
    /// decal moves at hzCurrent units per second and reverses at ±0.25, clamped so it stays inside
    /// the bounds. At 1.0 it crosses from -0.25 to 0.25 in 0.5 s, so a full back-and-forth takes 1
    /// s.
    /// </summary>
    public void Shake()
    {
       float hzCurrent=0;
        if (vitesseEffets >= 0) // le client a choisi en manuel une valeur
            {
            hzCurrent = vitesseEffets / 10000f;
            }
	    else
     	    hzCurrent = getValeur(valeurDmx);
	    
        decal += Time.deltaTime * hzCurrent * sens;
        if (decal > 0.25f)
        {
	     decal = 0.25f;
            sens = -1;
        }
        if (decal <  -0.25f)
        {
	     decal= -0.25f;
            sens = 1;
        }
        if (projecteur.listeMatVolumetric.Count > 0)
        { 
	        foreach(Material _mat in projecteur.listeMatVolumetric)
	        {
                _mat.SetFloat(nomParamShake, decal);
            }
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat(nomParamShake, decal);
        }
    }
    /// <summary>
    /// Zeroes the offset and writes 0 to the shake property of every material, so the gobo returns
    /// to rest at once.
    /// </summary>
    public void ReInitShake()
    {
        decal = 0;
        if (projecteur.listeMatVolumetric.Count > 0)
        {
	        foreach(Material _mat in projecteur.listeMatVolumetric)
                _mat.SetFloat(nomParamShake, 0);
        }
        if (projecteur.ListeProj.Count > 0)
        {
            projecteur.ListeProj[0].material.SetFloat(nomParamShake, 0);
        }
    }
    /// <summary>
    /// Uses this instance's own direction field; with 3 gobos the sequence is 0, 1, 2, 1, 0, 1 and
    /// so on.
    /// </summary>
    public void DefilementAllerRetour()
    {
        float ValMin = mPreset.ParamMin * 0.1f;
        float ValMax = mPreset.ParamMax * 0.1f;
        float hzCurrent=0;
        if (vitesseEffets >= 0) // le client a choisi en manuel une valeur
            {
            hzCurrent = vitesseEffets / 10000f;
            }
	    else
	      {
            hzCurrent=(float)(valeurDmx - mPreset.valeurMin) / (float)(mPreset.valeurMax - mPreset.valeurMin) * (ValMax - ValMin) + ValMin;
		 }
        tps += Time.deltaTime * hzCurrent;
        if (tps > 1f / listeGobos.Count)
        {
            tps = 0;
            // The bound tests use <= and >=, so an index pushed out of range still reverses; the
            // step is clamped to the wheel (e.g. on the first gobo going back, or with one gobo).
            index = Mathf.Clamp(index + direction, 0, listeGobos.Count - 1);
            if (index <= 0)
            {
				direction=1;
            }
             if ( index >= listeGobos.Count - 1)
            {
				direction=-1;
            }
            if (projecteur.listeMatVolumetric.Count > 0)
            {
	        foreach(Material _mat in projecteur.listeMatVolumetric)
	        {
                _mat.SetTexture(ProjRoue, listeGobos[index]);
                _mat.SetTexture(ProjRoueFlou, listeGobosFlou[index]);
            }
            }
            if (projecteur.ListeProj.Count > 0)
            {
                projecteur.ListeProj[0].material.SetTexture(ProjRoue, listeGobos[index]);
                projecteur.ListeProj[0].material.SetTexture(ProjRoueFlou, listeGobosFlou[index]);
            }
        }
    }
}
