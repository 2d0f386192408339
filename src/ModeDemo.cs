/*
 * Puts this overlay on top each time it is enabled. It hides itself after about 3.8 s, or on a
 * left click once the first 0.8 s have passed.
 */
using UnityEngine;
using System.Collections;

public class ModeDemo : MonoBehaviour {

    bool encours;
	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {
        encours = false;
        this.transform.SetAsLastSibling(); // l'affiche en premier plan
        StartCoroutine("patienter");
    }

	// Update is called once per frame
	void Update () {
        if(encours && Input.GetMouseButtonDown(0))
            this.gameObject.SetActive(false);
	}


    public IEnumerator patienter()
    {
       yield return new WaitForSeconds(0.8f);
        encours = true;

        yield return new WaitForSeconds(3f);
        
        if (this.gameObject.activeSelf == true)
            this.gameObject.SetActive(false);

        yield return null;

    }


}
