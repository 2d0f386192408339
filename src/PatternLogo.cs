using UnityEngine;

/// <summary>
/// Laser pattern: the preset's icon (an image path relative to the install folder) becomes the
/// laser material's texture; leaving the preset removes it.
/// </summary>
public class PatternLogo : Effets
{
    public Texture2D pattern;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "PatternLogo";
    }

    public override void Modifier(PresetData preset, int valeur)
    {
        if (valeur == -1)
        {
            pattern = null;
        }
        else
        {
            // Same key as the gobos: the path without ".png", with '/' separators.
            string image = preset.icone.Replace(".png", string.Empty).Replace("\\", "/");
            pattern = TextureManager.ajouterTexture(image);
        }
        projecteur.laserRenderer.renderer.materials[0].mainTexture = pattern;
    }
}
