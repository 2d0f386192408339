using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The fixtures PatchManager builds from a sample patch in the start's scene, driven as SocketClient's
/// receive path does: the patch text, then DMX values in bufferTotal that PatchManager.FixedUpdate hands
/// to AffecterDmx, Projecteur.AffecterDmx, ChannelData and the presets' effects.
/// </summary>
static class Fx
{
    // data/Patches/demo.xml: [0] SpotHead @0, [2] LedBar4 @32, [4] ParBar4 @70, [5] Laser @80, [6] Par56 @100.
    // data/Patches/effects.xml: [0] EffectHead @0, [1] EffectHead (inverted pan/tilt) @32, [2] LedPixels @64, [3] LedWash @80, [5] MatrixHead @112.
    public static Run Patched(string file)
    {
        var run = new Run();
        run.Patch(file);
        return run;
    }

    /// <summary>A patch of one fixture, "Effects/&lt;name&gt;.lib" at address 0: its properties (and beams), then its mode's channels.</summary>
    public static Run OneFixture(string name, string properties, int nbChannel, string channels)
    {
        return Patched("<Patch3D><LPPatch LPNumber=\"1\"><LPFixtures><LPLibrary LPName=\"Effects/" + name + ".lib\">" + properties
            + "<LPModes><LPMode LPNbChannel=\"" + nbChannel + "\">" + channels + "</LPMode></LPModes>"
            + "<LPFixture LPAddress=\"0\" LPId=\"1\" LPName=\"" + name + ".1\" LPUniverse=\"0\"/></LPLibrary></LPFixtures></LPPatch></Patch3D>");
    }

    /// <summary>Sets DMX slots (address, value, address, value...) and lets 0.1 s of frames run.</summary>
    public static void Set(Run run, params int[] av)
    {
        for (int i = 0; i < av.Length; i += 2) run.scene.socketClient.bufferTotal[av[i]] = (byte)av[i + 1];
        run.Do("wait 0.1");
    }

    public static Projecteur P(Run run, int i) { return run.scene.patchManager.listeProjecteur[i]; }
    /// <summary>Material of beam i's projection.</summary>
    public static Material Proj(Run run, int fixture, int beam = 0) { return P(run, fixture).ListeProj[beam].material; }
    /// <summary>Volumetric material of beam i.</summary>
    public static Material Vol(Run run, int fixture, int beam = 0) { return P(run, fixture).listeMatVolumetric[beam]; }
    public static Color Pixel(Run run, int fixture, int x) { return P(run, fixture).GetComponent<SurfaceLed>().texDyn.GetPixel(x, 0); }

    public static void Near(float expected, float actual, float tol = 0.01f)
    {
        Assert.True(Math.Abs(expected - actual) <= tol, "expected " + expected + ", got " + actual);
    }
    public static void Near(Color expected, Color actual, float tol = 0.01f)
    {
        Near(expected.r, actual.r, tol); Near(expected.g, actual.g, tol); Near(expected.b, actual.b, tol);
    }
}

