using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On a truss prefab: its attach points, the truss it hangs from (target) and the hierarchy paths
/// that name attached trusses in the scene file.
/// </summary>
public class TrussAuto : MonoBehaviour
{
    public List<TrussAttach> ListeAttach = new List<TrussAttach>();
    // path of target read from a scene file, until TrussManager resolves it
    public string path = "";
    public GameObject target;

    public string getPath()
    {
        return getPath(target);
    }

    /// <summary>
    /// Names from under "LesObjets" down to g, joined by '/'. Example: "Groupe2/Truss3".
    /// </summary>
    public string getPath(GameObject g)
    {
        string s = g.name;
        Transform t = g.transform.parent;
        while (t != null && t.gameObject.name != "LesObjets")
        {
            s = t.gameObject.name + "/" + s;
            t = t.parent;
        }
        return s;
    }
}
