using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Move/rotate/scale handle of the scene object "Gizmo": holds the selected transforms, sits at
/// their centre and turns handle drags into ObjectManager.translate/rotate/scale with undo.
/// </summary>
public class Gizmo : MonoBehaviour
{
    public ObjectManager managerObjet;
    // Ctrl held: clicks add to the selection instead of replacing it
    public bool multiSelect = false;
    // set by whoever moves or selects; the next Update re-centres the gizmo and refreshes the panel
    public bool necessiteUpdate = false;
    public List<Transform> SelectedObjects = new List<Transform>();
    public GizmoTypes typeGizmo = GizmoTypes.Position;

    void Update()
    {
        multiSelect = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        if (necessiteUpdate)
        {
            necessiteUpdate = false;
            refreshPositionGizmo();
            managerObjet.UpdatePanel();
        }
    }

    public void SelectObject(Transform t)
    {
        if (!multiSelect)
        {
            ClearSelection();
        }
        if (!SelectedObjects.Contains(t))
        {
            SelectedObjects.Add(t);
        }
        managerObjet.AjouterElement(t.gameObject);
        necessiteUpdate = true;
    }

    /// <summary>
    /// A group member stands for its group root in ObjectManager's list, as in AjouterElement.
    /// </summary>
    public void UnSelectObject(Transform t)
    {
        SelectedObjects.Remove(t);
        GameObject g = t.gameObject;
        if (t.parent.gameObject != managerObjet.racineObjets)
        {
            g = t.parent.gameObject;
        }
        managerObjet.RetirerElement(g);
        if (SelectedObjects.Count == 0)
        {
            Hide();
        }
        necessiteUpdate = true;
    }

    public void ClearSelection()
    {
        SelectedObjects.Clear();
        managerObjet.Vider();
    }

    // The "Gizmo" object stays active (GizmoSelect.Awake finds it by name); only its handles hide.
    public void Hide()
    {
        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(true);
        }
    }

    // a single object or a group was clicked: the handles work the same for both
    public void IsObjet()
    {
    }

    public void IsGroupe()
    {
    }

    public void refreshPositionGizmo()
    {
        if (SelectedObjects.Count == 0)
        {
            return;
        }
        Vector3 v = Vector3.zero;
        foreach (Transform t in SelectedObjects)
        {
            v += t.position;
        }
        transform.position = v / SelectedObjects.Count;
    }

    // Mode buttons (UI): also colours the matching axis fields of the object panel.
    public void changerType(GizmoTypes type)
    {
        typeGizmo = type;
        managerObjet.changeModeGizmos(type);
    }

    /// <summary>
    /// Start of a handle drag: records the undo of the current mode for the selected items.
    /// </summary>
    public void DebutDrag()
    {
        List<Vector3> liste = new List<Vector3>();
        foreach (GameObject g in managerObjet.listeObjetSelected)
        {
            if (typeGizmo == GizmoTypes.Position)
                liste.Add(g.transform.position);
            else if (typeGizmo == GizmoTypes.Rotation)
                liste.Add(g.transform.rotation.eulerAngles);
            else
                liste.Add(g.transform.localScale);
        }
        if (typeGizmo == GizmoTypes.Position)
            managerObjet.AjouterAction(Actions.TypeAction._Translation, liste);
        else if (typeGizmo == GizmoTypes.Rotation)
            managerObjet.AjouterAction(Actions.TypeAction._Rotation, liste);
        else
            managerObjet.AjouterAction(Actions.TypeAction._Scale, liste);
    }

    /// <summary>
    /// One step of a handle drag: delta is metres (Position), degrees (Rotation) or scale units
    /// (Scale) along the dragged axis, e.g. (0.5, 0, 0) on the X handle.
    /// </summary>
    public void Drag(Vector3 delta)
    {
        if (typeGizmo == GizmoTypes.Position)
            managerObjet.translate(delta);
        else if (typeGizmo == GizmoTypes.Rotation)
            managerObjet.rotate(delta);
        else
            managerObjet.scale(delta);
        refreshPositionGizmo();
        managerObjet.UpdatePanel();
    }
}
