using UnityEngine;

/// <summary>
/// Defaults of the new-scene dialog.
/// </summary>
public class initNewScene : MonoBehaviour {
	public MenuBarController menuBar;

	/// <summary>
	/// Makes feet the unit proposed for a new scene.
	/// </summary>
	public void piedsParDefaut(){
		menuBar.toggleUniteMetre.isOn = false;
	}
}
