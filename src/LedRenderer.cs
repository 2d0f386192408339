/*
 * Base for renderers that need a MeshRenderer and MeshFilter; each virtual point, line, mesh and
 * save/load method is empty, so a subclass that does not override one gets a no-op.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class LedRenderer : MonoBehaviour {

    public virtual void AjouterPoint(Vector3 position) { }
    public virtual void AjouterLignes(Vector3 position) { }
    public virtual void SupprimerPoint() { }
    public virtual void GenererMesh() { }
    public virtual void sauvegarderSurfaceObjet(string name) { }
    public virtual void chargerSurfaceObjet(string name) { }
	
}
