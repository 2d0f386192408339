using UnityEngine;

/// <summary>
/// Tabs of the options window: each button shows its own page and hides the other one.
/// </summary>
public class OngletManager : MonoBehaviour {
	public GameObject onglet1;
	public GameObject onglet2;

	public void clickButton1(){
		onglet1.SetActive (true);
		onglet2.SetActive (false);
	}

	public void clickButton2(){
		onglet1.SetActive (false);
		onglet2.SetActive (true);
	}
}
