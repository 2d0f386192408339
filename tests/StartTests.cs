/*
 * Checks the start-up and quit sequence, the 3D.ini settings file, the title bar's saved flags,
 * the About panel, manuals, OEM branding and demo limits. Most tests build the scene from an ini
 * text produced by `Ini`, drive it with typed commands and read back scene objects or the 3D.ini
 * written on quit through `ReadIni`. Static state such as language and saved flags is shared by
 * all tests in the process, so the constructor resets it. `RunWithKey` also changes the working
 * directory while the scene is built, so OEM key files are found in the test root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J1-J7 (start-up, settings, quit), J89-J92 (About, manuals, OEM branding, demo mode): the start's scene
// driven by its typed input.
public class StartTests
{
    /// <summary>A complete 3D.ini (every key updateParam reads) with some keys replaced: "key:value".</summary>
    internal static string Ini(params string[] changes)
    {
        // These are the default keys. The three keys a first quit leaves out (epingle,
        // showAdresse, patchAuto) are missing, which J4 relies on.
        var keys = new List<string> { "resolutionX:1024", "resolutionY:600", "langue:1", "qualite:0", "transparence:True",
            "saveName:", "patchName:", "color0:1|1|1|1", "color1:1|1|1|1", "color2:1|1|1|1", "color3:1|1|1|1", "color4:1|1|1|1",
            "gizmo:True", "fleche:True", "barreEtat:True", "verrous:False", "beam:False" };
        foreach (var c in changes)
        {
            // The key is taken with its colon, so "langue:" matches only the langue entry and
            // never a longer key starting with the same letters.
            string key = c.Substring(0, c.IndexOf(':') + 1);
            int i = keys.FindIndex(k => k.StartsWith(key));
            // A known key is replaced in place, and an unknown one is appended. For example,
            // "langue:3" replaces "langue:1", while "monCle:a:b" adds a new line.
            if (i >= 0) keys[i] = c; else keys.Add(c);
        }
        // The text ends with a newline so callers can append more lines, as J1 does.
        return string.Join("\n", keys) + "\n";
    }

    static Dictionary<string, string> ReadIni(string root)
    {
        // Each line is split at its first colon, so a value such as "a:b" stays whole.
        // ToDictionary throws on a repeated key or a line without a colon, so this is used only on
        // files the program writes.
        return File.ReadAllLines(Path.Combine(root, "3D.ini")).ToDictionary(l => l.Substring(0, l.IndexOf(':')), l => l.Substring(l.IndexOf(':') + 1));
    }

    /// <summary>Static state the program starts with (the tests share one process).</summary>
    public StartTests()
    {
        LangueManager.current = (int)LangueManager.TypeLangue._Francais;
        ConfigManager.dejaSauvegarderScene = ConfigManager.dejaSauvegarderPatch = true;
        ConfigManager.showAdresse = ConfigManager.patchAuto = true;
    }

    static bool Active(Run run, string path) { return run.scene.Find(path).activeSelf; }

    [Fact]
    public void J1_StartUpAppliesEverySettingOf3DIni()
    {
        // "monCle:a:b" is a key the program does not know, with a colon inside its value.
        using (var run = new Run(Ini("qualite:3", "langue:3", "color1:0|1|0|1", "gizmo:False", "fleche:False",
            "barreEtat:False", "verrous:True", "beam:True", "showAdresse:False", "patchAuto:False", "monCle:a:b")))
        {
            var cfg = run.scene.configManager;
            Assert.True(cfg.ini3D);
            Assert.Equal(3, cfg.qualite);
            // The quality slider mirrors the loaded quality.
            Assert.Equal(3f, cfg.sliderQualite.value);
            Assert.Equal(LangueManager.TypeLangue._Chinois, run.scene.langueManager.currentLangue);
            Assert.Equal("文件", run.Print("MenuBar/BoutonFichier/Text", "Text.text"));
            Assert.True(cfg.transparence.isOn);
            // With transparency on, the background images have alpha 0.3.
            Assert.Equal(0.3f, cfg.listeBackground[0].color.a);
            Assert.Equal(new Color(0, 1, 0, 1), cfg.imageColor[1].color);
            Assert.False(Active(run, "GizmoCanvas"));
            Assert.False(Active(run, "BoutonsVue"));
            Assert.False(Active(run, "BarreEtat"));
            // With the status bar off, panels are not shifted for it.
            Assert.Equal(0f, run.scene.sceneManager.decalageBarreEtat);
            Assert.True(run.scene.menuBar.VerrousBarre);
            Assert.True(ModeManager.bShowBeam);
            Assert.False(run.scene.modeManager.ShowAdresseDmx.isOn);
            Assert.False(run.scene.modeManager.patchAutoToggle.isOn);
            // An unknown key is kept in `infoGlobal` with everything after its first colon.
            Assert.Equal("a:b", ConfigManager.infoGlobal["monCle"]);
        }
        // A blank line and a repeated key (the last one counts) are read past.
        using (var run = new Run(Ini("qualite:1") + "\nqualite:3\n"))
        {
            Assert.True(run.scene.configManager.ini3D);
            Assert.Equal(3, run.scene.configManager.qualite);
        }
    }

    [Fact]
    public void J2_FirstRunOpensALockedIndoorNewScene()
    {
        using (var run = new Run())
        {
            run.Do("wait 1.5");
            Assert.False(run.scene.configManager.ini3D);
            Assert.True(run.scene.sceneManager.interieur);
            Assert.True(run.scene.reglageScene.interieurEnv);
            Assert.True(run.scene.menuBar.VerrousBarre);
            Assert.False(run.scene.configManager.transparence.isOn);
            Assert.Equal("", run.scene.sceneManager.nomScene);
            // Nothing is written to 3D.ini until the program quits.
            Assert.False(File.Exists(Path.Combine(run.root, "3D.ini")));
        }
    }

    [Fact]
    public void J3_J4_QuitSavesSettingsAndTheNextStartReopensTheLastScene()
    {
        // A unique temporary folder receives the saved scene and is removed in the finally block,
        // even when an assertion fails.
        string saves = Path.Combine(Path.GetTempPath(), "visualiseur-saves-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saves);
        try
        {
            string ini;
            using (var run = new Run(Ini("monCle:gardee")))
            {
                // The script imports one cube, saves the scene as saves/show, switches to English,
                // sets quality 2 and quits from the File menu.
                run.Do("wait 1.5", "call Managers SceneManager.ouvrirImporter", "click Importer/Cube", "click Importer/Importer",
                    "call Managers SceneManager.ouvrirSauvegarde", "type DialogueEnregistrer/Nom " + saves + "/show",
                    "click DialogueEnregistrer/OK", "click MenuBar/BoutonLangue", "click MenuBar/PanelLangue/Anglais",
                    "slider Canvas/PanelOptions/General/Qualite 2", "click MenuBar/PanelFichier/Quitter");
                // Quitting stops the engine loop.
                Assert.False(EngineLoop.running);
                ini = File.ReadAllText(Path.Combine(run.root, "3D.ini"));
                var keys = ReadIni(run.root);
                Assert.Equal(saves + "/show", keys["saveName"]);
                Assert.Equal("2", keys["langue"]);
                Assert.Equal("2", keys["qualite"]);
                // The unknown key from the first ini is written back unchanged.
                Assert.Equal("gardee", keys["monCle"]);
                foreach (var k in new[] { "resolutionX", "resolutionY", "transparence", "patchName", "color4", "gizmo", "fleche",
                    "barreEtat", "verrous", "beam", "epingle", "showAdresse", "patchAuto" })
                    Assert.True(keys.ContainsKey(k), k);
            }
            // The second run starts from the exact text the first one saved.
            using (var run = new Run(ini))
            {
                // Language and quality are applied while the scene is built. The last scene is
                // only reopened after the start-up wait.
                Assert.Equal(LangueManager.TypeLangue._Anglais, run.scene.langueManager.currentLangue);
                Assert.Equal(2, run.scene.configManager.qualite);
                run.Do("wait 1.5");
                Assert.Equal(1, run.scene.objectManager.getNbObjets());
                Assert.Equal(saves + "/show", run.scene.sceneManager.nomScene);
                // The scene carries no patch name, so the title shows only the scene file.
                Assert.Equal("show.csd |", ConfigManager.infosBarre.text);
                Assert.True(ConfigManager.dejaSauvegarderScene && ConfigManager.dejaSauvegarderPatch);
            }
        }
        finally { Directory.Delete(saves, true); }
    }

    [Fact]
    public void J3_PatchOfTheLastRunIsReadUnlessTheSceneCarriesOne()
    {
        // The ini argument is null because the prepare step writes 3D.ini itself, next to the
        // scene and patch files it names.
        using (var run = new Run(null, root =>
        {
            File.WriteAllText(Path.Combine(root, "show.csd"), "<scene/>");
            File.WriteAllText(Path.Combine(root, "rig.cfx"), "<scene/>");
            File.WriteAllText(Path.Combine(root, "3D.ini"), Ini("saveName:" + root + "/show", "patchName:" + root + "/rig"));
        }))
        {
            run.Do("wait 1.5");
            Assert.Equal(run.root + "/rig", run.scene.sceneManager.nomPatch);
            Assert.Equal("show.csd | rig.cfx", ConfigManager.infosBarre.text);
        }
        // No last scene: the default room.
        using (var run = new Run(Ini()))
        {
            run.Do("wait 1.5");
            Assert.True(run.scene.reglageScene.interieurEnv);
            Assert.Equal("", run.scene.sceneManager.nomPatch);
        }
    }

    [Fact]
    public void J4_FirstQuitWritesOnlyTheKeysItKnows()
    {
        using (var run = new Run())
        {
            run.Do("wait 1.5", "click MenuBar/PanelFichier/Quitter");
            var keys = ReadIni(run.root);
            Assert.Equal("False", keys["transparence"]);
            Assert.Equal("True", keys["verrous"]);
            // A first quit writes only the keys the program had, so these three are absent.
            Assert.False(keys.ContainsKey("epingle") || keys.ContainsKey("showAdresse") || keys.ContainsKey("patchAuto"));
        }
        // Such a file is read back: the missing keys get their defaults.
        using (var run = new Run(Ini()))
        {
            Assert.Equal("True", ConfigManager.infoGlobal["epingle"]);
            Assert.True(run.scene.modeManager.patchAutoToggle.isOn);
        }
    }

    [Fact]
    public void J5_QuitAsksFirstWhenWorkIsUnsaved()
    {
        using (var run = new Run(Ini()))
        {
            // `modifierScene` marks the scene as unsaved, so Quit asks first and records Quit as
            // the next action.
            run.Do("wait 1.5", "call Config ConfigManager.modifierScene", "click MenuBar/PanelFichier/Quitter");
            Assert.True(Active(run, "FenetreConfirmation"));
            Assert.Equal(SceneManager.ActionSuivante._Quitter, run.scene.sceneManager.actionNext);
            run.Do("click FenetreConfirmation/Annuler");
            Assert.False(Active(run, "FenetreConfirmation"));
            Assert.Equal(SceneManager.ActionSuivante._None, run.scene.sceneManager.actionNext);
            // Application.Quit (window closed): the quit is cancelled and the question shown.
            run.Do("quit");
            Assert.True(EngineLoop.running);
            Assert.True(Active(run, "FenetreConfirmation"));
            // 3D.ini is deleted so the OK below can be seen to write it again.
            File.Delete(Path.Combine(run.root, "3D.ini"));
            run.Do("click FenetreConfirmation/OK");
            Assert.False(EngineLoop.running);
            Assert.True(File.Exists(Path.Combine(run.root, "3D.ini")));
        }
        // Saved work: Application.Quit goes straight through and saves 3D.ini.
        using (var run = new Run(Ini()))
        {
            run.Do("wait 1.5");
            // The file is deleted so the quit can be seen to recreate it.
            File.Delete(Path.Combine(run.root, "3D.ini"));
            run.Do("quit");
            Assert.False(EngineLoop.running);
            Assert.False(Active(run, "FenetreConfirmation"));
            Assert.True(File.Exists(Path.Combine(run.root, "3D.ini")));
        }
    }

    [Fact]
    public void J6_DisplayOptions()
    {
        using (var run = new Run(Ini()))
        {
            var cfg = run.scene.configManager;
            // Ctrl+F toggles fullscreen. The texture window is hidden in fullscreen and shown
            // again in windowed mode.
            run.Do("key Ctrl+F");
            Assert.Equal(ConfigManager.TypeFenetre._Fullscreen, cfg.typefenetre);
            Assert.False(cfg.fenetreTexture.activeSelf);
            run.Do("key Ctrl+F");
            Assert.Equal(ConfigManager.TypeFenetre._Windowed, cfg.typefenetre);
            Assert.True(cfg.fenetreTexture.activeSelf);
            run.Do("slider Canvas/PanelOptions/General/Qualite 4");
            Assert.Equal(4, cfg.qualite);
            run.Do("toggle Canvas/PanelOptions/General/Transparence off");
            // Turning transparency off makes every background opaque (alpha 1), and turning it on
            // brings back 0.3.
            Assert.All(cfg.listeBackground, i => Assert.Equal(1f, i.color.a));
            run.Do("toggle Canvas/PanelOptions/General/Transparence on");
            Assert.All(cfg.listeBackground, i => Assert.Equal(0.3f, i.color.a));
            // The status bar off: the shown panel (the new scene's environment panel) moves down 25 px, and so do the next ones.
            run.Do("wait 1.5");
            Assert.Equal(95f, run.scene.sceneManager.panelEnvironement.anchoredPosition.y);
            run.Do("toggle Canvas/PanelOptions/General/BarreEtat off");
            Assert.False(Active(run, "BarreEtat"));
            Assert.Equal(70f, run.scene.sceneManager.panelEnvironement.anchoredPosition.y);
            run.Do("call Managers SceneManager.AfficherPanelObjet", "wait 1");
            // A panel shown while the bar is off also uses the lower position, 70.
            Assert.Equal(70f, run.scene.sceneManager.panelInformations.anchoredPosition.y);
            run.Do("toggle Canvas/PanelOptions/General/BarreEtat on");
            Assert.True(Active(run, "BarreEtat"));
            Assert.Equal(95f, run.scene.sceneManager.panelInformations.anchoredPosition.y);
        }
    }

    [Fact]
    public void J7_TitleTextKeepsStarsAndSavedFlags()
    {
        using (var run = new Run(Ini()))
        {
            // The names are a scene path and a patch name, with the patch not stored in the scene.
            // The title shows only the file names with the .csd and .cfx extensions.
            run.Do("wait 1.5", "call Config ConfigManager.modifierName /x/show rig false");
            Assert.Equal("show.csd | rig.cfx", ConfigManager.infosBarre.text);
            run.Do("call Config ConfigManager.modifierScene");
            Assert.Equal("show.csd* | rig.cfx", ConfigManager.infosBarre.text);
            run.Do("call Config ConfigManager.modifierPatch");
            Assert.Equal("show.csd* | rig.cfx*", ConfigManager.infosBarre.text);
            Assert.False(ConfigManager.dejaSauvegarderScene || ConfigManager.dejaSauvegarderPatch);
            // Saving one of the two clears only its own star and flag.
            run.Do("call Config ConfigManager.sauverPatch");
            Assert.Equal("show.csd* | rig.cfx", ConfigManager.infosBarre.text);
            run.Do("call Config ConfigManager.sauverScene");
            Assert.Equal("show.csd | rig.cfx", ConfigManager.infosBarre.text);
            Assert.True(ConfigManager.dejaSauvegarderScene && ConfigManager.dejaSauvegarderPatch);
        }
    }

    [Theory]
    [InlineData("show", "", false, "modifierPatch", "show.csd* | ")]        // empty patch: the scene takes the star
    [InlineData("show", "rig", true, "modifierPatch", "show.csd* |")]       // patch inside the scene: the star on the scene
    [InlineData("", "rig", false, "modifierScene", " | rig.cfx")]           // no scene name: no scene star
    [InlineData("", "rig", false, "modifierPatch", " | rig.cfx*")]
    public void J7_StarRules(string scene, string patch, bool inScene, string change, string title)
    {
        using (var run = new Run(Ini()))
        {
            run.Do("wait 1.5");
            // This sets the names directly with the row's values, then the named change is called.
            ConfigManager.modifierName(scene, patch, inScene);
            run.Do("call Config ConfigManager." + change);
            Assert.Equal(title, ConfigManager.infosBarre.text);
        }
    }

    [Theory]
    [InlineData("5", LangueManager.TypeLangue._Espagnol)]
    [InlineData("0", LangueManager.TypeLangue._Anglais)]       // not an enum value: a controller code (0 en)
    [InlineData("13", LangueManager.TypeLangue._Japonais)]    // controller code
    public void J88_LanguageOf3DIni(string value, LangueManager.TypeLangue langue)
    {
        using (var run = new Run(Ini("langue:" + value)))
        {
            Assert.Equal(langue, run.scene.langueManager.currentLangue);
            run.Do("click MenuBar/PanelFichier/Quitter");
            // The language is saved as its enum number. The controller code 0 is saved as
            // English's number, while 5 stays 5.
            Assert.Equal(((int)langue).ToString(), ReadIni(run.root)["langue"]);
        }
    }

    [Fact]
    public void J89_AboutShowsTheProgramNameAndVersion()
    {
        using (var run = new Run(Ini()))
        {
            Assert.Equal("Studio DMX v1.0.7", run.Print("BarreEtat/Version", "Text.text"));
            Assert.Equal("Studio DMX v1.0.7", run.Print("PanelAbout/TextAbout", "Text.text"));
            Assert.Equal("version 1.0.7", run.Print("PanelAbout2/TextAbout2", "Text.text"));
            run.Do("click MenuBar/BoutonAide", "click MenuBar/PanelAide/APropos");
            Assert.True(Active(run, "PanelAbout"));
            // After closing, `OpenAbout` reopens the main About panel and leaves PanelAbout2
            // hidden.
            run.Do("click PanelAbout/Fermer", "call MenuBar MenuBarController.OpenAbout");
            Assert.True(Active(run, "PanelAbout"));
            Assert.False(Active(run, "PanelAbout2"));
            run.Do("call MenuBar MenuBarController.CloseAbout");
            Assert.False(Active(run, "PanelAbout"));
            // After switching to another OEM id, opening About and clicking Fermer leaves
            // PanelAbout inactive.
            run.Do("call Managers OEMManager.changeSkin OEM_PELBETEC_LIGHTING", "click MenuBar/PanelAide/APropos", "click PanelAbout/Fermer");
            Assert.False(Active(run, "PanelAbout"));
        }
    }

    [Fact]
    public void J90_ManualsOpenThePdfUnderManuals()
    {
        using (var run = new Run(Ini()))
        {
            string data = run.root + "/Visualiseur3D_Data";
            // `run.Do` returns the log, and each manual click logs its " chemin : " path.
            Assert.Contains(" chemin : " + data + "/../Manuals/studio/en/How to create a stage.pdf", run.Do("click ManuelEn/Manual0"));
            Assert.Contains(" chemin : " + data + "/../Manuals/studio/en/How to create a camera animation.pdf", run.Do("click ManuelEn/Manual3"));
            // No opener here: the file found (not runnable) versus not found tells the path handed to it (data/Manuals).
            Assert.DoesNotContain("Cannot find the specified file", run.Do("click ManuelFr/Manuel2"));
            // With this OEM id, manuals are found directly under Manuals, without the studio/en
            // subfolders.
            run.Do("set Managers OEMManager.idOem OEM_PELBETEC_LIGHTING");
            Assert.Contains(" chemin : " + data + "/../Manuals/How to create a stage.pdf", run.Do("click ManuelEn/Manual0"));
            Assert.Contains(" chemin : " + data + "/../Manuals/How to manage fixtures.pdf", run.Do("click ManuelEn/Manual1"));
            Assert.DoesNotContain("Cannot find the specified file", run.Do("click ManuelFr/Manuel1"));
        }
    }

    /// <summary>Builds the scene with the working directory (where the OEM key files are looked up) set to the root.</summary>
    static Run RunWithKey(string key, string ini = null)
    {
        // The working directory is changed only inside the prepare step, while `Run` builds the
        // scene. The finally block restores it once construction ends, so later tests are not
        // affected.
        string cwd = Directory.GetCurrentDirectory();
        try
        {
            return new Run(ini, root =>
            {
                // An empty file is enough: only its name is used. A null key writes no file, which
                // gives the unbranded case.
                if (key != null) File.WriteAllText(Path.Combine(root, key), "");
                Directory.SetCurrentDirectory(root);
            });
        }
        finally { Directory.SetCurrentDirectory(cwd); }
    }

    [Fact]
    public void J91_KeyFileBrandsTheProgram()
    {
        using (var run = RunWithKey("marqlighting.cfg"))
        {
            Assert.Equal(IdOEM.OEM_PELBETEC_LIGHTING, run.scene.oemManager.idOem);
            Assert.Equal("SceniQ View 3D v1.0.7", run.Print("BarreEtat/Version", "Text.text"));
            Assert.Equal("SceniQ View 3D", run.scene.Get<WindowOnTop>().titre);
            // This brand starts with the metre-unit toggle off.
            Assert.False(run.scene.menuBar.toggleUniteMetre.isOn);
            var skin = run.scene.Get<SkinForPanelOptions>();
            Assert.Same(skin.LogoTitre, skin.imLogoTitre.sprite);
            Assert.Same(run.scene.menuBar.cadenasLockPelbetec, run.scene.menuBar.image.sprite);
            run.Do("wait 0.1");
            // There is no ini here, so this is a first run, and it starts in English under this
            // brand.
            Assert.Equal(LangueManager.TypeLangue._Anglais, run.scene.langueManager.currentLangue);   // first run
        }
        // Argument 3 reaches changeSkin: Vallatra's name, logo and About panel.
        using (var run = new Run(Ini()))
        {
            // `changeSkin` is called directly with another OEM id, as argument 3 would do.
            run.Do("call Managers OEMManager.changeSkin OEM_VALLATRA", "click MenuBar/BoutonAide", "click MenuBar/PanelAide/APropos");
            Assert.Equal(" Draw Up v1.0.7", run.Print("BarreEtat/Version", "Text.text"));
            Assert.Equal("Draw Up", run.scene.Get<WindowOnTop>().titre);
            Assert.Same(run.scene.oemManager.icone, run.scene.oemManager.imageLogo.sprite);
            Assert.True(Active(run, "PanelAboutSeltator"));
        }
    }

    [Theory]
    [InlineData(null, IdOEM.OEM_NONE)]
    [InlineData("mirofen.cfg", IdOEM.OEM_MIROFEN)]
    [InlineData("vallatra.cfg", IdOEM.OEM_VALLATRA)]
    public void J91_KeyFiles(string key, IdOEM id)
    {
        using (var run = RunWithKey(key, Ini()))
        {
            Assert.Equal(id, run.scene.oemManager.idOem);
            run.Do("wait 0.1");
            // With the ini's langue:1, every key file starts in French.
            Assert.Equal(LangueManager.TypeLangue._Francais, run.scene.langueManager.currentLangue);
            Assert.Equal(id == IdOEM.OEM_MIROFEN ? "Studio DMX" : id == IdOEM.OEM_VALLATRA ? "Draw Up" : "", run.scene.Get<WindowOnTop>().titre);
        }
    }

    [Fact]
    public void J92_DemoCapsObjectsAndShowsTheDemoWindow()
    {
        using (var run = new Run(Ini()))
        {
            // A `limited` value of zero or less is demo mode, which caps a scene at 20 objects.
            Assert.True(SocketClient.limited <= 0);
            Assert.Equal(20, SocketClient.Limit.nbObjet);
            // The first import adds 18 objects. The second asks for 3, which would make 21, so it
            // is refused and the demo window opens.
            run.Do("wait 1.5", "call Managers SceneManager.ouvrirImporter", "type Importer/Quantite 18", "click Importer/Cube",
                "click Importer/Importer", "call Managers SceneManager.ouvrirImporter", "type Importer/Quantite 3", "click Importer/Cube",
                "click Importer/Importer");
            Assert.Equal(18, run.scene.objectManager.getNbObjets());
            Assert.True(Active(run, "FenetreDemo"));
            // The demo window hides on its own within four seconds.
            run.Do("wait 4");
            Assert.False(Active(run, "FenetreDemo"));
            // Adding 2 makes exactly 20, which the cap still allows, so no window opens.
            run.Do("call Managers SceneManager.ouvrirImporter", "type Importer/Quantite 2", "click Importer/Sphere", "click Importer/Importer");
            Assert.Equal(20, run.scene.objectManager.getNbObjets());
            Assert.False(Active(run, "FenetreDemo"));
        }
    }

    [Fact]
    public void J92_DemoWindowClosesOnAClickAfterItsDelayAndTheBannerFollowsTheHandshake()
    {
        using (var run = new Run(Ini()))
        {
            // The window is forced open. The next click tests that it is not closed at once.
            run.scene.Find("FenetreDemo").SetActive(true);
            run.Do("hold Mouse0", "release Mouse0");
            Assert.True(Active(run, "FenetreDemo"));          // the click that opened it does not close it
            run.Do("wait 1", "hold Mouse0", "release Mouse0");
            Assert.False(Active(run, "FenetreDemo"));
            // The receive thread sets verifLimited to 1 after a demo handshake (licence level 0).
            typeof(SocketClient).GetField("verifLimited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(run.scene.socketClient, 1);
            run.Do("wait 0.05");
            Assert.True(Active(run, "Demo"));
            // The banner text follows the language, which is French here.
            Assert.Equal("Version de démonstration", run.Print("Demo/TexteDemo", "Text.text"));
        }
    }
}
