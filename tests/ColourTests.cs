using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// J26-J30, J39: intensity, colour and shutter effects of the sample patches' fixtures.
public class ColourTests
{
    [Fact]
    public void J26_DimmerSetsTheLevelAndPulses()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            Fx.Set(run, 4, 128);
            Fx.Near(0.502f, Fx.Proj(run, 0).GetFloat("_Dimmer"));
            Fx.Near(0.502f, Fx.Vol(run, 0).GetFloat("_Dimmer"));
            Fx.Near(new Color(0.502f, 0.502f, 0.502f), Fx.P(run, 0).lentilleMesh.materials[0].color);
        }
        using (var run = Fx.Patched("effects.xml"))
        {
            // 128..255: sawtooth pulse, 0.5 to 5 cycles a second.
            Fx.Set(run, 0, 255);
            var seen = new HashSet<float>();
            for (int i = 0; i < 10; i++) { run.Do("wait 0.04"); seen.Add(Fx.Vol(run, 0).GetFloat("_Dimmer")); }
            Assert.True(seen.Count > 5);
            Assert.All(seen, v => Assert.InRange(v, 0f, 1f));
        }
        // a dimmer naming beams 0 and 1 of a one-beam wash: levels, pulse and no preset (124: full level) on beam 0 only
        using (var run = Fx.OneFixture("LedWash", "<LPProperties LPFixtType=\"0\" LPShapeType=\"0\" LP3DObject=\"LED/LED5.png\" LPBeamOpening=\"30\" LPBeamNumber=\"1\"/>"
            + "<LPBeams LPNbBeam=\"1\"><LPBeam LPBeamPosX=\"50\" LPBeamPosY=\"50\"/></LPBeams>", 1,
            "<LPChannel LPChannelType=\"3\" LPChannelName=\"Dimmer\"><LPBeams LPNbBeam=\"2\"><LPBeam LPBeamIndex=\"0\"/><LPBeam LPBeamIndex=\"1\"/></LPBeams><LPPresets LPNbPreset=\"2\">"
            + "<LPPreset LPPresetName=\"Dimmer\" LPPresetDmxStart=\"0\" LPPresetDmxEnd=\"123\" LPPresetType=\"5\" LPPresetParamMin=\"0\" LPPresetParamMax=\"100\"/>"
            + "<LPPreset LPPresetName=\"Pulse\" LPPresetDmxStart=\"128\" LPPresetDmxEnd=\"255\" LPPresetType=\"7\" LPPresetParamMin=\"5\" LPPresetParamMax=\"50\"/>"
            + "</LPPresets></LPChannel>"))
        {
            Fx.Set(run, 0, 60);
            Fx.Set(run, 0, 200);
            Fx.Set(run, 0, 124);
            Fx.Near(1f, Fx.Proj(run, 0).GetFloat("_Dimmer"));
            FileTests.NoError();
        }
    }

    [Fact]
    public void J27_ColourDimmersMixIntoTheBeamAndTheLedCell()
    {
        using (var run = Fx.Patched("effects.xml"))
        {
            Fx.Set(run, 8, 255);
            Fx.Near(new Color(1, 0, 0), Fx.Proj(run, 0).GetColor("_Color"));
            Fx.Set(run, 9, 255);
            Fx.Near(new Color(1, 0, 1), Fx.Vol(run, 0).GetColor("_Color2"));
            Fx.Near(new Color(1, 0, 1), Fx.P(run, 0).lentilleMesh.materials[0].color);
            // LedPixels: the colour dimmer of cell 1 lights cell 1 (S38).
            Fx.Set(run, 66, 255);
            Fx.Near(Color.white, Fx.Pixel(run, 2, 1));
            Fx.Near(Color.black, Fx.Pixel(run, 2, 0));
        }
        // A colour dimmer naming no beam lights every LED pixel.
        using (var run = Fx.OneFixture("LedDim", "<LPProperties LPFixtType=\"0\" LPShapeType=\"0\" LP3DObject=\"LED/LED1.png\" LPBeamOpening=\"25\" LPBeamNumber=\"1\"/>"
            + "<LPBeams LPNbBeam=\"2\"><LPBeam LPBeamPosX=\"25\" LPBeamPosY=\"50\"/><LPBeam LPBeamPosX=\"75\" LPBeamPosY=\"50\"/></LPBeams>", 1,
            "<LPChannel LPChannelType=\"4\" LPChannelName=\"Dimmer\" LPChannelColorMax=\"16777215\"><LPBeams LPNbBeam=\"0\"/><LPPresets LPNbPreset=\"0\"/></LPChannel>"))
        {
            Fx.Set(run, 0, 255);
            Fx.Near(Color.white, Fx.Pixel(run, 0, 0));
            Fx.Near(Color.white, Fx.Pixel(run, 0, 1));
        }
    }

    [Fact]
    public void J28_ColourMixing()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            // ParBar4 RGB on all four beams; the cone is hidden while the colour is black.
            var bar = Fx.P(run, 4);
            Assert.False(bar.CCone.gameObject.activeSelf);
            Fx.Set(run, 71, 255, 73, 128);
            for (int b = 0; b < 4; b++) Fx.Near(new Color(1, 0, 0.502f), Fx.Vol(run, 4, b).GetColor("_Color"));
            Assert.True(bar.CCone.gameObject.activeSelf);
        }
        using (var run = Fx.Patched("effects.xml"))
        {
            // Yellow, then cyan: on every beam, the prism's copies too (S34).
            Fx.Set(run, 3, 255);
            Fx.Near(new Color(1, 1, 0), Fx.Proj(run, 0).GetColor("_Color"));
            Fx.Set(run, 1, 255);
            Fx.Near(new Color(0, 1, 0), Fx.Proj(run, 0).GetColor("_Color"));
            Fx.Near(new Color(0, 1, 0), Fx.Vol(run, 0, 5).GetColor("_Color"));
            // Amber (S33) adds red on an ordinary fixture.
            Fx.Set(run, 4, 255);
            Fx.Near(new Color(1, 1, 0), Fx.Vol(run, 0).GetColor("_Color"));
            // Hue 120 degrees, full saturation and value.
            Fx.Set(run, 5, 85, 6, 255, 7, 255);
            Fx.Near(new Color(0, 1, 0), Fx.Vol(run, 0).GetColor("_Color"));
            // LedPixels with colour dimmers: each red change mixes the dimmer in once; the pixel does not drift.
            Fx.Set(run, 65, 100, 67, 100);
            Fx.Set(run, 67, 101);
            var pixel = Fx.Pixel(run, 2, 0);
            Fx.Set(run, 67, 100);
            Fx.Set(run, 67, 101);
            Fx.Near(pixel, Fx.Pixel(run, 2, 0));
        }
        // A red channel naming no beam lights every LED pixel.
        using (var run = Fx.OneFixture("LedRed", "<LPProperties LPFixtType=\"0\" LPShapeType=\"0\" LP3DObject=\"LED/LED1.png\" LPBeamOpening=\"25\" LPBeamNumber=\"1\"/>"
            + "<LPBeams LPNbBeam=\"2\"><LPBeam LPBeamPosX=\"25\" LPBeamPosY=\"50\"/><LPBeam LPBeamPosX=\"75\" LPBeamPosY=\"50\"/></LPBeams>", 1,
            "<LPChannel LPChannelType=\"8\" LPChannelName=\"Red\"><LPBeams LPNbBeam=\"0\"/><LPPresets LPNbPreset=\"0\"/></LPChannel>"))
        {
            Fx.Set(run, 0, 255);
            Fx.Near(new Color(1, 0, 0), Fx.Pixel(run, 0, 0));
            Fx.Near(new Color(1, 0, 0), Fx.Pixel(run, 0, 1));
        }
        // With a colour dimmer, a green change keeps the pixel's red (red and green are separate channels).
        using (var run = Fx.OneFixture("LedRG", "<LPProperties LPFixtType=\"0\" LPShapeType=\"0\" LP3DObject=\"LED/LED1.png\" LPBeamOpening=\"25\" LPBeamNumber=\"1\"/>"
            + "<LPBeams LPNbBeam=\"1\"><LPBeam LPBeamPosX=\"50\" LPBeamPosY=\"50\"/></LPBeams>", 3,
            "<LPChannel LPChannelType=\"4\" LPChannelName=\"Dimmer\" LPChannelColorMax=\"16777215\"><LPBeams LPNbBeam=\"0\"/><LPPresets LPNbPreset=\"0\"/></LPChannel>"
            + "<LPChannel LPChannelType=\"8\" LPChannelName=\"Red\"><LPBeams LPNbBeam=\"0\"/><LPPresets LPNbPreset=\"0\"/></LPChannel>"
            + "<LPChannel LPChannelType=\"9\" LPChannelName=\"Green\"><LPBeams LPNbBeam=\"0\"/><LPPresets LPNbPreset=\"0\"/></LPChannel>"))
        {
            Fx.Set(run, 0, 255);
            Fx.Set(run, 1, 255);
            Fx.Set(run, 2, 255);
            Fx.Near(new Color(1, 1, 0.75f), Fx.Pixel(run, 0, 0));
        }
    }

    [Fact]
    public void J29_ColourWheelAndItsRotation()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            Fx.Set(run, 6, 20);
            Fx.Near(new Color(1, 0, 0), Fx.Vol(run, 0).GetColor("_Color"));
            Assert.Equal(1f, Fx.Vol(run, 0).GetFloat("_ColorSpeed"));
            // 128..255 scrolls forward through the seven colours, here about four a second.
            Fx.Set(run, 6, 130);
            run.Do("wait 0.45");
            var roue = Fx.P(run, 0).GetComponent<RoueCouleur>();
            Assert.InRange(roue.index, 2, 4);
            Assert.Equal(roue.listeCouleur[roue.index], (Color)Fx.Vol(run, 0).GetColor("_Color"));
            Assert.Equal(roue.listeCouleur[roue.index + 1], (Color)Fx.Vol(run, 0).GetColor("_Color2"));
            Assert.Equal(roue.ColorSpeed, Fx.Vol(run, 0).GetFloat("_ColorSpeed"));
        }
        using (var run = Fx.Patched("effects.xml"))
        {
            Fx.Set(run, 25, 70);
            Assert.Equal(0.5f, Fx.Vol(run, 0).GetFloat("_ColorSpeed"));
            Fx.Near(new Color(0, 0, 1), Fx.Vol(run, 0).GetColor("_Color2"));
            // Back and forth: on the way back every beam (prism copies too) shows the wheel colour (S39).
            Fx.Set(run, 25, 255);
            var roue = Fx.P(run, 0).GetComponent<RoueCouleur>();
            var rot = Fx.P(run, 0).GetComponent<RotationCouleur>();
            for (int i = 0; i < 200 && !(rot.sens < 0 && roue.index < 2); i++) run.Do("wait 0.02");
            Assert.True(rot.sens < 0);
            Assert.Equal(Fx.Vol(run, 0).GetColor("_Color"), Fx.Vol(run, 0, 7).GetColor("_Color"));
            Assert.Equal(roue.listeCouleur[roue.index], (Color)Fx.Vol(run, 0, 7).GetColor("_Color"));
        }
    }

    [Fact]
    public void J30_Shutter()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            var head = Fx.P(run, 0);
            Fx.Set(run, 5, 0);
            Assert.Equal(0f, head.ListeProj[0].aspectRatio);
            Assert.Equal(0f, head.lentilleMesh.materials[0].GetFloat("_mul"));
            Assert.Equal(Vector3.zero, head.gaoForShutter.transform.localScale);
            Fx.Set(run, 5, 40);
            Assert.Equal(1f, head.ListeProj[0].aspectRatio);
            Assert.Equal(1f, head.lentilleMesh.materials[0].GetFloat("_mul"));
            // Strobe at 20 toggles a second: both states within half a second.
            Fx.Set(run, 5, 255);
            var seen = new HashSet<float>();
            for (int i = 0; i < 25; i++) { run.Do("wait 0.02"); seen.Add(head.ListeProj[0].aspectRatio); }
            Assert.Equal(2, seen.Count);
        }
        using (var run = Fx.Patched("effects.xml"))
        {
            // Random flash on the head, strobe on the LED cells' glow material.
            Fx.Set(run, 24, 255, 69, 255);
            var head = new HashSet<float>();
            var glow = new HashSet<float>();
            var led = Fx.P(run, 2).GetComponent<Shutter>().matGlow;
            Assert.Same(Fx.P(run, 2).matForGlow, led);
            for (int i = 0; i < 50; i++) { run.Do("wait 0.02"); head.Add(Fx.P(run, 0).ListeProj[0].aspectRatio); glow.Add(led.GetFloat("_Shutter")); }
            Assert.Equal(2, head.Count);
            Assert.Equal(2, glow.Count);
        }
    }

    [Fact]
    public void J39_LedSurfaces()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            // LedBar4: four cells in one row (the profile's beam positions), RGBW per cell, master dimmer.
            var led = Fx.P(run, 2);
            Assert.Equal(4, led.GetComponent<SurfaceLed>().nbX);
            Fx.Set(run, 32, 255, 34, 255, 39, 255);
            Fx.Near(new Color(0, 1, 0), Fx.Pixel(run, 2, 0));
            Fx.Near(new Color(0, 0, 1), Fx.Pixel(run, 2, 1));
            Assert.Equal(1f, led.matForGlow.GetFloat("_Dimmer"));
            Assert.All(new[] { led, Fx.P(run, 3) }, p => Assert.Same(p.GetComponent<SurfaceLed>().texDyn, p.gaoForShutter.GetComponent<Renderer>().sharedMaterial.mainTexture));
        }
        using (var run = Fx.Patched("effects.xml"))
        {
            // LedPixels: the pixel texture is what its glow material shows.
            var led = Fx.P(run, 2);
            Assert.Same(led.GetComponent<SurfaceLed>().texDyn, led.matForGlow.mainTexture);
            Fx.Set(run, 67, 255);
            Fx.Near(new Color(1, 0, 0), ((Texture2D)led.matForGlow.mainTexture).GetPixel(0, 0));
        }
        using (var run = new Run())
        {
            // A drawn surface (<modele Path="Surface">) of a saved patch comes back as an LED fixture.
            File.WriteAllText(Path.Combine(run.root, "surface.cfx"), "<patch><light><Id>5</Id><adresseDmx>200</adresseDmx>"
                + "<nomProj>Tube.1</nomProj><modele Path=\"Surface\" nameobj=\"Tube1\"/></light></patch>");
            run.Do("call Managers SceneManager.chargerPatch " + Path.Combine(run.root, "surface.cfx"));
            var tube = Fx.P(run, 0);
            Assert.Equal("Tube1", tube.name);
            Assert.Equal(Projecteur.TypeProjecteur._Glow, tube.typeproj);
            Assert.Equal(200, tube.adresseDmxDepart);
            Assert.Same(tube.GetComponent<SurfaceLed>().texDyn, tube.matForGlow.mainTexture);
            run.Do("wait 1.2", "mouse LesObjets/Tube1 OnMouseDown", "mouse LesObjets/Tube1 OnMouseUp", "key Ctrl+D", "wait 0.1");
            var copie = run.scene.Find("LesObjets/Tube1-Clone");
            Assert.Same(copie.GetComponent<Renderer>().material, copie.GetComponent<Projecteur>().matForGlow);   // a copy writes on its own surface
            FileTests.NoError();
        }
    }
}
