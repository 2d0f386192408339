using UnityEngine;

/// <summary>
/// Laser rolling about the laser's local Z axis: RotationX's rolling and indexing on that axis.
/// </summary>
public class RotationZ : RotationX
{
    public override void Awake()
    {
        base.Awake();
        nameEffets = "RotationZ";
        axe = new Vector3(0, 0, 1);
    }
}
