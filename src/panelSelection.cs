using UnityEngine;

/// <summary>
/// Full-screen rubber band of the object "BackgroundSelection": a left drag that starts while
/// Selectionnable writes ObjectManager.selection (GUI coordinates, y down) and selects what lies
/// inside on release.
/// </summary>
public class panelSelection : MonoBehaviour
{
    public ObjectManager managerObjet;
    // false from a click on an object until its mouse-up, so that click starts no rectangle
    public bool Selectionnable = true;

    private bool enCours = false;
    private Vector3 debut;

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Selectionnable && ModeManager.isWindow == false)
        {
            enCours = true;
            debut = Input.mousePosition;
        }
        if (enCours)
        {
            Vector3 fin = Input.mousePosition;
            float y = ObjectManager.InvertMouseY(debut.y);
            managerObjet.selection = new Rect(debut.x, y, fin.x - debut.x, ObjectManager.InvertMouseY(fin.y) - y);
            if (Input.GetMouseButtonUp(0))
            {
                enCours = false;
                managerObjet.Selectionner();
            }
        }
    }
}
