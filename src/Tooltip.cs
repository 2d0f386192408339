/*
 * Shows a shared tooltip panel for a UI element: on pointer enter it fills the text through
 * LangueManager.get, waits 0.4 s, places the panel at the element's position plus decal, then
 * hides it after 1 s. Leaving or disabling the element while visible hides it and stops that wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class Tooltip : MonoBehaviour, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler {
	public Text textTooltip;
	public string texte;
	public GameObject panelTooltip;
	public RectTransform tr;
	/// <summary>
	/// Set when the coroutine starts, so leaving during the 0.4 s wait also stops the panel from
	/// appearing.
	/// </summary>
	bool visible=false;

	public Vector3 decal= new Vector3(20,-30,0);

	void Start()
	{
		if(panelTooltip==null)
		{
			Debug.Log("panelTooltip est null sur "+name);
		}

		if(tr==null)
		{
			tr =panelTooltip.GetComponent<RectTransform>();
		}
	}


	 public void OnPointerEnter(PointerEventData data) {
		textTooltip.text=LangueManager.get(texte);
		// Moving it to last sibling draws the panel above the other UI siblings.
		tr.transform.SetAsLastSibling();
		StartCoroutine("tooltipActif");
	 }

	public IEnumerator tooltipActif()
	{
		visible =true;
		yield return new WaitForSeconds(0.4f);
		panelTooltip.transform.position = transform.position+decal;
		panelTooltip.SetActive(true);
		yield return new WaitForSeconds(1f);
		panelTooltip.SetActive(false);
		visible=false;
		yield return null;
	}

	public void OnPointerExit(PointerEventData data) {
		if(visible)
		{
			panelTooltip.SetActive(false);
			visible=false;
			StopCoroutine("tooltipActif");
		}
	}

	public void OnDisable()
	{
		if(visible)
		{
			panelTooltip.SetActive(false);
			visible=false;
			StopCoroutine("tooltipActif");
		}
	}
		
}
