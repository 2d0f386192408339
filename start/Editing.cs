// Scene editing (J41-J58): what the prefabs of the editing jobs carry in the editor's scene.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Editor-set prefab fields of the scene-editing jobs.</summary>
public static class Editing
{
    /// <summary>The built-in shapes carry a GizmoSelect whose starting size is their box (the size fields divide by it,
    /// src/ImportGeneric.cs:1046, src/ObjectManager.cs:2400); the pyramid slot gets its own (src/ImportGeneric.cs:827).</summary>
    public static void ShapeSizes(List<GameObject> shapes)
    {
        foreach (var p in shapes)
        {
            if (p.name == "pyramide") continue;
            var gs = p.AddComponent<GizmoSelect>();
            gs.dimDepart = gs.dimActuel = p.GetComponent<BoxCollider>().size;
        }
    }

    /// <summary>Scene wiring of the editing panels.</summary>
    public static void Wire(Scene s)
    {
        // The object panel's numeric fields carry InputFieldEvent (read by every OnSubmit*, src/ObjectManager.cs:1970-2537).
        var om = s.objectManager;
        foreach (var f in new[] { om.positionX, om.positionY, om.positionZ, om.rotationX, om.rotationY, om.rotationZ, om.scaleX, om.scaleY, om.scaleZ })
            f.gameObject.AddComponent<InputFieldEvent>();
    }
}
