using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One attach point of a truss: the orientation markers a new truss can be hung from there.
/// </summary>
[System.Serializable]
public class TrussAttach
{
    public List<trussSelected> ListeOrientation = new List<trussSelected>();
}
