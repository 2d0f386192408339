/*
 * Fills a UI Text with the string LangueManager returns for key, on enable and again at start;
 * ReInit lets callers refresh it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyLocalization : MonoBehaviour {

    public string key;
    public Text texte;
	// Use this for initialization
	
    private void Awake()
    {
        if (texte == null) { texte = GetComponent<Text>(); }
    }

    public void OnEnable()
    {
        ReInit();
    }

    void Start () {
        texte.text = LangueManager.get(key);

    }

    public void ReInit()
    {
        texte.text = LangueManager.get(key);
    }

}
