/*
 * Represents one stored camera point in the UI. A click selects its index in the CameraAnimator,
 * copies its transition and wait times into that animator's input fields, and moves the main
 * camera to the stored position and rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InfosCamera : MonoBehaviour, IEventSystemHandler, IPointerClickHandler
{
    public TransfoCam tr; 
    public CameraAnimator camAnimator;
    public RawImage image;

    // Use this for initialization
    public void Awake ()
    {
        // When no animator is assigned, it is fetched from the object named Main Camera.
        if (camAnimator == null){
            camAnimator = GameObject.Find("Main Camera").GetComponent<CameraAnimator>();
        }
    }

    public void afficherInfos()
    {
        camAnimator.inputDuree.text = tr.TempsTransition.ToString();
        camAnimator.inputAttente.text = tr.TempsAttente.ToString();
        Camera.main.transform.position = tr.position;
        Camera.main.transform.rotation = tr.rotation;
    }

    public void supprimer()
    {
        camAnimator.RetirerPoints(tr.indice);
    }

    public void OnPointerClick(PointerEventData data)
    {
        camAnimator.indiceSelected = tr.indice;
        camAnimator.activerSelection(camAnimator.indiceSelected);
        afficherInfos();
    }

}
