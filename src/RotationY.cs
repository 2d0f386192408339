using UnityEngine;

/// <summary>
/// Laser rolling about the laser's local Y axis: RotationX's rolling and indexing on that axis.
/// </summary>
public class RotationY : RotationX
{
    public override void Awake()
    {
        base.Awake();
        nameEffets = "RotationY";
        axe = new Vector3(0, 1, 0);
    }
}
