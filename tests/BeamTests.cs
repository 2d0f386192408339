using System.Linq;
using UnityEngine;
using Xunit;

// J31-J38, J40: movement, beam shaping, gobos, prism, lasers and multi-beam fixtures of the sample patches.
public class BeamTests
{
    /// <summary>Degrees between two rotations.</summary>
    static float Angle(Quaternion a, Quaternion b)
    {
        float dot = System.Math.Min(1f, System.Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w));
        return (float)(2 * System.Math.Acos(dot) * 180 / System.Math.PI);
    }
    /// <summary>An euler angle as -180..180.</summary>
    static float Signed(float a) { return ((a + 180) % 360 + 360) % 360 - 180; }

    [Fact]
    public void J31_PanAndTiltGlideToTheirAngles()
    {
        using (var run = Fx.Patched("effects.xml"))
        {
            var head = Fx.P(run, 0);
            var inverse = Fx.P(run, 1);
            // The first tilt value (0) already moves the heads to -135 / +135 (S36, S37).
            run.Do("wait 1");
            Fx.Near(0, Angle(Quaternion.Euler(-135, 0, 0), head.pivotTilt.transform.localRotation), 0.1f);
            Fx.Near(0, Angle(Quaternion.Euler(135, 0, 0), inverse.pivotTilt.transform.localRotation), 0.1f);
            // Pan 540 degrees in 1000 ms: from -272 after 0.1 s the head is on its way, then it stops at the target.
            Fx.Set(run, 22, 255, 54, 255);
            Assert.InRange(head.GetComponent<MouvementPan>().lastAngle, -240f, -200f);
            run.Do("wait 1");
            Fx.Near(272.13f, head.GetComponent<MouvementPan>().lastAngle);
            Fx.Near(0, Angle(Quaternion.Euler(0, 272.13f, 0), head.pivotPan.transform.localRotation), 0.1f);
            Fx.Near(-272.13f, inverse.GetComponent<MouvementPan>().lastAngle);
        }
        // a pan preset over 0..200: two values past it (the preset left twice) do not stop the glide partway
        using (var run = Fx.OneFixture("PartPan", "<LPProperties LPFixtType=\"3\" LPShapeType=\"1\" LP3DObject=\"MH/MH1.png\" LPBeamOpening=\"20\" LPAmpliPan=\"540\" LPAmpliTilt=\"270\" LPTimePan=\"1000\" LPTimeTilt=\"1000\" LPBeamNumber=\"1\"/>", 1,
            "<LPChannel LPChannelType=\"1\" LPChannelName=\"Pan\"><LPPresets LPNbPreset=\"1\">"
            + "<LPPreset LPPresetName=\"Pan\" LPPresetDmxStart=\"0\" LPPresetDmxEnd=\"200\" LPPresetType=\"42\"/>"
            + "</LPPresets></LPChannel>"))
        {
            var pan = Fx.P(run, 0).GetComponent<MouvementPan>();
            Fx.Set(run, 0, 200);
            run.Do("wait 1.2");
            Fx.Set(run, 0, 220);
            Fx.Set(run, 0, 230);
            run.Do("wait 1.2");
            Fx.Near(pan.angleAAtteindre, pan.lastAngle);
        }
    }

    [Fact]
    public void J32_SpeedChannelSetsThePanTiltRate()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            // SpotHead 1's speed channel (target: pan) at full: 100 ms for the whole pan and tilt range.
            Fx.Set(run, 3, 255);
            Assert.Equal(100f, Fx.P(run, 0).GetComponent<MouvementPan>().vitesseEffets);
            Assert.Equal(100f, Fx.P(run, 0).GetComponent<MouvementTilt>().vitesseEffets);
            // SpotHead 2 (speed 0) takes its profile's 2000 ms and is still far off.
            Fx.Set(run, 0, 255, 16, 255);
            Fx.Near(267.9f, Fx.P(run, 0).GetComponent<MouvementPan>().lastAngle, 0.1f);
            Assert.True(Fx.P(run, 1).GetComponent<MouvementPan>().lastAngle < 100f);
        }
        // a speed on pan whose "Tilt" channel is the fine half of a 16-bit tilt (no preset of its own): pan still gets it
        using (var run = Fx.OneFixture("FineTilt", "<LPProperties LPFixtType=\"3\" LPShapeType=\"1\" LP3DObject=\"MH/MH1.png\" LPBeamOpening=\"20\" LPAmpliPan=\"540\" LPAmpliTilt=\"270\" LPTimePan=\"1000\" LPTimeTilt=\"1000\" LPBeamNumber=\"1\"/>", 4,
            "<LPChannel LPChannelType=\"5\" LPChannelName=\"Speed\" LPChannelParamMin=\"0\" LPChannelParamMax=\"100\" LPChannelTarget=\"1\"><LPPresets LPNbPreset=\"0\"/></LPChannel>"
            + "<LPChannel LPChannelType=\"1\" LPChannelName=\"Pan\"><LPPresets LPNbPreset=\"0\"/></LPChannel>"
            + "<LPChannel LPChannelType=\"2\" LPChannelName=\"Tilt coarse\" LPChannelMSB=\"1\" LPChannel16BitsIndex=\"3\"><LPPresets LPNbPreset=\"0\"/></LPChannel>"
            + "<LPChannel LPChannelType=\"2\" LPChannelName=\"Tilt\" LPChannelLSB=\"1\" LPChannel16BitsIndex=\"2\"/>"))
        {
            Fx.Set(run, 0, 255);
            Assert.Equal(100f, Fx.P(run, 0).GetComponent<MouvementPan>().vitesseEffets);
        }
    }

    [Fact]
    public void J33_ZoomBeamAngleAndLampPower()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            var head = Fx.P(run, 0);
            Fx.Set(run, 11, 128);
            Fx.Near(10 + 30 * 128 / 255f, head.ListeProj[0].fieldOfView);
            Fx.Near(head.ListeProj[0].fieldOfView, head.CCone.angleCourant);
            run.Do("call SpotHead.lib Projecteur.ModifierOpenBeam 40");   // the beam-angle slider after the zoom
            Fx.Near(40, head.CCone.angleCourant);
            // Beam-angle slider and lamp power of the ParBar4 (no zoom channel): every beam.
            var bar = Fx.P(run, 4);
            run.Do("call ParBar4.lib Projecteur.ModifierOpenBeam 45");
            Assert.All(bar.ListeProj, p => Assert.Equal(45f, p.fieldOfView));
            Assert.All(bar.cc, c => Fx.Near(45, c.angleCourant));
            bar.prof3D.puissanceLampe = 16;
            run.Do("call ParBar4.lib Projecteur.modifierParametre");
            Assert.All(bar.listeMatVolumetric, m => Fx.Near(1.3f, m.GetFloat("_Intensite")));
            Fx.Near(1.3f, bar.ListeProj[3].material.GetFloat("_Intensite"));
        }
    }

    [Fact]
    public void J34_IrisFrostAndFocus()
    {
        using (var run = Fx.Patched("effects.xml"))
        {
            var head = Fx.P(run, 0);
            Fx.Set(run, 10, 60);
            Fx.Near(1 - 60 / 119f, Fx.Vol(run, 0).GetFloat("_Iris"));
            // Frost (default preset, S31) widens the zoomed beam up to twice (GAPS 9.7).
            Fx.Set(run, 21, 127);
            Fx.Near(30, head.ListeProj[0].fieldOfView);
            Fx.Set(run, 11, 255);
            Fx.Near(60, head.ListeProj[0].fieldOfView);
            Fx.Near(1, Fx.Proj(run, 0).GetFloat("_Focus"));
            Fx.Set(run, 11, 0);
            Fx.Near(30, head.ListeProj[0].fieldOfView);
            // Iris pulse and frost pulse (at its fastest: no NaN, S49) move with time.
            float iris = Fx.Vol(run, 0).GetFloat("_Iris");
            run.scene.socketClient.bufferTotal[10] = 255;
            run.scene.socketClient.bufferTotal[12] = 255;
            for (int i = 0; i < 10; i++)
            {
                run.Do("wait 0.02");
                Assert.False(float.IsNaN(Fx.Proj(run, 0).GetFloat("_Focus")) || float.IsInfinity(Fx.Proj(run, 0).GetFloat("_Focus")));
                Assert.False(float.IsNaN(head.scaleFrost) || float.IsInfinity(head.scaleFrost));
            }
            Assert.NotEqual(iris, Fx.Vol(run, 0).GetFloat("_Iris"));
        }
        using (var run = Fx.Patched("demo.xml"))
        {
            Fx.Set(run, 14, 128);
            Fx.Near(0.502f, Fx.Vol(run, 0).GetFloat("_Focus"));
        }
        // A frost channel with a pulse slot only: leaving the slot (no preset, -1) stops the pulse.
        using (var run = Fx.OneFixture("FrostHead", "<LPProperties LPFixtType=\"3\" LPShapeType=\"1\" LP3DObject=\"MH/MH1.png\" LPBeamOpening=\"20\" LPBeamNumber=\"1\"/>", 1,
            "<LPChannel LPChannelType=\"7\" LPChannelName=\"Frost\"><LPPresets LPNbPreset=\"1\">"
            + "<LPPreset LPPresetName=\"Frost pulse\" LPPresetDmxStart=\"128\" LPPresetDmxEnd=\"255\" LPPresetType=\"30\" LPPresetEffectType=\"0\"/>"
            + "</LPPresets></LPChannel>"))
        {
            Fx.Set(run, 0, 200);
            run.Do("wait 0.3");
            Fx.Set(run, 0, 10);
            run.Do("wait 0.3");
            Assert.Equal(1f, Fx.P(run, 0).scaleFrost);
            Assert.Equal(0f, Fx.Proj(run, 0).GetFloat("_Focus"));
        }
    }

    [Fact]
    public void J35_GoboWheelPicksSpinsIndexesAndShakes()
    {
        using (var run = Fx.Patched("effects.xml"))
        {
            var mat = Fx.Vol(run, 0);
            Assert.Equal("Gobo1", mat.GetTexture("_ShadowTex").name);
            Assert.Equal("Gobo1", mat.GetTexture("_NoiseTex").name);
            Fx.Set(run, 15, 20);
            Assert.Equal("Gobo10", mat.GetTexture("_ShadowTex").name);
            Fx.Set(run, 15, 40);
            float spin = mat.GetFloat("_RotationGobo1Speed");
            run.Do("wait 0.2");
            Assert.Equal("Gobo2", mat.GetTexture("_ShadowTex").name);
            Assert.True(mat.GetFloat("_RotationGobo1Speed") > spin);
            Fx.Set(run, 15, 70);
            Fx.Near((255 * 6 / 31f) * 360 / 255 * Mathf.PI / 180, mat.GetFloat("_RotationGobo1Speed"));
            Fx.Set(run, 15, 100);
            run.Do("wait 0.2");
            Assert.NotEqual(0f, mat.GetFloat("_Shake"));
            // Leaving the shaking slot for the wheel scroll stops the shake (S45).
            Fx.Set(run, 15, 200);
            run.Do("wait 0.2");
            Assert.Equal(0f, mat.GetFloat("_Shake"));
        }
        // An indexed gobo turns from its preset's ParamMin (90) to ParamMax (180) degrees.
        using (var run = Fx.OneFixture("GoboHead", "<LPProperties LPFixtType=\"3\" LPShapeType=\"1\" LP3DObject=\"MH/MH1.png\" LPBeamOpening=\"20\" LPBeamNumber=\"1\"/>", 1,
            "<LPChannel LPChannelType=\"25\" LPChannelName=\"Gobo wheel\"><LPPresets LPNbPreset=\"1\">"
            + "<LPPreset LPPresetName=\"Gobo 3 index\" LPPresetDmxStart=\"0\" LPPresetDmxEnd=\"255\" LPPresetType=\"8\" LPPresetIcon=\"System/Gobos/Gobo3.png\" LPPresetFunc=\"2\" LPPresetParamMin=\"90\" LPPresetParamMax=\"180\"/>"
            + "</LPPresets></LPChannel>"))
        {
            Fx.Set(run, 0, 255);
            Fx.Near(Mathf.PI, Fx.Vol(run, 0).GetFloat("_RotationGobo1Speed"));
        }
    }

    [Fact]
    public void J36_GoboScrollRotationIndexAndShakeFromOtherChannels()
    {
        using (var run = Fx.Patched("effects.xml"))
        {
            var mat = Fx.Vol(run, 0);
            var roue = Fx.P(run, 0).GetComponent<RoueGobos>();
            // Back-and-forth scrolling that starts on the last gobo turns back (S43).
            Fx.Set(run, 15, 100);
            Assert.Equal(4, roue.index);
            Fx.Set(run, 15, 255);
            run.Do("wait 0.5");
            Assert.InRange(roue.index, 0, 3);
            Assert.Same(roue.listeGobos[roue.index], mat.GetTexture("_ShadowTex"));
            // Gobo index 128..255 is 0..360 degrees (S44); gobo rotation spins.
            Fx.Set(run, 20, 200);
            Fx.Near(72 * 360 / 127f * Mathf.PI / 180, mat.GetFloat("_RotationGobo1Speed"));
            Fx.Set(run, 20, 100);
            float angle = mat.GetFloat("_RotationGobo1Speed");
            run.Do("wait 0.2");
            Assert.True(mat.GetFloat("_RotationGobo1Speed") > angle);
            // The shake channel shakes the wheel it targets, wheel 2 (S40).
            Fx.Set(run, 16, 200);
            run.Do("wait 0.2");
            Assert.NotEqual(0f, mat.GetFloat("_Shake2"));
            Assert.Equal(0f, mat.GetFloat("_Shake"));
            Assert.Equal("Gobo1", mat.GetTexture("_ShadowTex2").name);
        }
    }

    [Fact]
    public void J37_PrismSplitsTheBeam()
    {
        using (var run = Fx.Patched("effects.xml"))
        {
            var head = Fx.P(run, 0);
            Assert.Equal(8, head.ListeProj.Count);
            // Three beams in a line, 8 degrees apart (S41).
            Fx.Set(run, 18, 100);
            Assert.Equal(new[] { true, true, true, false }, head.ListeProj.Take(4).Select(p => p.gameObject.activeSelf));
            var tilts = head.ListeProj.Take(3).Select(p => Signed(p.transform.localEulerAngles.x)).OrderBy(a => a).ToArray();
            Fx.Near(8, tilts[1] - tilts[0]);
            Fx.Near(8, tilts[2] - tilts[1]);
            // Prism index 128..255 turns the prism 0..360 degrees (S44).
            Fx.Set(run, 19, 200);
            Fx.Near(72 * 360 / 127f, head.GetComponent<Prisme>().gaoPrisme.transform.localEulerAngles.z);
            // Type 0 goes back to one beam (S42).
            Fx.Set(run, 18, 10);
            Assert.False(head.ListeProj[1].gameObject.activeSelf);
            Fx.Near(0, Angle(Quaternion.identity, head.ListeProj[0].transform.localRotation));
            // A spinning prism turns the group of beams.
            Fx.Set(run, 18, 255, 19, 0);
            var rot = head.GetComponent<Prisme>().gaoPrisme.transform.localRotation;
            run.Do("wait 0.2");
            Assert.NotEqual(rot, head.GetComponent<Prisme>().gaoPrisme.transform.localRotation);
        }
        using (var run = Fx.Patched("effects.xml"))
        {
            // LedWash: a default prism channel at 0..10 switches the prism off and leaves the shutter's strobe alone (S30).
            var wash = Fx.P(run, 3);
            Fx.Set(run, 84, 200, 85, 100);
            Assert.True(wash.ListeProj[1].gameObject.activeSelf);
            Fx.Set(run, 85, 5);
            Assert.False(wash.ListeProj[1].gameObject.activeSelf);
            var seen = new System.Collections.Generic.HashSet<float>();
            for (int i = 0; i < 25; i++) { run.Do("wait 0.02"); seen.Add(wash.ListeProj[0].aspectRatio); }
            Assert.Equal(2, seen.Count);
        }
        // An indexed prism turns from its preset's ParamMin (90) to ParamMax (180) degrees.
        using (var run = Fx.OneFixture("PrismHead", "<LPProperties LPFixtType=\"3\" LPShapeType=\"1\" LP3DObject=\"MH/MH1.png\" LPBeamOpening=\"20\" LPBeamNumber=\"1\"/>", 1,
            "<LPChannel LPChannelType=\"22\" LPChannelName=\"Prism\"><LPPresets LPNbPreset=\"1\">"
            + "<LPPreset LPPresetName=\"Prism 3 index\" LPPresetDmxStart=\"0\" LPPresetDmxEnd=\"255\" LPPresetType=\"34\" LPPresetPrismType=\"2\" LPPresetFunc=\"2\" LPPresetParamMin=\"90\" LPPresetParamMax=\"180\"/>"
            + "</LPPresets></LPChannel>"))
        {
            Fx.Set(run, 0, 255);
            Fx.Near(180, Fx.P(run, 0).GetComponent<Prisme>().gaoPrisme.transform.localEulerAngles.z);
        }
    }

    [Fact]
    public void J38_LaserEffects()
    {
        using (var run = Fx.Patched("effects.xml"))
        {
            // LaserShow @96: shutter, colour, pattern, drawing, size, X/Y/Z rotation, pan, tilt.
            var laser = Fx.P(run, 4);
            var mat = laser.laserRenderer.GetComponent<Renderer>().materials[0];
            Assert.Same(mat, laser.listeMatVolumetric[0]);
            Fx.Set(run, 96, 200, 97, 100, 98, 200, 99, 200, 100, 255, 101, 64);
            Fx.Near(new Color(0, 1, 0), mat.GetColor("_Color"));
            Assert.Equal("Gobo2", mat.mainTexture.name);
            Assert.Equal(1, laser.GetComponent<TypeRendu>().typeRendu);
            Assert.Equal(new Vector3(10, 10, 1), laser.laserRenderer.transform.localScale);
            Fx.Near(64 * 360 / 127f, laser.GetComponent<RotationX>().angle);
            Fx.Set(run, 97, 150);
            Assert.Equal(0.5f, mat.GetFloat("_ColorSpeed"));
            Fx.Near(new Color(0, 0, 1), mat.GetColor("_Color2"));
            // X rolling turns the figure; pan and tilt (180 and 90 degrees) turn the mount; the shutter closes the beam.
            Fx.Set(run, 101, 200, 104, 255, 105, 0, 96, 0);
            float x = laser.GetComponent<RotationX>().angle;
            run.Do("wait 0.6");
            Assert.True(laser.GetComponent<RotationX>().angle > x);
            Fx.Near(0, Angle(Quaternion.Euler(0, 90.7f, 0), laser.pivotPan.transform.localRotation), 0.1f);
            Fx.Near(0, Angle(Quaternion.Euler(-45, 0, 0), laser.pivotTilt.transform.localRotation), 0.1f);
            Assert.Equal(0f, laser.ListeProj[0].aspectRatio);
            // 192..255 is no colour preset: back to the profile's laser colour.
            Fx.Set(run, 97, 220);
            Fx.Near(new Color(0, 1, 1), mat.GetColor("_Color"));
        }
    }

    [Fact]
    public void J40_MultiBeamClonesTheCentreBeam()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            var bar = Fx.P(run, 4);
            Assert.Equal(4, bar.ListeProj.Count);
            Assert.Equal(new[] { 0f, 0.3f, 0.6f, 0.9f }, bar.ListeProj.Select(p => (float)System.Math.Round(p.transform.parent.localPosition.z, 3)));
            Fx.Near(1.2f, bar.GetComponent<BoxCollider>().size.x);
            Fx.Set(run, 70, 255);
            Assert.All(bar.listeMatVolumetric, m => Assert.Equal(1f, m.GetFloat("_Dimmer")));
        }
    }

    [Fact]
    public void J40_MultibeamLyreBuildsAMatrixHead()
    {
        using (var run = new Run())
        {
            // A 2 x 2 matrix head template: frame, arm and spot parts with meshes.
            var t = EngineLoop.MakeTemplate(new GameObject("Lyre"));
            System.Func<string, GameObject> part = n =>
            {
                var g = new GameObject(n);
                g.transform.SetParent(t.transform, false);
                if (!n.StartsWith("gao"))
                    g.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up } };
                return g;
            };
            var l = t.AddComponent<MultibeamLyre>();
            l.nbColonne = 2; l.nbLigne = 2; l.mat = new Material(Shader.Find("Diffuse"));
            foreach (var f in typeof(MultibeamLyre).GetFields().Where(f => f.FieldType == typeof(GameObject)))
                f.SetValue(l, part(f.Name));
            var lyre = ((GameObject)Object.Instantiate(t)).GetComponent<MultibeamLyre>();
            Assert.Equal(4, lyre.listeSpot.Count);
            Fx.Near(0, Vector3.Distance(new Vector3(-0.05f, 0.045f, 0), lyre.listeSpot[0].transform.localPosition), 1e-5f);
            Fx.Near(0, Vector3.Distance(new Vector3(0.05f, -0.045f, 0), lyre.listeSpot[3].transform.localPosition), 1e-5f);
            Assert.Equal(12 * 3, lyre.gaoTete.GetComponent<MeshFilter>().mesh.vertices.Length);
            Fx.Near(0.295f, lyre.gaoTete.transform.localPosition.y);
        }
        using (var run = Fx.Patched("effects.xml"))
        {
            // MatrixHead (shape MH5): its prefab's 3 x 3 spots are laid out when the patch builds it.
            var lyre = Fx.P(run, 5).GetComponent<MultibeamLyre>();
            Assert.Equal(9, lyre.listeSpot.Count);
            Fx.Near(0, Vector3.Distance(new Vector3(0.1f, -0.09f, 0), lyre.listeSpot[8].transform.localPosition), 1e-5f);
        }
    }
}
