/*
 * Builds patches through Run.Patch, from sample files or from XML assembled by Lib and Xml, then
 * checks what PatchManager keeps in listeProjecteur: addresses, positions, matrices, clones,
 * groups, labels, selection and the demo cap. Each test owns one Run, disposed at its end. Within
 * a Run, patches apply in order, so later asserts rest on what earlier patches left behind
 * (restored fixtures, clones, groups, matrix spacing). DMX is written straight into the socket
 * client's bufferTotal, then frames are allowed to run so channels, presets and effects pick the
 * values up.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// J16-J25: the patch sent by the controller (data/Patches), read and built by the program's own code in the start's
// scene; the text reaches PatchManager as SocketClient's receive path gives it (fichierName, necessiteUpdatePatch),
// DMX through bufferTotal as the receive thread fills it. J15 is PatchReadingTests.
public class PatchTests
{
    /// <summary>The patch text as SocketClient hands it over, then auto-patch (1.5 s) and the DMX feed (0.2 s later).</summary>
    static PatchManager Patch(Run run, string fileOrXml)
    {
        // Callers pass either a file name such as "demo.xml" or a full XML string from Xml. They
        // use the returned PatchManager, the scene's own, for every later assert.
        return run.Patch(fileOrXml);
    }

    /// <summary>
    /// Looks up by identif, not by list position, because clones and restored fixtures change the
    /// order of listeProjecteur. Clones carry negative ids (-2 below), so a positive id finds the
    /// patched fixture. First throws when no fixture has the id, which fails the test at the
    /// lookup.
    /// </summary>
    static Projecteur Fixture(PatchManager pm, int id) { return pm.listeProjecteur.First(p => p.identif == id); }

    /// <summary>DMX as the receive thread leaves it in bufferTotal (address 0-based), then physics steps.</summary>
    static void Dmx(Run run, params int[] addressValue)
    {
        // Pairs are (address, value) with 0-based addresses into bufferTotal. Dmx(run, 5, 40) sets
        // bufferTotal[5] to 40. The cast to byte keeps only the low 8 bits of each value.
        for (int i = 0; i < addressValue.Length; i += 2) run.scene.socketClient.bufferTotal[addressValue[i]] = (byte)addressValue[i + 1];
        // Without this wait no frame reads the buffer, and the asserts would still see the
        // previous values.
        run.Do("wait 0.1");
    }

    /// <summary>A library of n pars (TRAD1) of nbCanaux dimmer channels each, ids and addresses in a row; with a matrix id,
    /// a 1 x n matrix.</summary>
    static string Lib(string lib, int n, int nbCanaux = 1, int u = 0, int firstId = 1, int firstAddress = 0, int matrix = -1)
    {
        // A matrix id of 0 or more adds LPMatrixId to the library tag and a 1 x n LPMatrix
        // element. The default of -1 leaves both out. Every fixture gets the same TRAD1
        // properties.
        var sb = new StringBuilder("<LPLibrary LPName=\"" + lib + "\"" + (matrix >= 0 ? " LPMatrixId=\"" + matrix + "\">" : ">")
            + "<LPProperties LPFixtType=\"1\" LP3DObject=\"TRAD/TRAD1.png\" LPBeamOpening=\"20\" LPSizeX=\"25\" LPSizeY=\"25\" LPSizeZ=\"25\"/>"
            + (matrix >= 0 ? "<LPMatrix LPMatrixSizeX=\"1\" LPMatrixSizeY=\"" + n + "\"/>" : "") + "<LPModes><LPMode LPNbChannel=\"" + nbCanaux + "\">");
        // nbCanaux dimmer channels (type 3), none with presets, give each fixture its channel
        // count. Lib("Test/Par.lib", 18, 28) yields 18 x 28 = 504 channels.
        for (int c = 0; c < nbCanaux; c++) sb.Append("<LPChannel LPChannelType=\"3\" LPChannelName=\"Dim\"><LPPresets LPNbPreset=\"0\"/></LPChannel>");
        sb.Append("</LPMode></LPModes>");
        // Keeps the text between the last slash and the first dot. "Test/Par.lib" gives "Par" and
        // "Acme/Par.v2.lib" also gives "Par", so fixture names read "Par.1", "Par.2" and so on.
        string name = lib.Substring(lib.LastIndexOf('/') + 1).Split('.')[0];
        // Ids and addresses run in a row. Lib("Test/Mat.lib", 2, 1, 0, 5, 10, 0) gives ids 5 and 6
        // at addresses 10 and 11 in universe 0, placed at PosY 0 and 1 of matrix 0.
        for (int i = 0; i < n; i++)
            sb.Append("<LPFixture LPAddress=\"" + (firstAddress + i * nbCanaux) + "\" LPId=\"" + (firstId + i) + "\" LPName=\"" + name + "." + (firstId + i)
                + "\" LPUniverse=\"" + u + "\"" + (matrix >= 0 ? " LPPosX=\"0\" LPPosY=\"" + i + "\"/>" : "/>"));
        // The library tag is closed after all its fixtures, so each call returns one
        // self-contained LPLibrary element.
        return sb.Append("</LPLibrary>").ToString();
    }

    static string Xml(params string[] libs)
    {
        // Every library goes into one LPPatch numbered 1. With no arguments, LPFixtures is left
        // empty.
        return "<Patch3D Version=\"1.0\"><LPPatch LPNumber=\"1\"><LPFixtures>" + string.Concat(libs) + "</LPFixtures></LPPatch></Patch3D>";
    }

    /// <summary>
    /// The demo patch yields twelve fixtures, listed by start address.
    /// </summary>
    [Fact]
    public void J16_BuildsTheFixturesOfThePatch()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            Assert.Equal(new[] { 0, 16, 32, 49, 70, 80, 100, 101, 102, 103, 104, 105 }, pm.listeProjecteur.Select(p => p.adresseDmxDepart));
            var spot = pm.listeProjecteur[0];
            Assert.Equal("SpotHead.lib", spot.name);
            Assert.Equal("SpotHead.1", spot.nomProj);
            Assert.Equal("LIGHT", spot.tag);
            Assert.Equal("LesObjets", spot.transform.parent.name);
            Assert.Equal(15, spot.listeChannel.Count);
            // Each preset of each channel is built as one PresetData child, so the two counts must
            // match.
            Assert.Equal(spot.listeChannel.Sum(c => c.listePreset.Count), spot.GetComponentsInChildren<PresetData>().Length);
            Assert.NotNull(spot.GetComponent<MouvementPan>());
            Assert.Same(TextureManager.washTex, spot.GetComponent<RoueGobos>().listeGobos[0]);   // open slot (GAPS 9.9)
            Assert.Equal("@1", spot.worldUi.labelAdresse.text);
            Assert.Equal(4, pm.listeProjecteur[4].ListeProj.Count);                     // ParBar4: MultiBeam, 4 beams
            Assert.Equal(4, pm.listeProjecteur[2].GetComponent<SurfaceLed>().nbX);     // LedBar4: 4 x 1 pixels
            Assert.NotNull(pm.listeProjecteur[5].GetComponent<LaserCouleur>());         // Laser: laser effects
            // Two fixtures of 15 channels, two of 17, then 5, 10 and six single channels: 85
            // channels counted as used.
            Assert.Equal(15 * 2 + 17 * 2 + 5 + 10 + 6, pm.nbCanauxUsed);
            Assert.Contains("> [0] SpotHead.lib (Projecteur)", run.Do("print Managers PatchManager.listeProjecteur"));
        }
    }

    [Fact]
    public void J17_PatchWaitsForConfirmationWhenAutoPatchIsOff()
    {
        using (var run = new Run())
        {
            // ConfigManager.patchAuto is static, so the finally block turns auto-patch back on;
            // otherwise the off state would carry into later Runs in the same process.
            run.Do("toggle PatchAuto off");
            try
            {
                var pm = Patch(run, "demo.xml");
                Assert.True(pm.windowPatch.activeSelf);
                Assert.Empty(pm.listeProjecteur);
                // Confirming in the patch window is what builds the waiting patch.
                run.Do("click FenetrePatch/Oui");
                Assert.False(pm.windowPatch.activeSelf);
                Assert.Equal(12, pm.listeProjecteur.Count);
            }
            finally { run.Do("toggle PatchAuto on"); }
            Assert.True(ConfigManager.patchAuto);
        }
    }

    [Fact]
    public void J18_RepatchKeepsPlacedFixturesAndLaysOutNewOnes()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            // Rows from (-2.5, 0.8, -2), one per profile (S24: the first row is not lifted).
            Assert.Equal(new Vector3(-2.5f, 0.8f, -2f), pm.listeProjecteur[0].transform.position);
            Assert.Equal(1.6f, pm.listeProjecteur[2].transform.position.y, 3);
            // The moved position and changed lamp power must survive the repatch, because the
            // fixtures with ids 1 and 2 are also in second.xml.
            Fixture(pm, 1).transform.position = new Vector3(3, 4, 5);
            Fixture(pm, 2).prof3D.puissanceLampe = 20;
            Patch(run, "second.xml");
            Assert.Equal(12, pm.listeProjecteur.Count);
            Assert.DoesNotContain(pm.listeProjecteur, p => p.nomProj == "Laser.1");
            Assert.Equal(new Vector3(3, 4, 5), Fixture(pm, 1).transform.position);
            Assert.Equal(20, Fixture(pm, 2).prof3D.puissanceLampe);
            // The new SpotHead.3 takes its profile's lamp power, not the one of the fixture restored before it (S23).
            Assert.Equal(8, Fixture(pm, 13).prof3D.puissanceLampe);
        }
    }

    [Fact]
    public void J19_MatrixMembersGoToTheirCells()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            // A clone made before repatching the same file, so the matrix is rebuilt while the
            // clone stays in the list.
            pm.DupliquerProjecteur(Fixture(pm, 1));
            Patch(run, "demo.xml");   // the kept clone sits first in listeProjecteur (S22)
            var m = run.scene.objectManager.MatriceManager.Single();
            Assert.Equal(1, m.id);
            // Fixtures 7 to 12 fill matrix 1 in columns of three: matricePosX = (id - 7) % 3, so
            // id 7 goes to 0, 9 to 2 and 10 back to 0. Each fixture must also be the one stored in
            // its cell.
            for (int id = 7; id <= 12; id++)
            {
                var p = Fixture(pm, id);
                Assert.Equal(1, p.idMatrix);
                Assert.Equal((id - 7) % 3, p.matricePosX);
                Assert.Same(p, m.positionProj[p.matricePosX, p.matricePosY]);
            }
            Assert.All(pm.listeProjecteur.Where(p => p.identif < 7), p => Assert.Equal(-1, p.idMatrix));

            // A matrix with id 0: fixtures of other libraries stay out of it (S29).
            Patch(run, Xml(Lib("Test/Wash.lib", 1), Lib("Test/Mat.lib", 2, 1, 0, 5, 10, 0)));
            // The Wash fixture, from another library, keeps idMatrix -1 although the matrix id is
            // 0. Fixture 5 fills cell (0, 0) of matrix 0.
            Assert.Equal(-1, pm.listeProjecteur.Single(p => p.identif == 1).idMatrix);
            Assert.Equal(5, run.scene.objectManager.MatriceManager.Single(x => x.id == 0).positionProj[0, 0].identif);
        }
        using (var run = new Run())
        {
            // the same patch twice (all restored), the matrix spaced by hand, then a patch with one more fixture: the spacing stays
            var pm = Patch(run, "demo.xml");
            Patch(run, "demo.xml");
            // Ctrl+5 selects the Par56 fixtures, then positionnerMatrix sets the spacing the next
            // patch must keep.
            run.Do("key Ctrl+5", "call Managers ObjectManager.positionnerMatrix 2 2 3 2");
            // Adds one Wash fixture, id 20 at address 200, just before the closing LPFixtures of
            // the demo file, so every demo fixture is restored.
            Patch(run, File.ReadAllText(Path.Combine(run.root, "Patches", "demo.xml")).Replace("</LPFixtures>", Lib("Test/Wash.lib", 1, 1, 0, 20, 200) + "</LPFixtures>"));
            Assert.Equal(2, run.scene.objectManager.MatriceManager.Single().interDistY);
        }
    }

    [Fact]
    public void J20_ClonesFollowTheirFixtureAcrossARepatch()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            // Two clones of the SpotHead at address 16, so both share its start address.
            pm.DupliquerProjecteur(Fixture(pm, 2));
            pm.DupliquerProjecteur(Fixture(pm, 2));
            var clones = pm.listeProjecteur.Where(p => p.isClone).ToList();
            Assert.Equal(new[] { 16, 16 }, clones.Select(c => c.adresseDmxDepart));
            Assert.Equal(-2, clones[0].identif);
            // Shift-clicking a SpotHead and grouping puts the clones in a group, whose id is
            // checked after the repatches.
            run.Do("hold Shift", "mouse SpotHead.lib OnMouseDown", "mouse SpotHead.lib OnMouseUp", "release Shift", "call Managers ObjectManager.Grouper");
            var groupe = clones[0].transform.parent.GetComponent<GroupeManager>();
            // Patching twice checks that clones already kept are not built a second time.
            Patch(run, "second.xml");
            Patch(run, "second.xml");
            // Kept, and built once: no second set of channels or beams (S26).
            Assert.Equal(2, pm.listeProjecteur.Count(p => p.isClone));
            Assert.All(pm.listeProjecteur.Where(p => p.isClone), c => Assert.Equal(15, c.listeChannel.Count));
            Assert.All(pm.listeProjecteur.Where(p => p.isClone), c => Assert.Equal(8, c.ListeProj.Count));
            // The group kept by its clones keeps its id (S28); the restored fixtures go back in it.
            Assert.Contains(groupe.id, Identifiant.listeIdentifiant);
            Assert.Same(groupe.transform, Fixture(pm, 2).transform.parent);
            // Address 20 is channel 4 of a fixture starting at 16, so the original and both clones
            // must read 77.
            Dmx(run, 20, 77);
            Assert.All(pm.listeProjecteur.Where(p => p.adresseDmxDepart == 16), c => Assert.Equal(77, c.listeChannel[4].valeurDmx));

            // A clone of a universe-1 fixture is removed when only universe 0 keeps that address (S25).
            run.scene.socketClient.bufferTotal = new byte[1024];
            // Two Par fixtures at address 16, one in universe 0 and one in universe 1, take the
            // place of the SpotHead at 16 that the clones followed.
            Patch(run, Xml(Lib("Test/Par.lib", 1, 1, 0, 1, 16), Lib("Test/Par.lib", 1, 1, 1, 2, 16)));
            Assert.DoesNotContain(pm.listeProjecteur, p => p.isClone);   // SpotHead clones: another fixture at 16 now
            pm.DupliquerProjecteur(pm.listeProjecteur.Single(p => p.univers == 1));
            Patch(run, Xml(Lib("Test/Par.lib", 1, 1, 0, 1, 16)));
            Assert.DoesNotContain(pm.listeProjecteur, p => p.isClone);

            // A copy of a two-wheel fixture drives wheels 1 and 2, whatever was built before it (S27).
            string wheel = "<LPChannel LPChannelType=\"25\" LPChannelName=\"Gobos\"><LPPresets LPNbPreset=\"1\"><LPPreset LPPresetDmxStart=\"0\" "
                + "LPPresetDmxEnd=\"255\" LPPresetType=\"8\" LPPresetIcon=\"System/Gobos/Gobo1.png\"/></LPPresets></LPChannel>";
            // One head with two gobo wheel channels at address 20. Its copy must get one RoueGobos
            // per wheel, on _ShadowTex and _ShadowTex2.
            Patch(run, Xml("<LPLibrary LPName=\"Test/Head.lib\"><LPProperties LPFixtType=\"3\" LP3DObject=\"MH/MH1.png\" LPDim=\"1\"/><LPModes>"
                + "<LPMode LPNbChannel=\"2\">" + wheel + wheel + "</LPMode></LPModes><LPFixture LPAddress=\"20\" LPId=\"1\" LPName=\"Head.1\" LPUniverse=\"0\"/></LPLibrary>"));
            pm.DupliquerProjecteur(pm.listeProjecteur[0]);
            Assert.Equal(new[] { "_ShadowTex", "_ShadowTex2" }, pm.listeProjecteur[1].GetComponents<RoueGobos>().Select(r => r.ProjRoue));
        }
    }

    [Fact]
    public void J21_DmxReachesChannelsPresetsAndEffects()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            var spot = Fixture(pm, 1);
            // Shutter channel (address 5): 0-31 closed, 32-63 open.
            Dmx(run, 5, 10);
            Assert.Equal(10, spot.listeChannel[5].valeurDmx);
            Assert.Equal(lpPresetType.LP_PR_SHUTTER_CLOSED, spot.listeChannel[5].lastPreset.type);
            // The closed shutter preset (0-31) shows as aspectRatio 0; after 40, in the open
            // range, it shows as 1.
            Assert.Equal(0, spot.ListeProj[0].aspectRatio);
            Dmx(run, 5, 40);
            Assert.Equal(1, spot.ListeProj[0].aspectRatio);
            Assert.Contains("> 40", run.Do("print SpotHead.lib Projecteur.listeChannel[5].valeurDmx"));
        }
    }

    [Fact]
    public void ChannelRules_16BitsPairsPresetRangesAndLeaving()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            var spot = Fixture(pm, 1);
            var pan = spot.GetComponent<MouvementPan>();
            // Pan is a MSB/LSB pair (addresses 0, 1) read as 0-65535 over ±270 degrees.
            Dmx(run, 0, 255, 1, 0);
            // Coarse 255 and fine 0 give 255 x 256 = 65280, so the target is (2 x 65280 / 65534 -
            // 1) x 270, about 267.9 degrees.
            Assert.Equal((2f * 65280 / 65534 - 1) * 270, pan.angleAAtteindre, 2);
            Dmx(run, 1, 255);
            // Fine 255 makes the value 65535, slightly above 65534, so the target ends just past
            // 270 degrees.
            Assert.Equal((2f * 65535 / 65534 - 1) * 270, pan.angleAAtteindre, 2);
            // Colour wheel (address 6): a value picks the preset whose range holds it; leaving every range
            // sends -1 to the last preset, and a preset of another type sends it -1 too.
            var wheel = spot.listeChannel[6];
            Dmx(run, 6, 20);
            Assert.Equal("Red", NameOf(wheel.lastPreset, wheel));
            Dmx(run, 6, 200);
            Assert.Equal(lpPresetType.LP_PR_COLOR_ROT, wheel.lastPreset.type);
            // 120 lies in no preset range: getPreset returns null while lastPreset still holds the
            // rotation preset that received -1.
            Dmx(run, 6, 120);
            Assert.Null(wheel.getPreset());
            Assert.Equal(lpPresetType.LP_PR_COLOR_ROT, wheel.lastPreset.type);
        }
    }

    /// <summary>
    /// Names a preset by its index in the channel's list, in the order of the demo colour wheel. A
    /// preset not in the list gives index -1, and the array lookup throws.
    /// </summary>
    static string NameOf(PresetData p, ChannelData ch) { return new[] { "White", "Red", "Green", "Blue", "Yellow", "Magenta", "Cyan", "Rotation" }[ch.listePreset.IndexOf(p)]; }

    [Fact]
    public void DemoRules_CapOnFixturesAndChannels()
    {
        using (var run = new Run())
        {
            // Run starts with limited at 0, the demo licence, so the fixture and channel caps
            // apply.
            Assert.Equal(0, SocketClient.limited);
            // 21 pars are asked for, but only SocketClient.Limit.nbProj are placed, and the demo
            // window opens.
            var pm = Patch(run, Xml(Lib("Test/Par.lib", 21)));
            Assert.Equal(SocketClient.Limit.nbProj, pm.listeProjecteur.Count);
            Assert.True(pm.fenetreDemo.activeSelf);
            pm.fenetreDemo.SetActive(false);
            // 18 fixtures of 28 channels, 504 in all, stay under the channel warning.
            Patch(run, Xml(Lib("Test/Par.lib", 18, 28)));   // 504 channels: no warning
            Assert.False(pm.fenetreDemo.activeSelf);
            // 19 fixtures of 28 channels, 532 in all, are all placed, but the warning opens.
            Patch(run, Xml(Lib("Test/Par.lib", 19, 28)));   // 532 channels: all placed, warned
            Assert.Equal(19, pm.listeProjecteur.Count);
            Assert.True(pm.fenetreDemo.activeSelf);
        }
    }

    [Fact]
    public void ProfileRules_LibraryNameCutAtItsLastDotAndNewestWins()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, Xml(Lib("Acme/Par.v2.lib", 2)));
            Assert.Equal(2, pm.listeProjecteur.Count);
            // The fixture object takes the library's file name with both dots kept.
            Assert.Equal("Par.v2.lib", pm.listeProjecteur[0].name);
            // The same library sent again with 3 channels replaces the profile, so every fixture
            // is rebuilt with 3 channels.
            Patch(run, Xml(Lib("Acme/Par.v2.lib", 2, 3)));
            Assert.All(pm.listeProjecteur, p => Assert.Equal(3, p.listeChannel.Count));
            Assert.Null(run.scene.patchManager.managerProfile.GetProfile("Acme/Par.v2.lib"));
        }
    }

    [Fact]
    public void J22_NewPatchDestroysTheFixtures()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            pm.DupliquerProjecteur(Fixture(pm, 1));
            // The patch has never been saved, so a new patch first asks whether to save; answering
            // Non discards it.
            run.Do("click PanelPatch/NouveauPatch");
            Assert.True(pm.panelChoixSave.activeSelf);   // the patch is not saved: asked first
            run.Do("click PanelChoixSave/Non", "wait 0.1");
            Assert.Empty(pm.listeProjecteur);
            // The search includes inactive objects, so hidden fixtures or clones would still be
            // found.
            Assert.Empty(run.scene.Find("LesObjets").GetComponentsInChildren<Projecteur>(true));
            Assert.Equal("", run.scene.sceneManager.nomPatch);
        }
    }

    [Fact]
    public void J11_EmptyPatchFromTheControllerRemovesTheFixtures()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            // The empty Patch3D goes through the receive path; the 2 s wait covers the 1.5 s
            // auto-patch delay.
            run.scene.socketClient.ModifierPatchV2(0, "<Patch3D Version=\"1.0\"/>");   // SocketClient's receive path
            run.Do("wait 2");
            Assert.Empty(pm.listeProjecteur);
        }
    }

    [Fact]
    public void J23_SelectsFixturesByType()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            var om = run.scene.objectManager;
            // Ctrl+5 selects the six Par56 fixtures and Ctrl+2 the fixtures with ids 3 and 4;
            // shift-clicking a SpotHead then leaves both SpotHeads selected.
            run.Do("key Ctrl+5");
            Assert.Equal(6, om.listeObjetSelected.Count);
            Assert.All(om.listeObjetSelected, g => Assert.Equal("Par56.lib", g.name));
            run.Do("key Ctrl+2");
            Assert.Equal(new[] { 3, 4 }, om.listeObjetSelected.Select(g => g.GetComponent<Projecteur>().identif));
            run.Do("hold Shift", "mouse SpotHead.lib OnMouseDown", "mouse SpotHead.lib OnMouseUp", "release Shift");
            Assert.Equal(new[] { 1, 2 }, om.listeObjetSelected.Select(g => g.GetComponent<Projecteur>().identif).OrderBy(i => i));
            // a clone read from a patch file and left without a profile (no fixture at its address) is passed over
            Patch(run, Xml(Lib("Test/Spot.lib", 1)));
            // The clone is saved in "rig" and reopened from rig.cfx. The next patch puts Wash
            // fixtures at address 10, leaving the clone at address 0 without a profile, so
            // shift-clicking a Wash selects ids 1 and 2 only.
            pm.DupliquerProjecteur(Fixture(pm, 1));
            run.Do("call Managers SceneManager.sauvegarderPatch " + Path.Combine(run.root, "rig"), "click MenuBar/PanelPatch/OuvrirPatch",
                "type Canvas/DialogueOuvrir/Nom " + Path.Combine(run.root, "rig.cfx"), "click Canvas/DialogueOuvrir/OK");
            Patch(run, Xml(Lib("Test/Wash.lib", 2, firstAddress: 10)));
            run.Do("hold Shift", "mouse Wash.lib OnMouseDown", "mouse Wash.lib OnMouseUp", "release Shift");
            Assert.Equal(new[] { 1, 2 }, om.listeObjetSelected.Select(g => g.GetComponent<Projecteur>().identif).OrderBy(i => i));
        }
    }

    [Fact]
    public void J24_BeamOrLabelView()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            var spot = Fixture(pm, 1);
            // The starting beam state is stored so that two clicks on Faisceaux can be shown to
            // restore it.
            bool beams = ModeManager.bShowBeam;
            run.Do("click Faisceaux");
            Assert.NotEqual(beams, ModeManager.bShowBeam);
            // Labels and pointers show only while beams are hidden.
            Assert.Equal(!ModeManager.bShowBeam, spot.worldUi.gameObject.activeSelf);
            Assert.Equal(!ModeManager.bShowBeam, spot.prefabPointeur.activeSelf);
            run.Do("click Faisceaux");
            Assert.Equal(beams, ModeManager.bShowBeam);
            run.Do("call Managers SceneManager.ouvrirOptions 0", "toggle AdresseDmx off");
            // With DMX addresses turned off, labels show the fixture's index after "#" instead of
            // its address after "@".
            Assert.Equal("#1", spot.worldUi.labelAdresse.text);
            Patch(run, "demo.xml");   // fixtures built after the switch show their index too
            spot = Fixture(pm, 1);
            Assert.Equal("#1", spot.worldUi.labelAdresse.text);
            run.Do("toggle AdresseDmx on");
            Assert.Equal("@1", spot.worldUi.labelAdresse.text);
            // The percentage slider hides a share of the fixtures: 0.5 leaves 6 of the 12 active,
            // and 1 shows all of them again.
            run.Do("slider Pourcentage 0.5");
            Assert.Equal(6, pm.listeProjecteur.Count(p => p.gameObject.activeSelf));
            run.Do("slider Pourcentage 1");
            Assert.Equal(12, pm.listeProjecteur.Count(p => p.gameObject.activeSelf));
        }
    }

    [Fact]
    public void J25_AddressLabelFollowsItsFixture()
    {
        using (var run = new Run())
        {
            var pm = Patch(run, "demo.xml");
            var spot = Fixture(pm, 1);
            var label = spot.worldUi.GetComponent<RectTransform>();
            Assert.Equal("CanvasForAdresse", label.parent.name);
            Assert.Equal(new Color(0.54f, 0.66f, 0.6f, 0.6f), spot.worldUi.image.color);
            spot.transform.position = new Vector3(1, 2, 0);
            // One frame lets the label move after its fixture.
            run.Frames(1);
            Vector3 s = Camera.main.WorldToScreenPoint(spot.transform.position);
            // The label sits at the fixture's screen point shifted down by Screen.height, since
            // its anchored position is measured from the top of the canvas.
            Assert.Equal(new Vector2(s.x, s.y - Screen.height), label.anchoredPosition);
            // A point 5 units behind the camera has no place on screen, so the label goes to
            // (-250, 100).
            spot.transform.position = Camera.main.transform.position - Camera.main.transform.forward * 5;
            run.Frames(1);
            Assert.Equal(new Vector2(-250, 100), label.anchoredPosition);
        }
    }
}
