using UnityEngine;

/// <summary>
/// Laser beam of a laser fixture: its renderer's first material is the fixture's volumetric
/// material, and the laser effects turn, scale and colour this object.
/// </summary>
public class LaserRenderer : MonoBehaviour {

	/// <summary>
	/// Inverse of the body's scale, so the beam keeps its own size when the body is resized; the
	/// laser zoom scales from it.
	/// </summary>
	public Vector3 scaleProportion = new Vector3 (1, 1, 1);
}
