using UnityEngine;

/// <summary>
/// One material record read from a scene or patch file, queued until SceneManager.updateMaterialObjet
/// applies it to the loaded object.
/// </summary>
public class stockageMaterial {
	public GameObject parent;
	public string target;
	public int indiceMat;
	public string nameTexture;
	public Color coul;
	// A Material element without UV keeps the texture at scale 1.
	public Vector2 uvTexture = Vector2.one;
}
