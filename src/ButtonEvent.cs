using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// On a +/- step button of the layout panel: a click steps once through the button's own onClick;
/// held down, it keeps stepping its slider by incr (in the units of the field shown beside it).
/// </summary>
public class ButtonEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public float incr = 0.01f;
	public Slider slider;
	public bool moins = false;

	public void OnPointerDown(PointerEventData data){
		StartCoroutine ("repeter");
	}

	public void OnPointerUp(PointerEventData data){
		StopCoroutine ("repeter");
	}

	IEnumerator repeter(){
		yield return new WaitForSeconds (0.5f);
		while (true) {
			// The layout sliders count tenths of the value shown in their field; the slider keeps
			// the value within its range.
			slider.value += (moins ? -incr : incr) * 10;
			yield return new WaitForSeconds (0.1f);
		}
	}
}
