using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A candidate attachment point shown on a truss; hovering previews a truss there, clicking
/// confirms it.
/// </summary>
public class trussSelected : MonoBehaviour
{
    public string path = "";
    public Vector3 decalage;
    public Transform parent;
    public List<Quaternion> listePivot;
    public int indice;
    public TrussManager trussManager;
    public GameObject attacher;



    void Awake()
    {
        if (trussManager == null)
            trussManager = GameObject.Find("Managers").GetComponent<TrussManager>();
    }
    // Use this for initialization
    void Start()
    {
    }

    public Vector3 getEulerAngle()
    {
        // An index outside listePivot yields zero rather than throwing.
        if (indice >= 0 && indice < listePivot.Count)
            return listePivot[indice].eulerAngles;
        return Vector3.zero;
    }

    public void OnMouseEnter()
    {
        Vector3 posA =  parent.transform.position;
        Quaternion rotA =  transform.parent.rotation;
        trussManager.placerTruss(posA, rotA, decalage, transform.position, this.gameObject);
    }

    public void OnMouseExit()
    {
        trussManager.DetruireTruss();
    }
    public void OnMouseDown()
    {
        // A refused truss (demo cap) leaves the marker free; a hung one takes it.
        if (!trussManager.ValiderTruss(this.gameObject))
            return;
        this.gameObject.SetActive(false);


        //on desactive toutes les fleches orthogonal pour réduire les calcul par la suite.
        TrussAuto trussAuto = parent.gameObject.GetComponent<TrussAuto>();
        if (trussAuto != null)
        {
            foreach (TrussAttach attache in trussAuto.ListeAttach)
            {
                foreach (trussSelected marqueur in attache.ListeOrientation)
                {
                    //si c'est une truss orthogonal alors on sprime !!!
                    if(Vector3.Distance(marqueur.transform.position,this.gameObject.transform.position) < 0.01f){
                        marqueur.gameObject.SetActive(false);
                    }
                    
                }

            }
        }
    }
}
