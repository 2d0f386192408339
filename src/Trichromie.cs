/*
 * Turns colour-channel values into fixture colours: RGB, CMY, white, amber and HSV presets each
 * rewrite part of a colour per beam, or per LED pixel for glow fixtures. The per-beam RGB and
 * white state lives in projecteur.coulRGBW and the HSV state in projecteur.coulHSV, so successive
 * channels build on each other's stored components. The all-beams Modifier writes projector and
 * volumetric materials, then the cone and lens; the beam-list Modifier writes only the listed
 * beams and mixes in a ColorDimmer colour. Glow fixtures go through trichromieForGlow, which edits
 * one pixel of the SurfaceLed texture. Start sets limiteMax and finds the LED surface and dimmer.
 */
using UnityEngine;

public class Trichromie : Effets 
{
    private PresetData mPreset;

    /// <summary>
    /// Last raw value received; each preset divides it by limiteMax to get a component.
    /// </summary>
    public int valeurCourante = 0;
    public Color coul;
    public Color coul2;
    public Vector3 HSVColor;
    public SurfaceLed surfaceled;
    public ColorDimmer dimmerColor;

    public override void Awake()
    {
        base.Awake();
        nameEffets = "Trichromie";
    }
    // Use this for initialization

    void Start()
    {
        // The 65535 limit applies only when this effect's channel index is in range and the
        // channel is flagged as MSB or LSB; otherwise limiteMax keeps its inherited value.
        if (indexChannel >= 0 && indexChannel < projecteur.listeChannel.Count)
        {
            bool bLSB = projecteur.listeChannel[indexChannel].bLSB;
            bool bMSB = projecteur.listeChannel[indexChannel].bMSB;
            if (bLSB || bMSB)
            {
                // Red, Green and Blue can be a MSB/LSB. Only ways I found to handle 16 bits values
                limiteMax = 65535;
            }
        }

        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
			// Starting colour is the first beam's "_Color"; with no beams, Modifier still uses
			// this colour for the cone and lens.
			if( projecteur.ListeProj.Count > 0)
			{
				coul = projecteur.ListeProj[0].material.GetColor("_Color");
				coul2 = coul;
			}
        }
        else
        {
			// Glow fixtures need a SurfaceLed on the same object; without one, trichromieForGlow
			// changes nothing.
			if (surfaceled == null) {
				surfaceled = GetComponent<SurfaceLed>();
				if(surfaceled == null){
					Debug.Log(" pas trouvé de surface led pour la trichromie");
				}
			}
        }