/// <summary>The rules the effects rest on: value ranges, the -1 reset, 16 bits, per-beam lists, simulator timing.</summary>
public class EffectTests
{
    [Fact]
    public void ValueRanges_MapThroughThePresetRange()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            // Dimmer 0..255 onto 0..100 %: a low value is a low level, not a 0..1 level (S35).
            Fx.Set(run, 4, 2);
            Fx.Near(2 / 255f, Fx.Proj(run, 0).GetFloat("_Dimmer"), 0.001f);
            // Zoom 0..255 onto 10..40 degrees; iris 100..10 % runs the other way.
            Fx.Set(run, 11, 0, 12, 0);
            Fx.Near(10, Fx.P(run, 0).ListeProj[0].fieldOfView);
            Fx.Near(1, Fx.Proj(run, 0).GetFloat("_Iris"));
            Fx.Set(run, 11, 255, 12, 255);
            Fx.Near(40, Fx.P(run, 0).ListeProj[0].fieldOfView);
            Fx.Near(0.1f, Fx.Vol(run, 0).GetFloat("_Iris"));
        }
    }

    [Fact]
    public void LeavingAPreset_ResetsTheEffect()
    {
        using (var run = Fx.Patched("effects.xml"))
        {
            // 120..127 of the dimmer and iris channels match no preset: the last preset gets -1.
            Fx.Set(run, 0, 60, 10, 60);
            Assert.NotEqual(1f, Fx.Proj(run, 0).GetFloat("_Dimmer"));
            Assert.NotEqual(1f, Fx.Vol(run, 0).GetFloat("_Iris"));
            Fx.Set(run, 0, 124, 10, 124);
            Assert.Equal(1f, Fx.Proj(run, 0).GetFloat("_Dimmer"));
            Assert.Equal(1f, Fx.Proj(run, 0).GetFloat("_Iris"));
            Assert.Equal(1f, Fx.Vol(run, 0).GetFloat("_Iris"));
            // A pulse that is left stops where the reset put it.
            Fx.Set(run, 0, 200);
            Fx.Set(run, 0, 124);
            run.Do("wait 0.3");
            Assert.Equal(1f, Fx.Vol(run, 0).GetFloat("_Dimmer"));
        }
    }

    [Fact]
    public void SixteenBitChannels_CombineCoarseAndFine()
    {
        using (var run = Fx.Patched("effects.xml"))
        {
            // Focus 0..65535 onto 0..1, on every beam (prism copies too).
            Fx.Set(run, 13, 128, 14, 0);
            Fx.Near(32768 / 65535f, Fx.Proj(run, 0).GetFloat("_Focus"), 0.001f);
            Fx.Set(run, 13, 255, 14, 255);
            Fx.Near(1, Fx.Vol(run, 0, 5).GetFloat("_Focus"), 0.0001f);
        }
        using (var run = Fx.Patched("demo.xml"))
        {
            // Pan 16 bits (540 degrees): the fine channel moves the target by less than a degree per step.
            Fx.Set(run, 0, 128, 1, 0);
            float coarse = Fx.P(run, 0).GetComponent<MouvementPan>().angleAAtteindre;
            Fx.Set(run, 1, 255);
            float fine = Fx.P(run, 0).GetComponent<MouvementPan>().angleAAtteindre;
            Fx.Near(255 * 540f / 65534, fine - coarse, 0.01f);
        }
    }

    [Fact]
    public void BeamLists_ReachOnlyTheirBeams()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            // LedBar4: Red 2 writes LED cell 1 only.
            Fx.Set(run, 37, 255);
            Fx.Near(new Color(1, 0, 0), Fx.Pixel(run, 2, 1));
            Fx.Near(Color.black, Fx.Pixel(run, 2, 0));
            Fx.Near(Color.black, Fx.Pixel(run, 2, 2));
        }
        using (var run = Fx.Patched("effects.xml"))
        {
            // LedWash: hue/saturation/value listed on beam 0 keep their colour with the colour dimmer (S32).
            Fx.Set(run, 81, 85, 82, 255, 83, 255);
            Fx.Near(new Color(0, 1, 0), Fx.Proj(run, 3).GetColor("_Color"));
        }
    }

    [Fact]
    public void TimedEffects_RunOnlyInSimulatorMode()
    {
        using (var run = Fx.Patched("demo.xml"))
        {
            run.Do("call Managers ModeManager.Edition true");
            // Strobe and a pan far away: in the editor the shutter and the head stay as they are.
            Fx.Set(run, 5, 255, 0, 255);
            var pan = Fx.P(run, 0).pivotPan.transform.localRotation;
            var aspects = new System.Collections.Generic.HashSet<float>();
            for (int i = 0; i < 25; i++) { run.Do("wait 0.02"); aspects.Add(Fx.P(run, 0).ListeProj[0].aspectRatio); }
            Assert.Single(aspects);
            Assert.Equal(pan, Fx.P(run, 0).pivotPan.transform.localRotation);
            run.Do("call Managers ModeManager.Simulation", "wait 1");
            Assert.NotEqual(pan, Fx.P(run, 0).pivotPan.transform.localRotation);
        }
    }
}
