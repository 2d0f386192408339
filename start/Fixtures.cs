// The fixture prefabs of the scene (PatchManager.tabPrefab): blank templates in the index layout of
// PatchManager.getPrefabViaPatch (src/PatchManager.cs:1961-2046), one builder per kind of fixture.
// Every beam is an object "Faisceau" holding a Projector object (layer "projector") with a cone child
// (CreateCone + MeshRenderer) and a pointer (LineRenderer): MultiBeam clones it, Prisme clones its
// Projector object.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Builds the 31 fixture prefab slots (5 and 6 unused: blank templates); shapes that share a slot share the prefab.</summary>
public static class Fixtures
{
    enum Kind { Par, ParBar, Head, Laser, Led }

    // slot, prefab name (GizmoSelect.nomObjet, matched by scene files through getPrefabViaXml), kind, beam type.
    static readonly object[][] table = {
        new object[] { 0, "TRAD1", Kind.Par, Projecteur.TypeProjecteur._Wash },
        new object[] { 1, "TRAD2", Kind.ParBar, Projecteur.TypeProjecteur._Wash },
        new object[] { 2, "SCAN1", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 3, "MH1", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 4, "LASER1", Kind.Laser, Projecteur.TypeProjecteur._Beam },
        new object[] { 7, "LED2", Kind.Led, Projecteur.TypeProjecteur._Glow },
        new object[] { 8, "LED3", Kind.Led, Projecteur.TypeProjecteur._Glow },
        new object[] { 9, "LED4", Kind.Led, Projecteur.TypeProjecteur._Glow },
        new object[] { 10, "LED1", Kind.Led, Projecteur.TypeProjecteur._Glow },
        new object[] { 11, "LED5", Kind.Par, Projecteur.TypeProjecteur._Wash },
        new object[] { 12, "LED6", Kind.Par, Projecteur.TypeProjecteur._Wash },
        new object[] { 13, "LED7", Kind.Par, Projecteur.TypeProjecteur._Wash },
        new object[] { 14, "MH2_Dim0", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 15, "MH4", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 16, "MH3", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 17, "OTHER1", Kind.Par, Projecteur.TypeProjecteur._Other },
        new object[] { 18, "MH5", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 19, "OTHER2", Kind.Par, Projecteur.TypeProjecteur._Other },
        new object[] { 20, "OTHER3", Kind.Par, Projecteur.TypeProjecteur._Other },
        new object[] { 21, "OTHER4", Kind.Par, Projecteur.TypeProjecteur._Other },
        new object[] { 22, "SCAN1_Dim0", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 23, "MH1_Dim0", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 24, "MH2", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 25, "MH3_Dim0", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 26, "MH4_Dim0", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 27, "MH4_Dim2", Kind.Head, Projecteur.TypeProjecteur._Beam },
        new object[] { 28, "LED8", Kind.Led, Projecteur.TypeProjecteur._Glow },
        new object[] { 29, "LED9", Kind.Led, Projecteur.TypeProjecteur._Glow },
        new object[] { 30, "LED10", Kind.Par, Projecteur.TypeProjecteur._Wash },
    };

