using UnityEngine;

/// <summary>
/// Volumetric cone of one beam, on a child of the beam's Projector. Nothing is drawn: the cone is
/// kept as numbers (opening, lens radius, length) and its renderer, when there is one,
/// shows the beam's volumetric material.
/// </summary>
public class CreateCone : MonoBehaviour {

	/// <summary>Lens radius; the caller moves the source back so the cone apex sits behind the lens.</summary>
	public float radiusTop = 0.05f;
	/// <summary>Opening in degrees given to CreationCone or by the last zoom (Projecteur.lastValeur), the reference of nouveauAngle.</summary>
	public float angleOuverture;
	/// <summary>Current opening in degrees, after beam-angle, zoom and frost changes.</summary>
	public float angleCourant;
	public float longueur;
	public Projecteur projecteur;

	/// <summary>
	/// Builds the cone of beam beamIndex for an opening in degrees, with the fixture's cone length
	/// and the volumetric material of that beam.
	/// </summary>
	public void CreationCone(int openingDeg, int beamIndex){
		Transform t = transform;
		while (t.GetComponent<Projecteur> () == null) {
			t = t.parent;
		}
		projecteur = t.GetComponent<Projecteur> ();
		angleOuverture = openingDeg;
		longueur = projecteur.longueurCone;
		MeshRenderer rendu = GetComponent<MeshRenderer> ();
		if (rendu != null && beamIndex < projecteur.listeMatVolumetric.Count) {
			rendu.material = projecteur.listeMatVolumetric [beamIndex];
		}
		nouveauAngle (1);
	}

	/// <summary>
	/// Sets the opening to factor times angleOuverture (absolute, not cumulative).
	/// </summary>
	public void nouveauAngle(float factor){
		angleCourant = factor * angleOuverture;
	}

	/// <summary>
	/// Zoom and frost: the opening and its reference become angleMin x scale, like the projectors' field of view.
	/// </summary>
	public void ZoomCylTr(float scale, float angleMin, float angleMax){
		angleOuverture = angleCourant = angleMin * scale;
	}
}
