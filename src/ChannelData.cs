/*
 * A component form of a DMX channel on a Projecteur that supports 16-bit pairs, in which the
 * partner channel sits at index i16Bits in proj.listeChannel. On a value change, modifierValeurDMX
 * combines the pair into valeurMod and finds the preset covering this channel's own 8-bit value.
 * It passes valeurMod to that preset, per listed beam when listeIndexBeam is not empty. lastPreset
 * receives -1 when the matched preset changes type or when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChannelData : MonoBehaviour 
{
	public int valeurDmx;
	public List<PresetData> listePreset;
	public int nbPreset;
	public string nameChannel;
	public lpChannelType type;
	
	public PresetData lastPreset; 
	 
	public ChannelData channel2;
	public bool bMSB;
	public bool bLSB;
	public bool b2Presets;
	public int i16Bits;
	public int i2Presets;


	public List<int> listeIndexBeam;
	public int targetChannel;
	public int ParamMin;
	public int ParamMax;

	public Projecteur proj;

	/// <summary>
	/// Starts at -1, and Awake sets it again, so the first modifierValeurDMX call runs even for
	/// value 0.
	/// </summary>
	public int lastValeurDmx=-1;

	public ChannelData()
	{
	}
    /// <summary>
    /// Awake this instance.
    /// </summary>
	 
	public void Awake()
	{
		listePreset = new List<PresetData> ();
		listeIndexBeam = new List<int> ();
		proj = this.GetComponent<Projecteur> (); 
		 lastValeurDmx=-1;
			
		
	}

	/// <summary>
	/// Gets the preset.
	/// </summary>
	/// <returns>The preset.</returns>
	public PresetData getPreset()
	{
			foreach(PresetData p in listePreset) 
			{
				if(valeurDmx>= p.valeurMin && valeurDmx<=p.valeurMax)
				{
					return p;
				}
			}
			// An LSB channel with no matching preset of its own falls back to its partner's
			// lastPreset.
			if(bLSB)
			{
				return proj.listeChannel[i16Bits].lastPreset;
			}
			return null;
		
	}
	/// <summary>
	/// Gets the index du preset.
	/// </summary>
	/// <returns>The index.</returns>
	public int getIndex()
	{
			for(int i=0;i<listePreset.Count;i++) 
			{
				if(valeurDmx>=listePreset[i].valeurMin  && valeurDmx<=listePreset[i].valeurMax)
				{
					return i;
				}
			}
			return -1;
		
	}



	public int getValeurMax(PresetData p)
	{
		
		int val = 255;
	    if(bLSB)
		{
			// Maps an 8-bit bound onto the 16-bit range. An LSB channel puts it under MSB 255, so
			// 20 gives 65300. An MSB channel puts it over LSB 255, so 20 gives 5375.
			val = Get16BitsValue (255,p.valeurMax);
		}
		else
		if(bMSB)
		{
			val = Get16BitsValue (p.valeurMax,255);
		}
		else
		{
			val = p.valeurMax; 
		}
		return Mathf.Min(val,65535);
		
	}
	public int getValeurMin(PresetData p)
	{

		int val = 0;
	    if(bLSB)
		{
			val = Get16BitsValue (0,p.valeurMin);
		}
		else
		if(bMSB)
		{
			val = Get16BitsValue (p.valeurMin,0);
		}
		else
		{
			val = p.valeurMin; 
		}
		return val;
	}



	/// <summary>
	/// Ajoutes the preset.
	/// </summary>
	/// <param name="p">P.</param>
	public void AjouterPreset(PresetData p)
	{
		listePreset.Add(p);
		nbPreset ++;
	}

	/// <summary>
	/// Mofie la valeur dmx a modifier
	/// </summary>
	/// <param name="valeur">Valeur.</param>
	public void modifierValeurDMX(int valeur)
	{
		valeurDmx = valeur;
		if(lastValeurDmx != valeurDmx)
		{
		int valeurMod = valeurDmx; 
		if(bLSB)
		{
			int msb = proj.listeChannel[i16Bits].valeurDmx;
			valeurMod = Get16BitsValue(msb,valeurDmx);
		}
		else
		if(bMSB)
		{
			int lsb = proj.listeChannel[i16Bits].valeurDmx;
			valeurMod = Get16BitsValue(valeurDmx,lsb);   
		}
		// The lookup matches on the raw valeurDmx, while the preset receives the combined
		// valeurMod.
		PresetData p = getPreset();
		if(p != null)
		{
			
		 if(lastPreset != null && lastPreset.type != p.type){
				lastPreset.Modifier(-1);
			}

		
			if(listeIndexBeam.Count ==0)
			p.Modifier(valeurMod);
			else
			
			p.Modifier(valeurMod,listeIndexBeam);
			
			lastPreset=p;
		}
		else if(lastPreset != null){
			lastPreset.Modifier(-1);
		}	
		lastValeurDmx = valeurDmx;
		}
	}

	public int Get16BitsValue(int nMSBLevel, int nLSBLevel)
	{
		// The shift binds tighter than the OR, so (1, 2) gives 256 | 2 = 258.
		return nLSBLevel | nMSBLevel << 8;
	}
}