    public static GameObject[] Build()
    {
        var slots = new GameObject[31];
        foreach (var row in table)
        {
            var kind = (Kind)row[2];
            var g = EngineLoop.MakeTemplate(new GameObject((string)row[1]));
            var p = g.AddComponent<Projecteur>();
            p.typeproj = (Projecteur.TypeProjecteur)row[3];
            p.shaderImpact = Shader.Find("Custom/ProjecteurImpact");
            p.shaderForVolumetric = Shader.Find("Custom/Volumetrique");
            p.longueurCone = 100;
            p.ListeProj = new List<Projector>();
            p.listeSousObjet = new List<RotationXobjet>();
            p.autreIndiceMat = new List<int>();
            var size = kind == Kind.Head ? new Vector3(0.3f, 0.45f, 0.3f) : kind == Kind.Led ? new Vector3(1, 0.1f, 0.1f)
                : kind == Kind.ParBar ? new Vector3(1.2f, 0.2f, 0.2f) : new Vector3(0.25f, 0.25f, 0.3f);
            Part(g, null, "Diffuse");
            var beamParent = g;
            if (kind == Kind.Head)
            {
                // Yoke turned by pan, head turned by tilt; the lens and the beam sit in the head.
                p.pivotPan = Part(g, "PivotPan", "Diffuse");
                p.pivotTilt = Part(p.pivotPan, "PivotTilt", "Diffuse");
                beamParent = p.pivotTilt;
            }
            else if (kind != Kind.Laser)
            {
                // The body turns in its bracket about x (Tab, then the X rotation field).
                beamParent = Part(g, "Corps", "Diffuse");
                p.listeSousObjet.Add(beamParent.AddComponent<RotationXobjet>());
            }
            p.lentilleMesh = Part(beamParent, "Lentille", "Custom/lentilleShader").GetComponent<MeshRenderer>();
            p.gaoForShutter = Part(beamParent, "Obturateur", "Custom/Obturateur");
            var beam = Beam(beamParent, p);
            if (kind == Kind.ParBar)
            {
                var mb = g.AddComponent<MultiBeam>();
                mb.centre = beam; mb.parent = beamParent; mb.decalage = 0.3f;
                mb.bordGauche = Part(beamParent, "BordGauche", null);
                mb.bordDroit = Part(beamParent, "BordDroit", null);
            }
            if ((string)row[1] == "MH5")
            {
                // A matrix moving head: MultibeamLyre lays out its 3 x 3 spots, head frame and arms in Awake, then merges
                // the parts (with mesh filters) into the bare gao... objects.
                var lyre = g.AddComponent<MultibeamLyre>();
                lyre.nbColonne = lyre.nbLigne = 3;
                lyre.mat = new Material(Shader.Find("Diffuse"));
                foreach (var f in typeof(MultibeamLyre).GetFields())
                {
                    if (f.FieldType != typeof(GameObject)) continue;
                    var part = Part(beamParent, f.Name, null);
                    if (!f.Name.StartsWith("gao")) part.AddComponent<MeshFilter>();
                    f.SetValue(lyre, part);
                }
            }
            if (kind == Kind.Led)
            {
                // Glow: the surface shows the pixel texture through matForGlow; the shutter closes it.
                var surface = Part(beamParent, "Surface", "Custom/Glow");
                surface.layer = LayerMask.NameToLayer("glow");
                p.matForGlow = surface.GetComponent<MeshRenderer>().sharedMaterial;
                p.gaoForShutter = surface;
                g.AddComponent<SurfaceLed>();
            }
            if (kind == Kind.Laser)
            {
                // The figure hangs in a pan/tilt mount that the laser's pan and tilt channels turn.
                p.pivotPan = Part(g, "PivotPan", null);
                p.pivotTilt = Part(p.pivotPan, "PivotTilt", null);
                var laser = Part(p.pivotTilt, "Laser", "Custom/Laser");
                laser.layer = LayerMask.NameToLayer("projector");
                p.laserRenderer = laser.AddComponent<LaserRenderer>();
            }
            var box = g.AddComponent<BoxCollider>();
            box.size = size;
            var giz = g.AddComponent<GizmoSelect>();
            giz.dimDepart = giz.dimActuel = size;
            slots[(int)row[0]] = g;
        }
        // getPrefabViaXml (scene and patch files) reads the name of every slot: the unused ones hold a blank template.
        slots[5] = EngineLoop.MakeTemplate(new GameObject("Inutilise5"));
        slots[6] = EngineLoop.MakeTemplate(new GameObject("Inutilise6"));
        return slots;
    }

    /// <summary>A child (or, with no name, the object itself) with a MeshRenderer whose material has that shader.</summary>
    static GameObject Part(GameObject parent, string name, string shader)
    {
        var g = parent;
        if (name != null)
        {
            g = new GameObject(name);
            g.transform.SetParent(parent.transform, false);
        }
        if (shader != null)
            g.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find(shader)) { name = (name ?? parent.name) + "Mat" } };
        return g;
    }

    /// <summary>Beam "Faisceau": Projector object with the cone child, and the pointer shown when beams are hidden.</summary>
    static GameObject Beam(GameObject parent, Projecteur p)
    {
        var beam = new GameObject("Faisceau");
        beam.transform.SetParent(parent.transform, false);
        var pr = new GameObject("Projector");
        pr.transform.SetParent(beam.transform, false);
        pr.layer = LayerMask.NameToLayer("projector");
        var projector = pr.AddComponent<Projector>();
        projector.fieldOfView = 30;
        var cone = Part(pr, "Cone", "Custom/Volumetrique");
        cone.layer = pr.layer;
        p.CCone = cone.AddComponent<CreateCone>();
        var pointeur = new GameObject("Pointeur");
        pointeur.transform.SetParent(beam.transform, false);
        pointeur.AddComponent<LineRenderer>();
        p.prefabPointeur = pointeur;
        p.ListeProj.Add(projector);
        return beam;
    }
}
