using UnityEngine;

/// <summary>
/// On a +/- step button of the layout panel (a click steps once through the button's own onClick); the panel
/// shows or hides its object and sets incr, its step in the units of the field beside it.
/// </summary>
public class ButtonEvent : MonoBehaviour {
	public float incr = 0.01f;
}
