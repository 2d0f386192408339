using UnityEngine;

/// <summary>
/// Only nomFichier is stored here; the lifecycle methods are empty.
/// </summary>
public class ImportManager : MonoBehaviour {

	public string nomFichier;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
