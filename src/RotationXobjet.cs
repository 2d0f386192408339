using UnityEngine;

/// <summary>
/// Sub-part of a fixture that the user turns about its local X axis (Tab picks the part, the
/// X-rotation field sets angle).
/// </summary>
public class RotationXobjet : MonoBehaviour {

	public float angle;
	/// <summary>True while this part is the one the X-rotation field drives.</summary>
	public bool actif;
	// Rest angles about Y and Z, kept when X changes.
	Vector3 repos;

	void Awake(){
		repos = transform.localEulerAngles;
	}

	public void rotationner(){
		transform.localRotation = Quaternion.Euler (angle, repos.y, repos.z);
	}

	public void Activer(){
		actif = true;
	}

	public void Desactiver(){
		actif = false;
	}
}
