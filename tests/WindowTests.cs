/*
 * Tests that drive a live scene through a Run object. Each test builds a Run, sometimes preparing
 * files on disk first, and feeds run.Do scripted steps such as calls, clicks, drags, toggles,
 * typing and waits. It then asserts on the scene's object manager, the explorer and the texture
 * library window, and ends with FileTests.NoError. Scene supplies the shared fixture of three
 * imported shapes, two of them grouped. Rows reads the explorer list the tests compare against.
 * The waits after opening or navigating give the windows time to rebuild their rows before they
 * are read.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J70-J74: the scene explorer (rows, actions, drag and drop) and the texture library window.
public class WindowTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so both ConfigManager flags are set to true
    /// before each test runs.
    /// </summary>
    public WindowTests() { ConfigManager.dejaSauvegarderScene = ConfigManager.dejaSauvegarderPatch = true; }

    /// <summary>
    /// Only buttons carrying ElementInfos, or named with the "Retour" prefix, count as rows, so the
    /// explorer's other buttons are ignored. GetComponentsInChildren returns them in hierarchy
    /// order, and the array equality checks depend on that order.
    /// </summary>
    static string[] Rows(Run run)
    {
        return run.scene.explorer.gaoParent.GetComponentsInChildren<Button>().Where(b => b.GetComponent<ElementInfos>() != null || b.name.StartsWith("Retour"))
            .Select(b => b.name).ToArray();
    }

    /// <summary>Cube and Sphere grouped, then a Cone, all from the importer's built-in shapes.</summary>
    static Run Scene()
    {
        var run = new Run();
        foreach (var s in new[] { "Cube", "Sphere", "Cone" }) FileTests.Import(run, s);
        // Ctrl is held only around the Sphere selection, so Cube and Sphere are both selected when
        // Grouper is clicked. The final DeSelectionner hands every test a scene with nothing
        // selected.
        run.Do("call LesObjets/Cube GizmoSelect.Select", "hold Ctrl", "call LesObjets/Sphere GizmoSelect.Select", "release Ctrl",
            "click Canvas/PanelInformations/Grouper", "call Managers ObjectManager.DeSelectionner");
        return run;
    }

    [Fact]
    public void J70_ExplorerListsObjectsGroupsOrFixtures()
    {
        using (var run = Scene())
        {
            FileTests.Patch(run);
            run.Do("call Managers SceneManager.ouvrirExplorer", "wait 0.1");
            // The group sits at index 1 of listeObjets, and its row is named "Groupe" plus its id
            // plus one. For example, an id of 0 gives the expected rows Cone and Groupe1.
            Assert.Equal(new[] { "Cone", "Groupe" + (run.scene.objectManager.listeObjets[1].GetComponent<GroupeManager>().id + 1) }, Rows(run));
            run.Do("call Managers SceneManager.ouvrirExplorerPatch", "wait 0.1");
            // The patch explorer lists fixtures rather than scene objects. After FileTests.Patch,
            // it shows twelve rows.
            Assert.Equal(12, Rows(run).Length);
            // Each row's icon is the sprite on its second child's Image.
            var icons = run.scene.explorer.gaoParent.GetComponentsInChildren<ElementInfos>().Select(e => e.transform.GetChild(1).GetComponent<Image>().sprite.name);
            Assert.Equal(new[] { "projecteur10", "projecteur10", "projecteur1", "projecteur1" }, icons.Take(4));   // MH1 heads, LED1 bars
            FileTests.NoError();
        }
    }

    [Fact]
    public void J71_ExplorerRowsSelectRenameAndSetFlags()
    {
        using (var run = Scene())
        {
            var ws = run.scene.explorer;
            // The group's name is taken from the object itself rather than built from its id, so
            // it can be used directly in row paths.
            string groupe = run.scene.objectManager.listeObjets[1].name;
            run.Do("call Managers SceneManager.ouvrirExplorer", "wait 0.1", "click Explorateur/Liste/Contenu/Cone");
            Assert.Equal(new[] { "Cone" }, run.scene.objectManager.listeObjetSelected.Select(g => g.name));
            run.Do("type Explorateur/PanelObjet/Nom Cone2", "toggle Explorateur/PanelObjet/Selectionnable off");
            Assert.False(run.scene.Find("LesObjets/Cone2").GetComponent<GizmoSelect>().Selectionnable);
            run.Do("click Explorateur/ColliderAucun");   // S56: the selected row's object
            Assert.False(run.scene.Find("LesObjets/Cone2").GetComponent<BoxCollider>().enabled);
            run.Do("click Explorateur/ColliderBoite");
            Assert.True(run.scene.Find("LesObjets/Cone2").GetComponent<BoxCollider>().enabled);
            // Inside a group, the back row comes first and is followed by the group's children in
            // order.
            run.Do("click Explorateur/Liste/Contenu/" + groupe, "wait 0.1");   // enter the group
            Assert.Equal(new[] { "Retour(Clone)", "Cube", "Sphere" }, Rows(run));
            // Select-all covers only the rows currently listed, so inside the group it picks the
            // two children.
            run.Do("toggle Explorateur/ToutSelectionner on");
            Assert.Equal(new[] { "Cube", "Sphere" }, ws.selectionsObjets.Select(g => g.name));
            // The old selection is replaced, not extended, when a single row is clicked after
            // leaving the group.
            run.Do("click Explorateur/Liste/Contenu/Retour(Clone)", "wait 0.1", "click Explorateur/Liste/Contenu/Cone2");
            Assert.Equal(new[] { "Cone2" }, ws.selectionsObjets.Select(g => g.name));   // S55: the old targets are gone
            run.Do("toggle Explorateur/ToutSelectionner on");   // a group as the last row
            Assert.Equal(new[] { "Cone2", groupe }, ws.selectionsObjets.Select(g => g.name));
            run.Do("toggle Explorateur/PanelObjet/Selectionnable on");   // on the objects; the group root is left
            Assert.True(run.scene.Find("LesObjets/Cone2").GetComponent<GizmoSelect>().Selectionnable);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J72_DropOnAGroupRowGroupsAndOnTheBinDeletes()
    {
        using (var run = Scene())
        {
            FileTests.Import(run, "Cylindre");
            // The import adds a Cylinder, the object that will be dropped on the bin. The group
            // name is read after the import, still from index 1.
            string groupe = run.scene.objectManager.listeObjets[1].name;
            run.Do("call Managers SceneManager.ouvrirExplorer", "wait 0.1", "drag Explorateur/Liste/Contenu/Cone Explorateur/Liste/Contenu/" + groupe, "wait 0.1");
            // The dropped Cone is appended after the group's existing children in listeFils.
            Assert.Equal(new[] { "Cube", "Sphere", "Cone" }, run.scene.Find("LesObjets/" + groupe).GetComponent<GroupeManager>().listeFils.Select(g => g.name));
            run.Do("drag Explorateur/Liste/Contenu/Cylinder Explorateur/Corbeille", "wait 0.1");
            Assert.False(run.scene.Find("LesObjets/Cylinder").activeSelf);   // deleted (kept hidden for undo)
            Assert.DoesNotContain(run.scene.Find("LesObjets/Cylinder"), run.scene.objectManager.listeObjets);
            // Once Cone is inside the group and Cylinder is deleted, the top level has only the
            // group row left.
            Assert.Equal(new[] { groupe }, Rows(run));
            FileTests.NoError();
        }
    }

    [Fact]
    public void J73_TextureLibraryLoadsFoldersAndSlides()
    {
        // The prepare callback gets the data root before the scene loads. It places a copy of
        // gris.png in a Sols subfolder, so the library holds one root texture and one folder
        // texture.
        using (var run = new Run(prepare: r =>
        {
            Directory.CreateDirectory(Path.Combine(r, "System", "Textures", "Sols"));
            File.Copy(Path.Combine(r, "System", "Textures", "gris.png"), Path.Combine(r, "System", "Textures", "Sols", "dalle.png"));
        }))
        {
            var pw = run.scene.textures;
            // The initial wait lets the library finish loading. Opening then slides the window to
            // x = 9.
            run.Do("wait 2.5", "click FenetreTextures/BoutonOuvrir", "wait 1");
            Assert.Equal(new[] { "gris.png", "dalle.png" }, pw.listeTexture.Select(t => t.name));
            Assert.Equal(new Vector2(9, -50), pw.rectWindow.anchoredPosition);
            Assert.Equal(1, pw.gaoParent.transform.childCount);   // the root folder's thumbnail
            run.Do("click FenetreTextures/Sols", "wait 0.1");
            Assert.Equal("dalle.png", pw.gaoParent.GetComponentInChildren<RawImage>().texture.name);
            // getTexture takes a path relative to the Textures folder and returns the same
            // instance held in listeTexture.
            Assert.Same(pw.listeTexture[1], pw.getTexture("Sols/dalle.png"));
            run.Do("click FenetreTextures/BoutonFermer", "wait 1");
            Assert.Equal(new Vector2(-185, -50), pw.rectWindow.anchoredPosition);
            Assert.False(pw.gaoParent.activeSelf);
            // Closing a window that is still sliding open must still leave it at the closed
            // position of x = -185.
            run.Do("click FenetreTextures/BoutonOuvrir", "wait 0.1", "click FenetreTextures/BoutonFermer", "wait 1");
            Assert.Equal(new Vector2(-185, -50), pw.rectWindow.anchoredPosition);   // closed while still opening
            FileTests.NoError();
        }
    }

    [Fact]
    public void J74_AnImageChosenInTheDialogIsCopiedIntoTheLibrary()
    {
        using (var run = new Run())
        {
            // The source image lives outside System/Textures, so the test can show that OK copies
            // it in.
            string dossier = Path.Combine(run.root, "Photos");
            Directory.CreateDirectory(dossier);
            File.Copy(Path.Combine(Run.Data, "System", "Objects3D", "bois.png"), Path.Combine(dossier, "visualiseur-photo.png"));
            var pw = run.scene.textures;
            run.Do("wait 2.5", "click FenetreTextures/Importer");
            var dialog = run.scene.Find("DialogueTexture").GetComponent<OpenFileDialog2>();
            Assert.Equal(new[] { ".png", ".jpg" }, dialog.listeExtension);
            // AllerA moves the dialog to the folder and fills listeFichiers. ModifierNom then sets
            // the chosen name before OK.
            run.Do("call DialogueTexture OpenFileDialog2.AllerA " + dossier);
            Assert.Contains("visualiseur-photo.png", dialog.listeFichiers);
            run.Do("call DialogueTexture OpenFileDialog2.ModifierNom visualiseur-photo.png", "click DialogueTexture/OK", "wait 1");
            Assert.True(File.Exists(Path.Combine(run.root, "System", "Textures", "visualiseur-photo.png")));
            Assert.Equal("visualiseur-photo.png", pw.getTexture("visualiseur-photo.png").name);
            // After the import, the library window holds two thumbnails. Closing the dialog also
            // hands keyboard control back to the sceneManager, which clavierActif confirms.
            Assert.Equal(2, pw.gaoParent.transform.childCount);
            Assert.False(dialog.gameObject.activeSelf);
            Assert.True(run.scene.sceneManager.clavierActif);
            FileTests.NoError();
        }
    }
}
