/*
 * Holds one preset's settings as a Unity component, namely DMX value bounds, parameter and level
 * ranges, type codes and three colours. Modifier hands an incoming DMX value, along with this
 * preset, to the linked Effets object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresetData : MonoBehaviour {

    public int valeurMin;
    public int valeurMax;
    public int Target = -1;
    public Effets effets;
    public bool actif;
    public lpPresetType type;

    public string icone;

    public int ParamMin;
    public int ParamMax;
    public int LevelMin;
    public int LevelMax;

    public int nType;
    public bool Priority;
    public int nTypePrisme;
    public int nFunction;
    public int effectRot;

    public Color couleur1;
    public Color couleur2;
    public Color couleur3;

    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// With no effect linked, the value is dropped and only a warning naming the preset type is
    /// logged.
    /// </summary>
    public void Modifier(int valeurDmx)
    {
        if (effets != null)
        {
            effets.Modifier(this, valeurDmx);
        }
        else
        {
            Debug.LogWarning("Preset n a pas d'effet : " + type);
        }
    }

    public void Modifier(int valeurDmx, List<int> listeBeam)
    {
        if (effets != null)
        {
            // An empty beam list falls back to the beamless call, so effets only receives a
            // non-empty list.
            if (listeBeam.Count == 0)
            {
                effets.Modifier(this, valeurDmx);
            }
            else
            {
                effets.Modifier(this, valeurDmx, listeBeam);
            }
        }
        else
        {
            Debug.LogWarning("Preset n a pas d'effet !!! ");
        }
    }
}
