/*
 * Holds a target object and a scene window; at start it only writes an obsolete notice to the log.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class ItemListeScene : MonoBehaviour {

    public GameObject cible;
    public WindowScene window;
    // Use this for initialization
    public void Start()
    {
        Debug.Log(" OBSOLETE");
        
    }


    public void OnSubmit()
    {
    }

    public void Click()
    {

    }

    public void DoubleClick()
    {

    }

    public void UpdateInfos()
    {

    }

    public void OnSubmit2()
    {
    }
}
