/*
 * Drives the importer window through typed input and checks its folder listing, its preview of
 * loaded models and built-in shapes, and what it puts in the scene. Each test builds a scene under
 * a temporary root with `Run`, optionally seeding extra files through its `prepare` callback, then
 * sends key, click, type and wait commands through `run.Do`. The results are read back from the
 * importer's fields and the created objects. The last two tests feed small hand-written .obj/.mtl
 * and .dae files to the loaders and check the sizes and centres they compute.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J66-J69: the importer window on the model library <root>/System/Objects3D/, its preview, the import and the
// built-in shapes; the .obj/.mtl and .dae loaders.
public class ImportTests
{
    /// <summary>
    /// xUnit builds a fresh instance for every test, but these flags are static and shared by every
    /// test in the process. Setting both to true starts each test with scene and patch marked as
    /// saved, so no unsaved-work question is left over from an earlier test.
    /// </summary>
    public ImportTests() { ConfigManager.dejaSauvegarderScene = ConfigManager.dejaSauvegarderPatch = true; }

    /// <summary>
    /// Returns the names of the Button objects under the folder panel `gaoDossier`, in hierarchy
    /// order. Each entry is named after its file or folder, and the parent-folder entry is named
    /// "ButtonParent", so the tests compare listings as plain name arrays.
    /// </summary>
    static string[] Rows(Run run)
    {
        return run.scene.importer.gaoDossier.GetComponentsInChildren<UnityEngine.UI.Button>().Select(b => b.name).ToArray();
    }

    [Fact]
    public void J66_ImporterListsFoldersAndModelsAndMovesThroughThem()
    {
        // The extra notes.txt lets the first listing prove that files without a model extension
        // are left out: only cube.obj and pyramid.dae appear.
        using (var run = new Run(prepare: r => File.WriteAllText(Path.Combine(r, "System", "Objects3D", "notes.txt"), "")))
        {
            var ig = run.scene.importer;
            run.Do("key Ctrl+I");
            Assert.Equal(new[] { "ButtonParent", "cube.obj", "pyramid.dae" }, Rows(run));
            run.Do("click Canvas/Importer/Dossiers/Contenu/ButtonParent");
            // The parent listing is sorted before comparing, so the check does not depend on the
            // order the folders come back in.
            Assert.Equal(new[] { "ButtonParent", "Gobos", "Objects3D", "Textures" }, Rows(run).OrderBy(n => n).ToArray());
            run.Do("click Canvas/Importer/Dossiers/Contenu/Objects3D");
            // Back in the model folder there are three rows again (ButtonParent and the two
            // models), with notes.txt still hidden.
            Assert.Equal(3, Rows(run).Length);
            ig.AllerRacine(ig.gaoPanel.transform.GetChild(0).gameObject);   // the drive button "/"
            Assert.Equal("/", ig.directoryInfo.FullName);
            Assert.Contains("tmp", Rows(run));
            run.Do("click Canvas/Importer/Home");
            // `strPath` may carry a trailing separator or relative parts, so it is normalised with
            // GetFullPath and TrimEnd before comparing.
            Assert.Equal(Path.Combine(run.root, "System", "Objects3D"), Path.GetFullPath(ig.strPath).TrimEnd('/'));
            Assert.Equal(new[] { "ButtonParent", "cube.obj", "pyramid.dae" }, Rows(run));
            File.Copy(Path.Combine(run.root, "System", "Objects3D", "cube.obj"), Path.Combine(run.root, "System", "Objects3D", "Mixed.Obj"));
            // Home is clicked again so the listing is rebuilt and picks up the file copied in just
            // before.
            run.Do("click Canvas/Importer/Home");
            Assert.Contains("Mixed.Obj", Rows(run));   // extensions whatever their case
            run.Do("click Canvas/Importer/Dossiers/Contenu/Mixed.Obj", "wait 0.3");
            // Mixed.Obj has the same content as cube.obj, so its preview has the same two child
            // parts.
            Assert.Equal(2, ig.theGameObject.transform.childCount);
            // The import type is switched to textures with `set`, then `afficherImporter` is
            // called so the window is rebuilt in that mode.
            run.Do("key Ctrl+I", "set Canvas/Importer ImportGeneric.typeImport _Texture", "call Canvas/Importer ImportGeneric.afficherImporter");
            run.Do("click Canvas/Importer/Dossiers/Contenu/ButtonParent", "click Canvas/Importer/Dossiers/Contenu/Textures");
            Assert.Equal(new[] { "ButtonParent", "gris.png" }, Rows(run));   // images in texture mode
            FileTests.NoError();
        }
    }

    [Fact]
    public void J67_PreviewLoadsTheModelsAndShowsTheirSize()
    {
        using (var run = new Run())
        {
            var ig = run.scene.importer;
            run.Do("key Ctrl+I", "click Canvas/Importer/Dossiers/Contenu/pyramid.dae", "wait 0.3");
            // Every preview is placed at y = -200, apart from the scene.
            Assert.Equal(new Vector3(0, -200, 0), ig.theGameObject.transform.position);
            Assert.Equal(new[] { "1", "1", "1" }, new[] { ig.dimX.text, ig.dimY.text, ig.dimZ.text });
            // The collider centre sits at half the model's height, so a unit-high model gives y =
            // 0.5.
            Assert.Equal(new Vector3(0, 0.5f, 0), ig.theGameObject.GetComponent<BoxCollider>().center);
            Assert.Equal("bois.png", ig.theGameObject.GetComponentInChildren<MeshRenderer>().materials[0].mainTexture.name);
            run.Do("type Canvas/Importer/DimY 2", "click Canvas/Importer/Importer");   // S57: a textured .dae imports
            var pyramide = run.scene.Find("LesObjets/pyramid.dae");
            Assert.Equal(new[] { Path.Combine(run.root, "System", "Objects3D", "bois.png") }, pyramide.GetComponent<GizmoSelect>().nametexture);
            // The preview size is 1 × 1 × 1 and DimY was typed as 2, so the imported object's
            // scale becomes (1, 2, 1).
            Assert.Equal(new Vector3(1, 2, 1), pyramide.transform.localScale);
            run.Do("key Ctrl+I", "click Canvas/Importer/Dossiers/Contenu/cube.obj", "wait 0.3");
            Assert.Equal(2, ig.theGameObject.GetComponentsInChildren<MeshRenderer>().Length);
            Assert.Equal(new[] { Path.Combine(run.root, "System", "Objects3D", "bois.png") }, ig.theGameObject.GetComponent<TmpTexture>().texName);
            run.Do("click Canvas/Importer/Sphere");   // a built-in shape
            Assert.Equal("Sphere", ig.theGameObject.GetComponent<MeshFilter>().sharedMesh.name);
            // pyramid.dae is already in the scene, so the preview is copied from that object. It
            // keeps a single child and a scale of one, not the typed height of 2.
            run.Do("click Canvas/Importer/Dossiers/Contenu/pyramid.dae");   // a model already in the scene: a copy
            Assert.Equal(1, ig.theGameObject.transform.childCount);
            Assert.Equal(Vector3.one, ig.theGameObject.transform.localScale);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J68_ImportsCopiesSideBySideAsObjectsOrLightsWithinTheDemoCap()
    {
        using (var run = new Run(prepare: r =>
        {
            string d = Path.Combine(r, "System", "Objects3D");
            // autre.obj is a copy of cube.obj that points to its own autre.mtl. That material uses
            // a different texture through a relative path, so a later import can show that each
            // copy keeps its own texture.
            File.WriteAllText(Path.Combine(d, "autre.obj"), File.ReadAllText(Path.Combine(d, "cube.obj")).Replace("cube.mtl", "autre.mtl"));
            File.WriteAllText(Path.Combine(d, "autre.mtl"), File.ReadAllText(Path.Combine(d, "cube.mtl")).Replace("bois.png", "../Textures/gris.png"));
        }))
        {
            var om = run.scene.objectManager;
            run.Do("key Ctrl+I", "click Canvas/Importer/Dossiers/Contenu/cube.obj", "wait 0.3", "type Canvas/Importer/DimX 2");
            // Plus is clicked twice, so three cubes are imported in one go.
            run.Do("click Canvas/Importer/Plus", "click Canvas/Importer/Plus", "click Canvas/Importer/Importer", "wait 0.1");
            // DimX was typed as 2, so the copies are placed 2 apart: x = 0, 2, 4.
            Assert.Equal(new[] { 0f, 2f, 4f }, om.listeObjets.Select(g => g.transform.position.x));   // S59: spaced by their width
            Assert.All(om.listeObjets, g => Assert.Equal("OBJET", g.tag));
            // With Emetteur on, the imported cube is tagged LIGHT instead of OBJET. It is the
            // fourth entry, index 3.
            run.Do("key Ctrl+I", "click Canvas/Importer/Cube", "toggle Canvas/Importer/Emetteur on", "click Canvas/Importer/Importer");
            Assert.Equal("LIGHT", om.listeObjets[3].tag);
            // Emetteur is turned off first so it does not carry over. Asking for 18 more goes over
            // the demo cap, so none are added and the demo window opens.
            run.Do("toggle Canvas/Importer/Emetteur off", "key Ctrl+I", "click Canvas/Importer/Cube", "type Canvas/Importer/Quantite 18", "click Canvas/Importer/Importer");
            Assert.Equal(4, om.listeObjets.Count);   // 3 objects + 18 > 20 in demo
            Assert.True(run.scene.Find("FenetreDemo").activeSelf);
            FileTests.Import(run, "Dossiers/Contenu/autre.obj");
            // autre.obj is loaded last before the cube copy, so the check below shows that the
            // copy takes the cube's bois.png and not gris.png.
            FileTests.Import(run, "Dossiers/Contenu/cube.obj");   // a copy of the cubes: their texture, not the last model's
            Assert.Equal(new[] { Path.Combine(run.root, "System", "Objects3D", "bois.png") }, om.listeObjets.Last().GetComponent<GizmoSelect>().nametexture);
            FileTests.NoError();
        }
    }

    [Fact]
    public void J69_PrimitivesPutABuiltInShapeInThePreview()
    {
        using (var run = new Run())
        {
            var ig = run.scene.importer;
            run.Do("key Ctrl+I");
            foreach (var b in new[] { "Cube", "Sphere", "Cylindre", "Cone", "Plan", "Pyramide" })
            {
                // Each shape is picked and given a typed width of 2 before the checks.
                run.Do("click Canvas/Importer/" + b, "type Canvas/Importer/DimX 2");
                Assert.Equal(new Vector3(0, -200, 0), ig.theGameObject.transform.position);
                Assert.NotNull(ig.theGameObject.GetComponent<MeshFilter>());
                // `dimDepart` is the shape's starting size, so scale × starting width must equal
                // the typed 2 whatever the shape's own size. For example, a starting width of 1
                // needs a scale of 2. The last argument is the precision in decimal places.
                Assert.Equal(2, ig.theGameObject.transform.localScale.x * ig.theGameObject.GetComponent<GizmoSelect>().dimDepart.x, 4);   // the typed size
            }
            // Six sides give a hexagonal pyramid.
            run.Do("call Canvas/Importer ImportGeneric.CreatePyramide 6");
            Mesh m = ig.theGameObject.GetComponent<MeshFilter>().mesh;
            // The vertex count grows by 4 per side plus 4, so 6 sides give 28.
            Assert.Equal(4 * 6 + 4, m.vertices.Length);
            // A hexagon of radius 1 spans 2 between opposite corners (x) and 2·cos 30° = √3
            // between opposite sides (z).
            Assert.True((new Vector3(2, 1, Mathf.Sqrt(3)) - m.bounds.size).magnitude < 1e-4f);   // hexagon of radius 1, height 1
            // The wait lets any pending frames run before checking that nothing was logged as an
            // error.
            run.Do("wait 0.1");
            FileTests.NoError();
        }
    }

    /// <summary>
    /// There are five vertices and three texture coordinates. Face uses indices 1 to 4, and Pointe
    /// uses negative indices, which count back from the last vertex read. With 5 vertices, -5 is v1
    /// (0,0,0), -1 is v5 (0,0,3) and -4 is v2 (2,0,0). The bounds are x 0..2, y 0..1 and z 0..3.
    /// </summary>
    const string Obj =
        "mtllib deux.mtl\n" +
        "v 0 0 0\nv 2 0 0\nv 2 1 0\nv 0 1 0\nv 0 0 3\n" +
        "vt 0 0\nvt 1 0\nvt 1 1\n" +
        "g Face\nusemtl Bleu\nf 1/1 2/2 3/3 4/3\n" +   // a quad without normals: fan of 2 triangles
        "g Pointe\nusemtl Tex\nf -5 -1 -4\n";   // negative indices, one triangle
    /// <summary>
    /// Tex's texture line has a `-s` option with three numbers before the file name and uses a
    /// backslash in the path. The test expects the loader to skip the option and find
    /// images/tex.png.
    /// </summary>
    const string Mtl = "newmtl Bleu\nKd 0 0 1\nnewmtl Tex\nKd 1 1 1\nmap_Kd -s 1 1 1 images\\tex.png\n";

    [Fact]
    public void ObjLoaderReadsPartsSizeAndTextures()
    {
        using (var run = new Run(prepare: r =>
        {
            string d = Path.Combine(r, "System", "Objects3D");
            File.WriteAllText(Path.Combine(d, "deux.obj"), Obj);
            File.WriteAllText(Path.Combine(d, "deux.mtl"), Mtl);
            Directory.CreateDirectory(Path.Combine(d, "images"));
            File.Copy(Path.Combine(r, "System", "Textures", "gris.png"), Path.Combine(d, "images", "tex.png"));
        }))
        {
            var ig = run.scene.importer;
            run.Do("key Ctrl+I", "click Canvas/Importer/Dossiers/Contenu/deux.obj", "wait 0.3");
            var o = ig.theGameObject.GetComponent<OBJ>();
            // The bounds traced in Obj give a size of (2, 1, 3).
            Assert.Equal(new Vector3(2, 1, 3), o.size);   // x mirrored: -2..0
            var parts = ig.theGameObject.GetComponentsInChildren<MeshFilter>();
            Assert.Equal(new[] { "Face", "Pointe" }, parts.Select(p => p.name));
            Assert.Equal(new[] { "file://" + Path.Combine(run.root, "System", "Objects3D", "images", "tex.png") }, o.strTextures);
            // y is half the height of 1, while x and z stay at 0.
            Assert.Equal(new Vector3(0, 0.5f, 0), ig.theGameObject.GetComponent<BoxCollider>().center);
            Assert.Equal(new[] { "2", "1", "3" }, new[] { ig.dimX.text, ig.dimY.text, ig.dimZ.text });
            FileTests.NoError();
        }
    }

    /// <summary>
    /// This is a Z-up COLLADA file with one geometry, a 1 × 1 square in the xy plane (four
    /// positions and one four-sided polygon). A library node scales it by 2, and the visual scene
    /// reaches it through a node translated by z = 5 that instances the library node. This tests
    /// nested node transforms.
    /// </summary>
    const string Dae =
        "<?xml version=\"1.0\"?><COLLADA xmlns=\"http://www.collada.org/2005/11/COLLADASchema\" version=\"1.4.1\">" +
        "<asset><up_axis>Z_UP</up_axis></asset>" +
        "<library_geometries><geometry id=\"g\" name=\"Carre\"><mesh>" +
        "<source id=\"p\"><float_array id=\"pa\" count=\"12\">0 0 0 1 0 0 1 1 0 0 1 0</float_array><technique_common><accessor source=\"#pa\" count=\"4\" stride=\"3\"/></technique_common></source>" +
        "<vertices id=\"v\"><input semantic=\"POSITION\" source=\"#p\"/></vertices>" +
        "<polylist material=\"m\" count=\"1\"><input semantic=\"VERTEX\" source=\"#v\" offset=\"0\"/><vcount>4</vcount><p>0 1 2 3</p></polylist>" +
        "</mesh></geometry></library_geometries>" +
        "<library_nodes><node id=\"lib\"><scale>2 2 2</scale><instance_geometry url=\"#g\"/></node></library_nodes>" +
        "<library_visual_scenes><visual_scene id=\"s\"><node><translate>0 0 5</translate><instance_node url=\"#lib\"/></node></visual_scene></library_visual_scenes>" +
        "</COLLADA>";

    [Fact]
    public void DaeLoaderReadsNodesAxesSizeAndCentre()
    {
        using (var run = new Run(prepare: r => File.WriteAllText(Path.Combine(r, "System", "Objects3D", "carre.dae"), Dae)))
        {
            var ig = run.scene.importer;
            run.Do("key Ctrl+I", "click Canvas/Importer/Dossiers/Contenu/carre.dae", "wait 0.3");
            var d = ig.theGameObject.GetComponent<DAE>();
            // node: translate z 5 then scale 2 of a 1 x 1 square in xy; Z up turned to Y up (z -> y, y -> -z), x mirrored
            Assert.Equal(new Vector3(2, 0, 2), d.size);
            Assert.Equal(new Vector3(-1, 5, -1), d.center);
            // The preview's collider is centred on the centre the loader computed.
            Assert.Equal(d.center, ig.theGameObject.GetComponent<BoxCollider>().center);
            FileTests.NoError();
        }
    }

}
