// The scene the engine would load: every object the scripts of src/ look up, with their components,
// inspector fields, UI links and prefabs, built inactive and then activated in dependency order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Builds the whole scene for a root folder (<root>/3D.ini, System/, Media/...) and gives access to it.</summary>
public class Scene
{
    /// <summary>
    /// Absolute path of the root folder, because Build passes it through Path.GetFullPath;
    /// Construct reads Localisation.csv from it.
    /// </summary>
    public string root;
    /// <summary>
    /// Every root that Root creates, kept in creation order. Get, FillPlaceholders and the final
    /// activation loop all walk this list, so the order in which Construct calls Root is also the
    /// order of activation.
    /// </summary>
    public List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Set while Construct runs. The placeholders object is a child of canvas that BuildUi makes,
    /// and it becomes the parent of every object Placeholder creates.
    /// </summary>
    public GameObject managers, config, mainCamera, canvas, placeholders;
    public SceneManager sceneManager;
    public ObjectManager objectManager;
    public PatchManager patchManager;
    public ConfigManager configManager;
    public MenuBarController menuBar;
    public LangueManager langueManager;
    public SocketClient socketClient;
    public CameraAnimator cameraAnimator;
    public CameraManager cameraManager;
    public ModeManager modeManager;
    public OEMManager oemManager;
    public TrussManager trussManager;
    public ReglageScene reglageScene;
    public PanelWindowTextureScript textures;
    public ImportGeneric importer;
    public WindowScene explorer;

    /// <summary>
    /// Private references kept between Construct, BuildUi and BuildPrefabs. Construct fills them
    /// first, and the other two methods read them.
    /// </summary>
    Gizmo gizmoControl;
    SkinManager skins;
    WindowOnTop onTop;
    movePositionCam moveCam;
    MouseOrbit orbit;
    captureEcran capture;
    Camera camPreview;
    GameObject cameraPreview;
    PreviewManager preview;

    /// <summary>
    /// Built by BuildUi before any button with a tip, because Btn reads tooltipPanel's
    /// RectTransform when it is given a tip. A tip button made earlier would hit a null panel.
    /// </summary>
    GameObject tooltipPanel;
    Text tooltipText;

    /// <summary>First scene object (inactive ones included) with that name or path "A/B/C", or null.</summary>
    public GameObject Find(string nameOrPath)
    {
        // Takes the first entry of the list that EngineLoop.FindAll returns. An empty list gives
        // null rather than an exception.
        var l = EngineLoop.FindAll(nameOrPath);
        return l.Count > 0 ? l[0] : null;
    }

    /// <summary>First component of that type in the scene, inactive objects included.</summary>
    public T Get<T>()
    {
        // Roots are searched in creation order and the first hit wins. If two roots hold the type,
        // the one created earlier by Construct (for example Environement before Managers) is
        // returned.
        foreach (var r in roots)
        {
            // includeInactive is true because every root stays inactive until the end of
            // Construct. Without it nothing could be found during construction.
            var a = r.GetComponentsInChildren<T>(true);
            if (a.Length > 0) return a[0];
        }
        // When nothing matches, a reference type gives null.
        return default(T);
    }

    /// <summary>Empties the engine's scene, sets Application.dataPath to <root>/Visualiseur3D_Data, creates the output
    /// folders, builds the scene and activates it (Awake and OnEnable run; Start runs in the first frame).</summary>
    public static Scene Build(string root)
    {
        // Resets the engine before any object exists, so the new scene does not share objects with
        // one built earlier.
        EngineLoop.Reset();
        // Makes a relative root absolute, so every Path.Combine below and the dataPath give
        // absolute paths.
        var s = new Scene { root = Path.GetFullPath(root) };
        EngineLoop.dataPath = Path.Combine(s.root, "Visualiseur3D_Data");
        // Directory.CreateDirectory does nothing when the folder already exists, so Build can run
        // again on the same root. Nested folders such as Media/Screenshots3D are created with
        // their parents.
        foreach (var d in new[] { "Visualiseur3D_Data", "Media/Screenshots3D", "Media/Videos" })
            Directory.CreateDirectory(Path.Combine(s.root, d));
        // Runs before Construct, with the absolute root.
        CameraStart.LinkFfmpeg(s.root);
        s.Construct();
        return s;
    }

    // ---- helpers ---------------------------------------------------------------------------------

    GameObject Root(string name, bool ui = false)
    {
        // A new GameObject starts active. It is turned off at once so that components added later
        // get Awake and OnEnable only when the final loop in Construct activates it.
        var g = new GameObject(name);
        g.SetActive(false);
        // UI roots get a RectTransform, which replaces the plain Transform of the object.
        if (ui) g.AddComponent<RectTransform>();
        roots.Add(g);
        return g;
    }

