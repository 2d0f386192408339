// Scene editing (J41-J58): what the prefabs of the editing jobs carry in the editor's scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Editor-set prefab fields of the scene-editing jobs.</summary>
public static class Editing
{
    /// <summary>The cube, sphere and cylinder prefabs and the trusses carry a GizmoSelect whose starting size is their box (the
    /// size fields divide by it, src/ImportGeneric.cs:1046, src/ObjectManager.cs:2409); the code adds one to the cone, plane and
    /// pyramid (src/ImportGeneric.cs:802-827).</summary>
    public static void ShapeSizes(List<GameObject> shapes)
    {
        foreach (var p in shapes)
        {
            if (p.name == "Cone" || p.name == "Plane_Double" || p.name == "pyramide") continue;
            var gs = p.AddComponent<GizmoSelect>();
            gs.dimDepart = gs.dimActuel = p.GetComponent<BoxCollider>().size;
        }
    }

    /// <summary>Scene wiring of the editing panels.</summary>
    public static void Wire(Scene s)
    {
        // The object panel's numeric fields carry InputFieldEvent (read by every OnSubmit*, src/ObjectManager.cs:1989-2551).
        var om = s.objectManager;
        ShapeSizes(s.trussManager.listeTruss);
        foreach (var f in new[] { om.positionX, om.positionY, om.positionZ, om.rotationX, om.rotationY, om.rotationZ, om.scaleX, om.scaleY, om.scaleZ })
            f.gameObject.AddComponent<InputFieldEvent>();
    }

    /// <summary>A prefab field's end of edit calls a method without argument of the prefab, through a FinEdition
    /// (an editor-set listener: Instantiate points the copy's listener at the copy).</summary>
    public static InputField EndEdit(InputField f, UnityAction call)
    {
        var e = f.gameObject.AddComponent<FinEdition>();
        e.appel.AddListener(call);
        f.onEndEdit.AddListener(e.Fin);
        return f;
    }
}

/// <summary>Listener without argument on an InputField's end of edit, as the editor sets it on a prefab.</summary>
public class FinEdition : MonoBehaviour
{
    public UnityEvent appel = new UnityEvent();
    public void Fin(string texte) { appel.Invoke(); }
}
