/*
 * Drives the camera features end to end. Each test opens a Run, which is disposed when the test
 * ends, and feeds its Do method script commands: waits, keys, clicks, typing, mouse moves, drags,
 * toggles, axis values, calls and field sets. It then checks the main camera's transform, the
 * camera manager, the animator, the menu bar, and files written under run.root. The helpers share
 * one picture of the scene. The camera starts at Start and D is its distance from the origin. Keys
 * builds a path from the start, top and right views. Near compares with a tolerance because moves
 * run on frame time. PngSize and WaitForEncoder check the screenshots and videos that the capture
 * features leave on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// J76-J86: views, projection, orbit, menu bar, camera keys and path, keys in files, screenshots, video, turntable.
public class CameraTests
{
    /// <summary>Static state the program starts with (the tests share one process).</summary>
    public CameraTests()
    {
        // xUnit builds a new instance for every test, so this runs before each one and resets
        // statics that an earlier test may have changed; F8, for instance, clears
        // dejaSauvegarderScene.
        ConfigManager.dejaSauvegarderScene = true;
        MouseOrbit.lockWheel = ModeManager.isWindow = false;
    }

    static Transform Cam(Run run) { return run.scene.mainCamera.transform; }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        // Passes only when the distance between the vectors is strictly below the tolerance, and
        // names both values when it fails.
        Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
    }

    static void Near(float expected, float actual, float tolerance)
    {
        Assert.True(Math.Abs(expected - actual) < tolerance, "expected " + expected + ", got " + actual);
    }

    /// <summary>Width and height from the PNG header.</summary>
    static int[] PngSize(string file)
    {
        var b = File.ReadAllBytes(file);
        // A PNG starts with an 8-byte signature whose bytes 1 to 3 spell PNG; the IHDR chunk
        // follows with a 4-byte length and a 4-byte type, so the width is big-endian in bytes 16
        // to 19 and the height in bytes 20 to 23.
        Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(b, 1, 3));
        // Example: a width of 1280 is stored as 00 00 05 00, and b[18] << 8 gives 5 * 256 = 1280.
        return new[] { (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23] };
    }

    /// <summary>Opens the camera panel and adds keys at the start view, the top view (F6) and the right view (F3).</summary>
    static CameraAnimator Keys(Run run, int n, string duree = "1", string attente = "0.5")
    {
        // Each key is added at the view the camera holds at that moment, with the Duree and
        // Attente typed here as its transition and wait times.
        run.Do("click MenuBar/BoutonCamera", "click MenuBar/PanelCamera/Animation", "type Duree " + duree, "type Attente " + attente, "click Ajouter", "wait 0.4");
        // Take(n - 1) adds the top and right views only as far as n asks, so an n above 3 still
        // makes three keys; a preset view needs 3 s, hence the 3.1 s wait before Ajouter.
        foreach (var key in new[] { "F6", "F3" }.Take(n - 1)) run.Do("key " + key, "wait 3.1", "click Ajouter", "wait 0.4");
        return run.scene.cameraAnimator;
    }

    static readonly Vector3 Start = new Vector3(0, 4, -12);
    /// <summary>
    /// D is the square root of 0 + 16 + 144 = 160, about 12.649; orbiting and the turntable keep
    /// this distance from the origin.
    /// </summary>
    static readonly float D = Start.magnitude;

    [Fact]
    public void J76_PresetViewsMoveTheCameraInThreeSeconds()
    {
        using (var run = new Run())
        {
            // F2 starts a 3 s move to (0, 3, -D); at 1.5 s the camera must be exactly half way,
            // which checks that the move is a linear blend.
            run.Do("wait 0.2", "key F2", "wait 1.5");
            Near(Vector3.Lerp(Start, new Vector3(0, 3, -D), 0.5f), Cam(run).position, 0.05f);
            // locker stays set while a preset move runs and is cleared when the move ends.
            Assert.True(run.scene.cameraManager.locker);
            run.Do("wait 1.6");
            Near(new Vector3(0, 3, -D), Cam(run).position);
            Assert.Equal(Quaternion.identity, Cam(run).rotation);
            Assert.False(run.scene.cameraManager.locker);

            run.Do("click MenuBar/BoutonCamera", "click MenuBar/PanelCamera/Dessus", "wait 3.1");
            float d = Mathf.Sqrt(9 + D * D);   // the distance from the origin is kept; the front view was 3 high
            // 9 + 160 = 169, so d is exactly 13 and the top view sits at (0, 13, 0).
            Near(new Vector3(0, d, 0), Cam(run).position, 0.01f);
            Assert.Equal(Quaternion.Euler(90, 0, 0), Cam(run).rotation);
            // The axes gizmo is turned by the inverse of the camera rotation.
            Assert.Equal(Quaternion.Inverse(Cam(run).rotation), run.scene.Find("Axes").transform.localRotation);

            run.Do("mouse GizmoVue/Axes/vue_perspective OnMouseUp", "wait 3.1");
            // The perspective view lies along (1, 1, -1), whose length is about 1.732, so each
            // coordinate is 13 / 1.732, about 7.51.
            Near(new Vector3(1, 1, -1) * (d / 1.732f), Cam(run).position, 0.01f);
            Assert.Equal(Quaternion.Euler(45, -45, 0), Cam(run).rotation);
        }
    }

    [Fact]
    public void J77_F8TogglesOrthographicAndPerspectiveOnBothCameras()
    {
        using (var run = new Run())
        {
            var cm = run.scene.cameraManager;
            run.Do("wait 0.2", "key F8");
            Assert.True(cm.cam.orthographic && cm.cam2.orthographic);
            // F8 makes both cameras orthographic with size 8, shows the Ortho icon and marks the
            // scene as not saved.
            Assert.Equal(8f, cm.cam.orthographicSize);
            Assert.Equal(8f, cm.cam2.orthographicSize);
            Assert.True(run.scene.Find("Projection/Ortho").activeSelf);
            Assert.False(run.scene.Find("Projection/Perspective").activeSelf);
            Assert.False(ConfigManager.dejaSauvegarderScene);

            // The field of view is set to 30 first, to show that going back to perspective resets
            // it to 60 rather than keeping it.
            run.Do("set \"Main Camera\" Camera.fieldOfView 30", "click MenuBar/PanelCamera/Projection");
            Assert.False(cm.cam.orthographic || cm.cam2.orthographic);
            Assert.Equal(60f, cm.cam.fieldOfView);
            Assert.True(run.scene.Find("Projection/Perspective").activeSelf);
        }
    }

    [Fact]
    public void J78_OrbitZoomPanAndAutoRotate()
    {
        using (var run = new Run())
        {
            var cam = Cam(run);
            // Right-drag: 1 unit of Mouse X turns 12° about the target (origin), the pitch stays.
            run.Do("wait 0.2", "hold Mouse1", "axis Mouse X 1", "wait 0.02", "release Mouse1");
            // One frame of Mouse X at 1 during a right-drag yaws by 12 degrees, while the pitch of
            // about 15 and the distance D are kept.
            Near(15, cam.eulerAngles.x, 1);
            Near(12, cam.eulerAngles.y, 1.5f);
            Near(D, cam.position.magnitude, 1e-3f);

            // Wheel and + move forward in perspective.
            Vector3 p = cam.position, forward = cam.forward;
            run.Do("axis Mouse ScrollWheel 0.1", "wait 0.02");
            // A wheel value of 0.1 moves exactly one unit along the camera's forward vector.
            Near(p + forward, cam.position);
            p = cam.position;
            run.Do("hold +", "wait 0.1", "release +");
            Assert.True(Vector3.Dot(cam.position - p, forward) > 0.2f);

            // Arrows pan along the camera's own axes, 5 units a second.
            p = cam.position;
            Vector3 up = cam.up;
            run.Do("hold Up", "wait 0.2", "release Up");
            // 5 units a second for 0.2 s gives 1 unit up; the 0.15 tolerance absorbs frame timing,
            // and no sideways drift is allowed.
            Near(1, Vector3.Dot(cam.position - p, up), 0.15f);
            Near(0, Vector3.Dot(cam.position - p, cam.right), 1e-3f);

            // Orthographic: wheel and + both make the view smaller (zoom in), - larger.
            run.Do("key F8", "axis Mouse ScrollWheel 0.1", "wait 0.02");
            // In orthographic mode the same wheel value shrinks the size from 8 to 7.75, a step of
            // 0.25.
            Near(7.75f, Camera.main.orthographicSize, 1e-3f);
            run.Do("hold +", "wait 0.1", "release +");
            Assert.True(Camera.main.orthographicSize < 7.4f);
            float size = Camera.main.orthographicSize;
            run.Do("hold -", "wait 0.1", "release -");
            Assert.True(Camera.main.orthographicSize > size + 0.3f);

            // Auto-rotate: 10° a second about the origin, until pressed again.
            float yaw = cam.eulerAngles.y;
            run.Do("click RotationAuto", "wait 1");
            // Adding 360 before the modulo keeps the difference right when the yaw wraps past 0;
            // from 355 to 5 it still gives 10.
            Near(10, (cam.eulerAngles.y - yaw + 360) % 360, 0.5f);
            run.Do("click RotationAuto");
            yaw = cam.eulerAngles.y;
            run.Do("wait 0.5");
            // Exact equality: once stopped, not even a fraction of a degree may be added.
            Assert.Equal(yaw, cam.eulerAngles.y);
        }
    }

    [Fact]
    public void J79_MenuBarSlidesInAtTheTopAndOutBelow()
    {
        using (var run = new Run())
        {
            var bar = run.scene.menuBar.GetComponent<RectTransform>();
            // With the lock off the bar follows the mouse: low on the screen (y 300) it slides up
            // out of view, and near the top (y 710) it comes down to 0.
            run.Do("set MenuBar MenuBarController.VerrousBarre false", "move 640 300", "wait 1");
            Assert.True(bar.anchoredPosition.y >= 50);
            run.Do("move 640 710", "wait 0.6");
            Assert.Equal(0f, bar.anchoredPosition.y);
            run.Do("click MenuBar/BoutonCamera", "move 640 600", "wait 0.6");   // an open panel keeps the bar down to 150 px
            Assert.Equal(0f, bar.anchoredPosition.y);
            run.Do("move 640 300", "wait 0.6");
            Assert.True(bar.anchoredPosition.y >= 50);
            // Moving away from the bar also closes the open camera panel.
            Assert.False(run.scene.menuBar.panelCamera.activeSelf);

            // The lock button sets VerrousBarre, after which the bar stays at 0 even with the
            // mouse low.
            run.Do("move 640 710", "wait 0.6", "click MenuBar/BoutonVerrou", "move 640 300", "wait 0.6");
            Assert.True(run.scene.menuBar.VerrousBarre);
            Assert.Equal(0f, bar.anchoredPosition.y);
        }
    }

    [Fact]
    public void J80_CameraKeysAddSelectEditDeleteAndReorder()
    {
        using (var run = new Run())
        {
            // Three keys from the start, top and right views, each with a 2 s transition and no
            // wait.
            var ca = Keys(run, 3, "2", "0");
            var k = ca.listeKey.ToArray();
            Assert.Equal(3, ca.listeUIkey.Count);
            Near(Start, k[0].position);
            // The top key is reached from the start view, so it keeps the distance D, whereas
            // going top from the front view gives 13.
            Near(new Vector3(0, D, 0), k[1].position, 0.01f);
            Assert.Equal(2f, k[1].TempsTransition);
            // Each thumbnail shows the key's own captured texture object.
            Assert.Same(k[1].visu, ca.listeUIkey[1].GetComponent<InfosCamera>().image.texture);

            // A click on the second thumbnail selects it and jumps there; the fields then edit it.
            ca.listeUIkey[1].GetComponent<InfosCamera>().OnPointerClick(new PointerEventData());
            Assert.Equal(1, ca.indiceSelected);
            Near(k[1].position, Cam(run).position);
            Assert.Equal("2", ca.inputDuree.text);
            run.Do("type Duree 4", "type Attente 1.5");
            // Once a key is selected, typing into the fields writes straight to that key.
            Assert.Equal(4f, k[1].TempsTransition);
            Assert.Equal(1.5f, k[1].TempsAttente);

            // The first thumbnail dropped at x 400 (slot 2, 140 px from the strip's left) goes last.
            run.Do("move 400 50", "drag \"Cles/Contenu/prefabInfosCam(Clone)\" Cles/Contenu");
            Assert.Equal(new[] { k[1], k[2], k[0] }, ca.listeKey.ToArray());
            // After the move the keys are renumbered to match their new order.
            Assert.Equal(new[] { 0, 1, 2 }, ca.listeKey.Select(t => t.indice).ToArray());
            // The moved thumbnail is laid out again at the position of its new slot.
            Assert.Equal(215f, k[0].GetComponent<RectTransform>().anchoredPosition.x);

            run.Do("click \"Cles/Contenu/prefabInfosCam(Clone)/Supprimer\"", "wait 0.1");   // k[0]'s thumbnail
            Assert.Equal(new[] { k[1], k[2] }, ca.listeKey.ToArray());
            // Deleting removes both the key and its thumbnail from the strip.
            Assert.Equal(2, ca.parentForInfos.transform.childCount);
        }
    }

    [Fact]
    public void J81_PlayPauseStopAndLoopThePath()
    {
        using (var run = new Run())
        {
            var ca = Keys(run, 3);
            var k = ca.listeKey.ToArray();
            run.Do("key Space", "wait 1.2");   // 1 s to key 1, then 0.5 s there
            Near(k[1].position, Cam(run).position);
            Assert.True(ca.MovingEnCours);
            Assert.False(ca.buttonAdd.enabled);

            // By the timing above, the path leaves key 1 at 1.5 s, so at 1.8 s it is 0.3 s into
            // the move to key 2 when Pause freezes it.
            run.Do("wait 0.6", "click Pause");
            Vector3 paused = Cam(run).position;
            run.Do("wait 0.5");
            Assert.Equal(paused, Cam(run).position);
            // A second Pause resumes; 1.2 s then finishes the path at the last key, and Play shows
            // its play sprite again.
            run.Do("click Pause", "wait 1.2");
            Near(k[2].position, Cam(run).position);
            Assert.False(ca.MovingEnCours);
            Assert.Same(ca.imagePlay, ca.buttonPlay.sprite);

            // Looping goes from the last key back to key 0 (at 4 s) and on; Stop ends it where it is.
            run.Do("toggle Boucle on", "click PanelCamera/Play", "wait 4.2");
            Assert.True(ca.MovingEnCours);
            // 1 + 0.5 + 1 + 0.5 + 1 gives 4 s to come back to key 0, so at 4.2 s the camera is
            // waiting there.
            Near(k[0].position, Cam(run).position);
            run.Do("wait 0.5", "click Stop");
            Vector3 stopped = Cam(run).position;
            run.Do("wait 0.5");
            Assert.False(ca.MovingEnCours);
            Assert.True(ca.buttonAdd.enabled);
            Assert.Equal(stopped, Cam(run).position);
        }
    }

    [Fact]
    public void J82_KeysAreSavedInTheSceneFileAndReadBack()
    {
        using (var run = new Run())
        {
            var ca = Keys(run, 2, "2", "0.5");
            var saved = ca.listeKey.Select(t => new { t.position, t.rotation }).ToArray();
            // The scene is saved as show with looping on, and looping is turned off before
            // show.csd is loaded, so the loop flag seen afterwards can only come from the file.
            run.Do("toggle Boucle on", "call Managers SceneManager.ouvrirSauvegarde",
                "set DialogueEnregistrer OpenFileDialog2.dossierCourant " + run.root, "type DialogueEnregistrer/Nom show", "click DialogueEnregistrer/OK",
                "toggle Boucle off", "call Managers SceneManager.ouvrirChargement",
                "set DialogueOuvrir OpenFileDialog2.dossierCourant " + run.root, "type DialogueOuvrir/Nom show.csd", "click DialogueOuvrir/OK", "wait 1.5");
            // Tabs and line breaks are stripped before the search; the first key's position
            // 0|4|-12 is Start, with its components joined by bars.
            Assert.Contains("<Camera loop=\"True\"><key><position>0|4|-12</position>",
                File.ReadAllText(Path.Combine(run.root, "show.csd")).Replace("\t", "").Replace("\r", "").Replace("\n", ""));

            Assert.True(ca.loop);
            Assert.Equal(2, ca.listeUIkey.Count);
            for (int i = 0; i < 2; i++)
            {
                Near(saved[i].position, ca.listeKey[i].position);
                Assert.Equal(saved[i].rotation, ca.listeKey[i].rotation);
                Assert.Equal(2f, ca.listeKey[i].TempsTransition);
                Assert.Equal(0.5f, ca.listeKey[i].TempsAttente);
                // Loaded keys have no captured thumbnail yet, so the strip shows the animator's
                // default texture for them.
                Assert.False(ca.listeKey[i].textureOk);
                Assert.Same(ca.texDefault, ca.listeUIkey[i].GetComponent<InfosCamera>().image.texture);
            }
            run.Do("toggle Boucle off", "key Space", "wait 3");   // playback captures the thumbnails
            Assert.True(ca.listeKey.All(t => t.textureOk && t.visu != null));
            Assert.Same(ca.listeKey[1].visu, ca.listeUIkey[1].GetComponent<InfosCamera>().image.texture);
        }
    }

    [Fact]
    public void J83_CtrlKAndTheMenuWriteAScreenSizePng()
    {
        using (var run = new Run())
        {
            string dir = Path.Combine(run.root, "Media", "Screenshots3D");
            // Ctrl+K writes one file into Media/Screenshots3D, named with the date and time, at
            // the full 1280 x 720 screen size.
            run.Do("wait 0.2", "key Ctrl+K", "wait 0.1");
            var file = Directory.GetFiles(dir, "screen*.png").Single();
            Assert.Matches(@"screen\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.png$", file);
            Assert.Equal(new[] { 1280, 720 }, PngSize(file));

            // The folder is removed so that Single finds only the shot taken from the menu.
            Directory.Delete(dir, true);
            run.Do("click MenuBar/BoutonCamera", "click MenuBar/BoutonCapture", "wait 0.1");
            Assert.Equal(new[] { 1280, 720 }, PngSize(Directory.GetFiles(dir, "screen*.png").Single()));
            // Taking the shot from the menu also closes the camera panel.
            Assert.False(run.scene.menuBar.panelCamera.activeSelf);
        }
    }

    [Fact]
    public void J84_KeyThumbnailIsTheCentredSquareTakenWithoutTheUi()
    {
        using (var run = new Run())
        {
            var ui = run.scene.canvas.GetComponent<CanvasGroup>();
            run.Do("wait 0.2", "click MenuBar/BoutonCamera", "click MenuBar/PanelCamera/Animation", "click Ajouter");
            // The canvas is hidden (alpha 0) for the captured frame and shown again one frame
            // later.
            Assert.Equal(0f, ui.alpha);
            run.Frames(1);
            Assert.Equal(1f, ui.alpha);
            var shot = run.scene.cameraAnimator.capture.screenShot2;
            // The thumbnail is a square as high as the 720 px screen.
            Assert.Equal(720, shot.width);
            Assert.Equal(720, shot.height);
            run.Do("wait 0.4");
            var key = run.scene.cameraAnimator.listeKey.Single();
            // The key keeps the very texture that was captured.
            Assert.Same(shot, key.visu);
            Assert.True(key.textureOk);
        }
    }

    /// <summary>Waits (real time, bounded) for ffmpeg to end: FFMpeg deletes the frames folder then.</summary>
    static void WaitForEncoder(string frames)
    {
        // At most 300 checks of 100 ms each, so the wait ends after about 30 s even if the folder
        // stays.
        for (int i = 0; i < 300 && Directory.Exists(frames); i++) Thread.Sleep(100);
    }

    [Fact]
    public void J85_RecordedPathBecomesAnAviMadeByFfmpeg()
    {
        using (var run = new Run())
        {
            var ca = Keys(run, 2, "0.5", "0");
            string frames = Path.Combine(run.root, "Media", "Frames"), videos = Path.Combine(run.root, "Media", "Videos");
            // The encoder program must be present in run.root for a video to be made.
            Assert.True(File.Exists(Path.Combine(run.root, "ffmpeg")));
            run.Do("toggle Enregistrer on", "click PanelCamera/Play", "wait 0.2");
            // While recording, the camera panel is moved down to -200 and time advances at 25
            // frames a second, each frame saved as a numbered PNG starting with img_0001.png.
            Assert.Equal(-200f, ca.panelCamera.GetComponent<RectTransform>().anchoredPosition.y);
            Assert.Equal(25, Time.captureFramerate);
            var first = Path.Combine(frames, "img_0001.png");
            Assert.Equal(new[] { 1280, 720 }, PngSize(first));
            run.Do("wait 0.5");
            Assert.False(ca.MovingEnCours);
            // The path lasts 0.5 s with no wait, so after 0.7 s it has ended and the panel is back
            // at 95.
            Assert.Equal(95f, ca.panelCamera.GetComponent<RectTransform>().anchoredPosition.y);
            WaitForEncoder(frames);
            Assert.False(Directory.Exists(frames));
            var avi = Directory.GetFiles(videos, "Movie_*.avi").Single();
            // An AVI is a RIFF file, so its first four bytes spell RIFF.
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(avi), 0, 4));

            // A second recording makes a second video.
            Thread.Sleep(1100);
            run.Do("click PanelCamera/Play", "wait 0.7");
            WaitForEncoder(frames);
            Assert.Equal(2, Directory.GetFiles(videos, "Movie_*.avi").Length);
        }
    }

    [Fact]
    public void J86_TurntableStripOf15ViewsAround()
    {
        using (var run = new Run())
        {
            run.Do("wait 0.2", "call \"Main Camera\" CameraManager.tournerAutour", "wait 15.2");
            // 15 views of 128 px side by side give a strip 1920 px wide.
            Assert.Equal(new[] { 1920, 128 }, PngSize(Path.Combine(run.root, "Media", "Screenshots3D", "screen.png")));
            // The views are 360 / 15 = 24 degrees apart, so the last one, 14 steps on, is at 336.
            Near(336, Cam(run).eulerAngles.y, 0.05f);
            Near(D, Cam(run).position.magnitude, 1e-3f);
        }
    }

    // ---- rules the jobs rest on ----

    [Fact]
    public void ViewGizmoWithoutDestinationAndPlayWithOneKeyDoNothing()
    {
        using (var run = new Run())
        {
            // A mouse-up on the gizmo itself, not on one of its view handles, moves nothing and
            // leaves the scene marked as saved.
            run.Do("wait 0.2", "mouse GizmoVue OnMouseUp", "wait 0.5");
            Assert.Equal(Start, Cam(run).position);
            Assert.True(ConfigManager.dejaSauvegarderScene);

            var ca = Keys(run, 1);
            // With a single key, Play does nothing, so the camera stays at the top view reached
            // with F6.
            run.Do("key F6", "wait 3.1", "click PanelCamera/Play", "wait 0.2");
            Assert.False(ca.MovingEnCours);
            Near(new Vector3(0, D, 0), Cam(run).position, 0.01f);
        }
    }

    [Fact]
    public void FieldsEditOnlyASelectedKeyAndKeepItOnBadText()
    {
        using (var run = new Run())
        {
            var ca = Keys(run, 2);
            run.Do("type Duree 3");   // nothing selected
            Assert.True(ca.listeKey.All(t => t.TempsTransition == 1));
            ca.listeUIkey[0].GetComponent<InfosCamera>().OnPointerClick(new PointerEventData());
            // Text that is not a number leaves the selected key's times as they were.
            run.Do("type Duree abc", "type Attente x");
            Assert.Equal(1f, ca.listeKey[0].TempsTransition);
            Assert.Equal(0.5f, ca.listeKey[0].TempsAttente);
        }
    }

    [Fact]
    public void DropRightOfTheLastThumbnailMovesTheKeyLast()
    {
        using (var run = new Run())
        {
            var ca = Keys(run, 3);
            var k = ca.listeKey.ToArray();
            // x 1200 lies to the right of every thumbnail; the drop must still put the key last
            // and log no error.
            string log = run.Do("move 1200 50", "drag \"Cles/Contenu/prefabInfosCam(Clone)\" Cles/Contenu");
            Assert.DoesNotContain("Error", log);
            Assert.Equal(new[] { k[1], k[2], k[0] }, ca.listeKey.ToArray());
        }
    }

    [Fact]
    public void RecordingExcludesLoopAndPlayStopsItWithThePanelBack()
    {
        using (var run = new Run())
        {
            var ca = Keys(run, 2, "2", "0");
            // Turning on Enregistrer unchecks Boucle and clears loop, although Boucle was just
            // turned on, and leaves the toggle disabled.
            run.Do("toggle Boucle on", "toggle Enregistrer on");
            Assert.False(ca.toggleBoucle.isOn || ca.loop);
            Assert.False(ca.toggleBoucle.interactable);

            string frames = Path.Combine(run.root, "Media", "Frames");
            // Play during a recording stops it: the path ends, the panel returns to 95 and
            // captureFramerate goes back to 0.
            run.Do("click PanelCamera/Play", "wait 0.5", "click PanelCamera/Play");
            Assert.False(ca.MovingEnCours);
            Assert.Equal(95f, ca.panelCamera.GetComponent<RectTransform>().anchoredPosition.y);
            Assert.Equal(0, Time.captureFramerate);
            int n = Directory.GetFiles(frames).Length;
            run.Do("wait 0.5");
            // No frames are added after recording stops, and no video is made from a stopped
            // recording.
            Assert.Equal(n, Directory.GetFiles(frames).Length);
            Assert.Empty(Directory.GetFiles(Path.Combine(run.root, "Media", "Videos")));
        }
    }
}
