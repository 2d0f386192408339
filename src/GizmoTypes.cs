/// <summary>
/// The three modes of the scene gizmo: move, turn or resize the selection.
/// </summary>
public enum GizmoTypes
{
    Position,
    Rotation,
    Scale
}
