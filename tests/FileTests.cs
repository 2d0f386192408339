/*
 * Integration tests that drive the visualiser through scripted runs, in which Run.Do sends keys,
 * clicks, typing, waits and method calls, and then check either the XML written to disk or the
 * scene rebuilt from it. Most save in one Run and reopen in a second Run, so what is checked can
 * only come from the file. xUnit makes a new instance per test, so each test gets its own
 * temporary folder, created in the constructor and deleted in Dispose. The constructor also marks
 * scene and patch as saved. Most runs end with NoError to check the engine's error log.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

// J59-J65: scene and patch files, save prompts, units. A scene is built and saved in one run of the start, then opened in
// a fresh run (new scene) that is compared with what was saved.
public class FileTests : IDisposable
{
    /// <summary>Saves go outside the runs' roots, which are deleted when a run ends.</summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "visualiseur-files-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Runs before every test: the folder must exist before any save dialog writes into it.
    /// </summary>
    public FileTests()
    {
        Directory.CreateDirectory(dir);
        // Both flags start true, so the first new or open action raises no save prompt until
        // something in the run clears them, as Patch does for the patch flag in
        // PatchPromptAnswersSaveBeforeTheQueuedAction.
        ConfigManager.dejaSauvegarderScene = ConfigManager.dejaSauvegarderPatch = true;
    }

    /// <summary>
    /// Recursive, so media folders written beside scene files, such as show/, go too.
    /// </summary>
    public void Dispose() { Directory.Delete(dir, true); }

    /// <summary>No error logged but the test host's (SocketClient.Start cannot parse its command line).</summary>
    internal static void NoError()
    {
        // Every other logged line is kept, and the assertion message joins them with newlines so a
        // failure lists every error.
        var e = EngineLoop.errors.Where(x => !x.Contains("SocketClient.Start")).ToList();
        Assert.True(e.Count == 0, string.Join("\n", e));
    }

    internal static void Import(Run run, string button)
    {
        // button is a path under Canvas/Importer, either a library entry such as
        // Dossiers/Contenu/cube.obj or a built-in shape such as Cube; 0.3 s passes between
        // choosing it and pressing Importer.
        run.Do("key Ctrl+I", "click Canvas/Importer/" + button, "wait 0.3", "click Canvas/Importer/Importer");
    }

    /// <summary>The demo patch as the controller sends it (FIXTURES_READY), auto-patched.</summary>
    internal static PatchManager Patch(Run run)
    {
        // The returned PatchManager lets callers read listeProjecteur, which holds 12 fixtures in
        // these tests.
        return run.Patch("demo.xml");
    }

    static void Dialog(Run run, string dialog, string path)
    {
        // Save dialogs get a path without extension: typing dir/show writes show.csd, or rig.cfx
        // for a patch. Open dialogs get the full file name.
        run.Do("type Canvas/" + dialog + "/Nom " + path, "click Canvas/" + dialog + "/OK", "wait 0.1");
    }

    /// <summary>
    /// The first object is selected without Ctrl, so any earlier selection is replaced; the rest
    /// are added with Ctrl held. At least one name is needed, since objects[0] is read
    /// unconditionally.
    /// </summary>
    static void Select(Run run, params string[] objects)
    {
        run.Do("call LesObjets/" + objects[0] + " GizmoSelect.Select", "hold Ctrl");
        foreach (var o in objects.Skip(1)) run.Do("call LesObjets/" + o + " GizmoSelect.Select");
        run.Do("release Ctrl");
    }

    /// <summary>A library .obj (textured top), a group of two built-in shapes, a colour change, two camera keys and the
    /// demo patch with a group of two fixtures, saved as dir/show.csd through the save dialog.</summary>
    string BuildAndSave()
    {
        // The Run is disposed before the path is returned, so callers read the file from a fresh
        // run or an XmlDocument.
        using (var run = new Run())
        {
            // The patch comes first, so its fixtures exist to be grouped later on.
            Patch(run);
            Import(run, "Dossiers/Contenu/cube.obj");
            Import(run, "Cube");
            Import(run, "Sphere");
            // The Sphere is moved before grouping; J61 checks that 2,0,3 comes back inside its
            // group.
            run.Do("wait 1.5", "call LesObjets/Sphere GizmoSelect.Select", "set LesObjets/Sphere Transform.position 2,0,3");
            Select(run, "Cube", "Sphere");
            run.Do("click Canvas/PanelInformations/Grouper");
            // Recolours the first material of cube.obj's Corps part; J60 reads the record back and
            // J61 the restored colour.
            run.Do("call LesObjets/cube.obj GizmoSelect.Select", "click Canvas/PanelInformations/Materiaux/Contenu/PrefabMat(Clone)/Couleur",
                "call Canvas/PanelInformations/ColorPicker HSVPicker.AssignColor 0,0,1,1");
            Select(run, "ParBar4.lib", "Laser.lib");
            run.Do("click Canvas/PanelInformations/Grouper");
            // Opens the object panel and the camera animator, so the PanelCamera fields exist for
            // the keys below.
            run.Do("call Managers SceneManager.AfficherPanelObjet", "call \"Main Camera\" CameraAnimator.afficherCameraAnimator");
            // The first key gets Duree 2. The second key keeps that duration, gets Attente 3 and a
            // moved camera, which J60 reads back as 2|0 and 2|3.
            run.Do("type Canvas/PanelCamera/Duree 2", "click Canvas/PanelCamera/Ajouter", "wait 0.5",
                "set \"Main Camera\" Transform.position 1,5,-8", "type Canvas/PanelCamera/Attente 3", "click Canvas/PanelCamera/Ajouter", "wait 0.5");
            run.Do("call Managers SceneManager.ouvrirSauvegarde");
            // Writes show.csd and a show/ folder holding the library model's files.
            Dialog(run, "DialogueEnregistrer", Path.Combine(dir, "show"));
            NoError();
        }
        // The dialog added the extension to the typed name.
        return Path.Combine(dir, "show.csd");
    }

    [Fact]
    public void J60_SaveWritesTheSceneFileAndItsMediaFolder()
    {
        var doc = new XmlDocument();
        doc.Load(BuildAndSave());
        // One objets element per imported object; fixtures are written apart, under
        // /global/Patch/scene/light.
        var objets = doc.SelectNodes("/global/scene/objets");
        Assert.Equal(new[] { "cube.obj", "Cube", "Sphere" }, objets.Cast<XmlNode>().Select(o => o["nom"].InnerText).ToArray());
        // The library model's Path now points at the media folder beside the scene file, with a
        // trailing slash.
        Assert.Equal(Path.Combine(dir, "show") + "/", objets[0]["modele"].Attributes["Path"].Value);
        // Sorted by name so the comparison does not depend on directory order.
        Assert.Equal(new[] { "bois.png", "cube.mtl", "cube.obj" }, Directory.GetFiles(Path.Combine(dir, "show")).Select(Path.GetFileName).OrderBy(f => f).ToArray());
        Assert.Equal("0|0|1|0", objets[0].SelectSingleNode("Material[Gameobjet='Corps']/color").InnerText);
        // Ungrouped cube.obj writes -1; Cube and Sphere must share one group name, whatever it is,
        // as long as it starts with Groupe.
        var groupes = objets.Cast<XmlNode>().Select(o => o["groupe"].Attributes["nom"].Value).ToArray();
        Assert.Equal(new[] { "-1", groupes[1], groupes[1] }, groupes);
        Assert.StartsWith("Groupe", groupes[1]);
        var keys = doc.SelectNodes("/global/scene/Camera/key");
        Assert.Equal(new[] { "2|0", "2|3" }, keys.Cast<XmlNode>().Select(k => k["transition"].InnerText + "|" + k["attente"].InnerText).ToArray());
        var lights = doc.SelectNodes("/global/Patch/scene/light");
        Assert.Equal(12, lights.Count);
        // Single also fails if ParBar4.1 is missing or written twice.
        var parBar = lights.Cast<XmlNode>().Single(l => l["nomProj"].InnerText == "ParBar4.1");
        Assert.Equal("ParBar4.lib", parBar["nom"].InnerText);   // S18: grouped fixtures keep their object name
        Assert.Equal("4", parBar["nbBeam"].InnerText);   // S17: and their beam count
        Assert.StartsWith("Groupe", parBar["groupe"].Attributes["nom"].Value);
    }

    [Fact]
    public void J61_OpenRebuildsTheSavedSceneInAFreshRun()
    {
        string file = BuildAndSave();
        using (var run = new Run())
        {
            run.Do("key Ctrl+O");
            Dialog(run, "DialogueOuvrir", file);
            // Loading takes time; 1.5 s passes before the scene is read.
            run.Do("wait 1.5");
            var om = run.scene.objectManager;
            // Ungrouped objects are listed by name and the rest by tag. Grouped members appear
            // only through their group, so 10 LIGHT entries plus the two grouped fixtures make the
            // 12 of the patch.
            Assert.Equal(new[] { "cube.obj", "GROUPE", "LIGHT", "LIGHT", "LIGHT", "LIGHT", "LIGHT", "LIGHT", "LIGHT", "LIGHT", "LIGHT", "LIGHT", "GROUPE" },
                om.listeObjets.Select(g => g.tag == "OBJET" ? g.name : g.tag).ToArray());
            var cube = run.scene.Find("LesObjets/cube.obj");
            // The reopened model is loaded from the media folder, not from the library.
            Assert.Equal(Path.Combine(dir, "show") + "/", cube.GetComponent<GizmoSelect>().path);
            Assert.Equal(new Color(0, 0, 1, 0), run.scene.Find("cube.obj/Corps").GetComponent<MeshRenderer>().materials[0].color);
            // The texture is found again through the media folder.
            Assert.Equal("bois.png", run.scene.Find("cube.obj/Dessus").GetComponent<MeshRenderer>().materials[0].mainTexture.name);
            var groupes = om.listeObjets.Where(g => g.tag == "GROUPE").Select(g => g.GetComponent<GroupeManager>().listeFils).ToList();
            Assert.Equal(new[] { "Cube|Sphere", "ParBar4.lib|Laser.lib" }, groupes.Select(l => string.Join("|", l.Select(g => g.name))));
            // groupes[0][1] is the Sphere; its world position survives both grouping and the round
            // trip.
            Assert.Equal(new Vector3(2, 0, 3), groupes[0][1].transform.position);
            var grp2 = groupes[1];
            Assert.Equal(4, grp2[0].GetComponent<MultiBeam>().NbBeam);
            Assert.Equal(12, run.scene.patchManager.listeProjecteur.Count);
            var keys = run.scene.cameraAnimator.listeKey;
            Assert.Equal(new[] { 2f, 2f }, keys.Select(k => k.TempsTransition));
            Assert.Equal(new Vector3(1, 5, -8), keys[1].position);
            // Opening records nothing in ActionManager.listeActions.
            Assert.Empty(ActionManager.listeActions);
            // a new scene keeps the fixtures' group; the reopened dialog keeps the name it opened
            run.Do("key Ctrl+N", "click Canvas/PanelNouvelleScene/OK", "wait 0.1", "key Ctrl+O", "click Canvas/DialogueOuvrir/OK", "wait 1.5");
            Assert.NotNull(run.scene.Find("LesObjets/cube.obj"));
            // grp2 was captured before the new scene and still lists each fixture once after the
            // reopen.
            Assert.Equal(new[] { "ParBar4.lib", "Laser.lib" }, grp2.Select(g => g.name));   // each fixture once in the kept group
            // then a scene without a Patch element: its side .cfx is read, not the patch of the scene before
            var doc = new XmlDocument();
            doc.Load(file);
            // The copy has no Patch element, so the open has to fall back on the side patch file
            // with the same base name.
            doc.DocumentElement.RemoveChild(doc.SelectSingleNode("/global/Patch"));
            doc.Save(Path.Combine(dir, "sanspatch.csd"));
            // Laser goes to 3,4,5 only while sanspatch.cfx is written and is then reset to 0,0,0,
            // so seeing 3,4,5 again proves the .cfx was read.
            run.Do("set Laser.lib Transform.position 3,4,5", "call Managers SceneManager.sauvegarderPatch " + Path.Combine(dir, "sanspatch"), "set Laser.lib Transform.position 0,0,0", "key Ctrl+O");
            Dialog(run, "DialogueOuvrir", Path.Combine(dir, "sanspatch.csd"));
            Assert.Equal(new Vector3(3, 4, 5), run.scene.Find("Laser.lib").transform.position);
            NoError();
        }
        // A second fresh run with a pyramid imported ahead of the cube.
        using (var run = new Run())
        {
            // the colours saved after a pyramid's come back
            Import(run, "Pyramide");
            Import(run, "Cube");
            // Only the Cube is recoloured; its record comes after the pyramid's in the saved file.
            run.Do("call LesObjets/Cube GizmoSelect.Select", "click Canvas/PanelInformations/Materiaux/Contenu/PrefabMat(Clone)/Couleur",
                "call Canvas/PanelInformations/ColorPicker HSVPicker.AssignColor 0,0,1,1", "call Managers SceneManager.ouvrirSauvegarde");
            Dialog(run, "DialogueEnregistrer", Path.Combine(dir, "pyramide"));
            // The save just made leaves nothing unsaved, so Ctrl+N goes straight to
            // PanelNouvelleScene.
            run.Do("key Ctrl+N", "click Canvas/PanelNouvelleScene/OK", "key Ctrl+O");
            Dialog(run, "DialogueOuvrir", Path.Combine(dir, "pyramide.csd"));
            run.Do("wait 1.5");
            // The Cube gets its own saved colour back, alpha 0 as in J61, even though the pyramid
            // is read first.
            Assert.Equal(new Color(0, 0, 1, 0), run.scene.Find("LesObjets/Cube").GetComponent<MeshRenderer>().materials[0].color);
            NoError();
        }
    }

    [Fact]
    public void J59_NewSceneRemovesObjectsKeepsFixturesAndSetsTheRoomAndUnit()
    {
        using (var run = new Run())
        {
            Patch(run);
            Import(run, "Cube");
            // The Cube import leaves the scene unsaved, so Ctrl+N raises PanelChoixSave; Non
            // discards the changes, including the camera key just added.
            run.Do("call \"Main Camera\" CameraAnimator.afficherCameraAnimator", "click Canvas/PanelCamera/Ajouter", "wait 0.5", "key Ctrl+N", "click Canvas/PanelChoixSave/Non");
            // Turning Interieur and Metres off asks for an outdoor room in feet.
            run.Do("toggle Canvas/PanelNouvelleScene/Interieur off", "toggle Canvas/PanelNouvelleScene/Metres off", "click Canvas/PanelNouvelleScene/OK", "wait 0.1");
            Assert.Equal(12, run.scene.objectManager.listeObjets.Count(g => g.tag == "LIGHT"));
            // Only the 12 fixtures remain, so the Cube is gone.
            Assert.Equal(12, run.scene.objectManager.listeObjets.Count);
            Assert.False(run.scene.sceneManager.interieur);
            // The plane scale that the outdoor choice applies.
            Assert.Equal(new Vector3(20, 1, 200), run.scene.reglageScene.plan.transform.localScale);
            Assert.Equal(ConvertisseurManager.TypeUnitee._Pieds, ConvertisseurManager.unitee);
            Assert.Empty(run.scene.cameraAnimator.listeKey);
            // The second Ctrl+N shows no prompt, because the earlier Non already discarded the
            // changes.
            Select(run, "ParBar4.lib", "Laser.lib");   // a kept group of fixtures keeps its id across a new scene
            run.Do("click Canvas/PanelInformations/Grouper", "key Ctrl+N", "click Canvas/PanelNouvelleScene/OK", "wait 0.1");
            Select(run, "SpotHead.lib", "LedBar4.lib");
            run.Do("click Canvas/PanelInformations/Grouper");
            // Two distinct ids mean the new group did not reuse the id of the group kept across
            // the new scene.
            Assert.Equal(2, run.scene.objectManager.listeObjets.Where(g => g.tag == "GROUPE").Select(g => g.GetComponent<GroupeManager>().id).Distinct().Count());
            NoError();
        }
    }

    [Fact]
    public void J62_SavePatchWritesEveryFixtureWithItsPose()
    {
        using (var run = new Run())
        {
            Patch(run);
            // Moves one fixture before saving, to check that its pose is written.
            run.Do("set LesObjets/Laser.lib Transform.position 3,4,5", "click MenuBar/PanelPatch/EnregistrerPatch");
            Dialog(run, "DialogueEnregistrer", Path.Combine(dir, "rig"));
            var doc = new XmlDocument();
            doc.Load(Path.Combine(dir, "rig.cfx"));
            var lights = doc.SelectNodes("/scene/light");
            Assert.Equal(12, lights.Count);
            var laser = lights.Cast<XmlNode>().Single(l => l["nom"].InnerText == "Laser.lib");
            // Name, DMX address and model come from the demo patch; the position is written as
            // x|y|z.
            Assert.Equal(new[] { "Laser.1", "80", "LASER1", "3|4|5" },
                new[] { laser["nomProj"].InnerText, laser["adresseDmx"].InnerText, laser["modele"].Attributes["nameobj"].Value, laser["position"].InnerText });
            NoError();
        }
    }

    [Fact]
    public void J63_OpenPatchPlacesFixturesAtTheirSavedPosesThenThePatchRebuildsThem()
    {
        using (var run = new Run())
        {
            Patch(run);
            // sauvegarderPatch takes the path without extension and writes rig.cfx, as the second
            // run shows.
            run.Do("set LesObjets/Laser.lib Transform.position 3,4,5", "call Managers SceneManager.sauvegarderPatch " + Path.Combine(dir, "rig"));
        }
        using (var run = new Run())
        {
            // This run has no patch yet, so every fixture comes from the file alone.
            run.Do("click MenuBar/PanelPatch/OuvrirPatch");
            Dialog(run, "DialogueOuvrir", Path.Combine(dir, "rig.cfx"));
            var pm = run.scene.patchManager;
            Assert.Equal(12, pm.listeProjecteur.Count);
            var laser = pm.listeProjecteur.Single(p => p.nomProj == "Laser.1");
            Assert.Equal(new Vector3(3, 4, 5), laser.transform.position);
            // No LaserCouleur yet: the file only gives a placeholder with the saved pose.
            Assert.Null(laser.GetComponent<LaserCouleur>());   // a placeholder until the patch comes
            // When the demo patch arrives, Laser.1 is rebuilt in place: it keeps 3,4,5 and gains
            // its LaserCouleur component.
            Patch(run);
            laser = pm.listeProjecteur.Single(p => p.nomProj == "Laser.1");
            Assert.Equal(new Vector3(3, 4, 5), laser.transform.position);
            Assert.NotNull(laser.GetComponent<LaserCouleur>());
            NoError();
        }
    }

    [Fact]
    public void J64_YesSavesTheCurrentSceneThenRunsTheQueuedAction()
    {
        string file = Path.Combine(dir, "show");
        using (var run = new Run())
        {
            Import(run, "Cube");
            // This first save gives the scene a file, so a later Oui saves there without a dialog.
            run.Do("key Ctrl+S");
            Dialog(run, "DialogueEnregistrer", file);
            Import(run, "Sphere");
            // The Sphere import left the scene unsaved, so Ctrl+O raises the prompt instead of the
            // open dialog.
            run.Do("key Ctrl+O");
            Assert.True(run.scene.Find("PanelChoixSave").activeSelf);
            run.Do("click Canvas/PanelChoixSave/Oui");
            var doc = new XmlDocument();
            doc.Load(file + ".csd");
            // Two objects, Cube and Sphere, show that Oui wrote the current scene to the same
            // file.
            Assert.Equal(2, doc.SelectNodes("/global/scene/objets").Count);
            Assert.True(run.scene.Find("DialogueOuvrir").activeSelf);
            Assert.Equal(".csd", run.scene.sceneManager.panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0]);
            // The queued open ran and was cleared.
            Assert.Equal(SceneManager.ActionSuivante._None, run.scene.sceneManager.actionNext);
            NoError();
        }
    }

    [Fact]
    public void J65_TheUnitIsSavedAndComesBackWithTheScene()
    {
        string file = Path.Combine(dir, "pieds");
        using (var run = new Run())
        {
            // Metres off switches to feet before the save, so the unit is written with the scene.
            run.Do("key Ctrl+N", "toggle Canvas/PanelNouvelleScene/Metres off", "click Canvas/PanelNouvelleScene/OK", "key Ctrl+S");
            Dialog(run, "DialogueEnregistrer", file);
        }
        using (var run = new Run())
        {
            // A fresh run starts metric, so the feet below can only come from the file.
            Assert.Equal(ConvertisseurManager.TypeUnitee._Metrique, ConvertisseurManager.unitee);
            run.Do("key Ctrl+O");
            Dialog(run, "DialogueOuvrir", file + ".csd");
            Assert.Equal(ConvertisseurManager.TypeUnitee._Pieds, ConvertisseurManager.unitee);
            // 15 m × 3.28084 = 49.2126, shown with two decimals as 49.21.
            Assert.Equal("49.21", run.Print("PanelEnvironnement/Largeur", "InputField.text"));   // the 15 m room shown in feet
        }
    }

    [Fact]
    public void UnitsConvertForDisplayInputAndOutput()
    {
        // The unit is static, so it is set directly with no Run.
        ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Metrique;
        Assert.Equal("1.5", ConvertisseurManager.Get(1.5f));
        Assert.Equal(2f, ConvertisseurManager.Convert(2f));
        ConvertisseurManager.unitee = ConvertisseurManager.TypeUnitee._Pieds;
        // Get formats a metre value in the current unit: 1 m × 3.28084 = 3.28 with the default two
        // decimals, or 3.3 with one.
        Assert.Equal("3.28", ConvertisseurManager.Get(1f));
        Assert.Equal("3.3", ConvertisseurManager.Get(1f, 1));
        // Convert turns feet into metres (1 ft = 0.3048 m); DeConvert turns metres into feet.
        Assert.Equal(0.3048f, ConvertisseurManager.Convert(1f), 5);
        Assert.Equal(3.28084f, ConvertisseurManager.DeConvert(1f), 4);
        // S58: the importer's size fields are read in feet too, and each +/- step shows the new size in feet once
        using (var run = new Run())
        {
            run.Do("key Ctrl+N", "toggle Canvas/PanelNouvelleScene/Metres off", "click Canvas/PanelNouvelleScene/OK");
            // 6.56 typed in feet is 6.56 × 0.3048 ≈ 1.9995 m, so scale x reads 2 to two decimals.
            run.Do("key Ctrl+I", "click Canvas/Importer/Dossiers/Contenu/cube.obj", "wait 0.3", "type Canvas/Importer/DimX 6.56");
            Assert.Equal(2f, run.scene.importer.theGameObject.transform.localScale.x, 2);
            // One XPlus step takes the size from 2.0 to 2.1 m, shown once in feet as 2.1 × 3.28084
            // ≈ 6.89.
            run.Do("click Canvas/Importer/XPlus");
            Assert.Equal("6.89", run.Print("Canvas/Importer/DimX", "InputField.text"));
            Assert.Equal(2.1f, run.scene.importer.theGameObject.GetComponent<GizmoSelect>().dimActuel.x, 2);
        }
    }

    [Fact]
    public void ScenePromptAnswersAndTheQueuedAction()
    {
        // Declared outside the run so it can be reached throughout.
        var sm = (SceneManager)null;
        using (var run = new Run())
        {
            sm = run.scene.sceneManager;
            Import(run, "Cube");
            // Annuler opens no panel, queues nothing and leaves the keyboard shortcuts on.
            run.Do("key Ctrl+N", "click Canvas/PanelChoixSave/Annuler");   // cancel: nothing
            Assert.False(run.scene.Find("PanelNouvelleScene").activeSelf);
            Assert.Equal(SceneManager.ActionSuivante._None, sm.actionNext);
            Assert.True(sm.clavierActif);
            run.Do("key Ctrl+O", "click Canvas/PanelChoixSave/Non");   // no: open without saving
            Assert.True(run.scene.Find("DialogueOuvrir").activeSelf);
            // The shortcuts are off while the open dialog is shown, and come back when it is
            // cancelled.
            Assert.False(sm.clavierActif);
            run.Do("click Canvas/DialogueOuvrir/Annuler");
            Assert.True(sm.clavierActif);
            // With no file yet, Oui opens save-as and the queued new scene is dropped, so no new
            // scene panel follows the save.
            run.Do("key Ctrl+N", "click Canvas/PanelChoixSave/Oui");   // yes without a file: save as, action dropped
            Assert.True(run.scene.Find("DialogueEnregistrer").activeSelf);
            Assert.Equal(SceneManager.ActionSuivante._None, sm.actionNext);
            Dialog(run, "DialogueEnregistrer", Path.Combine(dir, "q"));
            Assert.False(run.scene.Find("PanelNouvelleScene").activeSelf);
            Import(run, "Sphere");
            run.Do("key Ctrl+N", "click Canvas/PanelChoixSave/Non");   // no: new scene panel
            Assert.True(run.scene.Find("PanelNouvelleScene").activeSelf);
            run.Do("click Canvas/PanelNouvelleScene/Annuler");
            // Queues quit directly, as the prompt's menu would.
            sm.initActionSuivante(3);   // UI index 3: quit
            run.Do("click Canvas/PanelChoixSave/Oui", "wait 0.5");
            // Half a second after Oui the engine still runs; by 1.1 s it has stopped.
            Assert.True(EngineLoop.running);   // yes + quit: saved, quits 1 s later
            run.Do("wait 0.6");
            Assert.False(EngineLoop.running);
        }
        var doc = new XmlDocument();
        doc.Load(Path.Combine(dir, "q.csd"));
        // The quit's save went to q.csd, the file the earlier save-as chose, so both objects are
        // there.
        Assert.Equal(new[] { "Cube", "Sphere" }, doc.SelectNodes("/global/scene/objets/nom").Cast<XmlNode>().Select(n => n.InnerText));
    }

    [Fact]
    public void PatchPromptAnswersSaveBeforeTheQueuedAction()
    {
        using (var run = new Run())
        {
            var pm = Patch(run);
            // Loading the patch leaves it marked as unsaved, so the first patch action raises the
            // prompt.
            Assert.False(ConfigManager.dejaSauvegarderPatch);
            run.Do("click MenuBar/PanelPatch/NouveauPatch", "click Canvas/PanelChoixSave/Annuler");
            Assert.Equal(12, pm.listeProjecteur.Count);
            // S21: yes without a patch file opens the save dialog; the new patch must not run before the save
            run.Do("click MenuBar/PanelPatch/NouveauPatch", "click Canvas/PanelChoixSave/Oui", "wait 1.1");
            Assert.Equal(".cfx", run.scene.sceneManager.panelSauvegarde.GetComponent<OpenFileDialog2>().listeExtension[0]);
            Assert.True(run.scene.Find("DialogueEnregistrer").activeSelf);
            Assert.Equal(12, pm.listeProjecteur.Count);
            Dialog(run, "DialogueEnregistrer", Path.Combine(dir, "rig"));
            Assert.True(File.Exists(Path.Combine(dir, "rig.cfx")));
            // Marks the patch unsaved again, so the next action raises the prompt.
            ConfigManager.dejaSauvegarderPatch = false;   // a change to the patch
            run.Do("set LesObjets/Laser.lib Transform.position 3,4,5", "click MenuBar/PanelPatch/OuvrirPatch", "click Canvas/PanelChoixSave/Oui");
            // Oui with a file saves the new pose into rig.cfx and then opens the dialog.
            Assert.Contains("3|4|5", File.ReadAllText(Path.Combine(dir, "rig.cfx")));   // yes with a file: saved, then open
            Assert.True(run.scene.Find("DialogueOuvrir").activeSelf);
            Assert.Equal(".cfx", run.scene.sceneManager.panelCharger.GetComponent<OpenFileDialog2>().listeExtension[0]);
            run.Do("click Canvas/DialogueOuvrir/Annuler");
            ConfigManager.dejaSauvegarderPatch = false;
            // Non runs the new patch at once, emptying the fixture list.
            run.Do("click MenuBar/PanelPatch/NouveauPatch", "click Canvas/PanelChoixSave/Non", "wait 0.1");
            Assert.Empty(pm.listeProjecteur);
            NoError();
        }
    }

    /// <summary>Material records of a scene file: the Gameobjet names the part, a record without UV keeps scale 1, alpha
    /// between 0.05 and 1 turns transparent, and the restored colours are the ones a deselection shows.</summary>
    [Fact]
    public void MaterialRecordsRecolourTheNamedPart()
    {
        string file = Path.Combine(dir, "mat.csd");
        // A hand-written scene: cube.obj from the library with two Material records. Corps has
        // alpha 0; Dessus has a texture, alpha 0.5 and no UV element.
        File.WriteAllText(file, "<global version=\"1.0.7\" qualite=\"1\" ambientEdit=\"0.7\" ambientSim=\"0.2\" uniteeMetrique=\"True\"><scene><objets>"
            + "<modele Path=\"#PATH/System/Objects3D/\" nameobj=\"cube.obj\"/><nom>cube.obj</nom>"
            + "<Material><Gameobjet>Corps</Gameobjet><indiceMat>0</indiceMat><color>1|1|0|0</color></Material>"
            + "<Material><Gameobjet>Dessus</Gameobjet><indiceMat>0</indiceMat><Texture>gris.png</Texture><color>0|1|0|0.5</color></Material>"
            + "</objets></scene></global>");
        using (var run = new Run())
        {
            run.Do("wait 0.5", "key Ctrl+O");
            Dialog(run, "DialogueOuvrir", file);
            var cube = run.scene.Find("LesObjets/cube.obj");
            // A LineRenderer child put first under the cube, so the first renderer found there is
            // not a MeshRenderer.
            var trait = new GameObject("Trait");   // S19: another kind of renderer first
            trait.AddComponent<LineRenderer>();
            trait.transform.SetParent(cube.transform, false);
            trait.transform.SetAsFirstSibling();
            // Select then deselect, so the colours read next are those a deselection restores.
            run.Do("wait 1.5", "call LesObjets/cube.obj GizmoSelect.Select", "call Managers ObjectManager.DeSelectionner");
            var corps = run.scene.Find("cube.obj/Corps").GetComponent<MeshRenderer>().materials[0];
            var dessus = run.scene.Find("cube.obj/Dessus").GetComponent<MeshRenderer>().materials[0];
            Assert.Equal(new Color(1, 1, 0, 0), corps.color);   // S20
            Assert.Equal(new Color(0, 1, 0, 0.5f), dessus.color);
            // Alpha 0.5 falls in the range that makes the material transparent.
            Assert.Equal("Transparent/Diffuse", dessus.shader.name);
            Assert.Equal("gris.png", dessus.mainTexture.name);
            // With no UV in the record, the texture scale stays 1,1.
            Assert.Equal(Vector2.one, dessus.mainTextureScale);
            Assert.Equal(new[] { new Color(1, 1, 0, 0), new Color(0, 1, 0, 0.5f) }, cube.GetComponent<GizmoSelect>().couleurParDefaut);
            NoError();
        }
    }

    [Fact]
    public void GroupedTrussesKeepTheirAttachments()
    {
        using (var run = new Run())
        {
            // A copy of the first truss prefab, imported straight into the scene.
            var first = (GameObject)UnityEngine.Object.Instantiate(run.scene.trussManager.listeTruss[0]);   // a truss already in the scene
            run.scene.objectManager.ImporterNewObjet(first, false, true);
            // The truss panel is shown before a marker is used.
            run.Do("call MenuBar MenuBarController.afficherPanelTruss", "wait 0.1");
            string marker = "LesObjets/" + first.name + "/Attache0/Marqueur0";
            // Hovering and pressing the first attachment marker adds a second truss attached to
            // the first.
            run.Do("mouse " + marker + " OnMouseEnter", "mouse " + marker + " OnMouseDown", "wait 0.1");
            Assert.Equal(2, run.scene.objectManager.listeObjets.Count);
            var second = run.scene.objectManager.listeObjets[1];
            Select(run, first.name, second.name);
            // sauvegarder takes the path without extension and writes truss.csd.
            run.Do("click Canvas/PanelInformations/Grouper", "call Managers SceneManager.sauvegarder " + Path.Combine(dir, "truss"));
            var doc = new XmlDocument();
            doc.Load(Path.Combine(dir, "truss.csd"));
            var modeles = doc.SelectNodes("/global/scene/objets/modele").Cast<XmlElement>().ToArray();
            // S16: each grouped truss writes its own joints: the second hangs from the first
            Assert.Equal(new[] { true, true }, modeles.Select(m => m.HasAttribute("attach")));
            // The second truss names its target as its parent's name, a slash, then the first
            // truss.
            Assert.Equal(second.transform.parent.name + "/" + first.name, modeles[1].GetAttribute("target"));
            // The first truss lists what hangs from it as 0,0, then the second truss's parent/name
            // path, ending with a bar.
            Assert.Equal("0,0," + second.transform.parent.name + "/" + second.name + "|", modeles[0].GetAttribute("attacher"));
            NoError();
        }
    }
}
