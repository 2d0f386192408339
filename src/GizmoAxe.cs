using UnityEngine;

/// <summary>
/// A handle of the "Gizmo" (its child X, Y or Z): a left drag on it moves, turns or scales the selection along
/// axe in the gizmo's mode, with one undo a drag.
/// </summary>
public class GizmoAxe : MonoBehaviour
{
    public Gizmo gizmo;
    public panelSelection selection;
    public Vector3 axe;

    private Vector3 precedente;

    void OnMouseDown()
    {
        // as a click on an object: the drag starts no rubber band
        selection.Selectionnable = false;
        precedente = Input.mousePosition;
        gizmo.DebutDrag();
    }

    // The mouse movement along the handle as seen on screen: metres that keep the handle under the mouse
    // (Position), one scale unit a handle length (Scale), one degree a pixel (Rotation).
    void OnMouseDrag()
    {
        Camera cam = Camera.main;
        Vector3 origine = cam.WorldToScreenPoint(gizmo.transform.position);
        Vector3 sens = cam.WorldToScreenPoint(gizmo.transform.position + axe) - origine;
        Vector3 m = Input.mousePosition - precedente;
        precedente = Input.mousePosition;
        float longueur = Mathf.Sqrt(sens.x * sens.x + sens.y * sens.y);
        float pixels = (m.x * sens.x + m.y * sens.y) / longueur;
        // a handle seen end-on (shorter than a pixel on screen) gives no direction to drag along
        if (longueur >= 1 && pixels != 0)
        {
            gizmo.Drag(axe * (gizmo.typeGizmo == GizmoTypes.Rotation ? pixels : pixels / longueur));
        }
    }

    void OnMouseUp()
    {
        selection.Selectionnable = true;
    }
}
