/*
 * Moves cam along its local forward axis by ten units per unit of scroll-wheel input, but only
 * while actif2 is set and the pointer is over this UI element, which the enter and exit handlers
 * track in actif.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ZoomForPreview : MonoBehaviour, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler {

    public GameObject cam;
       
    public bool actif = false;

    public bool actif2 = false;
    public void OnEnable()
    {
        
    }
    

    public void OnPointerEnter(PointerEventData data) {
        actif = true;        
    }

    public void OnPointerExit(PointerEventData data) {
        actif = false;        
    }

    void Update()
    {
        if (actif2)
        {
            if (actif)  // souris sur la zone
            {
                // zoom
                float scrollWheelForward = Input.GetAxis("Mouse ScrollWheel");

                if (scrollWheelForward != 0)
                {
                    cam.transform.Translate(0, 0, scrollWheelForward * 10.0f);
                }
            }
        }        
    }    
}
