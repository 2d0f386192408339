using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Laser colour wheel: a COLOR preset gives the laser its colour from listeCouleur (one entry per
/// COLOR preset of the channel, in order), HALFCOLOR draws the figure in couleur1 and couleur2;
/// leaving the preset goes back to the profile's laser colour.
/// </summary>
public class LaserCouleur : Effets
{
    public List<Color> listeCouleur;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "LaserCouleur";
        listeCouleur = new List<Color>();
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        if (valeur == -1)
        {
            colorer(projecteur.profile.laserColor, projecteur.profile.laserColor, 1f);
            return;
        }
        if (preset.type == lpPresetType.LP_PR_COLOR)
        {
            // The preset's rank among the channel's COLOR presets is its slot in listeCouleur.
            int rang = 0;
            foreach (PresetData p in projecteur.listeChannel[indexChannel].listePreset)
            {
                if (p == preset)
                    break;
                if (p.type == lpPresetType.LP_PR_COLOR)
                    rang++;
            }
            colorer(listeCouleur[rang], listeCouleur[rang], 1f);
        }
        if (preset.type == lpPresetType.LP_PR_HALFCOLOR)
        {
            colorer(preset.couleur1, preset.couleur2, 0.5f);
        }
    }

    // The laser material (also the fixture's volumetric material) and the projectors' impacts;
    // _ColorSpeed 1 gives one colour, 0.5 a split figure, as in RoueCouleur.
    void colorer(Color c1, Color c2, float colorSpeed)
    {
        Material mat = projecteur.laserRenderer.renderer.materials[0];
        mat.SetFloat("_ColorSpeed", colorSpeed);
        mat.SetColor("_Color", c1);
        mat.SetColor("_Color2", c2);
        foreach (Projector p in projecteur.ListeProj)
        {
            p.material.SetFloat("_ColorSpeed", colorSpeed);
            p.material.SetColor("_Color", c1);
            p.material.SetColor("_Color2", c2);
        }
    }
}
