using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// On a numeric InputField: tracks whether the user is editing it (fields with necessiteFocus
/// apply typed values only then), locks the camera wheel and the Delete key meanwhile, and lets
/// the mouse wheel step the value by increment within [valmin, valmax].
/// </summary>
public class InputFieldEvent : MonoBehaviour, IPointerClickHandler {
	public bool necessiteFocus = false;
	public bool focus = false;
	public float increment = 1;
	public float valmax = 1000;
	public float valmin = -1000;

	InputField champ;

	void Awake(){
		champ = GetComponent<InputField> ();
		// The end of an edit (Enter or leaving the field) gives the wheel back to the camera.
		champ.onEndEdit.AddListener (finEdition);
	}

	public void OnPointerClick(PointerEventData data){
		// The field edited before loses its focus, as it would by losing the selection.
		if (DeselectionnerAll.forFocus != null) {
			DeselectionnerAll.forFocus.focus = false;
		}
		focus = true;
		DeselectionnerAll.forFocus = this;
		MouseOrbit.lockWheel = true;
	}

	void finEdition(string s){
		if (focus) {
			focus = false;
			MouseOrbit.lockWheel = false;
		}
	}

	void Update(){
		float roue = Input.GetAxis ("Mouse ScrollWheel");
		if (focus && roue != 0) {
			float val;
			if (float.TryParse (champ.text.Replace (",", "."), out val)) {
				val += roue > 0 ? increment : -increment;
				champ.text = Mathf.Max (valmin, Mathf.Min (valmax, val)).ToString ();
			}
		}
	}
}
