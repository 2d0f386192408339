using UnityEngine;

/// <summary>
/// Laser render type: keeps the preset's nType (the drawing mode of the figure); leaving the
/// preset goes back to type 0.
/// </summary>
public class TypeRendu : Effets
{
    public int typeRendu;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "TypeRendu";
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        typeRendu = (valeur == -1) ? 0 : preset.nType;
    }
}
