/*
 * Combines the colours of a list of ColorDimmer entries into one colour, which is stored in
 * colorRes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DimmerColorMelange : MonoBehaviour {

	public List<ColorDimmer> listeDimmerColor;
	public Color colorRes;


	void Awake()
	{
		listeDimmerColor = new List<ColorDimmer>();
	}
	
	/// <summary>
	/// Folds the list pairwise, mixing each next colour into the running result; an empty list
	/// leaves colorRes unchanged.
	/// </summary>
	public void melangerAll()
	{
		if(listeDimmerColor.Count >1)
		{
			colorRes = melangeCouleur(listeDimmerColor[0].coul, listeDimmerColor[1].coul);
			for(int i = 2; i < listeDimmerColor.Count; i++)
			{
				colorRes = melangeCouleur(listeDimmerColor[i].coul,colorRes);
			}
		}
		else if(listeDimmerColor.Count ==1)
		{
			colorRes = listeDimmerColor[0].coul;
		}
	}



	
	//--------------------- Avancé -------------------------------------
	public Color melangeCouleur(Color src1, Color src2)
	{
		const float MAXCOLORVALUE = 255f;
		int R = (int)(0.75f*(Mathf.Max(src1.r*MAXCOLORVALUE,src2.r*MAXCOLORVALUE) +  (src1.r*MAXCOLORVALUE + src2.r*MAXCOLORVALUE)/2f));
		int G = (int)(0.75f*(Mathf.Max(src1.g*MAXCOLORVALUE,src2.g*MAXCOLORVALUE) +  (src1.g*MAXCOLORVALUE + src2.g*MAXCOLORVALUE)/2f));
		int B = (int)(0.75f*(Mathf.Max(src1.b*MAXCOLORVALUE,src2.b*MAXCOLORVALUE) +  (src1.b*MAXCOLORVALUE + src2.b*MAXCOLORVALUE)/2f));
		
		int maxcolor = Mathf.Max(R,G);
		maxcolor = Mathf.Max(maxcolor,B);
		if(maxcolor > 255)
		{
			R = R*255/maxcolor;
			G = G*255/maxcolor;
			B = B*255/maxcolor;
		}

		return new Color(R/MAXCOLORVALUE,G/MAXCOLORVALUE,B/MAXCOLORVALUE);
	}
}