    /// <summary>
    /// Children are active by default. Under an inactive root they still run nothing until the root
    /// is activated, and a child built with active false stays hidden after that.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true, bool ui = true)
    {
        var g = new GameObject(name);
        if (ui) g.AddComponent<RectTransform>();
        // worldPositionStays is false, so the child keeps its local values and sits at its
        // parent's origin.
        g.transform.SetParent(parent.transform, false);
        if (!active) g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Prefabs go through EngineLoop.MakeTemplate instead of Root. They never enter roots, so the
    /// activation loop and FillPlaceholders never touch them.
    /// </summary>
    static GameObject Template(string name, bool ui = true)
    {
        var g = EngineLoop.MakeTemplate(new GameObject(name));
        if (ui) g.AddComponent<RectTransform>();
        return g;
    }

    static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

    /// <summary>
    /// The label text defaults to empty. With a key, a MyLocalization component gets both the key
    /// and the Text it writes to.
    /// </summary>
    static Text Label(GameObject parent, string name, string key = null, string text = "")
    {
        var t = Child(parent, name).AddComponent<Text>();
        t.text = text;
        if (key != null) { var l = t.gameObject.AddComponent<MyLocalization>(); l.key = key; l.texte = t; }
        return t;
    }

    /// <summary>
    /// Btn is an instance method, unlike the other widget helpers, because tooltips need the
    /// scene's shared tooltipPanel and tooltipText.
    /// </summary>
    Button Btn(GameObject parent, string name, UnityAction click, string key = null, string tip = null, bool active = true)
    {
        var g = Child(parent, name, active);
        g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        // A null click leaves the button without a listener. The Home button of the texture window
        // gets its listener afterwards, and APropos and Degrouper get none here.
        if (click != null) b.onClick.AddListener(click);
        if (key != null) Label(g, "Text", key);
        if (tip != null)
        {
            // Every tooltip button points at the same panel and text, so only one tooltip can be
            // shown at a time.
            var t = g.AddComponent<Tooltip>();
            t.texte = tip; t.panelTooltip = tooltipPanel; t.textTooltip = tooltipText; t.tr = tooltipPanel.GetComponent<RectTransform>();
        }
        return b;
    }

    static Toggle Tog(GameObject parent, string name, bool on, UnityAction<bool> changed = null, string key = null)
    {
        var g = Child(parent, name);
        g.AddComponent<Image>();
        var t = g.AddComponent<Toggle>();
        // isOn is set before the listener is added, so the starting value never calls changed.
        t.isOn = on;
        if (changed != null) t.onValueChanged.AddListener(changed);
        if (key != null) Label(g, "Label", key);
        return t;
    }

    static Slider Sld(GameObject parent, string name, float min, float max, float value, UnityAction<float> changed = null)
    {
        var s = Child(parent, name).AddComponent<Slider>();
        // min and max are set before value, so the value is clamped to the final range. The
        // listener is added last, so the starting value does not fire it.
        s.minValue = min; s.maxValue = max; s.value = value;
        if (changed != null) s.onValueChanged.AddListener(changed);
        return s;
    }

    static InputField Field(GameObject parent, string name, string text = "", UnityAction<string> endEdit = null)
    {
        var g = Child(parent, name);
        g.AddComponent<Image>();
        var f = g.AddComponent<InputField>();
        // The field's text component is its child label "Text". The text is set before the endEdit
        // listener exists.
        f.textComponent = Label(g, "Text");
        f.text = text;
        if (endEdit != null) f.onEndEdit.AddListener(endEdit);
        return f;
    }

    /// <summary>A scroll view: the view (ResizeScrollBar), its content "Contenu" and its "Scrollbar".</summary>
    static ResizeScrollBar Scroll(GameObject parent, string name, bool horizontal = false)
    {
        var v = Child(parent, name);
        var r = v.AddComponent<ResizeScrollBar>();
        r.horizontal = horizontal;
        // The content "Contenu" and the "Scrollbar" are both active children of the view. Callers
        // often reuse contenu as the parent for rows.
        r.contenu = Child(v, "Contenu").GetComponent<RectTransform>();
        r.scrollbar = Child(v, "Scrollbar").AddComponent<Scrollbar>();
        return r;
    }

    /// <summary>A window with a background image (transparency option) and a title label.</summary>
    GameObject Window(string name, string titleKey, bool active = false)
    {
        // Windows are inactive unless asked. Each background Image is collected in backgrounds,
        // and BuildUi hands that list to ConfigManager at the end. A null titleKey adds no title.
        var w = Child(canvas, name, active);
        backgrounds.Add(w.AddComponent<Image>());
        w.AddComponent<FocusWindow>();
        if (titleKey != null) Label(w, "Titre", titleKey);
        return w;
    }
    /// <summary>
    /// Filled by Window and by the four panels that BuildUi builds by hand. It is initialised with
    /// the object, so it is ready before Construct runs.
    /// </summary>
    readonly List<Image> backgrounds = new List<Image>();

    /// <summary>
    /// Looks the shader up by name, defaulting to "Diffuse", and names the material.
    /// </summary>
    static Material Mat(string name, string shader = "Diffuse") { return new Material(Shader.Find(shader)) { name = name }; }

    // ---- meshes of the built-in shapes -----------------------------------------------------------

    static Mesh MakeMesh(string name, List<Vector3> v, List<int> t)
    {
        // Only vertices and triangles are set, with no normals or UVs. RecalculateBounds is needed
        // because Shape fits the box collider to mesh.bounds.
        var m = new Mesh { name = name };
        m.vertices = v.ToArray();
        m.triangles = t.ToArray();
        m.RecalculateBounds();
        return m;
    }

    /// <summary>Unit cube centred on the origin.</summary>
    static Mesh Box(string name)
    {
        var v = new List<Vector3>();
        // Bits 0, 1 and 2 of i select x, y and z as 0 or 1, then 0.5 is subtracted. For example i
        // = 5 (binary 101) gives (0.5, -0.5, 0.5).
        for (int i = 0; i < 8; i++) v.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
        // Holds twelve triangles, two per face: vertices 0-3 are z = -0.5, 4-7 are z = 0.5,
        // 0/1/4/5 are y = -0.5, 2/3/6/7 are y = 0.5, the even ones are x = -0.5 and the odd ones
        // are x = 0.5.
        var t = new List<int> { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
        return MakeMesh(name, v, t);
    }

    /// <summary>A profile of (radius, height) points turned around the y axis.</summary>
    static Mesh Revolve(string name, float[] r, float[] y, int sides = 16)
    {
        // Ring i has sides vertices at radius r[i] and height y[i], so vertex k of ring i has
        // index i * sides + k. r and y must have the same length, or y[i] goes out of range.
        var v = new List<Vector3>();
        var t = new List<int>();
        for (int i = 0; i < r.Length; i++)
            for (int k = 0; k < sides; k++)
            {
                // The angle step is 2π / sides. With 16 sides, k = 4 is a quarter turn and puts
                // the vertex at (0, y, r).
                float a = 2 * Mathf.PI * k / sides;
                v.Add(new Vector3(r[i] * Mathf.Cos(a), y[i], r[i] * Mathf.Sin(a)));
            }
        // Each pair of neighbouring rings is joined by sides quads of two triangles each. That
        // makes 6 * (r.Length - 1) * sides indices, and a profile with one point gives no
        // triangles.
        for (int i = 0; i + 1 < r.Length; i++)
            for (int k = 0; k < sides; k++)
            {
                // (k + 1) % sides closes the ring. With 16 sides, i = 0 and k = 15 give a = 15 and
                // b = 0, so the triangles are 15/31/0 and 0/31/16.
                int a = i * sides + k, b = i * sides + (k + 1) % sides;
                t.AddRange(new[] { a, a + sides, b, b, a + sides, b + sides });
            }
        return MakeMesh(name, v, t);
    }

    static Mesh Sphere(string name)
    {
        // Nine profile points go from pole to pole. i = 0 gives r = 0 and y = -0.5, i = 4 gives r
        // = 0.5 and y = 0, and i = 8 gives y = 0.5, so the diameter is 1 like the unit cube.
        int n = 8;
        var r = new float[n + 1];
        var y = new float[n + 1];
        for (int i = 0; i <= n; i++) { r[i] = 0.5f * Mathf.Sin(Mathf.PI * i / n); y[i] = -0.5f * Mathf.Cos(Mathf.PI * i / n); }
        return Revolve(name, r, y);
    }

    /// <summary>1 x 1 square in the xz plane, faces on both sides.</summary>
    static Mesh DoublePlane(string name)
    {
        var v = new List<Vector3> { new Vector3(-0.5f, 0, -0.5f), new Vector3(0.5f, 0, -0.5f), new Vector3(-0.5f, 0, 0.5f), new Vector3(0.5f, 0, 0.5f) };
        // Each triangle is listed twice with opposite winding (0,2,1 and then 0,1,2), which gives
        // the square a face on each side.
        return MakeMesh(name, v, new List<int> { 0, 2, 1, 1, 2, 3, 0, 1, 2, 1, 3, 2 });
    }

    /// <summary>A built-in shape prefab: mesh, renderer with a named-shader material, box collider fitted to the mesh.</summary>
    static GameObject Shape(GameObject g, Mesh mesh)
    {
        // Components are added only when missing, so Shape can run on an object that already has
        // any of them.
        if (g.GetComponent<MeshFilter>() == null) g.AddComponent<MeshFilter>();
        if (g.GetComponent<MeshRenderer>() == null) g.AddComponent<MeshRenderer>();
        if (g.GetComponent<BoxCollider>() == null) g.AddComponent<BoxCollider>();
        g.GetComponent<MeshFilter>().sharedMesh = mesh;
        // Always replaces the materials with one "Default" material. The room and the ground
        // overwrite them right after the call.
        g.GetComponent<MeshRenderer>().sharedMaterials = new[] { Mat("Default") };
        var box = g.GetComponent<BoxCollider>();
        // The collider copies the mesh bounds. For Box that is centre (0,0,0) and size (1,1,1);
        // for the cylinder profile it is a size of (1,2,1).
        box.center = mesh.bounds.center;
        box.size = mesh.bounds.size;
        return g;
    }

    // ---- the scene -------------------------------------------------------------------------------

    void Construct()
    {
        // Objects found by name, cameras, managers: inactive roots.
        var environement = Root("Environement");
        // The order of these Root calls fixes the order of roots, and so the order in which the
        // final loop activates them.
        var gizmo = Root("Gizmo");
        var backgroundSelection = Root("BackgroundSelection");
        var background = Root("Background");
        var lesObjets = Root("LesObjets");
        var canvasForAdresse = Root("CanvasForAdresse", true);
        var cameraTarget = Root("CameraTarget");
        cameraPreview = Root("CameraPreview");
        var gizmoVue = Root("GizmoVue");
        mainCamera = Root("Main Camera");
        managers = Root("Managers");
        canvas = Root("Canvas", true);
        config = Root("Config");

        // Each chained assignment keeps a short local and also fills the public or private field
        // that other methods read.
        var reg = reglageScene = Add<ReglageScene>(environement);
        var giz = gizmoControl = Add<Gizmo>(gizmo);
        var sel = Add<panelSelection>(backgroundSelection);
        var deselect = Add<DeselectionnerAll>(background);

        // The preview camera sits at (0, -199.5, -3). Its Camera goes to the importer and its
        // GameObject to the preview zoom in BuildUi.
        cameraPreview.transform.position = new Vector3(0, -199.5f, -3);
        camPreview = Add<Camera>(cameraPreview);
        var movePos = moveCam = Add<movePositionCam>(gizmoVue);
        // Non-UI child "Axes". movePositionCam, MouseOrbit and CameraStart.BuildViewGizmo all
        // receive this same object.
        var axes = Child(gizmoVue, "Axes", true, false);
        Add<BoxCollider>(gizmoVue);

        // The "MainCamera" tag is the one Unity's Camera.main looks up.
        mainCamera.tag = "MainCamera";
        // Puts the camera 12 units back and 4 up, pitched 15 degrees down, before any script runs.
        mainCamera.transform.position = new Vector3(0, 4, -12);
        mainCamera.transform.rotation = Quaternion.Euler(15, 0, 0);
        var cam = Add<Camera>(mainCamera);
        var camManager = cameraManager = Add<CameraManager>(mainCamera);
        cameraAnimator = Add<CameraAnimator>(mainCamera);
        orbit = Add<MouseOrbit>(mainCamera);
        capture = Add<captureEcran>(mainCamera);
        var glow = Add<GlowEffect>(mainCamera);
        var sky = Add<Skybox>(mainCamera);
        var ffmpeg = Add<FFMpeg>(mainCamera);
        var movie = Add<ScreenshotMovie>(mainCamera);
        // A second Camera on a non-UI child, handed to CameraManager as cam2.
        var cam2 = Add<Camera>(Child(mainCamera, "Camera2", true, false));

        Add<ConvertisseurManager>(managers);
        Add<ActionManager>(managers);
        langueManager = Add<LangueManager>(managers);
        sceneManager = Add<SceneManager>(managers);
        objectManager = Add<ObjectManager>(managers);
        var truss = trussManager = Add<TrussManager>(managers);
        var profiles = Add<ProfileManager>(managers);
        patchManager = Add<PatchManager>(managers);
        var mode = modeManager = Add<ModeManager>(managers);
        var oem = oemManager = Add<OEMManager>(managers);
        skins = Add<SkinManager>(managers);
        onTop = Add<WindowOnTop>(managers);
        preview = Add<PreviewManager>(managers);

        configManager = Add<ConfigManager>(config);
        var fichierCfg = Add<FileBinaire>(config);
        socketClient = Add<SocketClient>(config);

        // Short aliases for the wiring below; they refer to the same components as the fields.
        var sm = sceneManager; var om = objectManager; var pm = patchManager; var cfg = configManager; var ca = cameraAnimator;

        // ---- the room, the gizmos, the background ----
        var room = Child(environement, "Salle", true, false);
        var ground = Child(environement, "Plan", true, false);
        // Six named materials, one per room surface. The environment panel's drop zones later
        // receive these same instances, so a texture dropped there lands on the room.
        reg.sol = Mat("sol"); reg.plafond = Mat("plafond"); reg.murGauche = Mat("murGauche");
        reg.murDroit = Mat("murDroit"); reg.fond = Mat("fond"); reg.face = Mat("face");
        // One material per surface, in the same order as the surfaces array in BuildUi.
        Shape(room, Box("Salle")).GetComponent<MeshRenderer>().sharedMaterials = new[] { reg.sol, reg.plafond, reg.murGauche, reg.murDroit, reg.fond, reg.face };
        // The ground shares the floor's material instance, so it changes together with the room
        // floor.
        Shape(ground, DoublePlane("Plan")).GetComponent<MeshRenderer>().sharedMaterials = new[] { reg.sol };
        ground.transform.localScale = new Vector3(20, 1, 200);   // the outdoor ground's size (NouvelleScene); scene files keep only the room's
        reg.cube = room; reg.plan = ground;
        var chiffres = Child(environement, "Chiffres", true, false);
        // Chiffre1 to Chiffre6 are inactive unit cubes, stored at indices 0 to 5 of
        // reg.listeChiffre.
        for (int i = 1; i <= 6; i++) reg.listeChiffre.Add(Shape(Child(chiffres, "Chiffre" + i, false, false), Box("Chiffre" + i)));
        giz.managerObjet = om;
        foreach (var axe in new[] { "X", "Y", "Z" })
        {
            var poignee = Add<GizmoAxe>(Child(gizmo, axe, false, false));
            poignee.gizmo = giz; poignee.selection = sel;
            poignee.axe = new Vector3(axe == "X" ? 1 : 0, axe == "Y" ? 1 : 0, axe == "Z" ? 1 : 0);
        }
        sel.managerObjet = om;
        deselect.managerObjet = om;
        var bg = Add<BoxCollider>(background);
        // The collider is a flat 1000 by 0.1 by 1000 slab centred on the origin, on the object
        // that holds DeselectionnerAll.
        bg.size = new Vector3(1000, 0.1f, 1000);
        movePos.cam = mainCamera; movePos.gizmos = axes;
        CameraStart.BuildViewGizmo(axes, mainCamera);

        // ---- cameras ----
        camManager.cam = cam; camManager.cam2 = cam2; camManager.moveCam = movePos;
        orbit.target = cameraTarget.transform; orbit.gizmo = axes; orbit.sceneManager = sm;
        ca.sceneManag = sm; ca.capture = capture; ca.movie = movie; ca.videoCapturer = ffmpeg;
        // The recorder and the encoder point at each other, and CameraAnimator holds both.
        ffmpeg.captureur = movie; movie.encodeur = ffmpeg;
        // Frames go to <root>/Media/Frames (FFMpeg: dataPath + "/../" + TempPath), videos to <root>/Media/Videos (dataPath + "/" + VideoPath).
        ffmpeg.TempPath = "Media/Frames"; ffmpeg.VideoPath = "../Media/Videos";
        sm.sky = sky; mode.glow = glow;

        // ---- managers ----
        sm.version = "1.0.7";
        // SceneManager gets most cross-references. Every component it names exists at this point,
        // but none has run Awake yet.
        sm.gaoEnv = environement; sm.objetManager = om; sm.patchManager = pm; sm.camAnimator = ca; sm.mode = mode;
        sm.config = cfg; sm.preview = preview; sm.managerTruss = truss; sm.camMouseOrbit = orbit;
        om.sceneManager = sm; om.managerTruss = truss; om.managerOem = oem; om.camMouseOrbit = orbit;
        // An opaque green with 0.6 in the green channel.
        om.myVert = new Color(0, 0.6f, 0, 1);
        pm.objManager = om; pm.client = socketClient; pm.managerProfile = profiles; pm.modeManager = mode;
        pm.tabPrefab = Fixtures.Build();
        mode.sceneManager = sm; mode.managerObjet = om; mode.patchManager = pm; mode.camManager = camManager; mode.client = socketClient;
        oem.sceneManager = sm; oem.config = cfg; oem.langManager = langueManager; oem.win = onTop; oem.managerSkin = skins;
        // The text comes from <root>/Localisation.csv. A missing file makes File.ReadAllText
        // throw, so Build fails before any UI is made.
        var csv = new TextAsset(File.ReadAllText(Path.Combine(root, "Localisation.csv"))) { name = "Localisation" };
        langueManager.fichierCSV = csv;
        langueManager.canvasGao = canvas;
        cfg.sceneManager = sm; cfg.langManager = langueManager; cfg.camManager = camManager; cfg.modemanager = mode; cfg.client = socketClient;
        socketClient.config = cfg; socketClient.managerPatch = pm; socketClient.modeManager = mode;
        socketClient.langManager = langueManager; socketClient.managerOEM = oem; socketClient.fichiercfg = fichierCfg;

        // BuildUi must run first, because it sets explorer, textures, importer and placeholders,
        // which BuildPrefabs and FillPlaceholders read. FillPlaceholders runs last, so it only
        // touches fields that are still null after all explicit wiring.
        BuildUi();
        BuildPrefabs();
        Editing.Wire(this);
        FillPlaceholders();

        // Activation (ENGINE.md B2, WIRING.md §4): found-by-name objects and cameras, managers, UI, then ConfigManager and SocketClient.
        foreach (var g in roots) g.SetActive(true);
    }

    void BuildUi()
    {
        var sm = sceneManager; var om = objectManager; var pm = patchManager; var cfg = configManager; var ca = cameraAnimator;
        var reg = reglageScene; var giz = gizmoControl; var oem = oemManager; var mode = modeManager; var truss = trussManager;
        var camManager = cameraManager; var movePos = moveCam;
        // The canvas-wide CanvasGroup goes to captureEcran as parenUI.
        capture.parenUI = canvas.AddComponent<CanvasGroup>();
        // An active UI child of the canvas that collects the objects FillPlaceholders creates.
        placeholders = Child(canvas, "Placeholders");
        // Inactive until a Tooltip shows it. It is built before the first Btn that has a tip.
        tooltipPanel = Child(canvas, "Tooltip", false);
        tooltipPanel.AddComponent<Image>();
        tooltipText = Label(tooltipPanel, "Text");

        // ---- menu bar (slides in from y 50) ----
        var bar = Child(canvas, "MenuBar");
        bar.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
        var mb = menuBar = Add<MenuBarController>(bar);
        // CameraManager and MenuBarController reference each other.
        camManager.pourAfficherMenu = bar; camManager.menuBar = mb;
        mb.camManager = camManager; mb.sceneManager = sm; mb.moveCam = movePos; mb.capturer = capture; mb.langueManager = langueManager;
        mb.managerObj = om; mb.managerTruss = truss; mb.managerOEM = oem; mb.windowOnTop = onTop;
        langueManager.menuBar = mb;
        cfg.menubar = mb;
        Btn(bar, "BoutonFichier", mb.AfficherPanelFichier, "menu_fichier");
        Btn(bar, "BoutonScene", mb.AfficherPanelScene, "menu_scene");
        Btn(bar, "BoutonPatch", mb.AfficherPanelPatch, "menu_patch");
        Btn(bar, "BoutonCamera", mb.AfficherPanelCamera, "menu_camera");
        Btn(bar, "BoutonOutils", mb.AfficherPanelOutils, "menu_outils");
        Btn(bar, "BoutonAide", mb.AfficherPanelAide, "menu_aide");
        Btn(bar, "BoutonLangue", mb.AfficherPanelLangue, "menu_langue");
        // Without a key the button has no label, only the "tip_verrou" tooltip. Its Image is what
        // MenuBarController keeps.
        mb.image = Btn(bar, "BoutonVerrou", mb.verrouillerBarre, null, "tip_verrou").GetComponent<Image>();
        mb.gaoOnTop = Btn(bar, "BoutonEpingle", mb.EpinglerWindows).gameObject;
        // An inactive image child inside the pin button.
        mb.imageOnTop = Child(mb.gaoOnTop, "ImageOnTop", false);
        Btn(bar, "BoutonCapture", mb.capturerImage, null, "tip_capture");

        // p is reused for each drop-down panel. Each one is an inactive child of the bar, stored
        // on MenuBarController.
        var p = mb.panelFichier = Child(bar, "PanelFichier", false);
        Btn(p, "Nouveau", mb.AfficherNouvelleScene, "fichier_nouveau");
        Btn(p, "Ouvrir", sm.ouvrirChargement, "fichier_ouvrir");
        Btn(p, "Enregistrer", sm.SauvegarderAll, "fichier_enregistrer");
        Btn(p, "EnregistrerSous", sm.ouvrirSauvegarde);
        Btn(p, "Importer", sm.ouvrirImporter, "fichier_importer");
        Btn(p, "Quitter", cfg.quitterSiConfirmation, "fichier_quitter");
        p = mb.panelPatch = Child(bar, "PanelPatch", false);
        Btn(p, "NouveauPatch", pm.NouveauPatch);
        Btn(p, "OuvrirPatch", sm.ouvrirChargementPatch);
        Btn(p, "EnregistrerPatch", sm.ouvrirSauvegardePatch);
        // The same pattern recurs below: an inactive "Actif" child inside a button, kept on
        // SceneManager. The button's own handler takes no part in it.
        sm.gaoImageButtonPatch = Child(Btn(p, "ExplorerPatch", sm.ouvrirExplorerPatch).gameObject, "Actif", false);
        // The slider runs from 0 to 1 and starts at 1. The handler drops the value and calls
        // AfficherCacherProjecteurs.
        pm.sliderPourcent = Sld(p, "Pourcentage", 0, 1, 1, v => pm.AfficherCacherProjecteurs());
        p = mb.panelScene = Child(bar, "PanelScene", false);
        sm.gaoImageButtonEnv = Child(Btn(p, "Environnement", sm.OuvrirScene).gameObject, "Actif", false);
        sm.gaoImageButtonObjet = Child(Btn(p, "Explorateur", sm.ouvrirExplorer).gameObject, "Actif", false);
        Btn(p, "Objet", sm.AfficherPanelObjet);
        Btn(p, "Structures", mb.afficherPanelTruss);
        p = mb.panelCamera = Child(bar, "PanelCamera", false);
        Btn(p, "Dessus", mb.ChangePositionCameraDessus);
        Btn(p, "Dessous", mb.ChangePositionCameraDessous);
        Btn(p, "Gauche", mb.ChangePositionCameraGauche);
        Btn(p, "Droite", mb.ChangePositionCameraDroit);
        Btn(p, "Fond", mb.ChangePositionCameraFond);
        Btn(p, "Face", mb.ChangePositionCameraFace);
        var proj = Btn(p, "Projection", mb.ChangeModeCamera).gameObject;
        mb.gaoImageOrtho = Child(proj, "Ortho", false);
        mb.gaoImagePersp = Child(proj, "Perspective");
        Btn(p, "Animation", ca.afficherCameraAnimator);
        mb.gaoImageFlecheCam1 = Child(Btn(p, "Fleches", mb.showButtonCam).gameObject, "Actif");
        Btn(p, "RotationAuto", orbit.AutoRotate);
        p = mb.panelOutils = Child(bar, "PanelOutils", false);
        // The three Outils buttons open the same options window with index 0, 1 or 2.
        Btn(p, "Options", () => sm.ouvrirOptions(0), "outils_options");
        Btn(p, "Reseau", () => sm.ouvrirOptions(1));
        Btn(p, "Raccourcis", () => sm.ouvrirOptions(2));
        sm.gaoImageGizmo = Child(Btn(p, "GizmoVue", sm.AfficherPanelRaccourci).gameObject, "Actif");
        p = mb.panelAide = Child(bar, "PanelAide", false);
        Btn(p, "Manuel", mb.activerFenetreAide, "aide_manuel");
        oem.buttonAPropos = Btn(p, "APropos", null, "aide_apropos");
        p = mb.panelLangue = Child(bar, "PanelLangue", false);
        // Only the French button's "Fond" child starts active; the other six start hidden.
        mb.fondFrancais = Child(Btn(p, "Francais", mb.ChangerLangueFrancais).gameObject, "Fond");
        mb.fondAnglais = Child(Btn(p, "Anglais", mb.ChangerLangueAnglais).gameObject, "Fond", false);
        mb.fondChinois = Child(Btn(p, "Chinois", mb.ChangerLangueChinois).gameObject, "Fond", false);
        mb.fondJaponais = Child(Btn(p, "Japonais", mb.ChangerLangueJaponais).gameObject, "Fond", false);
        mb.fondEspagnol = Child(Btn(p, "Espagnol", mb.ChangerLangueEspagnol).gameObject, "Fond", false);
        mb.fondRusse = Child(Btn(p, "Russe", mb.ChangerLangueRusse).gameObject, "Fond", false);
        mb.fondNeerlandais = Child(Btn(p, "Neerlandais", mb.ChangerLangueNeerlandais).gameObject, "Fond", false);
        mb.gaoManuelFr = Child(bar, "ManuelFr", false);
        mb.gaoManuelEn = Child(bar, "ManuelEn", false);
        for (int i = 0; i < 4; i++)
        {
            // k is copied per pass because a C# for-loop variable is shared. Capturing i would
            // give every button 4.
            int k = i;
            Btn(mb.gaoManuelFr, "Manuel" + i, () => mb.afficherManualFr(k));
            Btn(mb.gaoManuelEn, "Manual" + i, () => mb.afficherManual(k));
        }

        // ---- always-visible bars: view buttons, side toolbar, status bar, view-gizmo canvas ----
        mb.panelButtonCam = Child(canvas, "BoutonsVue");
        Btn(mb.panelButtonCam, "Face", mb.ChangePositionCameraFace);
        Btn(mb.panelButtonCam, "Dessus", mb.ChangePositionCameraDessus);
        Btn(mb.panelButtonCam, "TournerHaut", orbit.tournerHaut); Btn(mb.panelButtonCam, "TournerBas", orbit.tournerBas);
        Btn(mb.panelButtonCam, "TournerGauche", orbit.tournerGauche); Btn(mb.panelButtonCam, "TournerDroite", orbit.tournerDroit);
        var side = Child(canvas, "BarreOutils");
        // The side toolbar repeats the explorer and patch buttons with a second set of "Actif"
        // markers, kept in the …2 fields and also handed to WindowScene.
        sm.gaoImageButtonEnv2 = Child(Btn(side, "Environnement", sm.OuvrirScene).gameObject, "Actif", false);
        sm.gaoImageButtonObjet2 = Child(Btn(side, "Explorateur", sm.ouvrirExplorer).gameObject, "Actif", false);
        sm.gaoImageButtonPatch2 = Child(Btn(side, "ExplorerPatch", sm.ouvrirExplorerPatch).gameObject, "Actif", false);
        sm.gaoImageGizmo2 = Child(Btn(side, "GizmoVue", sm.AfficherPanelRaccourci).gameObject, "Actif");
        mb.gaoImageFlecheCam2 = Child(Btn(side, "Fleches", mb.showButtonCam).gameObject, "Actif");
        cfg.barreEtat = Child(canvas, "BarreEtat");
        cfg.gaoinfosBarre = Label(cfg.barreEtat, "InfosBarre").gameObject;
        sm.versionLogiciel = Label(cfg.barreEtat, "Version");
        sm.GizmoCanvas = Child(canvas, "GizmoCanvas");
        sm.buttonPersOrtho = Btn(canvas, "BoutonPersOrtho", mb.ChangeModeCamera).gameObject;
        sm.gaoUICam = Child(canvas, "UICamera");
        Btn(sm.gaoUICam, "Fermer", sm.fermerCamera);

        // ---- About, demo, dialogs ----
        var about = mb.panelAbout = oem.panelAbout = Window("PanelAbout", "aide_apropos");
        sm.textAbout = Label(about, "TextAbout");
        Btn(about, "Fermer", () => about.SetActive(false), "bouton_fermer");
        var about2 = mb.panelAbout2 = Window("PanelAbout2", "aide_apropos");
        sm.textAbout2 = Label(about2, "TextAbout2");
        Btn(about2, "Fermer", () => about2.SetActive(false), "bouton_fermer");
        var about3 = oem.panelAboutSeltator = Window("PanelAboutSeltator", "aide_apropos");
        Btn(about3, "Fermer", () => about3.SetActive(false), "bouton_fermer");
        // A plain inactive child, not a Window, so its image is not in backgrounds.
        socketClient.DemoUi = Child(canvas, "Demo", false);
        socketClient.texteForDemo = Label(socketClient.DemoUi, "TexteDemo", "demo_limite");
        var demo = Window("FenetreDemo", "demo_fenetre");
        demo.AddComponent<ModeDemo>();
        // The demo window is shared by PatchManager, ObjectManager and later
        // ImportGeneric.fenetreDemo.
        pm.fenetreDemo = om.fenetreDemo = demo;

        var w = cfg.windowConfirmation = Window("FenetreConfirmation", "quitter_question");
        Btn(w, "OK", cfg.confirmationQuitterOK, "bouton_ok");
        var confirmation = w;   // no code hides it: its Cancel button does (ConfigManager.confirmationCancel)
        // Cancel calls ConfigManager first and then hides the window.
        Btn(w, "Annuler", () => { cfg.confirmationCancel(); confirmation.SetActive(false); }, "bouton_annuler");
        // SceneManager and PatchManager share one save-choice window, whose three buttons go to
        // TypeConfirmation.
        w = sm.panelChoixSave = pm.panelChoixSave = Window("PanelChoixSave", "sauver_question");
        var conf = w.AddComponent<TypeConfirmation>();
        conf.sceneManager = sm;
        Btn(w, "Oui", conf.Oui, "bouton_oui");
        Btn(w, "Non", conf.Non, "bouton_non");
        Btn(w, "Annuler", conf.Annuler, "bouton_annuler");
        w = pm.windowPatch = Window("FenetrePatch", "patch_question");
        var skinPatch = w.AddComponent<SkinForPanelPatch>();
        Btn(w, "Oui", pm.Patcher, "bouton_oui");
        Btn(w, "Non", pm.CacherPanelPatch, "bouton_non");
        w = sm.panelNewScene = mb.panelNouvelScene = Window("PanelNouvelleScene", "fichier_nouveau");
        var init = w.AddComponent<initNewScene>();
        init.menuBar = mb; oem.newScene = init;
        // The Interieur toggle starts on and passes its bool to SceneInterieur. The Metres toggle
        // below has no handler and is only read through mb.toggleUniteMetre.
        Tog(w, "Interieur", true, sm.SceneInterieur);
        mb.toggleUniteMetre = Tog(w, "Metres", true);
        Btn(w, "OK", mb.newScene, "bouton_ok");
        Btn(w, "Annuler", sm.FermerPanelNewScene, "bouton_annuler");
        var dialogs = new List<OpenFileDialog2>();
        // The three dialogs are built the same way. Their array order fixes the indices used
        // below: 0 is load, 1 is save and 2 is texture.
        foreach (var d in new[] { "DialogueOuvrir", "DialogueEnregistrer", "DialogueTexture" })
        {
            w = Window(d, null);
            var f = w.AddComponent<OpenFileDialog2>();
            f.sceneManager = sm;
            Field(w, "Nom", "", f.ModifierNom);
            Btn(w, "OK", f.Valider, "bouton_ok");
            Btn(w, "Annuler", f.Fermer, "bouton_annuler");
            Btn(w, "Parent", f.AllerParent);
            Btn(w, "Home", f.allerHome);
            dialogs.Add(f);
        }
        // Only the load and save dialogs go to SceneManager. The texture dialog is handed to the
        // texture window further down.
        sm.panelCharger = dialogs[0].gameObject; dialogs[0].type = OpenFileDialog2.TypeDialog._Charger;
        sm.panelSauvegarde = dialogs[1].gameObject; dialogs[1].type = OpenFileDialog2.TypeDialog._Sauvegarder;
        dialogs[2].type = OpenFileDialog2.TypeDialog._Texture;
        // Skins are added to the load and save dialogs only. They are collected into SkinManager
        // at the end of BuildUi.
        var skinOpen = sm.panelCharger.AddComponent<SkinForPanelOpenfile>();
        var skinSave = sm.panelSauvegarde.AddComponent<SkinForPanelSave>();

        // ---- options window: General (display) and Network tabs ----
        w = sm.panelOptions = Window("PanelOptions", "outils_options");
        // OngletManager switches between onglet1 (General, active) and onglet2 (Reseau, inactive).
        var onglets = w.AddComponent<OngletManager>();
        var skinOptions = w.AddComponent<SkinForPanelOptions>();
        Btn(w, "BoutonGeneral", onglets.clickButton1);
        Btn(w, "BoutonReseau", onglets.clickButton2);
        Btn(w, "Fermer", sm.CloseOptions, "bouton_fermer");
        var g1 = onglets.onglet1 = Child(w, "General");
        // The quality slider runs from 0 to 5, starts at 0, and is also given to
        // OptionsManager.qualite as the same object.
        cfg.sliderQualite = Sld(g1, "Qualite", 0, 5, 0, v => cfg.modifierSliderQualite());
        cfg.transparence = Tog(g1, "Transparence", false, v => cfg.ModifierWindowTransparent());
        cfg.pleinEcran = Tog(g1, "PleinEcran", false, v => cfg.switchFenetre());
        cfg.toggleBarreEtat = Tog(g1, "BarreEtat", true, v => cfg.afficherBarreEtat());
        mode.ShowAdresseDmx = Tog(g1, "AdresseDmx", true, v => mode.AfficherCacherAdresseDmx());
        mode.patchAutoToggle = Tog(g1, "PatchAuto", true, v => mode.PatchAutomatique());
        // The ambient sliders run from 0 to 1 and start at 0.7 for normal display and 0.2 for
        // simulation.
        mode.sliderAmbient = Sld(g1, "Ambiance", 0, 1, 0.7f, v => mode.changeAmbient());
        mode.sliderAmbientSim = Sld(g1, "AmbianceSimulation", 0, 1, 0.2f, v => mode.changeAmbienSimulation());
        mode.imageBoutonBeam = Btn(g1, "Faisceaux", mode.showBeam).GetComponent<Image>();
        cfg.imageColor = new Image[5];
        // ConfigManager gets exactly five images, Couleur0 to Couleur4.
        for (int i = 0; i < 5; i++) cfg.imageColor[i] = Child(g1, "Couleur" + i).AddComponent<Image>();
        var g2 = onglets.onglet2 = Child(w, "Reseau", false);
        var options = g2.AddComponent<OptionsManager>();
        options.client = socketClient;
        options.Connection = Label(g2, "Connexion");
        options.adresseIp = Label(g2, "AdresseIp");
        options.qualite = cfg.sliderQualite;
        Btn(g2, "Tester", options.testerConnexion);
        Btn(g2, "Actualiser", options.Refresh);
        w = sm.panelRaccourci = Window("PanelRaccourcis", null);
        var skinRaccourci = w.AddComponent<SkinForPanelRaccourci>();
        Btn(w, "Fermer", () => sm.panelRaccourci.SetActive(false), "bouton_fermer");

        // ---- object panel (slides from y -70), materials, layout ----
        var info = Child(canvas, "PanelInformations");
        backgrounds.Add(info.AddComponent<Image>());
        info.AddComponent<FocusWindow>();
        sm.panelInformations = info.GetComponent<RectTransform>();
        sm.panelInformations.anchoredPosition = new Vector2(0, -70);
        // The nine transform fields each call their own submit method on end of edit. The typed
        // string is not passed on.
        om.positionX = Field(info, "PositionX", "", v => om.OnSubmitPosX());
        om.positionY = Field(info, "PositionY", "", v => om.OnSubmitPosY());
        om.positionZ = Field(info, "PositionZ", "", v => om.OnSubmitPosZ());
        om.rotationX = Field(info, "RotationX", "", v => om.OnSubmitRotX());
        om.rotationY = Field(info, "RotationY", "", v => om.OnSubmitRotY());
        om.rotationZ = Field(info, "RotationZ", "", v => om.OnSubmitRotZ());
        om.scaleX = Field(info, "ScaleX", "", v => om.OnSubmitScaleX());
        om.scaleY = Field(info, "ScaleY", "", v => om.OnSubmitScaleY());
        om.scaleZ = Field(info, "ScaleZ", "", v => om.OnSubmitScaleZ());
        om.checkBoxSelect = Tog(info, "Selectionnable", true, v => om.changeSelectionnable());
        om.checkBoxBeam = Tog(info, "Faisceau", true, v => om.changeBeamVisible());
        // The lighting toggle calls both handlers in this order.
        om.checkBoxEclairage = Tog(info, "Eclairage", true, v => { om.changerAffecterLight(); om.changeAffecterByLight(); });
        // The slider runs from -180 to 180 and passes its value straight to AllRotationnerAxeX.
        Sld(info, "RotationAxeX", -180, 180, 0, om.AllRotationnerAxeX);
        Btn(info, "Annuler", om.AnnulerAction);
        Btn(info, "Supprimer", om.SupprimerObjet);
        om.boutonGrouper = Btn(info, "Grouper", om.GrouperDeGrouper).gameObject;
        // Grouper starts shown and Degrouper hidden. Both call the same GrouperDeGrouper.
        om.boutonDeGrouper = Btn(info, "Degrouper", om.GrouperDeGrouper, null, null, false).gameObject;
        om.ImageButtonScale = Btn(info, "Proportion", om.proportionScale).GetComponent<Image>();
        Btn(info, "Deplacer", () => giz.changerType(GizmoTypes.Position));
        Btn(info, "Tourner", () => giz.changerType(GizmoTypes.Rotation));
        Btn(info, "Echelle", () => giz.changerType(GizmoTypes.Scale));
        // A horizontal scroll view whose content holds the material swatches as panelMateriaux.
        om.scrollMat = Scroll(info, "Materiaux", true);
        om.panelMateriaux = om.scrollMat.contenu.gameObject;
        om.colorPicker = Child(info, "ColorPicker", false);
        om.colorPicker.AddComponent<HSVPicker>();
        var layout = Child(info, "PlacementAuto").AddComponent<PlacementAuto>();
        BuildLayout(layout);

        // ---- environment panel ----
        var env = Child(canvas, "PanelEnvironnement");
        backgrounds.Add(env.AddComponent<Image>());
        env.AddComponent<FocusWindow>();
        sm.panelEnvironement = env.GetComponent<RectTransform>();
        sm.panelEnvironement.anchoredPosition = new Vector2(0, -70);
        // All three room dimensions share OnSubmitDim.
        reg.largeur = Field(env, "Largeur", "", v => reg.OnSubmitDim());
        reg.hauteur = Field(env, "Hauteur", "", v => reg.OnSubmitDim());
        reg.profondeur = Field(env, "Profondeur", "", v => reg.OnSubmitDim());
        // The same six material instances as the room. Each drop zone is named after its material
        // and edits that instance directly.
        var surfaces = new[] { reg.sol, reg.plafond, reg.murGauche, reg.murDroit, reg.fond, reg.face };
        for (int i = 0; i < 6; i++)
        {
            // k is copied per pass so each Couleur button passes its own surface index, 0 to 5.
            int k = i;
            var zone = Child(env, surfaces[i].name);
            var drop = zone.AddComponent<DropTexture>();
            drop.containerImage = zone.AddComponent<RawImage>();
            drop.receivingImage = Child(zone, "Apercu").AddComponent<RawImage>();
            drop.mat = surfaces[i]; drop.sceneEnv = reg;
            Btn(zone, "Couleur", () => reg.selectionnerCouleur(k));
        }

        // ---- camera path panel ----
        var pc = ca.panelCamera = Child(canvas, "PanelCamera", false);
        backgrounds.Add(pc.AddComponent<Image>());
        pc.AddComponent<FocusWindow>();
        ca.scroll = Scroll(pc, "Cles", true);
        ca.parentForInfos = ca.scroll.contenu.gameObject;
        // The key list content is both the parent of camera keys and a yellow-highlighted drop
        // target.
        var dropCam = ca.parentForInfos.AddComponent<DropCam>();
        dropCam.containerImage = ca.parentForInfos.AddComponent<Image>();
        dropCam.camAnimator = ca; dropCam.message = "Deplacer"; dropCam.highlightColor = Color.yellow;
        ca.camSelected = Child(pc, "Selection", false);
        ca.buttonAdd = Btn(pc, "Ajouter", ca.Ajouter);
        ca.buttonPlay = Btn(pc, "Play", ca.Play).GetComponent<Image>();
        Btn(pc, "Stop", ca.Stop);
        Btn(pc, "Pause", ca.Pause);
        // Duration starts at "1" and wait time at "0".
        ca.inputDuree = Field(pc, "Duree", "1", v => ca.ModifierDuree());
        ca.inputAttente = Field(pc, "Attente", "0", v => ca.ModifierAttente());
        ca.toggleBoucle = Tog(pc, "Boucle", false, v => ca.boucler());
        ca.toggleEnreg = Tog(pc, "Enregistrer", false, v => ca.enregistrer());
        ca.buttonAnimation = Child(pc, "Animation", false);
        ca.buttonAnimation2 = Child(pc, "Animation2", false);

        // ---- scene explorer ----
        w = sm.panelExplorer = Window("Explorateur", null);
        var ws = explorer = w.AddComponent<WindowScene>();
        var skinScene = w.AddComponent<SkinForPanelScene>();
        // PatchManager and ObjectManager share one WindowScene, which is also kept as explorer for
        // BuildPrefabs.
        pm.windowScene = om.window = ws;
        ws.objetsManager = om; ws.managerOem = oem;
        // WindowScene receives the same "Actif" marker objects as SceneManager, from both the menu
        // and the side toolbar.
        ws.gaoImageButtonObjet = sm.gaoImageButtonObjet; ws.gaoImageButtonPatch = sm.gaoImageButtonPatch;
        ws.gaoImageButtonObjet2 = sm.gaoImageButtonObjet2; ws.gaoImageButtonPatch2 = sm.gaoImageButtonPatch2;
        ws.colorSelected = new Color(0.3f, 0.6f, 1, 1);
        ws.scroll = Scroll(w, "Liste");
        // scroller and scroll.scrollbar are the same Scrollbar, and gaoParent and rectParent are
        // the same content.
        ws.clipBouton = ws.scroll.gameObject.AddComponent<ButtonSystem>();
        ws.scroller = ws.scroll.scrollbar;
        ws.gaoParent = ws.scroll.contenu.gameObject;
        ws.rectParent = ws.scroll.contenu;
        ws.scrollGroupe = Scroll(w, "ListeGroupes");
        ws.gaoParentGroupe = ws.scrollGroupe.contenu.gameObject;
        ws.rectParentGroupe = ws.scrollGroupe.contenu;
        ws.allSelectToggle = Tog(w, "ToutSelectionner", false, v => ws.AllSelectionner());
        ws.imObjet = Btn(w, "Objets", sm.ouvrirExplorer).GetComponent<Image>();
        ws.imPatch = Btn(w, "Projecteurs", sm.ouvrirExplorerPatch).GetComponent<Image>();
        Btn(w, "Fermer", ws.FermerWindow, "bouton_fermer");
        Btn(w, "NouveauGroupe", ws.NouveauGroupe);
        Btn(w, "ColliderBoite", ws.colliderBox);
        Btn(w, "ColliderMesh", ws.colliderMesh);
        Btn(w, "ColliderAucun", ws.colliderNone);
        var trash = Child(w, "Corbeille").AddComponent<DropWindow>();
        trash.containerImage = trash.gameObject.AddComponent<Image>();
        // The trash is a red-highlighted drop target with the message "supprimer". The group
        // prefab's drop target uses "grouper" with yellow.
        trash.message = "supprimer"; trash.windowScene = ws; trash.highlightColor = Color.red;
        var po = ws.panelForObjet = Child(w, "PanelObjet", false);
        ws.renommer = Field(po, "Nom", "", v => ws.RenommerObj());
        ws.checkForLight = Tog(po, "Eclaire", true, v => ws.changeAffecterByLight());
        ws.checkForSelect = Tog(po, "Selectionnable", true, v => ws.changeSelectionnable());
        om.checkBoxLightableScene = Tog(po, "EclaireScene", true, v => om.changerAffecterLightScene());
        om.checkBoxSelectScene = Tog(po, "SelectionnableScene", true, v => om.changerSelection());
        var pl = ws.panelForLight = Child(w, "PanelProjecteur", false);
        ws.adresseDmx = Field(pl, "AdresseDmx");
        ws.checkForBeam = Tog(pl, "Faisceau", true, v => ws.changeBeamVisible());
        ws.checkForSelectLight = Tog(pl, "Selectionnable", true, v => ws.changeSelectionnableLight());
        ws.sliderIntensite = Sld(pl, "Intensite", 0, 5000, 0, v => ws.modifierIntensite());
        ws.sliderAngle = Sld(pl, "Angle", 0, 120, 0, v => ws.modifierAngle());
        ws.intensiteValeur = Label(pl, "IntensiteValeur");
        ws.angleValeur = Label(pl, "AngleValeur");
        ws.amplitudePan = Field(pl, "AmplitudePan", "", v => ws.modifierAmplitudePan());
        ws.amplitudeTilt = Field(pl, "AmplitudeTilt", "", v => ws.modifierAmplitudeTilt());
        ws.speedMvtPan = Field(pl, "VitessePan", "", v => ws.modifierTimePan());
        ws.speedMvtTilt = Field(pl, "VitesseTilt", "", v => ws.modifierTimeTilt());
        foreach (var t in new[] { "textMvtPan", "textMvtTilt", "textAmpliPan", "textAmpliTilt" })
            typeof(WindowScene).GetField(t).SetValue(ws, Child(pl, t));
        // i runs to 20 inclusive, so there are 21 sprites, projecteur0 to projecteur20.
        for (int i = 0; i <= 20; i++) ws.listeImageProjecteur.Add(new Sprite { name = "projecteur" + i });

        // ---- texture library (slides in from x -185) and its import dialog ----
        var tex = cfg.fenetreTexture = Child(canvas, "FenetreTextures");
        backgrounds.Add(tex.AddComponent<Image>());
        tex.AddComponent<FocusWindow>();
        // One PanelWindowTextureScript is referenced as textures, by SceneManager and by
        // MenuBarController.
        var pw = textures = sm.windowTexture = mb.texturePanel = tex.AddComponent<PanelWindowTextureScript>();
        pw.rectWindow = tex.GetComponent<RectTransform>();
        pw.rectWindow.anchoredPosition = new Vector2(-185, -50);
        // Open starts shown with a tooltip and close starts hidden.
        pw.boutonOuvrir = Btn(tex, "BoutonOuvrir", pw.OuvrirWindow, null, "tip_textures").gameObject;
        pw.boutonFermer = Btn(tex, "BoutonFermer", pw.FermerWindow, null, null, false).gameObject;
        var vue = Child(tex, "Vue");
        pw.tr = vue.GetComponent<RectTransform>();
        pw.gaoParent = Child(vue, "Contenu");
        pw.scroll = Child(tex, "Scrollbar").AddComponent<Scrollbar>();
        // The Home button is made without a handler. The lambda needs the button object itself,
        // which exists only after Btn returns.
        var home = Btn(tex, "Home", null).gameObject;
        home.GetComponent<Button>().onClick.AddListener(() => pw.AllerA(home));
        Btn(tex, "Importer", pw.importerTexture);
        // The texture window and the third dialog reference each other.
        pw.gaoOpenFileDialog = dialogs[2];
        dialogs[2].panelTexture = pw;

        // ---- truss panel ----
        truss.panelTruss = Child(canvas, "PanelStructures", false).GetComponent<RectTransform>();
        Btn(truss.panelTruss.gameObject, "Fermer", mb.afficherPanelTruss, "bouton_fermer");

        // ---- importer (inactive: its OnDisable keeps strPath empty for scene loading, B3) ----
        w = Window("Importer", "fichier_importer");
        // One ImportGeneric is shared by Scene.importer, SceneManager and PreviewManager.
        var ig = importer = sm.panelImporter = preview.importGeneric = w.AddComponent<ImportGeneric>();
        ig.objetManager = om; ig.cameraPreview = camPreview;
        ig.scrollResizeDossier = Scroll(w, "Dossiers");
        // Each scroll view's scrollbar and content are stored separately on ImportGeneric, besides
        // the ResizeScrollBar itself.
        ig.scrollDossier = ig.scrollResizeDossier.scrollbar;
        ig.RectDossier = ig.scrollResizeDossier.contenu;
        ig.gaoDossier = ig.RectDossier.gameObject;
        Btn(ig.gaoDossier, "ButtonParent", ig.AllerParent);
        ig.scrollResizeFichier = Scroll(w, "Fichiers");
        ig.scrollFichier = ig.scrollResizeFichier.scrollbar;
        ig.RectFichier = ig.scrollResizeFichier.contenu;
        ig.gaoFichier = ig.RectFichier.gameObject;
        ig.gaoPanel = Child(w, "Disques");
        ig.rectDD = ig.gaoPanel.GetComponent<RectTransform>();
        // Quantity and the three dimensions start at "1".
        ig.nbElement = Field(w, "Quantite", "1", v => ig.UpdateQuantite());
        ig.dimX = Field(w, "DimX", "1", v => ig.modifierSizeX());
        ig.dimY = Field(w, "DimY", "1", v => ig.modifierSizeY());
        ig.dimZ = Field(w, "DimZ", "1", v => ig.modifierSizeZ());
        foreach (var f in new[] { ig.dimX, ig.dimY, ig.dimZ }) f.gameObject.AddComponent<InputFieldEvent>();   // read by modifierSizeX/Y/Z
        ig.isEmitter = Tog(w, "Emetteur", false);
        var apercu = Child(w, "Apercu");
        apercu.AddComponent<RawImage>();
        ig.zooom = apercu.AddComponent<ZoomForPreview>();
        // ZoomForPreview gets the preview camera's GameObject, while ig.cameraPreview holds its
        // Camera component.
        ig.zooom.cam = cameraPreview;
        ig.fenetreDemo = demo;
        Btn(w, "Cube", ig.CreateCube); Btn(w, "Sphere", ig.CreateSphere); Btn(w, "Cylindre", ig.CreateCylindre);
        Btn(w, "Cone", ig.CreateCone); Btn(w, "Pyramide", ig.CreatePyramide); Btn(w, "Plan", ig.CreatePlan);
        Btn(w, "Plus", ig.AjouterQuantite); Btn(w, "Moins", ig.retirerQuantite);
        Btn(w, "XMoins", ig.modifierSizeXmoins); Btn(w, "XPlus", ig.modifierSizeXplus);
        Btn(w, "YMoins", ig.modifierSizeYmoins); Btn(w, "YPlus", ig.modifierSizeYplus);
        Btn(w, "ZMoins", ig.modifierSizeZmoins); Btn(w, "ZPlus", ig.modifierSizeZplus);
        Btn(apercu, "Haut", ig.TournerCamHaut); Btn(apercu, "Droite", ig.TournerCamDroite);
        Btn(apercu, "Bas", ig.TournerCamBas); Btn(apercu, "Gauche", ig.TournerCamGauche);
        Btn(w, "Home", ig.allerHome);
        Btn(w, "Importer", sm.Importer, "fichier_importer");
        Btn(w, "Fermer", sm.fermerImporter, "bouton_fermer");

        // Collects the six window skins made above, in this order, into SkinManager.
        skins.listeSkin.AddRange(new SkinGeneric[] { skinOpen, skinOptions, skinPatch, skinRaccourci, skinSave, skinScene });
        // Hands over the list itself. It now holds every Window background plus the four
        // hand-built panels.
        cfg.listeBackground = backgrounds;
    }

    /// <summary>Layout tool of the object panel: distance/angle fields with their sliders, step buttons and matrix fields.</summary>
    void BuildLayout(PlacementAuto pa)
    {
        // Every control is a child of the PlacementAuto object inside the object panel.
        var g = pa.gameObject;
        pa.managerObjet = objectManager;
        Btn(g, "Horizontal", pa.horizontal); Btn(g, "Vertical", pa.vertical); Btn(g, "Profondeur", pa.profondeur);
        Btn(g, "Cercle", pa.cercle); Btn(g, "Matrice", pa.matrix);
        // The distance group starts inactive. Its field reacts while typing, and its slider runs
        // from 0 to 100 starting at 10.
        pa.gaoSize1 = Child(g, "Taille1", false);
        pa.texte1 = Label(pa.gaoSize1, "Texte");
        pa.input1 = Field(pa.gaoSize1, "Valeur", "1");
        pa.input1.onValueChanged.AddListener(v => pa.ModifierInput1());   // while typing (comment at PanelWindowTextureScript.cs:1041)
        pa.fieldEvent1 = pa.input1.gameObject.AddComponent<InputFieldEvent>();
        // The slider starts at 10 while the field text starts at "1"; neither is synchronised
        // here.
        pa.slider1 = Sld(pa.gaoSize1, "Slider", 0, 100, 10, v => pa.modifierSlider1());
        Btn(pa.gaoSize1, "Plus", pa.ajouterSlider1); Btn(pa.gaoSize1, "Moins", pa.retirerSlider1);
        Btn(pa.gaoSize1, "PlusPlus", pa.ajouterSlider1Plus); Btn(pa.gaoSize1, "MoinsMoins", pa.retirerSlider1Plus);
        pa.gaoSize2 = Child(g, "Taille2", false);
        pa.texte2 = Label(pa.gaoSize2, "Texte");
        pa.input2 = Field(pa.gaoSize2, "Valeur", "1");
        pa.input2.onValueChanged.AddListener(v => pa.ModifierInput2());   // while typing (comment at PanelWindowTextureScript.cs:1041)
        pa.fieldEvent2 = pa.input2.gameObject.AddComponent<InputFieldEvent>();
        // The second group's slider runs from 0 to 3600, starting at 10.
        pa.slider2 = Sld(pa.gaoSize2, "Slider", 0, 3600, 10, v => pa.modifierSlider2());
        // A local helper that builds a step button in the second group and returns the ButtonEvent
        // it adds. Only these four step buttons get one.
        ButtonEvent Step(string name, UnityAction click) { return Btn(pa.gaoSize2, name, click).gameObject.AddComponent<ButtonEvent>(); }
        pa.button2plus = Step("Plus", pa.ajouterSlider2);
        pa.button2moins = Step("Moins", pa.retirerSlider2);
        pa.bouton2plusplus = Step("PlusPlus", pa.ajouterSlider2Plus);
        pa.bouton2moinsmoins = Step("MoinsMoins", pa.retirerSlider2Plus);
        pa.gaoMatrix = Child(g, "Matrice", false);
        // Column and row counts start at "1", and each field has an InputFieldEvent added.
        pa.colonne = Field(pa.gaoMatrix, "Colonnes", "1", v => pa.ModifierColonneMatrix());
        pa.ligne = Field(pa.gaoMatrix, "Lignes", "1", v => pa.ModifierLigneMatrix());
        pa.fieldEventCol = pa.colonne.gameObject.AddComponent<InputFieldEvent>();
        pa.fieldEventLig = pa.ligne.gameObject.AddComponent<InputFieldEvent>();
        pa.nbColonneText = Label(pa.gaoMatrix, "NbColonnes");
        pa.nbLigneText = Label(pa.gaoMatrix, "NbLignes");
        Btn(pa.gaoMatrix, "PlusColonne", pa.ajouterColonneMatrix); Btn(pa.gaoMatrix, "MoinsColonne", pa.retirerColonneMatrix);
        Btn(pa.gaoMatrix, "PlusLigne", pa.ajouterLigneMatrix); Btn(pa.gaoMatrix, "MoinsLigne", pa.retirerLigneMatrix);
    }

    // ---- prefabs (templates outside the scene, B16) -----------------------------------------------

    /// <summary>A row or button prefab: RectTransform, Image, Button, label "Text".</summary>
    static GameObject Row(string name)
    {
        // Built as a template, so it sits outside roots. Label makes "Text" its first child.
        var g = Template(name);
        g.AddComponent<Image>();
        g.AddComponent<Button>();
        Label(g, "Text");
        return g;
    }

    void BuildPrefabs()
    {
        var ws = explorer; var pw = textures; var ig = importer; var truss = trussManager;

        // Address label of a fixture (Projecteur.Awake).
        var adresse = Template("panelAdresse");
        var wu = adresse.AddComponent<WorldToUi>();
        wu.image = adresse.AddComponent<Image>();
        wu.rect = adresse.GetComponent<RectTransform>();
        wu.labelAdresse = Label(adresse, "Label");
        // Registered under the resource path "modele/Prefab/panelAdresse", so a resource load of
        // that path gets this template.
        EngineLoop.RegisterResource("modele/Prefab/panelAdresse", adresse);

        // Explorer rows: label child 0, icon child 1 (WindowScene.cs:232, :279), drag source.
        foreach (var name in new[] { "prefabDecor", "prefabLight" })
        {
            var r = Row(name);
            Child(r, "Icone").AddComponent<Image>();
            // Only the label has a Text at this point, so ElementInfos.nomObjet is that label.
            r.AddComponent<ElementInfos>().nomObjet = r.GetComponentInChildren<Text>();
            r.AddComponent<DragWindow>();
            typeof(WindowScene).GetField(name).SetValue(ws, r);
        }
        var grp = ws.prefabGroupe = Row("prefabGroupe");
        Child(grp, "Icone").AddComponent<Image>();
        var ei = grp.AddComponent<ElementInfos>();
        // Read before Field adds NomGroupe, whose own "Text" child would be another Text under the
        // row.
        ei.nomObjet = grp.GetComponentInChildren<Text>();
        ei.inputNameGroupe = Field(grp, "NomGroupe", "", v => ei.renommer());
        ei.boutonDegrouper = Btn(grp, "Degrouper", null);
        var dw = grp.AddComponent<DropWindow>();
        // A group row is a yellow-highlighted drop target with the message "grouper" that uses the
        // row's own Image.
        dw.message = "grouper"; dw.windowScene = ws; dw.containerImage = grp.GetComponent<Image>(); dw.highlightColor = Color.yellow;
        ws.gaoRetour = Row("Retour");

        // Texture library thumbnail and folder button; importer buttons.
        pw.prefabTexture = Template("prefabTexture");
        pw.prefabTexture.AddComponent<RawImage>();
        pw.prefabTexture.AddComponent<videoTools>();
        pw.prefabDossier = Row("prefabDossier");
        ig.prefabBoutonForDossier = Row("BoutonDossier");
        ig.prefabBoutonForFichier = Row("BoutonFichier");
        ig.prefabDisqueDur = Row("BoutonDisque");

        // Material swatch of the object panel.
        var mat = objectManager.PrefabMat = Template("PrefabMat");
        var mi = mat.AddComponent<MaterialInfos2>();
        var drop = mat.AddComponent<DropTexture>();
        drop.containerImage = mat.AddComponent<RawImage>();
        mi.imageCouleur = Btn(mat, "Couleur", mi.selectionnerCouleur).GetComponent<Image>();
        // One RawImage is both MaterialInfos2.imageTexture and the drop target's receivingImage.
        mi.imageTexture = drop.receivingImage = Child(mat, "Texture").AddComponent<RawImage>();
        // Editing.EndEdit receives each tiling field and its handler; its result is what
        // MaterialInfos2 keeps.
        mi.tilingX = Editing.EndEdit(Field(mat, "TilingX", "1"), mi.modifierTiling);
        mi.tilingY = Editing.EndEdit(Field(mat, "TilingY", "1"), mi.modifierTiling);
        Btn(mat, "Reinit", mi.reinitTexture);
        // Only this swatch sets matinfos. The skip list keeps FillPlaceholders from filling it on
        // the six environment drop zones.
        drop.matinfos = mi;

        // Camera key thumbnail.
        var key = cameraAnimator.prefabInfosCam = Template("prefabInfosCam");
        var ic = key.AddComponent<InfosCamera>();
        ic.camAnimator = cameraAnimator;
        ic.image = Child(key, "Image").AddComponent<RawImage>();
        key.AddComponent<DragCam>();
        Btn(key, "Supprimer", ic.supprimer);

        // Built-in shapes (ImportGeneric.cs:587-623): the pyramid is the one CreatePyramide(4) builds.
        ig.CreatePyramide(4);
        // The object CreatePyramide leaves in theGameObject is turned into a template. The field
        // is then reset to null, and the skip list keeps it null.
        var pyramide = EngineLoop.MakeTemplate(ig.theGameObject);
        ig.theGameObject = null;
        pyramide.GetComponent<MeshRenderer>().sharedMaterials = new[] { Mat("Default") };
        // The order fixes the indices of listePrefab: Cube 0, Sphere 1, Cylinder 2, Cone 3,
        // pyramid 4, Plane_Double 5.
        ig.listePrefab.AddRange(new[] {
            Shape(Template("Cube", false), Box("Cube")),
            Shape(Template("Sphere", false), Sphere("Sphere")),
            Shape(Template("Cylinder", false), Revolve("Cylinder", new[] { 0f, 0.5f, 0.5f, 0f }, new[] { -1f, -1f, 1f, 1f })),
            Shape(Template("Cone", false), Revolve("Cone", new[] { 0f, 0.5f, 0f }, new[] { -0.5f, -0.5f, 0.5f })),
            pyramide,
            Shape(Template("Plane_Double", false), DoublePlane("Plane_Double")) });
        // The internal object list gets the same six templates, and the truss is added at the end
        // of BuildPrefabs.
        ig.listeObjetInterne.AddRange(ig.listePrefab);
        Editing.ShapeSizes(ig.listePrefab);

        // A 1 m truss along x; at each end an attach point (hidden until the truss panel opens)
        // holding three markers: straight on, up, sideways.
        var t = Shape(Template("Truss", false), Box("Truss"));
        t.transform.localScale = new Vector3(1, 1, 1);
        var auto = t.AddComponent<TrussAuto>();
        // Index i pairs with pivot i and offset i: 0 is straight along x, 1 is turned 90 degrees
        // about z to point up, and 2 is turned -90 degrees about y to point sideways.
        var pivots = new[] { Quaternion.identity, Quaternion.Euler(0, 0, 90), Quaternion.Euler(0, -90, 0) };
        var offsets = new[] { new Vector3(0.5f, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(0, 0, 0.5f) };
        for (int end = 0; end < 2; end++)
        {
            var attach = new TrussAttach();
            var point = Child(t, "Attache" + end, false, false);
            // s is 1 for end 0 and -1 for end 1, putting the attach points at x = 0.5 and x =
            // -0.5.
            float s = end == 0 ? 1 : -1;
            point.transform.localPosition = new Vector3(0.5f * s, 0, 0);
            for (int i = 0; i < 3; i++)
            {
                var m = Child(point, "Marqueur" + i, true, false);
                // Each marker is active inside its inactive attach point and has a 0.2 cube
                // collider.
                m.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
                var ts = m.AddComponent<trussSelected>();
                // Only marker 0 flips with the end: (0.5,0,0) at end 0 and (-0.5,0,0) at end 1.
                ts.parent = t.transform; ts.indice = i; ts.decalage = i == 0 ? offsets[i] * s : offsets[i];   // up and sideways at both ends
                ts.listePivot.AddRange(pivots);
                // Markers are added in index order, so ListeOrientation[i].indice is i. Every
                // marker shares the same three pivots.
                attach.ListeOrientation.Add(ts);
            }
            auto.ListeAttach.Add(attach);
        }
        truss.listeTruss.Add(t);
        // The single truss is entry 0 of listeTruss, and indiceTruss points at it.
        truss.indiceTruss = 0;
        ig.listeObjetInterne.Add(t);   // loaded again by name from scene files (src/SceneManager.cs:2741, ImportGeneric.getPrefab)
    }

    // ---- plain placeholders ------------------------------------------------------------------------

    /// <summary>Fields that must stay null (set by the code, or null on Linux) and are not placeholders.</summary>
    static readonly HashSet<string> skip = new HashSet<string> {
        "ConfigManager.window", "WindowScene.gao", "WindowScene.selected", "WindowScene.selectedListe",
        "ImportGeneric.theGameObject", "ImportGeneric.cible", "ImportGeneric.ObjScript", "ImportGeneric.directoryInfo",
        "PanelWindowTextureScript.imageSelect", "PanelWindowTextureScript.lastImageSelect", "TypeConfirmation.cible",
        "DropTexture.matinfos", "CameraManager.rectWindow", "ObjectManager.racineObjets" };

    /// <summary>
    /// Script types are those in SceneManager's assembly and engine types those in GameObject's;
    /// Placeholder treats types from any other assembly as unfillable.
    /// </summary>
    static readonly Assembly scripts = typeof(SceneManager).Assembly;
    static readonly Assembly engine = typeof(GameObject).Assembly;
    /// <summary>
    /// All components found under roots, plus every script component that Placeholder creates, so
    /// later lookups of that type find it.
    /// </summary>
    List<Component> all;

    /// <summary>Every still-null inspector field of the scene's scripts gets the single instance of its
    /// script type, or a blank widget, object or asset named "<Component>.<field>".</summary>
    void FillPlaceholders()
    {
        all = new List<Component>();
        foreach (var r in roots) all.AddRange(r.GetComponentsInChildren<Component>(true));
        // Iterates a copy, because Placeholder appends to all while Fill runs.
        foreach (var c in all.ToArray()) Fill(c, 0);
    }

    void Fill(Component c, int depth)
    {
        // Walks the type and its base types while they stay in the scripts assembly. DeclaredOnly
        // visits each field once, at the type that declares it.
        for (var t = c.GetType(); t != null && t.Assembly == scripts; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                string name = t.Name + "." + f.Name;
                // Only public or [SerializeField] fields are considered, and names in skip are
                // left alone.
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || skip.Contains(name)) continue;
                // Only fields typed as a UnityEngine.Object are filled, and only when null. The
                // cast makes Unity's null check apply. Strings, lists and arrays are never
                // touched.
                if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || (UnityEngine.Object)f.GetValue(c) != null) continue;
                var v = Placeholder(f.FieldType, name, depth);
                // A null result leaves the field null.
                if (v != null) f.SetValue(c, v);
            }
    }

    UnityEngine.Object Placeholder(Type ft, string name, int depth)
    {
        // A GameObject field gets an inactive child of placeholders named like
        // "MenuBarController.panelX".
        if (ft == typeof(GameObject)) { var g = Child(placeholders, name, false); return g; }
        if (ft == typeof(Sprite)) return new Sprite { name = name };
        // Texture and Texture2D fields get an 8 by 8 texture; other asset types fall through to
        // null below.
        if (ft == typeof(Texture2D) || ft == typeof(Texture)) return new Texture2D(8, 8) { name = name };
        if (ft == typeof(Material)) return Mat(name);
        if (ft == typeof(Shader)) return Shader.Find("Diffuse");
        // Non-component types not handled above, and Camera fields, stay null.
        if (!typeof(Component).IsAssignableFrom(ft) || ft == typeof(Camera)) return null;
        if (ft.Assembly == scripts)
        {
            var found = all.FindAll(ft.IsInstanceOfType);
            // A script type with exactly one instance reuses it. Several instances are ambiguous
            // and give null, as does none once depth reaches 3.
            if (found.Count == 1) return found[0];
            if (found.Count > 1 || depth >= 3) return null;
        }
        else if (ft.Assembly != engine) return null;
        // An active UI child of placeholders. Transform and RectTransform fields get its
        // transform, which Child has made a RectTransform.
        var o = Child(placeholders, name);
        if (ft == typeof(Transform) || ft == typeof(RectTransform)) return o.transform;
        var comp = o.AddComponent(ft);
        // A new InputField gets a "Text" label as its text component, as Field does.
        if (comp is InputField) ((InputField)comp).textComponent = Label(o, "Text");
        // A newly made script component is recorded in all and has its own fields filled one level
        // deeper. At depth 0 a missing X is created and Fill(X, 1) runs; by depth 3 a missing
        // script type is no longer created.
        if (ft.Assembly == scripts) { all.Add(comp); Fill(comp, depth + 1); }
        return comp;
    }
}
