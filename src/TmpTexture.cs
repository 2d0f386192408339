using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on every OBJ model: the OBJ loader puts here the full paths of the texture files its
/// model uses; scene loading copies them into GizmoSelect.nametexture so saves can copy them.
/// </summary>
public class TmpTexture : MonoBehaviour {
	public List<string> texName = new List<string>();
}
