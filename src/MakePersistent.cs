using UnityEngine;

//Cette classe empeche la destruction du GO et le conserve en mémoire
public class MakePersistent : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The whole GameObject, not just this component, survives later scene loads. It must be a
		// root object.
		DontDestroyOnLoad (this);
	}
}
