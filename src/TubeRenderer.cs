using UnityEngine;

/// <summary>
/// LED surface drawn by the user, rebuilt from a patch entry &lt;modele Path="Surface"&gt;: it carries a
/// Glow Projecteur and a SurfaceLed so the colour effects drive it like an LED fixture.
/// </summary>
public class TubeRenderer : LedRenderer {

	/// <summary>
	/// No storage format for drawn surfaces exists (saving only logs the name), so the surface
	/// comes back as a single LED cell with its own glow material.
	/// </summary>
	public override void chargerSurfaceObjet(string name){
		Debug.Log ("chargerSurfaceObjet " + name + " : aucune surface enregistree, une seule cellule");
		Projecteur proj = gameObject.AddComponent<Projecteur> ();
		proj.typeproj = Projecteur.TypeProjecteur._Glow;
		proj.matForGlow = new Material (Shader.Find ("Transparent/Diffuse"));
		proj.matForGlow.name = name;
		GetComponent<MeshRenderer> ().material = proj.matForGlow;
		SurfaceLed sl = gameObject.AddComponent<SurfaceLed> ();
		sl.projecteur = proj;
		sl.initialisation ();
	}
}
