/*
 * Holds one DMX channel's value and the presets that divide its value range, and passes value
 * changes to the preset whose valeurMin to valeurMax range contains the value. The first matching
 * preset in list order wins, so overlapping ranges resolve to the earlier one. modifierValeurDMX
 * acts only when the value differs from the last one handled. It sends -1 to the previously
 * matched preset when the new value falls in no preset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Channel
{
	public int valeurDmx;
	public int lastValeurDmx;
	public List<Preset> listePreset;
	public int nbPreset;
	public int targetChannel;
	public string name;
	public lpChannelType type;
	public int indType;
	public Color colorMin;
	public Color colorMax;
	public bool bMSB;
	public bool bLSB;
	public bool b2Presets;
	public int i16Bits;
	public int i2Presets;
	public int ParamMin;
	public int ParamMax;
	public List<byte> levelMinArray;
	public List<byte> levelMaxArray;
	public List<int> listeIndexBeam;
	private Preset lastPreset;
	public Channel channel2;
	public Channel()
	{
		listeIndexBeam = new List<int>();
		levelMinArray= new List<byte>();
		levelMaxArray= new List<byte>();
		listePreset= new List<Preset>();
	}
	public Channel(Channel c)
	{
		listeIndexBeam = new List<int>();
		listePreset= new List<Preset>();
		// Only LP_PR_COLOR presets are carried over, each as a new PresetCouleur. Of the other
		// fields, only nbPreset and type are copied.
		foreach(Preset p in c.listePreset) 
		{
			switch(p.type) 
			{
				case lpPresetType.LP_PR_COLOR:
					PresetCouleur pc = new PresetCouleur(p as PresetCouleur);
					listePreset.Add(pc);
					break;
			}
			
			
		}
		nbPreset = c.nbPreset;
		
		type = c.type;
		
		
	}         
	public Preset getPreset()
	{
		foreach(Preset p in listePreset) 
		{
				if(valeurDmx>= p.valeurMin && valeurDmx<=p.valeurMax)
				{
					return p;
				}
		}
		return null;
		
	}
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

	public void AjouterPreset(Preset p)
	{
		listePreset.Add(p);
		nbPreset ++;
	}

	public void modifierValeurDMX(int valeur)
	{
		valeurDmx = valeur;
		
		// lastValeurDmx starts at 0, so a first call with value 0 changes nothing.
		if(lastValeurDmx != valeurDmx)
		{
		Preset p = getPreset();
		if(p != null)
		{
			p.Modifier(valeurDmx);
			lastPreset = p;
		}
		else 
		{
			if(lastPreset != null)
			{
				lastPreset.Modifier(-1);
			}
			Debug.LogWarning(" preset est null, channel : "+ type);
		}
		lastValeurDmx = valeurDmx;
		}

	}
}
