/*
 * Plain data holder for a material's texture string, name and diffuse colour.
 */
using UnityEngine;

public class stockageMat {
	public string texture;
	public string name;
	public Color diffuse;
}