		// The colour dimmer is optional: when present, colours are mixed with its colour, and glow
		// pixels keep their pre-mix colour in its avantMelange.
		if (dimmerColor == null) {
			dimmerColor = GetComponent<ColorDimmer>();
		}
    }
    
    //valeur entre 0 et 255
    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurCourante = valeur;

        // This overload applies the value to every beam. CMY is stored in coulRGBW as the RGB it
        // leaves (cyan 255 is red 0); amber is not stored, so later changes start again from the
        // stored RGB.
        if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
        {
			if( projecteur.ListeProj.Count > 0){ 

				for ( int j = 0; j < projecteur.ListeProj.Count; j++)
				{
					int indexColor = j;
					// Beams past the end of coulRGBW (prism copies) share entry 0's colour slot.
					if (indexColor >= projecteur.coulRGBW.Count) {
						indexColor = 0;
					}
					// Each beam starts from its stored RGB, not from its material, so the result
					// depends on earlier red, green, blue, CMY and white changes.
					coul = new Color (projecteur.coulRGBW[indexColor].x, projecteur.coulRGBW[indexColor].y, projecteur.coulRGBW[indexColor].z);

                    if (mPreset.type == lpPresetType.LP_PR_RED)
                    {
                        coul.r = valeurCourante / limiteMax;
                        coul2.r = coul.r;
                        projecteur.coulRGBW[indexColor] = new Vector4(coul.r, projecteur.coulRGBW[indexColor].y, projecteur.coulRGBW[indexColor].z, projecteur.coulRGBW[indexColor].w);
                    }
                    if (mPreset.type == lpPresetType.LP_PR_GREEN)
                    {
                        coul.g = valeurCourante / limiteMax;
                        coul2.g = coul.g;
                        projecteur.coulRGBW[indexColor] = new Vector4(projecteur.coulRGBW[indexColor].x, coul.g, projecteur.coulRGBW[indexColor].z, projecteur.coulRGBW[indexColor].w);
                    }

                    if (mPreset.type == lpPresetType.LP_PR_BLUE)
                    {
                        coul.b = valeurCourante / limiteMax;
                        coul2.b = coul.b;
                        projecteur.coulRGBW[indexColor] = new Vector4(projecteur.coulRGBW[indexColor].x, projecteur.coulRGBW[indexColor].y, coul.b, projecteur.coulRGBW[indexColor].w);
                    }
                    // Cyan, magenta and yellow store the inverse of their value in the red, green
                    // and blue slots, so a later RGB change overwrites a CMY one and the reverse.
                    if (mPreset.type == lpPresetType.LP_PR_CYAN)
                    {
                        coul.r = (limiteMax - valeurCourante) / limiteMax;
                        coul2.r = coul.r;
                        projecteur.coulRGBW[indexColor] = new Vector4(coul.r, projecteur.coulRGBW[indexColor].y, projecteur.coulRGBW[indexColor].z, projecteur.coulRGBW[indexColor].w);
                    }
                    if (mPreset.type == lpPresetType.LP_PR_MAGENTA)
                    {
                        coul.g = (limiteMax - valeurCourante) / limiteMax;
                        coul2.g = coul.g;
                        projecteur.coulRGBW[indexColor] = new Vector4(projecteur.coulRGBW[indexColor].x, coul.g, projecteur.coulRGBW[indexColor].z, projecteur.coulRGBW[indexColor].w);
                    }
                    if (mPreset.type == lpPresetType.LP_PR_YELLOW)
                    {
                        coul.b = (limiteMax - valeurCourante) / limiteMax;
                        coul2.b = coul.b;
                        projecteur.coulRGBW[indexColor] = new Vector4(projecteur.coulRGBW[indexColor].x, projecteur.coulRGBW[indexColor].y, coul.b, projecteur.coulRGBW[indexColor].w);
                    }
                    // White blend: each component becomes 0.75 × (max(c, w) + (c + w)/2) on a
                    // 0-255 scale, then all three are scaled down together if the largest exceeds
                    // 255. Example: r 200, g 0, b 0, w 100 gives 262, 112, 112, scaled by 255/262
                    // to 255, 109, 109. The RGB in coulRGBW stays unmixed; only w is stored.
                    if (mPreset.type == lpPresetType.LP_PR_WHITE)
                    {
                        int r = (int)(projecteur.coulRGBW[indexColor].x * 255);
                        int g = (int)(projecteur.coulRGBW[indexColor].y * 255);
                        int b = (int)(projecteur.coulRGBW[indexColor].z * 255);


                        // w is kept on a 0-255 scale, the same scale the re-apply block below
                        // reads back from coulRGBW.w.
                        float w = (valeurCourante / limiteMax) * 255;

                        r = (int) (0.75f*(Mathf.Max(r, w)+(r+w)/2));
                        g = (int) (0.75f*(Mathf.Max(g, w)+(g+w)/2));
                        b = (int) (0.75f*(Mathf.Max(b, w)+(b+w)/2));

                        float maxRGB = Mathf.Max(r, g);
                        int maxColor = (int)Mathf.Max(maxRGB, b);
                        if (maxColor > 255)
                        {
                            r = r * 255 / maxColor;
                            g = g * 255 / maxColor;
                            b = b * 255 / maxColor;
                        }
                        coul.r = (float)r / 255;
                        coul.g = (float)g / 255;
                        coul.b = (float)b / 255;

                        projecteur.coulRGBW[indexColor] = new Vector4(projecteur.coulRGBW[indexColor].x, projecteur.coulRGBW[indexColor].y, projecteur.coulRGBW[indexColor].z, w);
                    }
                    if (mPreset.type == lpPresetType.LP_PR_AMBER)
                    {
                        coul.r = valeurCourante / limiteMax;
                    }
                    // Hue maps the value to 0-360 degrees and rebuilds the colour from the stored
                    // saturation and value, replacing the RGB result. HSV presets never write
                    // coulRGBW and RGB presets never write coulHSV, so the two states stay apart.
                    if (mPreset.type == lpPresetType.LP_PR_HUE)
                    {
                        HSVColor = projecteur.coulHSV[indexColor];
                        HSVColor.x = valeurCourante / limiteMax * 360f;
                        coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
                        projecteur.coulHSV[indexColor] = HSVColor;
                    }
                    if (mPreset.type == lpPresetType.LP_PR_SATURATION)
                    {
                        HSVColor = projecteur.coulHSV[indexColor];
                        HSVColor.y = valeurCourante / limiteMax;
                        coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
                        projecteur.coulHSV[indexColor] = HSVColor;
                    }
                    if (mPreset.type == lpPresetType.LP_PR_VALUE)
                    {
                        HSVColor = projecteur.coulHSV[indexColor];
                        HSVColor.z = valeurCourante / limiteMax;
                        coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
                        projecteur.coulHSV[indexColor] = HSVColor;
                    }

                    // Once white is non-zero, every later channel change re-applies the white
                    // blend from stored RGB (CMY included). It overrides the HSV and amber result
                    // computed above.
                    if (projecteur.coulRGBW[indexColor].w > 0)
                    {
                        // For a WHITE preset this repeats the blend just done with the same stored
                        // RGB and w, so the colour does not change.
                        int r = (int)(projecteur.coulRGBW[indexColor].x * 255);
                        int g = (int)(projecteur.coulRGBW[indexColor].y * 255);
                        int b = (int)(projecteur.coulRGBW[indexColor].z * 255);
                        float w = projecteur.coulRGBW[indexColor].w;

                        r = (int) (0.75f*(Mathf.Max(r, w)+(r+w)/2));
                        g = (int) (0.75f*(Mathf.Max(g, w)+(g+w)/2));
                        b = (int) (0.75f*(Mathf.Max(b, w)+(b+w)/2));

                        float maxRGB = Mathf.Max(r, g);
                        int maxColor = (int)Mathf.Max(maxRGB, b);
                        if (maxColor > 255)
                        {
                            r = r * 255 / maxColor;
                            g = g * 255 / maxColor;
                            b = b * 255 / maxColor;
                        }
                        coul.r = (float)r / 255;
                        coul.g = (float)g / 255;
                        coul.b = (float)b / 255;
                    }
					// Both colour slots of the projector and volumetric materials receive the same
					// colour; listeMatVolumetric is indexed by beam, like ListeProj.
					projecteur.ListeProj[j].material.SetColor("_Color", coul);
                    projecteur.ListeProj[j].material.SetColor("_Color2", coul);
                    projecteur.listeMatVolumetric[j].SetColor("_Color", coul);
                    projecteur.listeMatVolumetric[j].SetColor("_Color2", coul);
                }
            }

            // Only the last beam's colour decides the cone: a component sum under 0.01 (near
            // black) hides it, anything else shows it.
            float somme = coul.r + coul.g + coul.b;
            if (projecteur.CCone)
            {
                if (somme < 0.01f)
                {
                    projecteur.ActiverCone(false);
                }
                else
                {
                    projecteur.ActiverCone(true);
                }
            }
            if (projecteur.lentilleMesh != null)
            {
                // The lens colour is the last beam's colour scaled by the first beam's "_Dimmer"
                // shader value (1 with no beams), with alpha 0.
                float dimmer = 1;
                if( projecteur.ListeProj.Count > 0)
                    dimmer = projecteur.ListeProj[0].material.GetFloat("_Dimmer");

                projecteur.lentilleMesh.materials[projecteur.indiceMat].color = new Color(dimmer*coul.r, dimmer*coul.g, dimmer*coul.b, 0);

                if (projecteur.autreIndiceMat.Count > 0 )
                {
                    // autreIndiceMat lists extra lens material slots that take the same colour;
                    // indices outside the material array are skipped.
                    for( int i = 0; i< projecteur.autreIndiceMat.Count; i++)
                    {
                        int ind = projecteur.autreIndiceMat[i];
                        if (ind >= 0 && ind < projecteur.lentilleMesh.materials.Length)
                            projecteur.lentilleMesh.materials[ind].color = new Color(dimmer* coul.r, dimmer*coul.g, dimmer*coul.b, 0);
                    }
                }
            }
            
        }
        else
        {
            // Every LED pixel takes the value.
            for (int i = 0; i < (surfaceled != null ? surfaceled.nbX * surfaceled.nbY : 1); i++)
                trichromieForGlow(valeurCourante, i);
        }
    }

    //valeur entre 0 et 255
    public override void Modifier(PresetData preset, int valeur, System.Collections.Generic.List<int> listeBeam)
    {
        // Unlike the all-beams overload, this one touches only the listed beams, mixes in the
        // colour dimmer, does not re-apply stored white, and leaves the cone and lens alone.
        mPreset = preset;
        valeurCourante = valeur;

        foreach (int i in listeBeam)
        {
            if (projecteur.typeproj != Projecteur.TypeProjecteur._Glow)
            {
                // Beam indices past ListeProj or pointing at a null projector are skipped; for
                // glow fixtures the same index is a pixel index.
                if (i < projecteur.ListeProj.Count && projecteur.ListeProj[i] != null)
                {
                    coul = new Color(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y, projecteur.coulRGBW[i].z);
                    if (mPreset.type == lpPresetType.LP_PR_RED)
                    {
                        coul.r = valeurCourante / limiteMax;
                        coul2.r = coul.r;
                        projecteur.coulRGBW[i] = new Vector4(coul.r, projecteur.coulRGBW[i].y, projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
                    }
                    if (mPreset.type == lpPresetType.LP_PR_GREEN)
                    {
                        coul.g = valeurCourante / limiteMax;
                        coul2.g = coul.g;
                        projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x,coul.g, projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
                    }

                    if (mPreset.type == lpPresetType.LP_PR_BLUE)
                    {
                        coul.b = valeurCourante / limiteMax;
                        coul2.b = coul.b;
                        projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y ,coul.b, projecteur.coulRGBW[i].w);
                    }
                    if (mPreset.type == lpPresetType.LP_PR_CYAN)
                    {
                        coul.r = (limiteMax - valeurCourante) / limiteMax;
                        coul2.r = coul.r;
                        projecteur.coulRGBW[i] = new Vector4(coul.r, projecteur.coulRGBW[i].y, projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
                    }
                    if (mPreset.type == lpPresetType.LP_PR_MAGENTA)
                    {
                        coul.g = (limiteMax - valeurCourante) / limiteMax;
                        coul2.g = coul.g;
                        projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, coul.g, projecteur.coulRGBW[i].z, projecteur.coulRGBW[i].w);
                    }
                    if (mPreset.type == lpPresetType.LP_PR_YELLOW)
                    {
                        coul.b = (limiteMax - valeurCourante) / limiteMax;
                        coul2.b = coul.b;
                        projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y, coul.b, projecteur.coulRGBW[i].w);
                    }
                    if (mPreset.type == lpPresetType.LP_PR_WHITE)
                    {
                        int r = (int)(projecteur.coulRGBW[i].x * 255);
                        int g = (int)(projecteur.coulRGBW[i].y * 255);
                        int b = (int)(projecteur.coulRGBW[i].z * 255);

                        float w = (valeurCourante / limiteMax) * 255;
                        r = ( int) (0.75f*(Mathf.Max(r, w)+(r+w)/2));
                        g = (int) (0.75f*(Mathf.Max(g, w)+(g+w)/2));
                        b = (int) (0.75f*(Mathf.Max(b, w)+(b+w)/2));
                        
                        float maxRGB = Mathf.Max(r, g);
                        int maxColor = (int)Mathf.Max(maxRGB, b);
                        if (maxColor > 255)
                        {
                            r = r * 255 / maxColor;
                            g = g * 255 / maxColor;
                            b = b * 255 / maxColor;
                        }
                        coul.r = (float)r / 255;
                        coul.g = (float)g / 255;
                        coul.b = (float)b / 255;

                        projecteur.coulRGBW[i] = new Vector4(projecteur.coulRGBW[i].x, projecteur.coulRGBW[i].y, projecteur.coulRGBW[i].z, w);
                    }
                    if (mPreset.type == lpPresetType.LP_PR_AMBER)
                    {
                        coul.r = valeurCourante / limiteMax ;
                    }
                    if (mPreset.type == lpPresetType.LP_PR_HUE)
                    {
                        HSVColor = projecteur.coulHSV[i];
                        HSVColor.x = valeurCourante / limiteMax * 360f;
                        coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
                        projecteur.coulHSV[i] = HSVColor;
                    }
                    if (mPreset.type == lpPresetType.LP_PR_SATURATION)
                    {
                        HSVColor = projecteur.coulHSV[i];
                        HSVColor.y = valeurCourante / limiteMax;
                        coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
                        projecteur.coulHSV[i] = HSVColor;
                    }
                    if (mPreset.type == lpPresetType.LP_PR_VALUE)
                    {
                        HSVColor = projecteur.coulHSV[i];
                        HSVColor.z = valeurCourante / limiteMax;
                        coul = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
                        projecteur.coulHSV[i] = HSVColor;
                    }

                    //couleur avec le dimmer
                    if (dimmerColor != null)
                    {
                        // The mix never darkens: with a black dimmer colour each component becomes
                        // 1.125 times itself, capped together at 255.
                        coul = melangeCouleur(coul, dimmerColor.getColor());
                    }
                    projecteur.ListeProj[i].material.SetColor("_Color", coul);
                    projecteur.ListeProj[i].material.SetColor("_Color2", coul);
                    projecteur.listeMatVolumetric[i].SetColor("_Color", coul);
                    projecteur.listeMatVolumetric[i].SetColor("_Color2", coul);
                }
            }
            else
            {
                trichromieForGlow(valeurCourante, i);
            }
        }
    }

    void trichromieForGlow(int valeurCourante, int i = 0)
    {
        // Nothing happens unless both the glow material and the LED surface exist.
        if (projecteur.matForGlow != null && surfaceled != null)
        {
            Texture2D tex = surfaceled.texDyn;
            // Pixels are numbered row by row from the top: x is i mod nbX and y counts down from
            // nbY - 1, since texture row 0 is the bottom one. Example: nbX 4, nbY 3, i 5 gives x
            // 1, y 1.
            int x = i % surfaceled.nbX;
            int y = (surfaceled.nbY - 1) - i / surfaceled.nbX;
            // With a colour dimmer the pixel holds the mixed colour: a change starts from the
            // pixel's colour before the mix (black at first), so the dimmer is mixed in only once.
            Color c;
            if (dimmerColor == null)
                c = tex.GetPixel(x, y);
            else
                dimmerColor.avantMelange.TryGetValue(i, out c);

            //On modifie la valeur du buffer
            if (mPreset.type == lpPresetType.LP_PR_RED)
            {
                // RGB presets also record the component in coulRGBW[0], which all pixels share;
                // CMY and amber change only this pixel, and HSV presets share coulHSV[0].
                c.r = valeurCourante / limiteMax;
                projecteur.coulRGBW[0] = new Vector4(c.r, projecteur.coulRGBW[0].y, projecteur.coulRGBW[0].z, projecteur.coulRGBW[0].w);
            }
            if (mPreset.type == lpPresetType.LP_PR_GREEN)
            {
                c.g = valeurCourante / limiteMax;
                projecteur.coulRGBW[0] = new Vector4(projecteur.coulRGBW[0].x, c.g, projecteur.coulRGBW[0].z, projecteur.coulRGBW[0].w);
            }

            if (mPreset.type == lpPresetType.LP_PR_BLUE)
            {
                c.b = valeurCourante / limiteMax;
                projecteur.coulRGBW[0] = new Vector4(projecteur.coulRGBW[0].x, projecteur.coulRGBW[0].y, c.b, projecteur.coulRGBW[0].w);
            }

            if (mPreset.type == lpPresetType.LP_PR_CYAN)
            {
                c.r = (limiteMax - valeurCourante) / limiteMax;
            }

            if (mPreset.type == lpPresetType.LP_PR_MAGENTA)
            {
                c.g = (limiteMax - valeurCourante) / limiteMax;
            }
            if (mPreset.type == lpPresetType.LP_PR_YELLOW)
            {
                c.b = (limiteMax - valeurCourante) / limiteMax;
            }

            if (mPreset.type == lpPresetType.LP_PR_WHITE)
            {
                // White blends the shared coulRGBW[0] RGB rather than this pixel, so it replaces
                // the pixel's own colour with the fixture-wide one.
                int r = (int)(projecteur.coulRGBW[0].x * 255);
                int g = (int)(projecteur.coulRGBW[0].y * 255);
                int b = (int)(projecteur.coulRGBW[0].z * 255);


                float w = (valeurCourante / limiteMax) * 255;

                r = (int) (0.75f*(Mathf.Max(r, w)+(r+w)/2));
                g = (int) (0.75f*(Mathf.Max(g, w)+(g+w)/2));
                b = (int) (0.75f*(Mathf.Max(b, w)+(b+w)/2));
                
                float maxRGB = Mathf.Max(r, g);
                int maxColor = (int)Mathf.Max(maxRGB, b);
                if (maxColor > 255)
                {
                    r = r * 255 / maxColor;
                    g = g * 255 / maxColor;
                    b = b * 255 / maxColor;
                }
                c.r = (float)r / 255;
                c.g = (float)g / 255;
                c.b = (float)b / 255;

                projecteur.coulRGBW[0] = new Vector4(projecteur.coulRGBW[0].x, projecteur.coulRGBW[0].y, projecteur.coulRGBW[0].z, w);
            }
            if (mPreset.type == lpPresetType.LP_PR_AMBER)
            {
                c.r = valeurCourante / limiteMax;
            }
            if (mPreset.type == lpPresetType.LP_PR_HUE)
            {
                HSVColor = projecteur.coulHSV[0];
                HSVColor.x = valeurCourante / limiteMax * 360f;
                c = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
                projecteur.coulHSV[0] = HSVColor;
            }
            if (mPreset.type == lpPresetType.LP_PR_SATURATION)
            {
                HSVColor = projecteur.coulHSV[0];
                HSVColor.y = valeurCourante / limiteMax;
                c = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
                projecteur.coulHSV[0] = HSVColor;
            }
            if (mPreset.type == lpPresetType.LP_PR_VALUE)
            {
                HSVColor = projecteur.coulHSV[0];
                HSVColor.z = valeurCourante / limiteMax;
                c = ColorFromHSV(HSVColor.x, HSVColor.y, HSVColor.z);
                projecteur.coulHSV[0] = HSVColor;
            }

            //couleur avec le dimmer
			if (dimmerColor != null ) {
				dimmerColor.avantMelange[i] = c;
				c = melangeCouleur(c, dimmerColor.getColor());
			}

			if (surfaceled != null) {
				tex.SetPixel(x, y, c);
			}
            // Apply sends the texture change to the GPU; SetPixel alone would not show on screen.
            tex.Apply();
        }
    }

    //color rgb to hsv
    Vector3 ColorToHSV(Color c)
    {
        // The third component is the mean of the largest and smallest channel, and saturation is
        // their difference divided by 2 - max - min. Black and any grey (all channels equal)
        // return the zero vector, losing their brightness. Hue comes back as a fraction of a turn,
        // 0 to 1, not in degrees.
        float min, max, delta;
        float rc, gc, bc;

        Vector3 hsv = Vector3.zero;

        max = Mathf.Max(c.r, c.g);
        max = Mathf.Max(max, c.b);
        min = Mathf.Min(c.r, c.g);
        min = Mathf.Min(min, c.b);

        hsv.z = (min + max) / 2.0f;

        if (hsv.z <= 0.0f)
        {
            Debug.Log("0 je retourne zero");
            return Vector3.zero;
        }

        delta = max - min;
        hsv.y = delta;

        if (hsv.y > 0.0f)
        {
            hsv.y = hsv.y / (2.0f - max - min);
        }
        else
        {
            Debug.Log("1 je retourne zero");
            return Vector3.zero;
        }

        rc = (max - c.r) / delta;
        gc = (max - c.g) / delta;
        bc = (max - c.b) / delta;

        if (c.r == max )
        {
            if (c.g == min)
                hsv.x = 5.0f + bc ; // entre magenta et red
            else
                hsv.x = 1.0f - gc ; // entre red yellow
        }
        else if (c.g == max)
        {
            if (c.b == min)
                hsv.x = 1.0f + rc; //entre yellow green
            else
                hsv.x = 3.0f - bc; //entre green cyan
        }
        else
        {
            if (c.r == min)
                hsv.x = 3.0f + gc; //enter cyan and blue
            else
                hsv.x = 5.0f - rc;  //blue magenta
        }
        hsv.x /= 6.0f;
        return hsv;
    }


    //HSVtoRGB
    Color ColorFromHSV(float hue, float saturation, float value)
    {
        // Hue is in degrees: hi picks the 60-degree sector and f the position inside it, with 360
        // wrapping to sector 0. Example: hue 90, saturation 1, value 1 gives sector 1, f 0.5, q
        // 127.5 rounded to 128, so the colour is (128/255, 1, 0).
        int hi = System.Convert.ToInt32(Mathf.Floor(hue / 60)) % 6;
        float f = hue / 60f - Mathf.Floor(hue / 60f);

        value = value * 255;
        // Convert.ToInt32 rounds halves to even, so each channel lands on a whole step of 1/255;
        // alpha is always 1.
        int v = System.Convert.ToInt32(value);
        int p = System.Convert.ToInt32(value * (1 - saturation));
        int q = System.Convert.ToInt32(value * (1 - f * saturation));
        int t = System.Convert.ToInt32(value * (1 - (1 - f) * saturation));

        float vf = v / 255f;
        float pf = p / 255f;
        float qf = q / 255f;
        float tf = t / 255f;
        float af = 1f;
        if (hi == 0)
        {
            return new Color(vf, tf, pf, af);
        }
        else if (hi == 1)
        {
            return new Color(qf, vf, pf, af);
        }
        else if (hi == 2)
        {
            return new Color(pf, vf, tf, af);
        }
        else if (hi == 3)
        {
            return new Color(pf, qf, vf, af);
        }
        else if (hi == 4)
        {
            return new Color(tf, pf, vf, af);
        }
        else
        {
            return new Color(vf, pf, qf, af);
        }
    }

    //melange de couleur
    //range [0,1]
    public Color melangeCouleur(Color src1, Color src2)
    {
        // Same blend as white: each component is 0.75 × (max + mean) of the two inputs on a 0-255
        // scale, then all three are scaled together so none passes 255. Red (1,0,0) with blue
        // (0,0,1) gives 286.875 for red and blue, scaled to 255, so magenta (1,0,1). A colour
        // mixed with itself comes out 1.5 times brighter, up to that cap. Alpha is 1.
        float echelle1 = 255;
        float echelle2 = 255;

        float r = 0.75f * (Mathf.Max(src1.r * echelle1, src2.r * echelle2) + (src1.r * echelle1 + src2.r * echelle2) / 2);
        float g = 0.75f * (Mathf.Max(src1.g * echelle1, src2.g * echelle2) + (src1.g * echelle1 + src2.g * echelle2) / 2);
        float b = 0.75f * (Mathf.Max(src1.b * echelle1, src2.b * echelle2) + (src1.b * echelle1 + src2.b * echelle2) / 2);

        float maxRGB = Mathf.Max(r, g);
        maxRGB = Mathf.Max(maxRGB, b);
        if (maxRGB > 255)
        {
            r = r * 255 / maxRGB;
            g = g * 255 / maxRGB;
            b = b * 255 / maxRGB;
        }

        return (new Color(r/255, g/255, b/255)  );
    }
}
