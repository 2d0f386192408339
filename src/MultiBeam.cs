/*
 * Clones the centre beam to build a row of beams under parent, registers each clone with the
 * sibling Projecteur, then moves the right edge and widens the BoxCollider to fit.
 */
using UnityEngine;

public class MultiBeam : MonoBehaviour {
	public int NbBeam =  1;
	public GameObject bordGauche, bordDroit, centre;
	public float decalage;
	public GameObject parent;
	/// <summary>
	/// centre already counts as one beam, so the loop adds nbLampe-1 clones; for example, nbLampe 3
	/// and decalage 0.5 place clones at z 0.5 and 1.0, and bordDroit at 1.0.
	/// </summary>
	public void init(int nbLampe){
		Projecteur proj = GetComponent<Projecteur> ();
		float decal = decalage;
		for (int i = 1; i < nbLampe; i++) {
			GameObject g = Instantiate (centre) as GameObject;
			g.transform.SetParent(parent.transform);
			g.transform.localPosition = new Vector3(0,0.023f,decal);
			g.transform.localRotation = Quaternion.identity;
			Projector projector = g.GetComponentInChildren<Projector> ();
			decal+=decalage;
			proj.ListeProj.Add (projector);
			proj.autrePointeur.Add (g.GetComponentInChildren<LineRenderer> ().gameObject);
		}
		bordDroit.transform.localPosition = new Vector3(0,0.023f,decal-decalage);
		NbBeam = nbLampe;
		modifierCollider ();
	}

	public void modifierCollider(){
		BoxCollider bo = GetComponent<BoxCollider> ();
		if(bo != null){
			Vector3 vec = bo.size;
			vec.x = NbBeam * decalage;
			bo.size = vec;
			Vector3 center = bo.center;
			center.x = -bo.size.x*0.5f + decalage*0.5f;
			bo.center = center;
		}else{
			Debug.Log("==> la box est null");
		}
	}
}
