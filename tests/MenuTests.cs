/*
 * Checks the menu bar, panels, tooltips and language switching by driving the started scene with
 * typed commands and reading the objects' states back. Each run starts from a full 3D.ini built by
 * `StartTests.Ini`, so the start-up follows a known configuration. The last test launches the
 * built program as a separate process, writes a command script to its standard input and reads its
 * printed answers, to check that command-line arguments set the language and branding.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

// J75 (panels and focus), J87 (menu bar), J88 (languages): the start's scene driven by its typed input.
public class MenuTests
{
    /// <summary>
    /// Language and pointer-over-window state are static and shared across tests, so each test
    /// resets them first.
    /// </summary>
    public MenuTests()
    {
        LangueManager.current = (int)LangueManager.TypeLangue._Francais;
        ModeManager.isWindow = false;
    }

    static bool Active(Run run, string path) { return run.scene.Find(path).activeSelf; }

    [Fact]
    public void J75_PanelsSlideAndWindowsTakeThePointer()
    {
        using (var run = new Run(StartTests.Ini()))
        {
            var sm = run.scene.sceneManager;
            // The first wait lets start-up finish. The wait after the click lets the panel's slide
            // end before positions are read.
            run.Do("wait 1.5", "click Canvas/MenuBar/PanelScene/Objet", "wait 1");
            // A shown panel sits at y = 95 and a hidden one at -70, so showing the object panel
            // moved the environment panel out.
            Assert.Equal(95f, sm.panelInformations.anchoredPosition.y);
            Assert.Equal(-70f, sm.panelEnvironement.anchoredPosition.y);
            run.Do("call Managers SceneManager.CacherPanelObjet", "wait 1");
            Assert.Equal(-70f, sm.panelInformations.anchoredPosition.y);

            run.Do("click MenuBar/PanelOutils/Reseau");
            // The network button opens the options panel on its network tab only, and Options
            // switches it to the general tab. One tab is shown at a time.
            Assert.True(Active(run, "PanelOptions") && Active(run, "PanelOptions/Reseau"));
            Assert.False(Active(run, "PanelOptions/General"));
            run.Do("click MenuBar/PanelOutils/Options");
            Assert.True(Active(run, "PanelOptions/General"));
            Assert.False(Active(run, "PanelOptions/Reseau"));
            run.Do("click MenuBar/PanelOutils/Raccourcis");
            Assert.True(Active(run, "PanelRaccourcis"));

            run.Do("pointer PanelOptions enter");
            // While the pointer is over a window, `isWindow` stays true, so scene input is held
            // back.
            Assert.True(ModeManager.isWindow);
            run.Do("pointer PanelOptions exit");
            Assert.False(ModeManager.isWindow);
            run.Do("pointer PanelOptions enter", "click PanelOptions/Fermer");   // closed under the pointer
            Assert.False(Active(run, "PanelOptions"));
            // Closing the panel under the pointer clears `isWindow` even though no exit event was
            // sent.
            Assert.False(ModeManager.isWindow);

            run.Do("pointer MenuBar/BoutonVerrou enter", "wait 0.3");
            // The tooltip is still hidden after 0.3 s but shown by 0.5 s, so its delay falls
            // between the two. It hides again within the next second.
            Assert.False(Active(run, "Tooltip"));
            run.Do("wait 0.2");
            Assert.True(Active(run, "Tooltip"));
            Assert.Equal("Verrouiller la barre de menus", run.Print("Tooltip/Text", "Text.text"));
            run.Do("wait 1");
            Assert.False(Active(run, "Tooltip"));
            // Leaving the button before the delay means the tooltip never appears.
            run.Do("pointer MenuBar/BoutonVerrou enter", "wait 0.2", "pointer MenuBar/BoutonVerrou exit", "wait 0.5");
            Assert.False(Active(run, "Tooltip"));
        }
    }

    [Fact]
    public void J87_MenuBarOpensOnePanelAtATimeAndLocks()
    {
        using (var run = new Run(StartTests.Ini()))
        {
            var mb = run.scene.menuBar;
            run.Do("wait 1.5", "click MenuBar/BoutonFichier");
            Assert.True(Active(run, "MenuBar/PanelFichier"));
            // With a menu panel open, the camera's upper limit goes from 40 to 150, and the
            // texture window and truss panel are pushed down from -50 to -100. They return once
            // the panels close.
            Assert.Equal(150f, run.scene.cameraManager.limiteHaute);
            Assert.Equal(-100f, run.scene.textures.rectWindow.offsetMax.y);
            Assert.Equal(-100f, run.scene.trussManager.panelTruss.offsetMax.y);
            run.Do("click MenuBar/BoutonPatch");
            Assert.False(Active(run, "MenuBar/PanelFichier"));
            Assert.True(Active(run, "MenuBar/PanelPatch"));
            run.Do("click MenuBar/BoutonLangue");                          // opens over the open panel
            Assert.True(Active(run, "MenuBar/PanelPatch") && Active(run, "MenuBar/PanelLangue"));
            run.Do("click MenuBar/PanelLangue/Francais");                  // a choice closes both
            Assert.False(Active(run, "MenuBar/PanelPatch") || Active(run, "MenuBar/PanelLangue"));
            Assert.Equal(40f, run.scene.cameraManager.limiteHaute);
            Assert.Equal(-50f, run.scene.textures.rectWindow.offsetMax.y);
            run.Do("call FenetreTextures PanelWindowTextureScript.OuvrirWindow", "wait 1");
            // The texture window is opened first so that opening the truss panel has a window to
            // close. It slides out to x = -185.
            run.Do("call MenuBar MenuBarController.afficherPanelTruss", "wait 1");   // the truss panel closes the texture window
            Assert.Equal(-185f, run.scene.textures.rectWindow.anchoredPosition.x);

            bool locked = mb.VerrousBarre;
            run.Do("click MenuBar/BoutonVerrou");
            Assert.Equal(!locked, mb.VerrousBarre);
            // After the click the state is flipped: a bar that was locked now shows the open
            // padlock, and an unlocked one shows the locked padlock.
            Assert.Same(locked ? mb.cadenas : mb.cadenasLock, mb.image.sprite);
            Assert.False(Active(run, "MenuBar/BoutonEpingle"));          // no pinning on Linux: the button is hidden
            Assert.False(run.scene.Get<WindowOnTop>().enabled);
        }
    }

    [Theory]
    [InlineData("Anglais", LangueManager.TypeLangue._Anglais, "File")]
    [InlineData("Espagnol", LangueManager.TypeLangue._Espagnol, "Archivo")]
    public void J88_EachLanguageButtonRelabels(string button, LangueManager.TypeLangue langue, string fichier)
    {
        // The ini sets the saved language to 2.
        using (var run = new Run(StartTests.Ini("langue:2")))
        {
            run.Do("click MenuBar/BoutonLangue", "click MenuBar/PanelLangue/" + button);
            Assert.Equal(langue, run.scene.langueManager.currentLangue);
            Assert.Equal((int)langue, LangueManager.current);
            Assert.Equal(fichier, run.Print("MenuBar/BoutonFichier/Text", "Text.text"));
            // The Fond child marks the chosen language button, and only one button is marked.
            Assert.True(Active(run, "MenuBar/PanelLangue/" + button + "/Fond"));
            Assert.False(Active(run, button == "Anglais" ? "MenuBar/PanelLangue/Francais/Fond" : "MenuBar/PanelLangue/Anglais/Fond"));
            // A label hidden during the change is relabelled when it shows; tooltips are translated when shown.
            run.Do("click MenuBar/BoutonFichier");
            Assert.Equal(LangueManager.get("fichier_nouveau"), run.Print("MenuBar/PanelFichier/Nouveau/Text", "Text.text"));
            run.Do("pointer MenuBar/BoutonVerrou enter");
            Assert.Equal(LangueManager.get("tip_verrou"), run.Print("Tooltip/Text", "Text.text"));
        }
        // A blank line, a line short of columns and a repeated key in the table leave the other keys loaded.
        using (var run = new Run(StartTests.Ini("langue:2"), root =>
        {
            string csv = Path.Combine(root, "Localisation.csv"), lignes = File.ReadAllText(csv);
            File.WriteAllText(csv, "\n" + lignes + "cle_courte;Court\n" + lignes.Split('\n')[0] + "\n");
        }))
        {
            run.Do("click MenuBar/BoutonLangue", "click MenuBar/PanelLangue/" + button);
            Assert.Equal(fichier, run.Print("MenuBar/BoutonFichier/Text", "Text.text"));
            Assert.True(Active(run, "MenuBar/PanelLangue/" + button + "/Fond"));
        }
    }

    /// <summary>The start run as the controller runs it: licence 0 (demo), language code, OEM number.</summary>
    [Theory]
    [InlineData("0 10 2", "文件", "OEM_VALLATRA", " Draw Up v1.0.7", "langue:3")]
    [InlineData("0 1 0", "Fichier", "OEM_NONE", "Studio DMX v1.0.7", "langue:1")]
    public void J88_J91_ArgumentsTwoAndThreeSetLanguageAndBranding(string args, string fichier, string oem, string version, string saved)
    {
        using (var run = new Run())
        {
            // This starts the built program under mono with the given arguments. Standard input
            // and output are redirected so the test can send commands and read the answers.
            var p = new ProcessStartInfo("mono", "\"" + Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Visualiseur3D.exe") + "\" " + args)
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            // The child reads its root from this variable, so its 3D.ini lands in the test's
            // temporary root.
            p.EnvironmentVariables["VISUALISEUR_ROOT"] = run.root;
            using (var child = Process.Start(p))
            {
                // The script waits for start-up, then prints four values and quits. Each printed
                // value comes back on a line starting with "> ", in the order asked.
                child.StandardInput.Write("wait 0.2\nprint MenuBar/BoutonFichier/Text Text.text\nprint Managers OEMManager.idOem\n" +
                    "print BarreEtat/Version Text.text\nprint Config SocketClient.limited\nquit\n");
                // Closing standard input ends the script. ReadToEnd then returns once the child
                // has exited.
                child.StandardInput.Close();
                string output = child.StandardOutput.ReadToEnd();
                Assert.True(child.WaitForExit(60000));
                // The last value, 0, is `SocketClient.limited` after a start with licence argument
                // 0.
                Assert.Contains("> " + fichier + "\n> " + oem + "\n> " + version + "\n> 0\n", output.Replace("\r", ""));
                // The language argument is mapped and saved. In the rows, code 10 is saved as
                // langue:3 and code 1 as langue:1.
                Assert.Contains(saved + "\n", File.ReadAllText(Path.Combine(run.root, "3D.ini")));
            }
        }
    }
}
