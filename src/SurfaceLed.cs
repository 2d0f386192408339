using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pixel texture of an LED surface (Glow fixture): one pixel per LED cell, cell i at
/// (i % nbX, nbY-1-i/nbX); the colour effects write it and it is shown through matForGlow.
/// </summary>
public class SurfaceLed : MonoBehaviour {

	public Projecteur projecteur;
	public Texture2D texDyn;
	public int nbX = 1;
	public int nbY = 1;

	/// <summary>
	/// Called once projecteur is set and initialised: the grid size comes from the profile's beam
	/// positions (distinct x and y values), else from the inspector; all cells start black.
	/// </summary>
	public void initialisation(){
		if (projecteur.profile != null && projecteur.profile.beamPosArray.Count > 0) {
			List<float> lesX = new List<float> ();
			List<float> lesY = new List<float> ();
			foreach (Vector2 pos in projecteur.profile.beamPosArray) {
				if (!lesX.Contains (pos.x)) lesX.Add (pos.x);
				if (!lesY.Contains (pos.y)) lesY.Add (pos.y);
			}
			nbX = lesX.Count;
			nbY = lesY.Count;
		}
		texDyn = new Texture2D (nbX, nbY, TextureFormat.ARGB32, false);
		texDyn.name = "texDyn";
		texDyn.filterMode = FilterMode.Point;
		texDyn.wrapMode = TextureWrapMode.Clamp;
		for (int i = 0; i < nbX * nbY; i++) {
			texDyn.SetPixel (i % nbX, i / nbX, Color.black);
		}
		texDyn.Apply ();
		if (projecteur.matForGlow != null) {
			projecteur.matForGlow.mainTexture = texDyn;
		}
	}
}
