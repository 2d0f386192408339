using UnityEngine;

/// <summary>
/// Legacy material swatch, built only by ObjectManager.updateMaterial2 (which nothing calls);
/// the live swatch is MaterialInfos2.
/// </summary>
public class materialInfos : MonoBehaviour
{
    public GameObject gaoSelect;
    public GizmoSelect gizmoSelect;
    public int indiceMaterial;
    public string targetMat;
    public DropTexture texDrop;

    // the swatch's drop target edits this material
    public void init(Material m)
    {
        texDrop.mat = m;
    }
}
