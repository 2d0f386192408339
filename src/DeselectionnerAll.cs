/*
 * Clicking this object's collider deselects through managerObjet unless ModeManager.isWindow is
 * set, and clears any focused InputFieldEvent, unlocking MouseOrbit's wheel.
 */
using UnityEngine;


public class DeselectionnerAll : MonoBehaviour {

    public ObjectManager managerObjet;
    public static InputFieldEvent forFocus;

    void OnMouseDown()
    {       

        if (ModeManager.isWindow == false)
        {
            managerObjet.DeSelectionner();
        }
        if (forFocus !=null && forFocus.focus == true)
        {
            forFocus.focus = false;
            MouseOrbit.lockWheel = false;
        }
    }
}
