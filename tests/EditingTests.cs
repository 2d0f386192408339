/*
 * Drives the editor through a scripted Run, which takes command strings such as clicks, mouse
 * messages sent to scene objects, keys, typed fields, sliders and waits. The tests then assert on
 * state held by the object, patch, truss and scene managers and on the static undo list. Most
 * tests start from Three and select with Click; helpers O, P, Grp and Selected read results back
 * by path under LesObjets. ConfigManager flags, ActionManager.listeActions and
 * Identifiant.listeIdentifiant are static and outlive each Run, so tests that count them either
 * reset them or only compare before and after.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J41-J58: items in the scene, selection, the gizmo, the object panel, groups, layout, duplicate, delete, undo,
// material swatches, texture drops, the room, ambient light and trusses; then the rules they rest on.
public class EditingTests
{
    /// <summary>
    /// Every object-panel path below is built on this prefix, including the swatch, the placement
    /// and the field names typed into.
    /// </summary>
    const string Info = "Canvas/PanelInformations/";
    /// <summary>
    /// Ends with a slash so that field names such as Couleur, TilingX or Texture can be appended;
    /// J54 trims the slash to drop onto the swatch itself.
    /// </summary>
    const string Swatch = Info + "Materiaux/Contenu/PrefabMat(Clone)/";
    /// <summary>
    /// The first cloned thumbnail in the texture window; it exists only after the library has
    /// filled, which is why J54 waits before dragging it.
    /// </summary>
    const string Thumb = "Canvas/FenetreTextures/Vue/Contenu/prefabTexture(Clone)";

    /// <summary>
    /// xUnit builds a new instance for every test, so both save flags start each test as true; J54
    /// relies on that starting value when it expects a room texture drop to turn
    /// dejaSauvegarderScene false.
    /// </summary>
    public EditingTests() { ConfigManager.dejaSauvegarderScene = ConfigManager.dejaSauvegarderPatch = true; }

    /// <summary>A cube at (0, 0.5, 0), a sphere at (3, 0.5, 0) and a cylinder at (-3, 1, 0) from the importer.</summary>
    static Run Three()
    {
        // Three hands the Run back undisposed, so every caller wraps it in a using block.
        var run = new Run();
        // The third blueprint is "Cylindre" but the tests address the result as "Cylinder", so the
        // importer decides the object's name, not this string.
        foreach (var b in new[] { "Cube", "Sphere", "Cylindre" }) FileTests.Import(run, b);
        // The Cube is not moved and keeps (0, 0.5, 0); gizmo, undo and layout assertions compare
        // against these three starting positions.
        run.Do("set LesObjets/Sphere Transform.position 3,0.5,0", "set LesObjets/Cylinder Transform.position -3,1,0");
        return run;
    }

    /// <summary>Click on the first object, Ctrl+click on the others.</summary>
    static void Click(Run run, params string[] objects)
    {
        // Ctrl is held only after the first click, so the first click replaces any selection and
        // the rest add to it; an empty array throws on objects[0].
        run.Do("mouse LesObjets/" + objects[0] + " OnMouseDown", "mouse LesObjets/" + objects[0] + " OnMouseUp", "hold Ctrl");
        // With a single name Skip(1) yields nothing, leaving a plain click.
        foreach (var o in objects.Skip(1)) run.Do("mouse LesObjets/" + o + " OnMouseDown", "mouse LesObjets/" + o + " OnMouseUp");
        // Releasing here keeps Ctrl from combining with later keys, such as a plain Delete
        // becoming Ctrl+Delete.
        run.Do("release Ctrl");
    }

    /// <summary>
    /// Members of a group are addressed as "GroupName/Child", since grouping reparents them under
    /// the group.
    /// </summary>
    static GameObject O(Run run, string name) { return run.scene.Find("LesObjets/" + name); }
    static Vector3 P(Run run, string name) { return O(run, name).transform.position; }
    /// <summary>
    /// Names come back in listeObjetSelected order, so array assertions also check the order of
    /// selection.
    /// </summary>
    static string[] Selected(Run run) { return run.scene.objectManager.listeObjetSelected.Select(g => g.name).ToArray(); }
    /// <summary>
    /// LINQ Last throws InvalidOperationException when the undo list is empty.
    /// </summary>
    static Actions Last() { return ActionManager.listeActions.Last(); }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // The tolerance applies to the length of the difference vector, not per axis; for Euler
        // angles 360 and 0 would not match, so expected angles are given in the 0 to 360 range
        // that Unity's eulerAngles returns.
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
    }

    static void Band(Run run)
    {
        // Sweeps from (0,0) to (1280,720), the same extent whose middle Handle uses at 640,360;
        // the waits give a frame before and after the release.
        run.Do("move 0 0", "hold Mouse0", "move 1280 720", "wait 0.05", "release Mouse0", "wait 0.05");
    }

    static GameObject Truss(Run run)
    {
        // Chooses the Truss blueprint through chargementGeneric before pressing Importer, then
        // returns the root it finds as LesObjets/Truss.
        run.Do("key Ctrl+I", "call Canvas/Importer ImportGeneric.chargementGeneric Truss", "click Canvas/Importer/Importer");
        return O(run, "Truss");
    }

    static void Hang(Run run, string marker)
    {
        // Enter shows the preview truss, Down attaches and Exit removes the preview; J57 shows the
        // preview count dropping only after the wait.
        run.Do("mouse LesObjets/" + marker + " OnMouseEnter", "mouse LesObjets/" + marker + " OnMouseDown",
            "mouse LesObjets/" + marker + " OnMouseExit", "wait 0.05");
    }

    [Fact]
    public void J41_ImportedItemsAreRegisteredUnderLesObjetsWithARowAndAnUndo()
    {
        using (var run = new Run())
        {
            // Opening the explorer first means the import below gets an explorer row that can be
            // counted.
            run.Do("click Canvas/BarreOutils/Explorateur");
            FileTests.Import(run, "Cube");
            var cube = O(run, "Cube");
            Assert.Equal("OBJET", cube.tag);
            Assert.NotNull(cube.GetComponent<GizmoSelect>());
            // Exactly one ElementInfos row, and its target is the imported cube.
            Assert.Equal(new[] { "Cube" }, run.scene.explorer.gaoParent.GetComponentsInChildren<ElementInfos>().Select(e => e.target.name));
            Assert.Equal(Actions.TypeAction._Ajouter, Last().typeAction);
            // With Emetteur on, the imported sphere becomes a light tagged LIGHT instead of OBJET.
            run.Do("key Ctrl+I", "click Canvas/Importer/Sphere", "toggle Canvas/Importer/Emetteur on", "click Canvas/Importer/Importer");
            Assert.Equal("LIGHT", O(run, "Sphere").tag);
            // The comparison is by reference: the undo entry holds the very sphere object that was
            // created.
            Assert.Equal(new[] { O(run, "Sphere") }, Last().listeObjet);   // S10: the new light, not the selection
            FileTests.NoError();
        }
    }

    [Fact]
    public void J42_ClickCtrlClickGroupMemberBandAndBackgroundSelect()
    {
        using (var run = Three())
        {
            Click(run, "Cube");
            Assert.Equal(new[] { "Cube" }, Selected(run));
            // A selected object's material turns green with alpha 0.
            Assert.Equal(new Color(0, 1, 0, 0), O(run, "Cube").GetComponent<MeshRenderer>().material.color);   // green
            Click(run, "Cube", "Sphere");
            Assert.Equal(new[] { "Cube", "Sphere" }, Selected(run));
            // The mouse down on Cylinder comes right after grouping; the next line addresses the
            // sphere through its new group path.
            run.Do("key Ctrl+G", "mouse LesObjets/Cylinder OnMouseDown");
            run.Do("mouse LesObjets/" + Grp(run).name + "/Sphere OnMouseDown");
            Assert.Equal(new[] { Grp(run).name }, Selected(run));   // a member selects its group
            run.Do("mouse Background OnMouseDown");
            Assert.Empty(Selected(run));
            // After deselection the material is back to white, still with alpha 0.
            Assert.Equal(new Color(1, 1, 1, 0), O(run, "Cylinder").GetComponent<MeshRenderer>().material.color);
            run.Do("set LesObjets/Cylinder Transform.position 1,6,-25");   // behind the camera: its projection lands inside
            Band(run);
            // The band spans the whole screen, yet the cylinder moved behind the camera is left
            // out and only the group is picked.
            Assert.Equal(new[] { Grp(run).name }, Selected(run));   // S14
            FileTests.NoError();
        }
    }

    /// <summary>
    /// Relies on new groups being appended to listeObjets, so the last root carrying a
    /// GroupeManager is the newest; Last with a predicate throws when no group exists.
    /// </summary>
    static GroupeManager Grp(Run run) { return run.scene.objectManager.listeObjets.Select(g => g.GetComponent<GroupeManager>()).Last(g => g != null); }

    /// <summary>A left drag on a handle of the gizmo, dx, dy pixels from the middle of the screen.</summary>
    static void Handle(Run run, string axe, int dx, int dy)
    {
        // Moves to the centre, sends OnMouseDown straight to the handle, then drags with Mouse0
        // held; Handle(run, "X", 60, 25) ends the drag at 700, 385.
        run.Do("move 640 360", "mouse Gizmo/" + axe + " OnMouseDown", "hold Mouse0", "wait 0.05",
            "move " + (640 + dx) + " " + (360 + dy), "wait 0.05", "release Mouse0", "wait 0.05");
    }

    [Fact]
    public void J43_GizmoHandleDragsMoveTurnAndScaleWithUndoAndColourTheAxisFields()
    {
        using (var run = Three())
        {
            Click(run, "Cube", "Sphere");
            run.Do("click " + Info + "Tourner");
            // In rotate mode the rotation fields take myVert and the position fields stay black.
            Assert.Equal(run.scene.objectManager.myVert, run.scene.objectManager.rotationY.textComponent.color);
            Assert.Equal(Color.black, run.scene.objectManager.positionX.textComponent.color);
            var gizmo = run.scene.Find("Gizmo").transform;
            // The gizmo's screen x before the drag; after the 60-pixel drag it must read x + 60,
            // rounded to one decimal place.
            float x = Camera.main.WorldToScreenPoint(gizmo.position).x;
            run.Do("click " + Info + "Deplacer");
            Handle(run, "X", 60, 25);
            Assert.Equal(x + 60, Camera.main.WorldToScreenPoint(gizmo.position).x, 1);   // the handle follows the mouse along x
            // Both items move by the same amount, keeping their 3-unit gap, and the 25-pixel
            // vertical part of the drag changes neither y nor z.
            Assert.Equal(P(run, "Cube").x + 3, P(run, "Sphere").x, 3);
            Near(new Vector3(P(run, "Cube").x, 0.5f, 0), P(run, "Cube"));
            Assert.Equal(new[] { "Cube", "Sphere" }, Selected(run));   // the drag drew no rubber band
            run.Do("click " + Info + "Tourner");
            Handle(run, "X", 30, 0);
            // A 30-pixel drag on the X handle in rotate mode turns the cube 30 degrees about x.
            Near(new Vector3(30, 0, 0), O(run, "Cube").transform.eulerAngles);
            run.Do("click " + Info + "Echelle");
            Handle(run, "X", 60, 0);
            var scale = O(run, "Sphere").transform.localScale;
            // Only x grows; y and z stay exactly 1, and dimActuel follows localScale.
            Assert.True(scale.x > 1 && scale.y == 1 && scale.z == 1, "scaled along x: " + scale);
            Assert.Equal(scale, O(run, "Sphere").GetComponent<GizmoSelect>().dimActuel);
            // The three undos step back through scale, rotation and move in reverse order of the
            // drags.
            run.Do("key Ctrl+Z");
            Assert.Equal(Vector3.one, O(run, "Sphere").GetComponent<GizmoSelect>().dimActuel);
            run.Do("key Ctrl+Z");
            Near(Vector3.zero, O(run, "Cube").transform.eulerAngles);
            run.Do("key Ctrl+Z");
            Near(new Vector3(3, 0.5f, 0), P(run, "Sphere"));
            Near(new Vector3(0, 0.5f, 0), P(run, "Cube"));
            int actions = ActionManager.listeActions.Count;
            Handle(run, "X", 60, 0);   // nothing selected: the hidden handle gets no mouse message
            // No action was recorded because the drag never reached a handle.
            Assert.Equal(actions, ActionManager.listeActions.Count);
            Click(run, "Cube");
            // F6 changes the view; the 3.1 second wait comes before the drag on the Y handle.
            run.Do("click " + Info + "Deplacer", "key F6", "wait 3.1");
            Handle(run, "Y", 60, 25);   // top view: the Y handle is seen end-on
            // A drag on a handle seen end-on leaves the cube at its starting position.
            Near(new Vector3(0, 0.5f, 0), P(run, "Cube"));
            FileTests.NoError();
        }
    }

    [Fact]
    public void J44_ObjectPanelFieldsMoveTurnAndResizeTheSelection()
    {
        using (var run = Three())
        {
            Click(run, "Cube", "Sphere");
            // "2,5" with a comma and "45.5" with a dot are both accepted; with proportional
            // scaling on, ScaleX 2 scales every axis.
            run.Do("type " + Info + "PositionZ 2,5", "type " + Info + "RotationY 45.5", "type " + Info + "ScaleX 2");
            Assert.Equal(new[] { 2.5f, 2.5f }, new[] { P(run, "Cube").z, P(run, "Sphere").z });
            Near(new Vector3(0, 45.5f, 0), O(run, "Sphere").transform.eulerAngles);
            Assert.Equal(new Vector3(2, 2, 2), O(run, "Sphere").transform.localScale);   // proportional
            // Clicking Proportion here makes ScaleY change y alone, giving (2, 1, 2) from the
            // proportional (2, 2, 2).
            run.Do("click " + Info + "Proportion", "type " + Info + "ScaleY 1");
            Assert.Equal(new Vector3(2, 1, 2), O(run, "Cube").transform.localScale);
            // dimActuel is kept equal to the new localScale.
            Assert.Equal(new Vector3(2, 1, 2), O(run, "Cube").GetComponent<GizmoSelect>().dimActuel);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J45_FlagsSetTheLayerTheColliderAndTheBeam()
    {
        using (var run = new Run())
        {
            // Patch loads the fixtures, Laser.lib and Par56.lib among them, which the flag and Tab
            // tests use.
            FileTests.Patch(run);
            FileTests.Import(run, "Cube");
            Click(run, "Cube");
            // The layer is read after a background click has deselected the cube.
            run.Do("toggle " + Info + "Eclairage on", "mouse Background OnMouseDown");
            Assert.Equal(0, O(run, "Cube").layer);   // "Default": lit by the fixtures
            Click(run, "Cube");
            run.Do("toggle " + Info + "Eclairage off", "toggle " + Info + "Selectionnable off", "mouse Background OnMouseDown");
            // With Eclairage off the cube moves to the Import layer, and with Selectionnable off
            // its BoxCollider is disabled.
            Assert.Equal(LayerMask.NameToLayer("Import"), O(run, "Cube").layer);
            Assert.False(O(run, "Cube").GetComponent<BoxCollider>().enabled);
            Click(run, "Laser.lib");
            run.Do("toggle " + Info + "Faisceau off");
            // Faisceau off hides the game object of the fixture's CCone.
            Assert.False(O(run, "Laser.lib").GetComponent<Projecteur>().CCone.gameObject.activeSelf);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J46_TabPicksTheFixturePartThatTheSliderTurns()
    {
        using (var run = new Run())
        {
            FileTests.Patch(run);
            Click(run, "Par56.lib");
            run.Do("slider " + Info + "RotationAxeX 30");   // S9: no part picked yet, nothing turns
            FileTests.NoError();
            // After the first Tab the slider turns the picked part, here Corps, to 45 degrees
            // about its local x.
            run.Do("key Tab", "slider " + Info + "RotationAxeX 45");
            Near(new Vector3(45, 0, 0), O(run, "Par56.lib/Corps").transform.localEulerAngles);
            run.Do("key Tab");
            // After the second Tab, indiceForRotation reads -1.
            Assert.Equal(-1, O(run, "Par56.lib").GetComponent<Projecteur>().indiceForRotation);
        }
    }

    [Fact]
    public void J47_CtrlKeysAndDeleteActOnTheSelectionOnlyWithKeyboardFocus()
    {
        using (var run = Three())
        {
            Click(run, "Cube", "Sphere");
            run.Do("key Ctrl+G");
            // listeFils keeps the order in which the items were selected.
            Assert.Equal(new[] { "Cube", "Sphere" }, Grp(run).listeFils.Select(g => g.name));
            Click(run, "Cylinder");
            run.Do("key Ctrl+D");
            // Three roots: the group, the cylinder and its copy.
            Assert.Equal(3, run.scene.objectManager.listeObjets.Count);
            run.Do("click Canvas/MenuBar/PanelFichier/EnregistrerSous", "key Delete");   // S15: the dialog has the keys
            Assert.True(O(run, "Cylinder").activeSelf);
            // Annuler closes the dialog, and the pointer click gives PositionX the focus, so
            // Delete does not reach the selection.
            run.Do("click Canvas/DialogueEnregistrer/Annuler", "pointer " + Info + "PositionX click", "key Delete");
            Assert.Equal(3, run.scene.objectManager.listeObjets.Count);   // a field is being edited
            // Typing a value into PositionX ends the edit, so Delete now removes the current
            // selection, taking the count from 3 to 2; one undo restores it.
            run.Do("type " + Info + "PositionX 0", "key Delete");
            Assert.Equal(2, run.scene.objectManager.listeObjets.Count);
            run.Do("key Ctrl+Z");
            Assert.Equal(3, run.scene.objectManager.listeObjets.Count);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J48_GroupMergesGroupsUngroupRestoresAndMettreDansGroupeJoinsById()
    {
        using (var run = Three())
        {
            run.Do("click Canvas/BarreOutils/Explorateur");
            var om = run.scene.objectManager;
            Click(run, "Cube", "Sphere");
            run.Do("click " + Info + "Grouper");
            var first = Grp(run);
            // The group sits at the mean of its members: cube (0, 0.5, 0) and sphere (3, 0.5, 0)
            // give (1.5, 0.5, 0).
            Assert.Equal(new Vector3(1.5f, 0.5f, 0), first.transform.position);
            // The name is Groupe followed by id + 1, so id 0 gives Groupe1.
            Assert.Equal("Groupe" + (first.id + 1), first.name);
            Assert.Contains(first.name, run.scene.explorer.gaoParent.GetComponentsInChildren<ElementInfos>().Select(e => e.name));   // S11
            Click(run, "Cylinder", first.name + "/Cube");
            // Grouping a loose item with a member of a group merges them; the wait lets Unity's
            // deferred Destroy run at the end of the frame.
            run.Do("key Ctrl+G", "wait 0.05");
            // The loose item comes first, then the old group's children in their order.
            Assert.Equal(new[] { "Cylinder", "Cube", "Sphere" }, Grp(run).listeFils.Select(g => g.name));
            // Unity's overloaded == reports a destroyed object as null, which shows the old group
            // was destroyed.
            Assert.True(first == null);   // merged
            Assert.Single(om.listeObjets);
            Click(run, Grp(run).name + "/Cube");
            // Ctrl+G on a member of the only group ungroups it, and the children return to
            // LesObjets as roots in listeFils order.
            run.Do("key Ctrl+G");
            Assert.Equal(new[] { "Cylinder", "Cube", "Sphere" }, om.listeObjets.Select(g => g.name));
            Assert.All(om.listeObjets, g => Assert.Equal("LesObjets", g.transform.parent.name));
            // Two calls with the same name and id 40 end up in one group named Groupe41, following
            // the id + 1 naming.
            om.MettreDansGroupe("G", O(run, "Cube"), 40, new Vector3(0, 2, 0));
            om.MettreDansGroupe("G", O(run, "Sphere"), 40, Vector3.zero);
            Assert.Equal(new[] { "Cube", "Sphere" }, O(run, "Groupe41").GetComponent<GroupeManager>().listeFils.Select(g => g.name));
            FileTests.NoError();
        }
    }

    [Fact]
    public void J49_LayoutPanelPlacesLinesCirclesAndMatrices()
    {
        using (var run = Three())
        {
            Click(run, "Cube", "Sphere", "Cylinder");
            run.Do("click " + Info + "PlacementAuto/Horizontal");
            // With the default spacing of 1 the three items lie one unit apart, centred on their
            // old mean x, (0 + 3 − 3) / 3 = 0, in selection order.
            Assert.Equal(new[] { -1f, 0f, 1f }, new[] { "Cube", "Sphere", "Cylinder" }.Select(o => P(run, o).x));
            run.Do("slider " + Info + "PlacementAuto/Taille1/Slider 20");
            // The printed text is trimmed and its first two characters are dropped before
            // comparing; a slider value of 20 shows a spacing of 2.
            Assert.Equal("2", run.Do("print " + Info + "PlacementAuto/Taille1/Valeur InputField.text").Trim().Substring(2));
            // With spacing 2 the positions become −2, 0 and 2.
            Assert.Equal(new[] { -2f, 0f, 2f }, new[] { "Cube", "Sphere", "Cylinder" }.Select(o => P(run, o).x));
            run.Do("mouse Background OnMouseDown");
            Click(run, "Cube");
            // The cube gets a 30 degree tilt about x before the circle layout, which keeps it.
            run.Do("type " + Info + "RotationX 30");
            Click(run, "Cube", "Sphere", "Cylinder");
            run.Do("click " + Info + "PlacementAuto/Cercle");
            Near(new Vector3(30, 0, 0), O(run, "Cube").transform.eulerAngles);   // S5: the tilt stays
            // The second of three items on the circle is turned 120 degrees, one third of a turn.
            Near(new Vector3(0, 120, 0), O(run, "Sphere").transform.eulerAngles);
            // The sphere lies one unit from the centroid of the three items, the circle's radius.
            Assert.Equal(1f, (P(run, "Sphere") - (P(run, "Cube") + P(run, "Sphere") + P(run, "Cylinder")) / 3).magnitude, 3);
            run.Do("mouse Background OnMouseDown");
            FileTests.Import(run, "Cone");
            // A cone plus three more cubes with a quantity of 3 makes seven items with the first
            // three, all caught by the full-screen band.
            run.Do("key Ctrl+I", "click Canvas/Importer/Cube", "type Canvas/Importer/Quantite 3", "click Canvas/Importer/Importer");
            Band(run);
            run.Do("click " + Info + "PlacementAuto/Matrice");
            // For seven items the matrix proposes 2 columns and 4 rows, eight cells.
            Assert.Equal("2", run.scene.Find(Info + "PlacementAuto/Matrice/Colonnes").GetComponent<InputField>().text);
            Assert.Equal("4", run.scene.Find(Info + "PlacementAuto/Matrice/Lignes").GetComponent<InputField>().text);   // S60: 7 items
            FileTests.NoError();
        }
    }

    [Fact]
    public void J50_DeleteHidesTheItemsFreesGroupIdsAndDetachesTrusses()
    {
        using (var run = Three())
        {
            run.Do("click Canvas/BarreOutils/Explorateur");
            Click(run, "Cube", "Sphere");
            // Supprimer deactivates the cylinder instead of destroying it, and removes its
            // explorer row, leaving only the group's row.
            run.Do("key Ctrl+G", "mouse LesObjets/Cylinder OnMouseDown", "click " + Info + "Supprimer", "wait 0.05");
            Assert.False(O(run, "Cylinder").activeSelf);
            Assert.Equal(new[] { Grp(run).name }, run.scene.explorer.gaoParent.GetComponentsInChildren<ElementInfos>().Select(e => e.name));
            int id = Grp(run).id;
            Click(run, Grp(run).name + "/Cube");
            // Delete on a group member removes the whole group, and its id leaves
            // Identifiant.listeIdentifiant.
            run.Do("key Delete");
            Assert.Empty(run.scene.objectManager.listeObjets);
            Assert.DoesNotContain(id, Identifiant.listeIdentifiant);
            Truss(run);
            run.Do("click Canvas/MenuBar/PanelScene/Structures");
            Hang(run, "Truss/Attache0/Marqueur0");
            // Hanging a truss on a marker adds it as Truss0 to the truss manager's Structure list.
            Assert.Equal(new[] { O(run, "Truss0") }, run.scene.trussManager.Structure);
            Click(run, "Truss0");
            run.Do("key Delete");
            // Deleting the hung truss reactivates the marker it occupied and empties Structure.
            Assert.True(run.scene.Find("LesObjets/Truss/Attache0/Marqueur0").activeSelf);   // free again
            Assert.Empty(run.scene.trussManager.Structure);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J51_DuplicateOffsetsTheCopiesAndSelectsThem()
    {
        using (var run = new Run())
        {
            FileTests.Patch(run);
            FileTests.Import(run, "Cube");
            FileTests.Import(run, "Sphere");
            run.Do("set LesObjets/Sphere Transform.position 3,0.5,0");
            Click(run, "Cube", "Sphere");
            run.Do("key Ctrl+G");
            var om = run.scene.objectManager;
            Click(run, Grp(run).name + "/Cube", "Laser.lib");
            run.Do("key Ctrl+D");
            var pm = run.scene.patchManager;
            var copy = pm.listeProjecteur.Last().gameObject;
            // The patch's fixtures plus the copied Laser.lib give 13 in listeProjecteur; the copy
            // sits 0.3 further along x than the original.
            Assert.Equal(13, pm.listeProjecteur.Count);
            Assert.Equal(O(run, "Laser.lib").transform.position.x + 0.3f, copy.transform.position.x, 3);
            var groups = om.listeObjets.Select(g => g.GetComponent<GroupeManager>()).Where(g => g != null).ToList();
            Assert.Equal(2, groups.Count);
            // The copied group gets its own id and sits 2.4 units along x from the original group.
            Assert.NotEqual(groups[0].id, groups[1].id);
            Assert.Equal(new Vector3(2.4f, 0, 0), groups[1].transform.position - groups[0].transform.position);
            // After duplication the selection holds only the copies, group first and then the
            // fixture, in that order.
            Assert.Equal(new[] { groups[1].gameObject, copy }, om.listeObjetSelected);
            run.Do("key Ctrl+Z");
            // Undoing the duplicate deactivates the copies; the same references stay valid and
            // report activeSelf false.
            Assert.False(copy.activeSelf);   // S12
            Assert.False(groups[1].gameObject.activeSelf);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J52_AnnulerUndoesTheLastActionOnly()
    {
        using (var run = Three())
        {
            Click(run, "Cube");
            // Each typed field is its own action, so the first Annuler reverts y only and the
            // second reverts x.
            run.Do("type " + Info + "PositionX 5", "type " + Info + "PositionY 2");
            run.Do("click " + Info + "Annuler");
            Near(new Vector3(5, 0.5f, 0), P(run, "Cube"));
            run.Do("click " + Info + "Annuler");
            Near(new Vector3(0, 0.5f, 0), P(run, "Cube"));
            FileTests.NoError();
        }
    }

    [Fact]
    public void J53_SwatchEditsColourAndTilingOfItsSlotWithUndo()
    {
        using (var run = Three())
        {
            Click(run, "Cube");
            // Red and then blue are assigned in one picker session before the tiling is typed;
            // "2,5" sets x tiling to 2.5.
            run.Do("click " + Swatch + "Couleur", "call " + Info + "ColorPicker HSVPicker.AssignColor 1,0,0",
                "call " + Info + "ColorPicker HSVPicker.AssignColor 0,0,1", "type " + Swatch + "TilingX 2,5");
            var mat = O(run, "Cube").GetComponent<MeshRenderer>().material;
            Assert.Equal(new Vector2(2.5f, 1), mat.mainTextureScale);
            // The swatch image shows blue with alpha 1, while the deselected material below has
            // blue with alpha 0.
            Assert.Equal(new Color(0, 0, 1, 1), run.scene.Find(Swatch + "Couleur").GetComponent<Image>().color);
            run.Do("mouse Background OnMouseDown");
            Assert.Equal(new Color(0, 0, 1, 0), mat.color);   // deselected: the new colour
            run.Do("key Ctrl+Z");
            // The first undo reverts only the tiling, to (1, 1).
            Assert.Equal(Vector2.one, mat.mainTextureScale);
            run.Do("key Ctrl+Z", "mouse LesObjets/Cube OnMouseDown", "mouse Background OnMouseDown");
            // The second undo reverts the whole picker session to white, and selecting and
            // deselecting again does not bring blue back.
            Assert.Equal(new Color(1, 1, 1, 0), mat.color);   // one undo for the whole picker session, and it lasts
            FileTests.NoError();
        }
    }

    [Fact]
    public void J54_DroppedThumbnailTexturesASwatchOrARoomSurface()
    {
        using (var run = Three())
        {
            run.Do("wait 2.5");   // the texture library fills its thumbnails
            Click(run, "Cube");
            // The target is quoted and its trailing slash trimmed, so the drop lands on the swatch
            // object itself.
            run.Do("drag " + Thumb + " \"" + Swatch.TrimEnd('/') + "\"");
            Assert.Equal("gris.png", O(run, "Cube").GetComponent<MeshRenderer>().material.mainTexture.name);
            Assert.Equal("gris.png", run.scene.Find(Swatch + "Texture").GetComponent<RawImage>().texture.name);
            // Undoing the drop leaves the material with no main texture.
            run.Do("key Ctrl+Z");
            Assert.Null(O(run, "Cube").GetComponent<MeshRenderer>().material.mainTexture);
            // Set true again just before the room drop, so that the false read afterwards can only
            // come from that drop.
            ConfigManager.dejaSauvegarderScene = true;
            run.Do("click Canvas/BarreOutils/Environnement", "drag " + Thumb + " Canvas/PanelEnvironnement/sol");
            Assert.Equal("gris.png", run.scene.reglageScene.sol.mainTexture.name);
            // After a drop on the floor, Chiffre1 is hidden and Chiffre2 is shown.
            Assert.False(run.scene.Find("Environement/Chiffres/Chiffre1").activeSelf);
            Assert.True(run.scene.Find("Environement/Chiffres/Chiffre2").activeSelf);
            Assert.False(ConfigManager.dejaSauvegarderScene);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J55_EnvironmentPanelSizesColoursAndSwitchesTheRoom()
    {
        using (var run = new Run())
        {
            var reg = run.scene.reglageScene;
            run.Do("click Canvas/BarreOutils/Environnement", "wait 1");   // the first run opened it: this closes it
            // The closed panel sits at y −70 with every room number hidden; reopened it sits at 95
            // with all of them shown.
            Assert.Equal(-70, run.scene.sceneManager.panelEnvironement.anchoredPosition.y);
            Assert.All(reg.listeChiffre, c => Assert.False(c.activeSelf));
            run.Do("click Canvas/BarreOutils/Environnement", "wait 1", "type Canvas/PanelEnvironnement/Largeur 12,5");
            Assert.Equal(95, run.scene.sceneManager.panelEnvironement.anchoredPosition.y);
            Assert.All(reg.listeChiffre, c => Assert.True(c.activeSelf));
            // Largeur "12,5" sets the room cube's x scale to 12.5, with y and z at 8 and 20.
            Assert.Equal(new Vector3(12.5f, 8, 20), reg.cube.transform.localScale);
            run.Do("click Canvas/PanelEnvironnement/murGauche/Couleur", "call " + Info + "ColorPicker HSVPicker.AssignColor 1,0,0,0.5");
            // An alpha of 0.5 gives the wall that colour and switches its shader to
            // Transparent/Diffuse.
            Assert.Equal(new Color(1, 0, 0, 0.5f), reg.murGauche.color);
            Assert.Equal("Transparent/Diffuse", reg.murGauche.shader.name);
            run.Do("click Canvas/MenuBar/PanelFichier/Nouveau", "toggle Canvas/PanelNouvelleScene/Interieur off", "click Canvas/PanelNouvelleScene/OK");
            // A new scene with Interieur off shows the plane, hides the room cube, resets the wall
            // to white and hides the numbers.
            Assert.False(reg.interieurEnv);
            Assert.True(reg.plan.activeSelf);
            Assert.False(reg.cube.activeSelf);
            Assert.Equal(Color.white, reg.murGauche.color);
            Assert.All(reg.listeChiffre, c => Assert.False(c.activeSelf));
            FileTests.NoError();
        }
    }

    [Fact]
    public void J56_AmbientSlidersSetTheAmbientLight()
    {
        using (var run = new Run())
        {
            var sm = run.scene.sceneManager;
            Assert.True(run.scene.Get<GlowEffect>().enabled);   // simulator mode
            run.Do("slider Canvas/PanelOptions/General/Ambiance 0.4");
            // In this mode the Ambiance slider sets both RenderSettings.ambientLight and
            // ambientSim to grey 0.4.
            Assert.Equal(new Color(0.4f, 0.4f, 0.4f), RenderSettings.ambientLight);
            Assert.Equal(new Color(0.4f, 0.4f, 0.4f), sm.ambientSim);
            run.Do("slider Canvas/PanelOptions/General/AmbianceSimulation 0.3", "call Managers ModeManager.changeAmbienEdition");
            // After AmbianceSimulation 0.3 and changeAmbienEdition, ambientSim holds 0.3 and
            // ambientEdit holds the earlier 0.4.
            Assert.Equal(new Color(0.3f, 0.3f, 0.3f), sm.ambientSim);
            Assert.Equal(new Color(0.4f, 0.4f, 0.4f), sm.ambientEdit);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J57_MarkersPreviewValidateAndHideATruss()
    {
        using (var run = new Run())
        {
            var truss = Truss(run);
            // Attach points stay hidden until Structures mode is switched on.
            Assert.False(run.scene.Find("LesObjets/Truss/Attache0").activeSelf);
            run.Do("click Canvas/MenuBar/PanelScene/Structures");
            Assert.True(run.scene.trussManager.Actif);
            Assert.True(run.scene.Find("LesObjets/Truss/Attache0").activeSelf);
            run.Do("wait 0.05");
            // n counts objects found as "Truss" before any preview; entering a marker adds one and
            // leaving removes it after the wait.
            int n = EngineLoop.FindAll("Truss").Count;
            run.Do("mouse LesObjets/Truss/Attache1/Marqueur0 OnMouseEnter");
            Assert.Equal(n + 1, EngineLoop.FindAll("Truss").Count);   // the preview
            run.Do("mouse LesObjets/Truss/Attache1/Marqueur0 OnMouseExit", "wait 0.05");
            Assert.Equal(n, EngineLoop.FindAll("Truss").Count);
            Hang(run, "Truss/Attache1/Marqueur1");
            var hung = O(run, "Truss0");
            // The truss hung on Attache1/Marqueur1 becomes Truss0 at (−0.5, 1, 0), and the marker
            // reports Euler angles (0, 0, 90).
            Near(new Vector3(-0.5f, 1, 0), hung.transform.position);   // hung upwards from the left end
            Near(new Vector3(0, 0, 90), run.scene.Find("LesObjets/Truss/Attache1/Marqueur1").GetComponent<trussSelected>().getEulerAngle());
            Assert.Equal(truss, hung.GetComponent<TrussAuto>().target);
            // Once a truss hangs on Marqueur1 the sibling Marqueur0 is hidden, and Marqueur1's
            // attacher points to the new truss.
            Assert.False(run.scene.Find("LesObjets/Truss/Attache1/Marqueur0").activeSelf);
            Assert.Equal(hung, run.scene.Find("LesObjets/Truss/Attache1/Marqueur1").GetComponent<trussSelected>().attacher);
            Assert.Equal("OBJET", hung.tag);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J58_TrussJointsAreSavedAndRestoredByPath()
    {
        // The Guid keeps the file name unique, and the finally block deletes it even when an
        // assertion fails.
        string file = Path.Combine(Path.GetTempPath(), "visualiseur-truss-" + System.Guid.NewGuid().ToString("N") + ".csd");
        try
        {
            using (var run = new Run())
            {
                Truss(run);
                run.Do("click Canvas/MenuBar/PanelScene/Structures");
                Hang(run, "Truss/Attache0/Marqueur0");
                // A chain: Truss0 hangs from Truss, and Truss1 hangs from Truss0's Marqueur1.
                Hang(run, "Truss0/Attache0/Marqueur1");
                run.Do("click Canvas/MenuBar/PanelFichier/EnregistrerSous", "type Canvas/DialogueEnregistrer/Nom " + file,
                    "click Canvas/DialogueEnregistrer/OK", "click Canvas/MenuBar/PanelFichier/Nouveau", "click Canvas/PanelNouvelleScene/OK");
                // The new scene has no objects, so everything checked afterwards comes from the
                // file.
                Assert.Empty(run.scene.objectManager.listeObjets);
                // The 1.5 second wait comes after OK, before the restored scene is read.
                run.Do("click Canvas/MenuBar/PanelFichier/Ouvrir", "type Canvas/DialogueOuvrir/Nom " + file, "click Canvas/DialogueOuvrir/OK", "wait 1.5");
                Assert.Equal(new[] { "Truss", "Truss0", "Truss1" }, run.scene.objectManager.listeObjets.Select(g => g.name));
                Assert.Equal(O(run, "Truss"), O(run, "Truss0").GetComponent<TrussAuto>().target);
                Assert.Equal(O(run, "Truss0"), O(run, "Truss1").GetComponent<TrussAuto>().target);
                // After loading, the target and attacher links are set again between the restored
                // trusses.
                Assert.Equal(O(run, "Truss1"), run.scene.Find("LesObjets/Truss0/Attache0/Marqueur1").GetComponent<trussSelected>().attacher);
                // Free flattens the orientation markers of every attach point, in ListeAttach
                // order, into a string with 1 for an active marker and 0 for a hidden one.
                string Free(string t) { return string.Concat(O(run, t).GetComponent<TrussAuto>().ListeAttach.SelectMany(a => a.ListeOrientation).Select(m => m.gameObject.activeSelf ? "1" : "0")); }
                // After loading, the parent and the last truss each keep three free markers, and
                // the middle truss none.
                Assert.Equal(new[] { "000111", "000000", "111000" }, new[] { Free("Truss"), Free("Truss0"), Free("Truss1") });
                FileTests.NoError();
            }
        }
        finally { File.Delete(file); }
    }

    // ---- rules ------------------------------------------------------------------------------------

    [Fact]
    public void UndoOfGroupingAndLayoutsRestoresTheSelectedRoots()
    {
        using (var run = Three())
        {
            var om = run.scene.objectManager;
            Click(run, "Cube", "Sphere");
            run.Do("key Ctrl+G", "wait 0.05");
            var grp = Grp(run);
            Click(run, grp.name + "/Cube");
            // Ctrl+G on a member ungroups; the undo after it rebuilds the group with its former
            // children.
            run.Do("key Ctrl+G", "key Ctrl+Z");   // S1: ungroup, undo builds the group again
            Assert.Equal(new[] { "Cube", "Sphere" }, Grp(run).listeFils.Select(g => g.name));
            run.Do("key Ctrl+Z");   // then the grouping itself
            // Undoing the grouping itself restores the roots in their original order, Cylinder
            // first.
            Assert.Equal(new[] { "Cylinder", "Cube", "Sphere" }, om.listeObjets.Select(g => g.name));
            Assert.NotNull(run.scene.Find("LesObjets"));
            Click(run, "Cube", "Sphere");
            run.Do("key Ctrl+G", "wait 0.05");
            Click(run, "Cylinder", Grp(run).name + "/Cube");
            // The layout moves the cylinder and the whole group as two selected roots, so the undo
            // must restore both positions.
            var before = new[] { P(run, "Cylinder"), Grp(run).transform.position };
            run.Do("click " + Info + "PlacementAuto/Horizontal", "key Ctrl+Z");   // S6: one position per selected root
            Near(before[0], P(run, "Cylinder"));
            Near(before[1], Grp(run).transform.position);
            Click(run, "Cylinder", Grp(run).name + "/Cube");
            run.Do("click " + Info + "PlacementAuto/Matrice", "key Ctrl+Z");   // S2
            Near(before[0], P(run, "Cylinder"));
            FileTests.NoError();
        }
    }

    [Fact]
    public void UndoOfAFixtureMatrixAndOfADeletedLight()
    {
        using (var run = new Run())
        {
            var pm = FileTests.Patch(run);
            // Patch returns the patch manager; the fixtures after the first six form the matrix,
            // and the band from (400,530) to (600,600) selects exactly these, in order.
            var matrix = pm.listeProjecteur.Skip(6).ToArray();   // the 3 x 2 Par56 matrix, 0.3 apart
            run.Do("move 400 530", "hold Mouse0", "move 600 600", "wait 0.05", "release Mouse0", "wait 0.05");   // around the matrix
            Assert.Equal(matrix.Select(p => p.gameObject), run.scene.objectManager.listeObjetSelected);
            run.Do("click " + Info + "PlacementAuto/Matrice", "slider " + Info + "PlacementAuto/Taille1/Slider 10");
            // A slider value of 10 gives a spacing of 1, so matrix[2], two steps from matrix[0],
            // lies 2 units further along x.
            Near(matrix[0].transform.position + new Vector3(2, 0, 0), matrix[2].transform.position);
            // The gizmo sits halfway between the first and the last fixture of the matrix.
            Near((matrix[0].transform.position + matrix[5].transform.position) / 2, run.scene.Find("Gizmo").transform.position);   // S4
            run.Do("key Ctrl+Z");
            // Undo restores the 0.3 spacing: two steps give 0.6.
            Near(matrix[0].transform.position + new Vector3(0.6f, 0, 0), matrix[2].transform.position);   // S3
            Click(run, "Laser.lib");
            run.Do("key Delete", "key Ctrl+Z");
            // Delete followed by undo shows the fixture's worldUi again.
            Assert.True(O(run, "Laser.lib").GetComponent<Projecteur>().worldUi.gameObject.activeSelf);   // S13
            FileTests.Import(run, "Cube");
            var m1 = matrix[1].transform.position;
            // The cube is put on matrix[1] so that the same band also catches it, seven items in
            // all.
            run.Do("set LesObjets/Cube Transform.position " + m1.x + "," + m1.y + "," + m1.z);
            run.Do("move 400 530", "hold Mouse0", "move 600 600", "wait 0.05", "release Mouse0", "wait 0.05");   // the matrix and a cube
            Assert.Equal(7, run.scene.objectManager.listeObjetSelected.Count);
            // Two undos bring back the 0.3 spacing in this mixed matrix.
            run.Do("click " + Info + "PlacementAuto/Matrice", "key Ctrl+Z", "key Ctrl+Z");   // one action per spacing slider
            Near(matrix[0].transform.position + new Vector3(0.6f, 0, 0), matrix[2].transform.position);
            FileTests.NoError();
        }
    }

    [Fact]
    public void FeetAreConvertedOnceForEverySelectedItem()
    {
        using (var run = new Run())
        {
            // A new scene with Metres off takes typed lengths in feet.
            run.Do("click Canvas/MenuBar/PanelFichier/Nouveau", "toggle Canvas/PanelNouvelleScene/Metres off", "click Canvas/PanelNouvelleScene/OK");
            foreach (var b in new[] { "Cube", "Sphere" }) FileTests.Import(run, b);
            run.Do("set LesObjets/Sphere Transform.localScale 2,2,2", "set LesObjets/Sphere GizmoSelect.dimActuel 2,2,2");
            Click(run, "Cube", "Sphere");
            run.Do("type " + Info + "PositionX 10", "type " + Info + "PositionY -", "type " + Info + "PositionZ 1.");
            // 10 feet is 3.048 metres, and each selected item gets exactly that value.
            Assert.Equal(new[] { 3.048f, 3.048f }, new[] { P(run, "Cube").x, P(run, "Sphere").x });   // S7
            Assert.Equal(0.5f, P(run, "Sphere").y);   // unfinished input is ignored
            Assert.Equal(0f, P(run, "Sphere").z);
            run.Do("type " + Info + "PositionY 10", "type " + Info + "PositionZ 10");
            Assert.Equal(new[] { 3.048f, 3.048f }, new[] { P(run, "Sphere").y, P(run, "Sphere").z });
            // 6.5616 feet is about 2 metres: the cube's scale becomes 2 from 1, and the sphere's
            // dimActuel becomes 4 from 2, the same factor of 2.
            run.Do("type " + Info + "ScaleX 6.5616");   // 2 m
            Assert.Equal(2f, O(run, "Cube").transform.localScale.x, 3);
            Assert.Equal(4f, O(run, "Sphere").GetComponent<GizmoSelect>().dimActuel.x, 3);   // S8
            run.Do("type Canvas/PanelEnvironnement/Hauteur 32,8084");
            // Hauteur "32,8084" feet gives a room height of 10 metres.
            Assert.Equal(10f, run.scene.reglageScene.cube.transform.localScale.y, 3);
            FileTests.NoError();
        }
    }

    [Fact]
    public void DemoCapRefusesObjectsLightsCopiesAndTrussesButNotLoading()
    {
        using (var run = new Run())
        {
            var om = run.scene.objectManager;
            var demo = run.scene.Find("FenetreDemo");
            run.Do("key Ctrl+I", "click Canvas/Importer/Cube", "type Canvas/Importer/Quantite 20", "toggle Canvas/Importer/Emetteur on", "click Canvas/Importer/Importer");
            // Twenty imported lights fill the cap; the next import shows FenetreDemo and adds
            // nothing, leaving 20 objects.
            Assert.Equal(20, om.getNbProj());
            run.Do("key Ctrl+I", "click Canvas/Importer/Cube", "click Canvas/Importer/Importer");
            Assert.True(demo.activeSelf);   // a 21st light
            Assert.Equal(20, om.listeObjets.Count);
            demo.SetActive(false);
            run.Do("key Ctrl+I", "click Canvas/Importer/Cube", "type Canvas/Importer/Quantite 19", "toggle Canvas/Importer/Emetteur off", "click Canvas/Importer/Importer");
            var truss = Truss(run);
            // Nineteen plain cubes and one truss make 20 objects.
            Assert.Equal(20, om.getNbObjets());
            run.Do("click Canvas/MenuBar/PanelScene/Structures");
            Hang(run, "Truss/Attache0/Marqueur0");
            // Hanging a truss would make a 21st object, so the demo window shows, the count stays
            // 40 and the marker stays free.
            Assert.True(demo.activeSelf);
            Assert.Equal(40, om.listeObjets.Count);
            Assert.True(run.scene.Find("LesObjets/Truss/Attache0/Marqueur0").activeSelf);   // a refused truss leaves the marker free
            demo.SetActive(false);
            run.Do("mouse LesObjets/Truss OnMouseDown", "key Ctrl+D");
            // Duplicating the truss is refused the same way.
            Assert.True(demo.activeSelf);
            Assert.Equal(40, om.listeObjets.Count);
            var loaded = (GameObject)Object.Instantiate(truss);
            // This call is not stopped by the cap and takes the object count to 21.
            om.ImporterNewObjet(loaded, false, true);   // loading forces
            Assert.Equal(21, om.getNbObjets());
            FileTests.NoError();
        }
    }

    [Fact]
    public void GroupIdsAreTakenFreedAndReused()
    {
        // Clears the static ids so that the first group of this test gets id 0.
        Identifiant.reInit();
        using (var run = Three())
        {
            Click(run, "Cube", "Sphere");
            run.Do("key Ctrl+G", "wait 0.05");
            var grp = Grp(run);
            Assert.Equal(0, grp.id);
            Assert.Equal("Groupe1", grp.name);
            Click(run, grp.name + "/Cube");
            run.Do("key Ctrl+D", "wait 0.05");
            // The copied group takes id 2 while the original keeps 0.
            Assert.Equal(new[] { 0, 2 }, run.scene.objectManager.listeObjets.Select(g => g.GetComponent<GroupeManager>()).Where(g => g != null).Select(g => g.id));
            run.Do("key Ctrl+G");   // ungroups the copy
            // Ctrl+G on the selected copy ungroups it and releases id 2.
            Assert.DoesNotContain(2, Identifiant.listeIdentifiant);
            Click(run, grp.name + "/Cube");
            run.Do("key Delete");
            // Deleting the group through its member releases id 0.
            Assert.DoesNotContain(0, Identifiant.listeIdentifiant);
            Click(run, "Cylinder", "Cube");
            run.Do("key Ctrl+G", "wait 0.05");
            // The next group takes 0, the smallest free id.
            Assert.Equal(0, Grp(run).id);   // the smallest free id
            FileTests.NoError();
        }
    }
}
